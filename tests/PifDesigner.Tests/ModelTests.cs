using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PifDesigner;
using Xunit;

namespace PifDesigner.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// EllipseRegion fits the RectRegion constraint, so one helper builds either kind with a
        /// single info.
        /// </summary>
        static T Shape<T>(float x, float y, float w, float h, string id, string type) where T : RectRegion, new()
        {
            return new T
            {
                Bounds = new RectangleF(x, y, w, h),
                IsVisible = true,
                ListOfInfo = new List<CC3DInfo> { new CC3DInfo(id, type) }
            };
        }

        // Three shapes of types a, b, a; the last also carries a second info of type c.
        static Model Layout()
        {
            Model m = new Model();
            m.Drawables.Add(Shape<RectRegion>(10, 20, 10, 10, "1", "a"));
            m.Drawables.Add(Shape<EllipseRegion>(30, 50, 20, 30, "2", "b"));
            m.Drawables.Add(Shape<RectRegion>(40, 30, 10, 10, "3", "a"));
            m.Drawables[2].ListOfInfo.Add(new CC3DInfo("9", "c"));
            return m;
        }

        /// <summary>
        /// Non-numeric ids are skipped and every info counts. The largest id is the second info's
        /// 9, so NextId is 10. Cell types come distinct, in first-seen order.
        /// </summary>
        [Fact]
        public void NextIdAndCellTypesScanEveryInfo()
        {
            Model m = new Model();
            Assert.Equal(1, m.NextId);
            m = Layout();
            m.Drawables[0].ListOfInfo[0].CellId = "x";
            Assert.Equal(10, m.NextId);
            Assert.Equal(new[] { "a", "b", "c" }, m.CellTypes);
        }

        /// <summary>
        /// Colours follow the cell type alone, so two models built alike get equal maps.
        /// </summary>
        [Fact]
        public void InitialzeColorsGivesEachCellTypeOneColourTheSameInEveryModel()
        {
            Model m = Layout();
            m.InitialzeColors();
            Assert.Equal(m.Drawables[0].Fill, m.Drawables[2].Fill);
            Assert.NotEqual(m.Drawables[0].Fill, m.Drawables[1].Fill);
            Model second = Layout();
            second.InitialzeColors();
            Assert.Equal(m.ColorMap, second.ColorMap);
        }

        [Fact]
        public void FindByTypeMatchesAnyInfo()
        {
            Model m = Layout();
            Assert.Equal(new[] { m.Drawables[0], m.Drawables[2] }, m.FindByType("a"));
            Assert.Equal(new[] { m.Drawables[2] }, m.FindByType("c"));
        }

        /// <summary>
        /// The ellipse 0..20 has its centre 10 from 2,2 on each axis, about 11.3 away, outside the
        /// radius of 10. The rect's corner is hit, and the hidden rect is skipped by the band.
        /// </summary>
        [Fact]
        public void FindItemsHitsOutlinesAndRegionsOfVisibleShapes()
        {
            Model m = new Model();
            IDrawable ellipse = Shape<EllipseRegion>(0, 0, 20, 20, "1", "a");
            IDrawable rect = Shape<RectRegion>(0, 0, 20, 20, "2", "a");
            m.Drawables.Add(ellipse);
            Assert.Equal(new[] { ellipse }, m.FindItems(new PointF(10, 10)));
            Assert.Empty(m.FindItems(new PointF(2, 2)));
            m.Drawables.Add(rect);
            Assert.Equal(new[] { rect }, m.FindItems(new PointF(2, 2)));
            rect.IsVisible = false;
            Assert.Equal(new[] { ellipse }, m.FindItems(new RectangleF(15, 15, 10, 10)));
            Assert.Empty(m.FindItems(new RectangleF(25, 25, 10, 10)));
        }

        /// <summary>
        /// Each of the five calls raises exactly one report. The toggle drops d0 and adds d1, and
        /// the union of d0 and d1 is 10..50 across and 20..80 down.
        /// </summary>
        [Fact]
        public void SelectionRoutinesReportEachChange()
        {
            Model m = Layout();
            List<List<IDrawable>> reports = new List<List<IDrawable>>();
            m.SelectionChanged += (sender, selected) => reports.Add(selected);
            IDrawable[] d = m.Drawables.ToArray();
            m.SelectItem(d[0]);
            m.ToggleSelection(new[] { d[0], d[1] });
            Assert.Equal(new[] { d[1] }, m.Selected);
            m.SelectAllItems();
            m.DeselectItem(d[2]);
            Assert.Equal(new[] { d[0], d[1] }, m.Selected);
            Assert.Equal(new RectangleF(10, 20, 40, 60), m.SelectedBounds);
            m.DeselectItems();
            Assert.Empty(m.Selected);
            Assert.Equal(5, reports.Count);
            Assert.Equal(2, reports[3].Count);
        }

        [Fact]
        public void DeleteSelectedKeepsTheOthers()
        {
            Model m = Layout();
            IDrawable kept = m.Drawables[1];
            int reports = 0;
            m.SelectItems(new[] { m.Drawables[0], m.Drawables[2] });
            // Subscribed after selecting, so the one counted report comes from DeleteSelected
            // alone.
            m.SelectionChanged += (sender, selected) => reports++;
            m.DeleteSelected();
            Assert.Equal(new[] { kept }, m.Drawables);
            Assert.Equal(1, reports);
        }

        [Fact]
        public void RemoveAndRenameCellTypes()
        {
            Model m = Layout();
            // The third shape also has type a, yet it goes because one of its infos has type c.
            m.RemoveCellType("c");
            Assert.Equal(2, m.Drawables.Count);
            m.RenameCellTypes("a", "z");
            Assert.Equal(new[] { "z", "b" }, m.CellTypes);
        }

        [Fact]
        public void ResizeMapsTheShrunkenBoundsOntoTheMiddleEightyPercent()
        {
            Model m = new Model();
            m.Drawables.Add(Shape<RectRegion>(50, 70, 10, 10, "1", "a"));
            m.Drawables.Add(Shape<RectRegion>(160, 180, 10, 10, "2", "a"));
            // The inner box 60..160 by 80..180 is scaled by 8 across and 4 down: x = 100 + (50 -
            // 60) * 8 = 20.
            m.Resize(1000, 500, 1);
            // Normalize shrinks the 120 x 120 bounds by 10 on each side; that inner box lands on
            // 100..900 across and 50..450 down.
            Assert.Equal(new RectangleF(20, 10, 80, 40), m.Drawables[0].Bounds);
            Assert.Equal(new RectangleF(900, 450, 80, 40), m.Drawables[1].Bounds);
        }

        [Fact]
        public void FlipHorizontallyMirrorsWithinTheSameBounds()
        {
            Model m = Layout();
            RectangleF bounds = m.Bounds;
            m.FlipHorizontally();
            Assert.Equal(bounds, m.Bounds);
            // Shapes mirror top to bottom with x unchanged: y becomes 20 + 80 - (20 + 10) = 70.
            Assert.Equal(new RectangleF(10, 70, 10, 10), m.Drawables[0].Bounds);
            Assert.Equal(new RectangleF(30, 20, 20, 30), m.Drawables[1].Bounds);
            m.FlipHorizontally();
            Assert.Equal(Layout().Select(d => d.Bounds), m.Select(d => d.Bounds));
        }

        [Fact]
        public void CloneIsDeep()
        {
            Model m = Layout();
            Model copy = (Model)m.Clone();
            copy.Drawables[0].MoveTo(new PointF(0, 0));
            copy.Drawables[0].ListOfInfo[0].CellType = "q";
            copy.Background.StartColor = Color.Red;
            Assert.Equal(new PointF(10, 20), m.Drawables[0].Location);
            Assert.Equal("a", m.Drawables[0].ListOfInfo[0].CellType);
            // The clone's background is separate, and an untouched background starts white.
            Assert.Equal(Color.White, m.Background.StartColor);
            Assert.IsType<EllipseRegion>(copy.Drawables[1]);
        }

        [Fact]
        public void ClearEmptiesTheModelAndReportsIt()
        {
            Model m = Layout();
            Model reported = null;
            m.ModelChanged += (sender, model) => reported = model;
            m.Clear(true);
            Assert.Empty(m.Drawables);
            Assert.Same(m, reported);
        }

        [Theory]
        [InlineData(ModelBackground.BackGroundType.SolidBackground, 2, 2, 255, 0, 0)]
        [InlineData(ModelBackground.BackGroundType.LinearGradient, 78, 78, 0, 0, 255)]
        [InlineData(ModelBackground.BackGroundType.RadialGradient, 50, 50, 0, 0, 255)]
        [InlineData(ModelBackground.BackGroundType.RoundedRectangleGradient, 50, 50, 0, 0, 255)]
        public void BackgroundDrawsEachType(ModelBackground.BackGroundType type, int x, int y, int r, int g, int b)
        {
            using (Bitmap bitmap = new Bitmap(100, 100))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                new ModelBackground(Color.Red, Color.Blue, type).Draw(graphics, new RectangleF(20, 20, 60, 60));
                Color pixel = bitmap.GetPixel(x, y);
                Assert.True(Math.Abs(pixel.R - r) < 40 && Math.Abs(pixel.G - g) < 40 && Math.Abs(pixel.B - b) < 40, pixel.ToString());
            }
        }

        [Fact]
        public void BringToFrontAndSendToBackReorderTheModel()
        {
            Model m = Layout();
            IDrawable[] d = m.Drawables.ToArray();
            new List<IDrawable> { d[0], d[1] }.BringItemsToFront(m);
            Assert.Equal(new[] { d[2], d[0], d[1] }, m.Drawables);
            new List<IDrawable> { d[1], d[0] }.SendItemsToBack(m);
            Assert.Equal(new[] { d[1], d[0], d[2] }, m.Drawables);
        }

        [Fact]
        public void CornerDragResizesAndSwapsCornerAcrossTheOppositeEdge()
        {
            IDrawable d = Shape<RectRegion>(10, 10, 20, 20, "1", "a");
            Assert.Equal(Corner.None, d.Where(new PointF(20, 20)));
            Corner corner = d.Where(new PointF(31, 29));
            Assert.Equal(Corner.BottomRight, corner);
            // Dragging bottom-right by 5,10 gives 25 x 30. The next move of -40 takes the right
            // edge past the left, so the corner becomes BottomLeft over -5..10.
            d.Transform(new PointF(5, 10), ref corner, false);
            Assert.Equal(new RectangleF(10, 10, 25, 30), d.Bounds);
            d.Transform(new PointF(-40, 0), ref corner, false);
            Assert.Equal(Corner.BottomLeft, corner);
            Assert.Equal(new RectangleF(-5, 10, 15, 30), d.Bounds);
            // With the flag set, the height follows the width at the existing 1:2 ratio: width 15
            // to 30 and height 30 to 60, whatever the y delta.
            d.Transform(new PointF(-15, 100), ref corner, true);
            Assert.Equal(new RectangleF(-20, 10, 30, 60), d.Bounds);
            d.Bounds = new RectangleF(30, 40, -20, -10);
            // A negative size is turned positive: 30,40,-20,-10 becomes 10,30,20,10.
            d.DoneModifying(corner, true);
            Assert.Equal(new RectangleF(10, 30, 20, 10), d.Bounds);
        }
    }
}
