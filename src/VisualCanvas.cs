using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PifDesigner
{
    /// <summary>
    /// The surface DrawPanel draws on. A model point p shows at (p - Offset) * ScaleFactor, so
    /// Offset is the model point at the top left of the view; the bound scrollbars move it over
    /// the model area.
    /// </summary>
    public class VisualCanvas : Panel
    {
        Model _currentModel;
        PointF _offset;
        float _scaleFactor = 1F;
        VScrollBar _vScrollBar;
        HScrollBar _hScrollBar;

        public VisualCanvas()
        {
            DoubleBuffered = true;
        }

        public bool CanPan { get; set; }
        public Cursor MouseCursor { get; set; }
        public Size ScrollSize { get; set; }
        public Point SliderPosition { get; set; }
        public RectangleF SelectRectangle { get; set; }

        public Model CurrentModel
        {
            get { return _currentModel; }
            set
            {
                _currentModel = value;
                UpdateScrollbars();
                Invalidate();
            }
        }

        public PointF Offset
        {
            get { return _offset; }
            set
            {
                _offset = value;
                UpdateScrollbars();
                Invalidate();
            }
        }

        public float ScaleFactor
        {
            get { return _scaleFactor; }
            set
            {
                _scaleFactor = value;
                UpdateScrollbars();
                Invalidate();
            }
        }

        public void BindScrollbars(VScrollBar vScrollBar, HScrollBar hScrollBar)
        {
            _vScrollBar = vScrollBar;
            _hScrollBar = hScrollBar;
            _vScrollBar.Scroll += delegate { Offset = new PointF(_offset.X, _vScrollBar.Value); };
            _hScrollBar.Scroll += delegate { Offset = new PointF(_hScrollBar.Value, _offset.Y); };
            UpdateScrollbars();
        }

        /// <summary>
        /// The client size less the scrollbars, which lie over the canvas.
        /// </summary>
        Size VisibleSize
        {
            get
            {
                Size size = ClientSize;
                if (_vScrollBar != null)
                {
                    size.Width -= _vScrollBar.Width;
                    size.Height -= _hScrollBar.Height;
                }
                return size;
            }
        }

        /// <summary>
        /// Each scrollbar spans the model area in model units, its thumb the part of it in view.
        /// </summary>
        void UpdateScrollbars()
        {
            if (_vScrollBar == null || _currentModel == null) return;
            SetScrollbar(_vScrollBar, _currentModel.ModelDimensions.Height, VisibleSize.Height / _scaleFactor, _offset.Y);
            SetScrollbar(_hScrollBar, _currentModel.ModelDimensions.Width, VisibleSize.Width / _scaleFactor, _offset.X);
        }

        static void SetScrollbar(ScrollBar bar, float extent, float visible, float position)
        {
            bar.Maximum = (int)extent;
            bar.LargeChange = Math.Max(1, (int)visible);
            bar.SmallChange = Math.Max(1, bar.LargeChange / 10);
            bar.Value = Math.Max(0, Math.Min(bar.Maximum, (int)position));
        }

        public void ScrollUp()
        {
            ScrollVertically(-_vScrollBar.SmallChange);
        }

        public void ScrollDown()
        {
            ScrollVertically(_vScrollBar.SmallChange);
        }

        void ScrollVertically(int step)
        {
            float last = _vScrollBar.Maximum - _vScrollBar.LargeChange + 1;
            Offset = new PointF(_offset.X, Math.Max(0, Math.Min(last, _offset.Y + step)));
        }

        /// <summary>
        /// Zooms and scrolls so that the bounds of the model's shapes fill the visible canvas.
        /// </summary>
        public void FitToView()
        {
            RectangleF bounds = _currentModel.Bounds;
            if (bounds.IsEmpty) return;
            Size visible = VisibleSize;
            _scaleFactor = Math.Min(visible.Width / bounds.Width, visible.Height / bounds.Height);
            Offset = bounds.Location;
        }

        /// <summary>
        /// Maps a client point to model coordinates, the inverse of the transform RenderCanvas
        /// paints with.
        /// </summary>
        public PointF GetTransformedPoint(PointF point)
        {
            return new PointF(point.X / _scaleFactor + _offset.X, point.Y / _scaleFactor + _offset.Y);
        }

        /// <summary>
        /// Draws the visible items in model coordinates. With view set, g first takes the view's
        /// scale and offset and the model's background, and the rubber band is drawn over the items;
        /// without it, g is drawn on as it is.
        /// </summary>
        public void RenderCanvas(Graphics g, List<IDrawable> items, bool view)
        {
            if (view)
            {
                g.ScaleTransform(_scaleFactor, _scaleFactor);
                g.TranslateTransform(-_offset.X, -_offset.Y);
                _currentModel.Background.Draw(g, new RectangleF(PointF.Empty, _currentModel.ModelDimensions));
            }
            foreach (IDrawable d in items)
            {
                if (d.IsVisible) d.Draw(g);
            }
            if (view && !SelectRectangle.IsEmpty)
            {
                g.DrawRectangle(Pens.Gray, SelectRectangle.X, SelectRectangle.Y, SelectRectangle.Width, SelectRectangle.Height);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_currentModel != null) RenderCanvas(e.Graphics, _currentModel.Drawables, true);
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            UpdateScrollbars();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Tab:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Lets DrawPanel re-arm MouseHover after a hover has been handled.
        /// </summary>
        public void ExposedResetMouseEventArgs()
        {
            ResetMouseEventArgs();
        }
    }
}
