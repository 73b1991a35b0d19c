using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using PifDesigner;
using Xunit;

namespace PifDesigner.Tests
{
    // Drives DrawPanel as the program joins it: toolbar and menu items clicked, mouse and key
    // events raised on the canvas so that the designer's handlers run.
    public class DrawPanelTests : IDisposable
    {
        readonly Form _form = new Form();
        readonly DrawPanel _panel = new DrawPanel();

        /// <summary>
        /// Assembled the same way as Program.Main, so every test starts from a fresh document in a
        /// panel of the same size.
        /// </summary>
        public DrawPanelTests()
        {
            _form.ClientSize = _panel.Size;
            _panel.Dock = DockStyle.Fill;
            _form.Controls.Add(_panel);
            _panel.NewDocument();
            _form.Show();
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        Model Model
        {
            get { return _panel.CurrentModel; }
        }

        /// <summary>
        /// Find searches nested controls, and the indexer throws on a misspelt name instead of
        /// failing an assertion.
        /// </summary>
        void Toolbar(string name)
        {
            ((ToolStrip)_panel.Controls.Find("toolStrip1", true)[0]).Items[name].PerformClick();
        }

        void Menu(string name)
        {
            _panel.DefaultContextMenuItems.First(i => i.Name == name).PerformClick();
        }

        void Raise(string method, EventArgs e)
        {
            // The On* methods are protected on Control, so they are reached by reflection on the
            // canvas, running the designer's handlers without real input.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_panel.pnlCanvas, new object[] { e });
        }

        void Mouse(string method, float x, float y)
        {
            // Coordinates are truncated to whole pixels, and the event carries one left click with
            // no wheel delta.
            Raise(method, new MouseEventArgs(MouseButtons.Left, 1, (int)x, (int)y, 0));
        }

        // Presses at from, waits out the panel's 100 ms guard, moves to and releases at to.
        void Drag(PointF from, PointF to)
        {
            Mouse("OnMouseDown", from.X, from.Y);
            Thread.Sleep(150);
            Mouse("OnMouseMove", to.X, to.Y);
            Mouse("OnMouseUp", to.X, to.Y);
        }

        object Call(string method, params object[] args)
        {
            // The name must match a single private method of DrawPanel; an overloaded name makes
            // GetMethod throw.
            return typeof(DrawPanel).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_panel, args);
        }

        /// <summary>
        /// Shapes of one kind share a fill, ids count up from 1, and a new shape lands at 10,10
        /// with size 20 x 20 as the only selected item.
        /// </summary>
        [Fact]
        public void ToolbarAddsSelectedShapesWithAColourPerKindAndTheNextId()
        {
            Toolbar("cmdAddEllipse");
            Toolbar("cmdAddEllipse");
            Toolbar("cmdAddRect");
            Assert.Equal(new[] { "1", "2", "3" }, Model.Select(d => d.ListOfInfo[0].CellId));
            Assert.IsType<EllipseRegion>(Model.Drawables[1]);
            Assert.IsType<RectRegion>(Model.Drawables[2]);
            Assert.Equal(Model.Drawables[0].Fill, Model.Drawables[1].Fill);
            Assert.NotEqual(Model.Drawables[0].Fill, Model.Drawables[2].Fill);
            Assert.Equal(new RectangleF(10, 10, 20, 20), Model.Drawables[2].Bounds);
            Assert.Equal(new[] { Model.Drawables[2] }, Model.Selected);
            Toolbar("cmdDeleteSelected");
            Assert.Equal(2, Model.Drawables.Count);
        }

        /// <summary>
        /// Pasted copies sit 5 lower and 5 to the right, keep their cell ids and become the
        /// selection: 50,10 pastes at 55,15.
        /// </summary>
        [Fact]
        public void CopyThenPasteAddsSelectedCopiesFiveLower()
        {
            Toolbar("cmdAddEllipse");
            Toolbar("cmdAddRect");
            Model.Drawables[1].MoveTo(new PointF(50, 10));
            Model.SelectAllItems();
            _panel.Copy();
            _panel.Paste();
            Assert.Equal(4, Model.Drawables.Count);
            Assert.Equal(new[] { Model.Drawables[2], Model.Drawables[3] }, Model.Selected);
            Assert.IsType<EllipseRegion>(Model.Drawables[2]);
            Assert.Equal(new RectangleF(55, 15, 20, 20), Model.Drawables[3].Bounds);
            Assert.Equal("2", Model.Drawables[3].ListOfInfo[0].CellId);
            Assert.NotSame(Model.Drawables[1], Model.Drawables[3]);
        }

