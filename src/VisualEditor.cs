/*
 * Provides the interactive editing surface for placing, selecting, moving and resizing ellipse and
 * rectangle regions on a zoomable, scrollable canvas, with keyboard shortcuts, a context menu and
 * a clipboard. The mouse handlers share a small state machine in CurrentState: mouse-down picks a
 * state from what lies under the pointer, mouse-move acts on it (drag a resize handle, stretch a
 * selection rectangle, or move the selection), and mouse-up commits. The fields _Last,
 * _lastSelected and _lastCorner carry the pointer position, active item and grabbed handle from
 * one handler to the next, and every hit test uses canvas-transformed points against CurrentModel,
 * which must be set, for instance by NewDocument, before input arrives. Copy serializes the
 * selection into a private clipboard format alongside a bitmap preview, and Paste reads it back
 * through ClipboardTypeBinder, which limits the types deserialization may create.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace PifDesigner
{
    public partial class DrawPanel : UserControl
    {
        /// <summary>
        /// Copy registers data under this name and Paste checks for and reads the same name, so
        /// both must use the one constant.
        /// </summary>
        internal const string VISUALEDITOR_FORMAT = "visualeditor-items";

        /// <summary>
        /// The mouse handlers switch on this value; in MouseMove, any state without its own case,
        /// including Drawing and Connecting, falls through to moving the selection.
        /// </summary>
        public enum State
        {
            None,
            Drawing,
            Connecting,
            Selecting,
            Modifying,
        }

        /// <summary>
        /// BindScrollbars has to run after InitializeComponent, because that call is what creates
        /// the two scrollbars.
        /// </summary>
        public DrawPanel()
        {
            InitializeComponent();
            // Set form and tab titles
            Text = "Canvas";
            pnlCanvas.BindScrollbars(vScrollBar1, hScrollBar1);
        }

        /// <summary>
        /// Set by mouse-down from a hit test on _lastSelected, passed by ref to Transform during a
        /// drag so it can change, then handed to DoneModifying on mouse-up.
        /// </summary>
        Corner _lastCorner = Corner.None;

        /// <summary>
        /// The setter pushes the model to the canvas as well, so painting and the hit tests here
        /// work on the same model; the handlers dereference it without null checks.
        /// </summary>
        public Model CurrentModel
        {
            get { return _currentModel; }
            set
            {
                _currentModel = value;
                // also update the child
                pnlCanvas.CurrentModel = _currentModel;
            }
        }

        /// <summary>
        /// A new array is built on every read, but it holds the same seven item instances each
        /// time, including the duplicate and ordering items that the designer's four-item menu
        /// lacks.
        /// </summary>
        internal ToolStripItem[] DefaultContextMenuItems
        {
            get
            {
                return new ToolStripItem[]
                {
                    this.copyToolStripMenuItem,
                    this.cutToolStripMenuItem,
                    this.pasteToolStripMenuItem,
                    this.duplicateToolStripMenuItem,
                    this.deleteToolStripMenuItem,
                    this.bringToFrontToolStripMenuItem,
                    this.sendToBackToolStripMenuItem
                };
            }
        }

        /// <summary>
        /// Repaints only when the state really changes, since the canvas rendering may depend on
        /// the state.
        /// </summary>
        public State CurrentState
        {
            get { return _CurrentState; }
            set
            {
                if (_CurrentState == value) return;
                _CurrentState = value;
                pnlCanvas.Invalidate();
            }
        }

        [Description("if true, a quicktip will be displayed over an object, when a user hovers over it for 900ms")]
        [Category("")]
        public bool ShowQuickTip { get; set; }

        /// <summary>
        /// Replacing the model drops the old drawables and selection, and resetting to None starts
        /// the next click in its plain select-or-drag path.
        /// </summary>
        public void NewDocument()
        {
            CurrentModel = new Model();
            CurrentState = State.None;
        }

        /// <summary>
        /// Converts a control-space mouse point into model coordinates using the canvas's current
        /// zoom and offset; every hit test and stored position in this class goes through it.
        /// </summary>
        PointF GetTransformedPoint(PointF point)
        {
            return pnlCanvas.GetTransformedPoint(point);
        }

        /// <summary>
        /// Decides, from the state and what is under the pointer, whether the press starts a handle
        /// resize, a selection rectangle, a move or a selection change.
        /// </summary>
        void pnlCanvas_MouseDown(object sender, MouseEventArgs e)
        {
            // this is to prevent focus being removed when clicking within the ProjectExplorer
            pnlCanvas.Focus();
            // Stored so that MouseMove can ignore moves in the first 100 ms after a press.
            _lastMouseDownTick = DateTime.Now.Ticks;
            PointF position = GetTransformedPoint(e.Location);
            HandledMouseEventArgs hme = new HandledMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
            if (hme.Handled)
            {
                _Last = position;
                CurrentState = State.None;
                pnlCanvas.Refresh();
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                switch (CurrentState)
                {

                    // clicked nothing selected nothing
                    case State.Selecting:
                        // _Last anchors the selection rectangle and the first relative move that
                        // MouseMove computes.
                        _Last = position;
                        // _lastSelected falls back to the first selected item when it has not been
                        // set yet, is no longer selected (a shape just added or pasted, or a rubber
                        // band) or was deleted, so the corner test checks an item whose handles are shown.
                        if (CurrentModel.Selected.Count > 0)
                        {
                            if (!CurrentModel.Selected.Contains(_lastSelected))
                            {
                                _lastSelected = CurrentModel.Selected[0];
                            }
                            _lastCorner = _lastSelected.Where(position);
                            if (_lastCorner != Corner.None)
                            {
                                CurrentState = State.Modifying;
                                break;
                            }
                        }
                        // An exact comparison, so Shift combined with Control or Alt counts as no
                        // Shift and clears the selection.
                        if (Control.ModifierKeys != Keys.Shift)
                        {
                            CurrentModel.DeselectItems();
                        }
                        //adding
                        List<IDrawable> found = CurrentModel.FindItems(position);
                        //if this is a multiselect
                        if (Control.ModifierKeys == Keys.Shift)
                        {
                            // With Shift held, every item under the point is added, not only the
                            // last hit.
                            CurrentModel.SelectItems(found);
                        }
                        // A hit makes the last item in FindItems' list the active item and returns
                        // the state to None, so a drag that follows moves the selection.
                        if (found.Count > 0)
                        {
                            _lastSelected = found[found.Count - 1];
                            CurrentModel.SelectItem(_lastSelected);
                            CurrentState = State.None;
                        }
                        break;

                    // Checks the active item's handles first, so grabbing a handle of a selected
                    // shape resizes it instead of deselecting it.
                    case State.None:
                        _Last = position;
                        if (CurrentModel.Selected.Count > 0)
                        {
                            if (!CurrentModel.Selected.Contains(_lastSelected))
                            {
                                _lastSelected = CurrentModel.Selected[0];
                            }
                            _lastCorner = _lastSelected.Where(position);
                            if (_lastCorner != Corner.None)
                            {
                                CurrentState = State.Modifying;
                                break;
                            }
                        }
                        if (Control.ModifierKeys != Keys.Shift)
                        {
                            CurrentModel.DeselectItems();
                        }
                        // we are trying to select instead of drag
                        // let's look for a node that was here first
                        List<IDrawable> hits = CurrentModel.FindItems(position);
                        // An empty spot switches to Selecting, and MouseMove then stretches a
                        // rectangle from the _Last point set above.
                        if (hits.Count == 0)
                        {
                            CurrentState = State.Selecting;
                        }
                        if (hits.Count > 0)
                        {
                            _lastSelected = hits[hits.Count - 1];
                            // Shift-clicking an item that is already selected takes it out of the
                            // selection, so Shift-click toggles.
                            if (Control.ModifierKeys == Keys.Shift && _lastSelected.IsSelected)
                            {
                                CurrentModel.DeselectItem(_lastSelected);
                            }
                            else
                            {
                                CurrentModel.SelectItem(_lastSelected);
                            }
                        }
                        break;

                    // Unlike the other cases, this one neither updates _Last nor tests handles; it
                    // only clears the selection (unless Shift is held) and falls to Selecting on
                    // an empty spot.
                    case State.Modifying:
                        if (Control.ModifierKeys != Keys.Shift)
                        {
                            CurrentModel.DeselectItems();
                        }
                        // we are trying to select instead of drag
                        // let's look for a node that was here first
                        List<IDrawable> modfHits = CurrentModel.FindItems(position);
                        if (modfHits.Count == 0)
                        {
                            CurrentState = State.Selecting;
                        }
                        break;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Right-clicking with nothing selected selects the last hit first, so the menu
                // commands have something to act on.
                if (CurrentModel.Selected.Count < 1)
                {
                    var drawables = CurrentModel.FindItems(position);
                    if (drawables.Count > 0)
                    {
                        CurrentModel.SelectItem(drawables[drawables.Count - 1]);
                    }
                }
                // Cleared and refilled on each right-click, so the menu always shows the full
                // seven-item list.
                mnuItems.Items.Clear();
                mnuItems.Items.AddRange(DefaultContextMenuItems);
                mnuItems.Show(Control.MousePosition);
            }
            pnlCanvas.Invalidate();
        }


        private void pnlCanvas_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            PointF position = GetTransformedPoint(e.Location);
            HandledMouseEventArgs hme = new HandledMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
            if (hme.Handled)
            {
                _Last = position;
                pnlCanvas.Refresh();
                return;
            }

        }

        /// <summary>
        /// Commits whatever the press and the drags started, according to the current state.
        /// </summary>
        void pnlCanvas_MouseUp(object sender, MouseEventArgs e)
        {         
            PointF position = GetTransformedPoint(e.Location);
            HandledMouseEventArgs hme = new HandledMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
            if (hme.Handled)
            {
                _Last = position;
                pnlCanvas.Refresh();
                return;
            }

            // An exception from any step is swallowed, leaving the state as it stood when the
            // exception was thrown.
            try
            {
                switch (CurrentState)
                {
                    // Every selected item finishes with the same corner, then the state goes back
                    // to None.
                    case State.Modifying:
                        for (int i = 0; i < CurrentModel.Selected.Count; i++)
                        {
                            CurrentModel.Selected[i].DoneModifying(_lastCorner, true);
                        }
                        CurrentState = State.None;
                        pnlCanvas.Refresh();
                        break;

                    // Selects everything inside the rectangle drawn during the drag and clears it;
                    // the state stays Selecting, so the next press goes through the Selecting case
                    // in MouseDown.
                    case State.Selecting:
                        List<IDrawable> found = CurrentModel.FindItems(pnlCanvas.SelectRectangle);
                        CurrentModel.SelectItems(found);
                        pnlCanvas.SelectRectangle = RectangleF.Empty;
                        pnlCanvas.Refresh();
                        break;

                    // Ends a plain drag-move by letting each selected item finish with the last
                    // corner seen.
                    case State.None:
                        for (int i = 0; i < CurrentModel.Selected.Count; i++) { CurrentModel.Selected[i].DoneModifying(_lastCorner, true);}
                        pnlCanvas.Refresh();
                        break;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Drives live feedback while a button is held and times quick-tips when no button is held.
        /// </summary>
        void pnlCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            // Any movement re-arms hover handling after MouseHover has shown a tip and turned it
            // off.
            if (!_bAllowHover)
            {
                _bAllowHover = true;
            }

            // 100ms exclusion zone after Mouse Down
            if (DateTime.Now.Ticks - _lastMouseDownTick < 100 * TimeSpan.TicksPerMillisecond) return;

            PointF position = GetTransformedPoint(e.Location);
            HandledMouseEventArgs hme = new HandledMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
            if (hme.Handled)
            {
                pnlCanvas.Refresh();
                _Last = position;
                return;
            }

            // A nonzero Button means a drag; otherwise the move only affects quick-tip timing.
            if (e.Button != 0)
            {
                switch (CurrentState)
                {
                    case State.Modifying:
                        if (_lastSelected != null)
                        {
                            // Only the active item is transformed, by the step since the last
                            // move; holding exactly Control is passed on as the last argument.
                            PointF relative = position.GetRelative(_Last);
                            _lastSelected.Transform(relative, ref _lastCorner, Control.ModifierKeys == Keys.Control);
                            _Last = position;
                        }
                        pnlCanvas.Invalidate();
                        break;

                    case State.Selecting:
                        {
                            // Width and height are absolute distances, and the sign of diff picks
                            // the left and top edges. For example, with _Last.X at 50, position.X
                            // at 30 and diff.X at -20, left is 30 and width is 20, so dragging up
                            // or left still gives a rectangle with positive size.
                            var diff = position.GetRelative(_Last);
                            float left = diff.X > 0 ? _Last.X : _Last.X + diff.X;
                            float top = diff.Y > 0 ? _Last.Y : _Last.Y + diff.Y;
                            float width = Math.Abs(_Last.X - position.X);
                            float height = Math.Abs(_Last.Y - position.Y);
                            pnlCanvas.SelectRectangle = new RectangleF(left, top, width, height);
                            pnlCanvas.Refresh();
                        }
                        break;

                    // Moves the whole selection by the step since the last event, then advances
                    // _Last so each step is counted once.
                    default:
                        MoveSelectedRelative(position.GetRelative(_Last));
                        _Last = position;
                        pnlCanvas.Invalidate();
                        break;
                }
            }
            else
            {//anti hover
                if (ShowQuickTip)
                {
                    // _hoverStartTick is restarted only once more than 900 ms have passed since
                    // the last restart, and MouseHover times its quick-tips from that mark.
                    if (TimeSpan.FromTicks(DateTime.Now.Ticks - _hoverStartTick).TotalMilliseconds > 900)
                    {
                        _hoverStartTick = DateTime.Now.Ticks;
                    }
                }
            }

        }

        /// <summary>
        /// Clears the tip text and title so no quick-tip lingers once the pointer leaves the
        /// canvas.
        /// </summary>
        private void pnlCanvas_MouseLeave(Object sender, EventArgs e)
        {
            _oToolTip.SetToolTip(pnlCanvas, "");
            _oToolTip.ToolTipTitle = "";
            this.pnlCanvas.Invalidate();
        }

        /// <summary>
        /// Each step multiplies or divides by 1.1, so from 1.0 two steps in give 1.1 and then 1.21.
        /// </summary>
        void Zoom(int nDelta)
        {
            // Stepping out divides by the factor stepping in multiplies by, so one step in then one
            // step out gives the scale back.
            if (nDelta < 0) pnlCanvas.ScaleFactor /= 1.1f;
            else pnlCanvas.ScaleFactor *= 1.1f;
            pnlCanvas.Invalidate();
        }

        /// <summary>
        /// A positive delta, which the wheel handler reduces to +1, scrolls up, and a negative one
        /// scrolls down.
        /// </summary>
        void ScrollUpDown(int nDelta)
        {
            if (nDelta < 0) pnlCanvas.ScrollDown();
            else pnlCanvas.ScrollUp();
            pnlCanvas.Invalidate();
        }

        /// <summary>
        /// Removes selected items from the model and repaints; Delete, the menu and Cut all come
        /// through here.
        /// </summary>
        public void DeleteSelected()
        {
            CurrentModel.DeleteSelected();
            pnlCanvas.Invalidate();
        }

        /// <summary>
        /// Tab walks through the drawables in list order and wraps at either end; Control walks
        /// backwards, and Shift keeps the previous item selected so the selection grows.
        /// </summary>
        void SelectNextDrawable()
        {
            if (CurrentModel.Drawables.Count == 0) return;
            if (_lastSelected == null)
            {
                _lastSelected = CurrentModel.Drawables[0];
            }
            else
            {
                if (Control.ModifierKeys != Keys.Shift)
                {
                    CurrentModel.DeselectItem(_lastSelected);
                }
                // IndexOf returns -1 when _lastSelected is no longer in the list; forward then
                // wraps to index 0 and backward to the last index. For example, with three
                // drawables, forward from index 2 goes to 0, and backward from 0 goes to 2.
                int nIndex = CurrentModel.Drawables.IndexOf(_lastSelected);
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    if (nIndex >= 1) _lastSelected = CurrentModel.Drawables[nIndex - 1];
                    else _lastSelected = CurrentModel.Drawables[CurrentModel.Drawables.Count - 1];
                }
                else
                {
                    if (nIndex >= 0 && nIndex < (CurrentModel.Drawables.Count - 1))
                        _lastSelected = CurrentModel.Drawables[nIndex + 1];
                    else _lastSelected = CurrentModel.Drawables[0];
                }
            }
            CurrentModel.SelectItem(_lastSelected);
            pnlCanvas.Invalidate();
        }

        /// <summary>
        /// Wired to both the canvas and this control, and returns early once a handler has marked
        /// the key handled.
        /// </summary>
        void DrawPanel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Handled) return;
            switch (e.KeyCode)
            {
                case Keys.Delete: DeleteSelected(); e.Handled = true; break;
                case Keys.Up: MoveSelectedUp(); e.Handled = true; break;
                case Keys.Down: MoveSelectedDown(); e.Handled = true; break;
                case Keys.Left: MoveSelectedLeft(); e.Handled = true; break;
                case Keys.Right: MoveSelectedRight(); e.Handled = true; break;
                case Keys.Tab: SelectNextDrawable(); e.Handled = true; break;
                // Shift on its own is consumed so that holding it for multi-select has no other
                // effect.
                case Keys.Shift: case Keys.ShiftKey: e.Handled = true; break;
                case Keys.Escape: CurrentModel.DeselectItems(); pnlCanvas.Invalidate(); e.Handled = true; break;
                // A is marked handled even without Control, so a plain A press goes no further
                // than this handler.
                case Keys.A: if (Control.ModifierKeys == Keys.Control) { CurrentModel.SelectAllItems(); pnlCanvas.Invalidate(); } e.Handled = true; break;
                case Keys.C: if (Control.ModifierKeys == Keys.Control) { Copy(); e.Handled = true; } break;
                case Keys.V: if (Control.ModifierKeys == Keys.Control) { Paste(); e.Handled = true; } break;
                case Keys.X: if (Control.ModifierKeys == Keys.Control) { Cut(); e.Handled = true; } break;
                // F5 fits the drawing to the view but leaves the key unhandled.
                case Keys.F5: pnlCanvas.FitToView(); break;
            }
        }

        void DrawPanel_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Handled) return;
        }

        /// <summary>
        /// Only the sign of the wheel delta counts, so a part notch from a high-resolution wheel
        /// steps the same way as a whole one. With Control held the wheel zooms, otherwise it scrolls.
        /// </summary>
        void DrawPanel_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta != 0)
            {
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    Zoom(Math.Sign(e.Delta));
                }
                else
                {
                    ScrollUpDown(Math.Sign(e.Delta));
                }
            }
        }

        /// <summary>
        /// Arrow keys nudge the selection one unit in model coordinates, so at higher zoom each
        /// press moves further on screen.
        /// </summary>
        void MoveSelectedUp()
        {
            MoveSelectedRelative(new PointF(0, -1));
        }

        void MoveSelectedDown()
        {
            MoveSelectedRelative(new PointF(0, 1));
        }

        void MoveSelectedLeft()
        {
            MoveSelectedRelative(new PointF(-1, 0));
        }

        void MoveSelectedRight()
        {
            MoveSelectedRelative(new PointF(1, 0));
        }

        void MoveSelectedRelative(PointF direction)
        {
            MoveRelative(CurrentModel.Selected, direction);
            pnlCanvas.Invalidate();
        }

        void MoveRelative(List<IDrawable> list, PointF direction)
        {
            // The remainder held before the move is put back for every item, so all items in one
            // move start from the same value.
            PointF oRestore = oRemainder;
            foreach (IDrawable box in list)
            {
                //restore
                oRemainder = oRestore;
                MoveRelative(box, direction, true);
            }
        }

        void MoveRelative(IDrawable drawable, PointF direction, bool dFudge)
        {
            PointF oPosition = new PointF(drawable.Location.X + direction.X, drawable.Location.Y + direction.Y);
            if (dFudge)
            {
                Utility.AddPoints(oPosition, oRemainder);
            }
            if (dFudge)
            {
                oRemainder = Utility.SubtractPoints(oPosition, oPosition);
            }
            drawable.MoveTo(oPosition);
        }

        /// <summary>
        /// Keeps the remainder handling on by default.
        /// </summary>
        void MoveRelative(IDrawable drawable, PointF direction)
        {
            MoveRelative(drawable, direction, true);
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteSelected();
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Copy();
        }

        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cut();
        }

        /// <summary>
        /// Copies in memory without the clipboard: each selected item is cloned, the originals are
        /// deselected, and the clones are added offset and selected.
        /// </summary>
        private void duplicateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<IDrawable> copies = CurrentModel.Selected.ConvertAll(d => (IDrawable)d.Clone());
            CurrentModel.DeselectItems();
            AddShifted(copies);
            pnlCanvas.Invalidate();
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Paste();
        }

        /// <summary>
        /// Puts the selection on the clipboard twice: as serialized drawables under the private
        /// format, for Paste, and as a bitmap preview for other programs.
        /// </summary>
        internal void Copy()
        {
            var selected = CurrentModel.Selected;
            if (selected == null || selected.Count == 0)
                return;
            // deselect item to remove its adorner
            foreach (IDrawable ci in selected)
            {
                ci.Deselect();
            }

            // GetFormat registers the name if it is new and gives the format that DataObject is
            // keyed by.
            var format = DataFormats.GetFormat(VISUALEDITOR_FORMAT);
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            // The whole List<IDrawable> is serialized, which is the type Paste casts the result
            // back to.
            formatter.Serialize(stream, selected);

            var arr = stream.ToArray();
            //workaround
            //WinForms Bug fix: Huge amount of memory is leaked when you copy an image to the clipboard
            //http://support.microsoft.com/?id=815150
            var dao = new DataObject(format.Name, arr);
            try
            {
                // Renders at three times scale: for a selection at (20,30) sized 100x50, the
                // inflated bounds are 120x70, the bitmap is 370x220, and the scale-then-translate
                // puts the selection's top-left at (5,5), so it spans 5 to 305 across.
                var rect = selected.GetBounds();
                var outR = rect;
                outR.Inflate(10, 10);
                var newRect = Rectangle.Round(outR);
                var bm = new Bitmap(newRect.Width * 3 + 10, newRect.Height * 3 + 10);
                var graphics = Graphics.FromImage(bm);
                graphics.TranslateTransform(-rect.X * 3 + 5, -rect.Y * 3 + 5);
                graphics.ScaleTransform(3, 3);
                graphics.Clear(Color.White);
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                pnlCanvas.RenderCanvas(graphics, selected, false);
                graphics.Dispose();
                dao.SetImage(bm);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }
            // restore selection
            foreach (IDrawable ci in selected)
            {
                ci.Select();
            }
            Clipboard.SetDataObject(dao);
        }

        /// <summary>
        /// Copy returns early when nothing is selected, and DeleteSelected then works on an empty
        /// selection.
        /// </summary>
        internal void Cut()
        {
            Copy();
            DeleteSelected();
            pnlCanvas.Invalidate();
        }

        /// <summary>
        /// Does nothing unless the clipboard holds the private format; other clipboard contents,
        /// such as images, are ignored.
        /// </summary>
        internal void Paste()
        {
            if (!Clipboard.ContainsData(VISUALEDITOR_FORMAT))
                return;

            CurrentModel.DeselectItems();

            var data = Clipboard.GetDataObject();
            var array = (byte[])data.GetData(VISUALEDITOR_FORMAT);
            if (array == null)
                return;

            var formatter = new BinaryFormatter();
            // The binder rejects disallowed types by throwing SerializationException, which the
            // catch below turns into a silent return.
            formatter.Binder = new ClipboardTypeBinder();
            var stream = new MemoryStream(array);
            object result;
            try
            {
                result = formatter.Deserialize(stream);
            }
            catch (SerializationException)
            {
                return;
            }
            // Any other deserialized type leaves the model unchanged.
            var items = result as List<IDrawable>;
            if (items != null && items.Count > 0)
            {
                AddShifted(items);
            }
            pnlCanvas.Invalidate();
        }

        /// <summary>
        /// Adds the items to the model and to the selection, without clearing it first (AddToModel
        /// would), so that all the pasted or duplicated items end up selected.
        /// </summary>
        void AddShifted(List<IDrawable> items)
        {
            // Each item is shifted by (5,5), so an item at (10,10) lands at (15,15), and the copy
            // does not hide the item it came from.
            foreach (IDrawable ci in items)
            {
                ci.Location = Utility.AddPoints(ci.Location, new PointF(5, 5));
                CurrentModel.Drawables.Add(ci);
                CurrentModel.SelectItem(ci);
            }
        }

        /// <summary>
        /// Reorders the selected items in the model's drawing order, then repaints.
        /// </summary>
        private void bringToFrontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CurrentModel.Selected.BringItemsToFront(CurrentModel);
            pnlCanvas.Invalidate();
        }

        private void sendToBackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CurrentModel.Selected.SendItemsToBack(CurrentModel);
            pnlCanvas.Invalidate();
        }

        /// <summary>
        /// Returns true when the pointer is over a handle of the last selected item; the tip is
        /// activated, but no text is set here.
        /// </summary>
        bool ShowToolTipOnSelected()
        {
            var selected = CurrentModel.Selected;
            if (selected.Count < 1) return false;
            IDrawable selectedDrawable = selected[selected.Count - 1];
            PointF position = GetTransformedPoint(pnlCanvas.PointToClient(Control.MousePosition));
            var corner = selectedDrawable.Where(position);
            if (corner == Corner.None) return false;
            return _oToolTip.Active = true;
        }

        /// <summary>
        /// Builds the quick-tip from the last item under the pointer, one line per info entry, such
        /// as "Id 3, type rect"; if building the text throws, as ConvertAll would on a null
        /// ListOfInfo, the tip is turned off and false is returned.
        /// </summary>
        bool ShowToolTip()
        {
            PointF mousePos = pnlCanvas.PointToClient(Control.MousePosition);
            PointF scaled = GetTransformedPoint(mousePos);
            List<IDrawable> hits = CurrentModel.FindItems(scaled);
            if (hits.Count == 0)
            {
                _oToolTip.Active = false;
                return false;
            }
            else
            {
                IDrawable item = hits[hits.Count - 1];
                try
                {
                    _oToolTip.Active = true;
                    _oToolTip.ToolTipTitle = "Cell";
                    _oToolTip.SetToolTip(pnlCanvas, string.Join(Environment.NewLine,
                        item.ListOfInfo.ConvertAll(i => "Id " + i.CellId + ", type " + i.CellType)));
                }
                catch
                {
                    return _oToolTip.Active = false;
                }
                return true;
            }
        }

        /// <summary>
        /// Shows the copy cursor only for file drags; anything else is refused.
        /// </summary>
        void DrawPanel_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false)) {
                e.Effect = DragDropEffects.Copy;
            } else {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// A handle tip is tried after 100 ms from the hover mark and an item tip after 500 ms;
        /// once a tip is shown, _bAllowHover goes false until the next mouse move.
        /// </summary>
        private void pnlCanvas_MouseHover(object sender, EventArgs e)
        {
            if (ShowQuickTip && _bAllowHover)
            {
                if (TimeSpan.FromTicks(DateTime.Now.Ticks - _hoverStartTick).TotalMilliseconds > 100)
                {
                    if (!ShowToolTipOnSelected())
                    {
                        if (TimeSpan.FromTicks(DateTime.Now.Ticks - _hoverStartTick).TotalMilliseconds > 500)
                        {
                            _bAllowHover = !ShowToolTip();
                        }
                    }
                    else
                    {
                        _bAllowHover = false;
                    }
                }
            }
            // reset on hover
            this.pnlCanvas.ExposedResetMouseEventArgs();
        }

        /// <summary>
        /// Focus moves from the canvas to this control, whose KeyDown handler also processes keys.
        /// </summary>
        private void pnlCanvas_Enter(object sender, EventArgs e)
        {
            this.Focus(); // hack to allow transfer of Focus to the submethod controls
        }


        /// <summary>
        /// Each kind gets its color once, from the rotator, and keeps it; every new ellipse starts
        /// at (10,10), 20x20, with one info entry holding the next id and the kind.
        /// </summary>
        private void cmdAddEllipse_Click(object sender, EventArgs e)
        {

            if (!CurrentModel.ColorMap.ContainsKey("ellipse")) CurrentModel.ColorMap["ellipse"] = CurrentModel.Rotator.NextColor;
            CurrentModel.AddToModel(new EllipseRegion()
            {
                Bounds = new RectangleF(10, 10, 20, 20),
                IsVisible = true,
                Fill = CurrentModel.ColorMap["ellipse"],
                ListOfInfo = new List<CC3DInfo>()
                {
                    new CC3DInfo(CurrentModel.NextId.ToString(), "ellipse" )
                }
            });
            pnlCanvas.Refresh();
        }

        /// <summary>
        /// Same as the ellipse command, but under the "rect" key, so rectangles share one color
        /// that differs from the ellipses' color whenever the rotator gives a different one.
        /// </summary>
        private void cmdAddRect_Click(object sender, EventArgs e)
        {

            if (!CurrentModel.ColorMap.ContainsKey("rect")) CurrentModel.ColorMap["rect"] = CurrentModel.Rotator.NextColor;
            CurrentModel.AddToModel(new RectRegion()
            {
                Bounds = new RectangleF(10, 10, 20, 20),
                IsVisible = true,
                Fill = CurrentModel.ColorMap["rect"],
                ListOfInfo = new List<CC3DInfo>()
                {
                    new CC3DInfo(CurrentModel.NextId.ToString(), "rect" )
                }
            });
            pnlCanvas.Refresh();
        }

        /// <summary>
        /// Has the same effect as the Delete key, but repaints at once with Refresh instead of
        /// queuing an Invalidate.
        /// </summary>
        private void cmdDeleteSelected_Click(object sender, EventArgs e)
        {
            CurrentModel.DeleteSelected();
            pnlCanvas.Refresh();
        }
    }

    // restricts clipboard deserialization to the program's own and plain data types
    sealed class ClipboardTypeBinder : SerializationBinder
    {
        /// <summary>
        /// Looks the type up by its assembly-qualified name without throwing, so both an unknown
        /// type and a refused one end in the same SerializationException.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Type not allowed on the clipboard: " + typeName);
            return type;
        }

        /// <summary>
        /// Arrays are judged by their element type, delegates are always refused, and generic types
        /// need every type argument allowed as well as their own assembly.
        /// </summary>
        static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (typeof(Delegate).IsAssignableFrom(type))
                return false;
            // For example, List<IDrawable> passes: IDrawable comes from this program's assembly,
            // and List comes from the core library's System.Collections.Generic namespace.
            if (type.IsGenericType)
            {
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument)) return false;
                }
            }
            Assembly assembly = type.Assembly;
            // Everything from this program's assembly and from the assembly that defines PointF is
            // accepted.
            if (assembly == typeof(DrawPanel).Assembly || assembly == typeof(PointF).Assembly)
                return true;
            // From the core library, only primitives, enums, string, decimal, DateTime, Guid and
            // the generic collection types are accepted.
            if (assembly == typeof(object).Assembly)
                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                    || type == typeof(DateTime) || type == typeof(Guid)
                    || type.Namespace == "System.Collections.Generic";
            return false;
        }
    }
}
