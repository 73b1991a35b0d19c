using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PifDesigner
{
    partial class DrawPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PifDesigner.DrawPanel));
            this._oToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mnuItems = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bringToFrontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendToBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlCanvas = new VisualCanvas();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.cmdAddEllipse = new System.Windows.Forms.ToolStripButton();
            this.cmdAddRect = new System.Windows.Forms.ToolStripButton();
            this.cmdDeleteSelected = new System.Windows.Forms.ToolStripButton();
            this.mnuItems.SuspendLayout();
            this.pnlCanvas.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _oToolTip
            // 
            this._oToolTip.AutomaticDelay = 1;
            this._oToolTip.AutoPopDelay = 1000;
            this._oToolTip.InitialDelay = 500;
            this._oToolTip.ReshowDelay = 10;
            this._oToolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // mnuItems
            // 
            this.mnuItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.cutToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.mnuItems.Name = "mnuItems";
            this.mnuItems.Size = new System.Drawing.Size(108, 92);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.cutToolStripMenuItem.Text = "Cut";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // duplicateToolStripMenuItem
            // 
            this.duplicateToolStripMenuItem.Name = "duplicateToolStripMenuItem";
            this.duplicateToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.duplicateToolStripMenuItem.Text = "Duplicate";
            this.duplicateToolStripMenuItem.Click += new System.EventHandler(this.duplicateToolStripMenuItem_Click);
            // 
            // bringToFrontToolStripMenuItem
            // 
            this.bringToFrontToolStripMenuItem.Name = "bringToFrontToolStripMenuItem";
            this.bringToFrontToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.bringToFrontToolStripMenuItem.Text = "Bring to Front";
            this.bringToFrontToolStripMenuItem.Click += new System.EventHandler(this.bringToFrontToolStripMenuItem_Click);
            // 
            // sendToBackToolStripMenuItem
            // 
            this.sendToBackToolStripMenuItem.Name = "sendToBackToolStripMenuItem";
            this.sendToBackToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.sendToBackToolStripMenuItem.Text = "Send to Back";
            this.sendToBackToolStripMenuItem.Click += new System.EventHandler(this.sendToBackToolStripMenuItem_Click);
            // 
            // pnlCanvas
            // 
            this.pnlCanvas.AutoScroll = true;
            this.pnlCanvas.AutoSize = true;
            this.pnlCanvas.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlCanvas.BackColor = System.Drawing.Color.White;
            this.pnlCanvas.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCanvas.CanPan = false;
            this.pnlCanvas.Controls.Add(this.hScrollBar1);
            this.pnlCanvas.Controls.Add(this.vScrollBar1);
            this.pnlCanvas.CurrentModel = null;
            this.pnlCanvas.Cursor = System.Windows.Forms.Cursors.Default;
            this.pnlCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCanvas.Location = new System.Drawing.Point(0, 0);
            this.pnlCanvas.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.pnlCanvas.Name = "pnlCanvas";
            this.pnlCanvas.Offset = ((System.Drawing.PointF)(resources.GetObject("pnlCanvas.Offset")));
            this.pnlCanvas.ScaleFactor = 1F;
            this.pnlCanvas.ScrollSize = new System.Drawing.Size(0, 0);
            this.pnlCanvas.SelectRectangle = ((System.Drawing.RectangleF)(resources.GetObject("pnlCanvas.SelectRectangle")));
            this.pnlCanvas.Size = new System.Drawing.Size(755, 373);
            this.pnlCanvas.SliderPosition = new System.Drawing.Point(0, 0);
            this.pnlCanvas.TabIndex = 1;
            this.pnlCanvas.TabStop = true;
            this.pnlCanvas.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DrawPanel_KeyDown);
            this.pnlCanvas.Enter += new System.EventHandler(this.pnlCanvas_Enter);
            this.pnlCanvas.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pnlCanvas_MouseDoubleClick);
            this.pnlCanvas.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlCanvas_MouseDown);
            this.pnlCanvas.MouseLeave += new System.EventHandler(this.pnlCanvas_MouseLeave);
            this.pnlCanvas.MouseHover += new System.EventHandler(this.pnlCanvas_MouseHover);
            this.pnlCanvas.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlCanvas_MouseMove);
            this.pnlCanvas.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlCanvas_MouseUp);
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hScrollBar1.Location = new System.Drawing.Point(0, 354);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(736, 17);
            this.hScrollBar1.TabIndex = 3;
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar1.Location = new System.Drawing.Point(736, 0);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(17, 371);
            this.vScrollBar1.TabIndex = 2;
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.pnlCanvas);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(755, 373);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(755, 398);
            this.toolStripContainer1.TabIndex = 2;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmdAddEllipse,
            this.cmdAddRect,
            this.cmdDeleteSelected});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(755, 25);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 0;
            // 
            // cmdAddEllipse
            // 
            this.cmdAddEllipse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.cmdAddEllipse.Image = ((System.Drawing.Image)(resources.GetObject("cmdAddEllipse.Image")));
            this.cmdAddEllipse.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdAddEllipse.Name = "cmdAddEllipse";
            this.cmdAddEllipse.Size = new System.Drawing.Size(69, 22);
            this.cmdAddEllipse.Text = "Add Ellipse";
            this.cmdAddEllipse.Click += new System.EventHandler(this.cmdAddEllipse_Click);
            // 
            // cmdAddRect
            // 
            this.cmdAddRect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.cmdAddRect.Image = ((System.Drawing.Image)(resources.GetObject("cmdAddRect.Image")));
            this.cmdAddRect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdAddRect.Name = "cmdAddRect";
            this.cmdAddRect.Size = new System.Drawing.Size(88, 22);
            this.cmdAddRect.Text = "Add Rectangle";
            this.cmdAddRect.Click += new System.EventHandler(this.cmdAddRect_Click);
            // 
            // cmdDeleteSelected
            // 
            this.cmdDeleteSelected.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cmdDeleteSelected.Image = global::PifDesigner.Properties.Resources.remove;
            this.cmdDeleteSelected.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdDeleteSelected.Name = "cmdDeleteSelected";
            this.cmdDeleteSelected.Size = new System.Drawing.Size(23, 22);
            this.cmdDeleteSelected.Text = "Delete Selected";
            this.cmdDeleteSelected.Click += new System.EventHandler(this.cmdDeleteSelected_Click);
            // 
            // DrawPanel
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "DrawPanel";
            this.Size = new System.Drawing.Size(755, 398);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.DrawPanel_DragOver);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DrawPanel_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DrawPanel_KeyUp);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.DrawPanel_MouseWheel);
            this.mnuItems.ResumeLayout(false);
            this.pnlCanvas.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        public VisualCanvas pnlCanvas;

        State _CurrentState;
        PointF _Last;

        bool _bAllowHover = false;
        Model _currentModel;
        long _lastMouseDownTick = 0;
        IDrawable _lastSelected = null;
        private ToolTip _oToolTip;
        private ContextMenuStrip mnuItems;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripMenuItem duplicateToolStripMenuItem;
        private ToolStripMenuItem bringToFrontToolStripMenuItem;
        private ToolStripMenuItem sendToBackToolStripMenuItem;
        private HScrollBar hScrollBar1;
        private VScrollBar vScrollBar1;
        private ToolStripContainer toolStripContainer1;
        private ToolStrip toolStrip1;
        private ToolStripButton cmdAddEllipse;
        private ToolStripButton cmdAddRect;
        private ToolStripButton cmdDeleteSelected;
        private long _hoverStartTick;
        PointF oRemainder = new PointF();
    }
}