        /// <summary>
        /// The cut shape at 10,10 comes back at 15,15, so paste shifts even when the original is
        /// gone.
        /// </summary>
        [Fact]
        public void CutRemovesTheSelectionAndPasteBringsItBack()
        {
            Toolbar("cmdAddRect");
            Menu("cutToolStripMenuItem");
            Assert.Empty(Model.Drawables);
            Menu("pasteToolStripMenuItem");
            Assert.Equal(new RectangleF(15, 15, 20, 20), Model.Drawables.Single().Bounds);
        }

        /// <summary>
        /// An ArrayList holding an int is placed under the designer's own clipboard format; Paste
        /// must leave the single shape alone.
        /// </summary>
        [Fact]
        public void PasteOfARefusedTypeAddsNothing()
        {
            Toolbar("cmdAddRect");
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, new ArrayList { 1 });
            Clipboard.SetDataObject(new DataObject(DrawPanel.VISUALEDITOR_FORMAT, stream.ToArray()));
            _panel.Paste();
            Assert.Single(Model.Drawables);
        }

        /// <summary>
        /// Duplicates shift by 5 like a paste, and their cell info is separate, so renaming the
        /// copy's type leaves the original "rect".
        /// </summary>
        [Fact]
        public void DuplicateAddsSelectedCopiesOfTheSelection()
        {
            Toolbar("cmdAddEllipse");
            Toolbar("cmdAddRect");
            Model.SelectAllItems();
            Menu("duplicateToolStripMenuItem");
            Assert.Equal(4, Model.Drawables.Count);
            Assert.Equal(new[] { Model.Drawables[2], Model.Drawables[3] }, Model.Selected);
            Assert.Equal(new PointF(15, 15), Model.Drawables[2].Location);
            Model.Drawables[3].ListOfInfo[0].CellType = "other";
            Assert.Equal("rect", Model.Drawables[1].ListOfInfo[0].CellType);
        }

        /// <summary>
        /// Canvas points map to model points as client / scale + offset, so 110,210 falls inside
        /// the rect at 100,200. Two zoom-outs must undo two zoom-ins.
        /// </summary>
        [Fact]
        public void ClickAfterZoomAndScrollHitsTheShapeUnderTheMouse()
        {
            Toolbar("cmdAddRect");
            Model.Drawables[0].MoveTo(new PointF(100, 200));
            Model.DeselectItems();
            Call("Zoom", 1);
            Call("Zoom", 1);
            // Half a notch down, as a high-resolution wheel sends it, scrolls down.
            typeof(Control).GetMethod("OnMouseWheel", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_panel, new object[] { new MouseEventArgs(MouseButtons.None, 0, 0, 0, -60) });
            VisualCanvas canvas = _panel.pnlCanvas;
            Assert.True(canvas.Offset.Y > 0);
            // The scroll bar holds the whole-number part of the vertical offset.
            Assert.Equal((int)canvas.Offset.Y, ((VScrollBar)canvas.Controls.Find("vScrollBar1", false)[0]).Value);
            PointF client = new PointF((110 - canvas.Offset.X) * canvas.ScaleFactor, (210 - canvas.Offset.Y) * canvas.ScaleFactor);
            Assert.Equal(new PointF(110, 210), canvas.GetTransformedPoint(client));
            Mouse("OnMouseDown", client.X, client.Y);
            Mouse("OnMouseUp", client.X, client.Y);
            Assert.Single(Model.Selected);
            Call("Zoom", -1);
            Call("Zoom", -1);
            Assert.Equal(1F, canvas.ScaleFactor, 5);
        }

        /// <summary>
        /// The 40 x 10 rect is wide rather than tall, so its width fills the visible width left of
        /// the scroll bar: origin shows 100,200 and the right edge shows x = 140.
        /// </summary>
        [Fact]
        public void F5FitsTheShapesToTheView()
        {
            Toolbar("cmdAddRect");
            Model.Drawables[0].Bounds = new RectangleF(100, 200, 40, 10);
            Raise("OnKeyDown", new KeyEventArgs(Keys.F5));
            VisualCanvas canvas = _panel.pnlCanvas;
            float visibleWidth = canvas.ClientSize.Width - canvas.Controls.Find("vScrollBar1", false)[0].Width;
            Assert.Equal(new PointF(100, 200), canvas.GetTransformedPoint(PointF.Empty));
            Assert.Equal(140, canvas.GetTransformedPoint(new PointF(visibleWidth, 0)).X, 3);
        }

        /// <summary>
        /// Dragging from 200,200 back up to 5,5 still meets the shapes at 10,10 and 100,100 but not
        /// the one at 300,300. The band is cleared on release.
        /// </summary>
        [Fact]
        public void RubberBandSelectsTheShapesItMeets()
        {
            Toolbar("cmdAddEllipse");
            Toolbar("cmdAddRect");
            Model.Drawables[1].MoveTo(new PointF(100, 100));
            Toolbar("cmdAddRect");
            Model.Drawables[2].MoveTo(new PointF(300, 300));
            Drag(new PointF(200, 200), new PointF(5, 5));
            Assert.Equal(new[] { Model.Drawables[0], Model.Drawables[1] }, Model.Selected);
            Assert.True(_panel.pnlCanvas.SelectRectangle.IsEmpty);
        }

        /// <summary>
        /// Clicking the ellipse's centre selects it; adding the rect then moves the selection
        /// there. The press at 30,30 is the rect's bottom-right corner, so only the rect grows to
        /// 40 x 30.
        /// </summary>
        [Fact]
        public void DraggingAHandleResizesTheSelectedShape()
        {
            Toolbar("cmdAddEllipse");
            Model.Drawables[0].MoveTo(new PointF(100, 100));
            Mouse("OnMouseDown", 110, 110);
            Mouse("OnMouseUp", 110, 110);
            Toolbar("cmdAddRect");
            Drag(new PointF(30, 30), new PointF(50, 40));
            Assert.Equal(new RectangleF(10, 10, 40, 30), Model.Drawables[1].Bounds);
            Assert.Equal(new RectangleF(100, 100, 20, 20), Model.Drawables[0].Bounds);
        }

        /// <summary>
        /// Each arrow key moves the selection by 1. With two shapes, two Tabs come back to the
        /// rect, so Delete leaves the ellipse.
        /// </summary>
        [Fact]
        public void KeysMoveCycleAndDeleteTheSelection()
        {
            Toolbar("cmdAddEllipse");
            Toolbar("cmdAddRect");
            Raise("OnKeyDown", new KeyEventArgs(Keys.Right));
            Raise("OnKeyDown", new KeyEventArgs(Keys.Down));
            Assert.Equal(new PointF(11, 11), Model.Drawables[1].Location);
            Raise("OnKeyDown", new KeyEventArgs(Keys.Tab));
            Raise("OnKeyDown", new KeyEventArgs(Keys.Tab));
            Assert.Equal(new[] { Model.Drawables[1] }, Model.Selected);
            Raise("OnKeyDown", new KeyEventArgs(Keys.Delete));
            Assert.IsType<EllipseRegion>(Model.Drawables.Single());
        }

        [Fact]
        public void HoverTipNamesTheCellsOfTheShapeUnderTheMouse()
        {
            Toolbar("cmdAddRect");
            // ShowToolTip reads the real pointer position, so the system cursor is moved over the
            // rect.
            Cursor.Position = _panel.pnlCanvas.PointToScreen(new Point(15, 15));
            Assert.True((bool)Call("ShowToolTip"));
            ToolTip tip = (ToolTip)typeof(DrawPanel).GetField("_oToolTip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_panel);
            Assert.Equal("Id 1, type rect", tip.GetToolTip(_panel.pnlCanvas));
        }

        /// <summary>
        /// The end of Drawables is the front: send to back moves the rect to index 0 and bring to
        /// front returns it to the end.
        /// </summary>
        [Fact]
        public void BringToFrontAndSendToBackReorderFromTheMenu()
        {
            Toolbar("cmdAddEllipse");
            Toolbar("cmdAddRect");
            IDrawable rect = Model.Drawables[1];
            Menu("sendToBackToolStripMenuItem");
            Assert.Same(rect, Model.Drawables[0]);
            Menu("bringToFrontToolStripMenuItem");
            Assert.Same(rect, Model.Drawables[1]);
        }
    }
}
