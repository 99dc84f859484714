/*
 * Shows an image in a user control below a toolbar and lets the user fit it to the control, zoom
 * it, pan it and zoom to a dragged box. The view is the source rectangle m_ImageRect, in image
 * pixels, which OnPaint draws into the client area under the toolbar. Every tool works by moving
 * or resizing that rectangle and then invalidating. m_ShowStatus selects the mode: the toolbar
 * handler sets it, the mouse handlers act only in pan and box-zoom modes, and in fit mode OnPaint
 * rebuilds the rectangle on each paint. Setting Image returns to fit mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ZalvaVio
{
    /// <summary>
    /// ImageControl 的摘要说明
    /// </summary>
    public class ImageControl : System.Windows.Forms.UserControl
    {
        public ImageControl()
        {
            InitializeComponent();
        }

        private System.ComponentModel.IContainer components;

        Image m_Image = null;
        /// <summary>
        /// Setting a non-null image records its size, clears every toolbar check and switches to
        /// fit mode, so the next paint fits the new image whatever the old view was. Setting null
        /// keeps the old size and mode, and OnPaint then draws nothing.
        /// </summary>
        public Image Image
        {
            set
            {
                m_Image = value;
                if (m_Image != null)
                {
                    m_ImageSize = new System.Drawing.Size(value.Width, value.Height);
                    foreach (ToolStripItem menuItem in this.toolImage.Items)
                    {
                        if (menuItem is ToolStripButton)
                        {
                            ToolStripButton btn = (ToolStripButton)menuItem;
                            btn.Checked = false;
                            btn.CheckState = CheckState.Unchecked;
                        }
                    }
                    m_ShowStatus = m_iZoomFit;
                    this.btnZoomFit.Checked = true;
                    this.btnZoomFit.CheckState = CheckState.Checked;
                }
                this.Invalidate();
            }
            get
            {
                return m_Image;
            }
        }
        /// <summary>
        /// Screen position of the mouse at the last drag step. X below zero means no drag is in
        /// progress.
        /// </summary>
        Point startPoint = new Point(-1, -1);
        /// <summary>
        /// Client position where the button went down. Box zoom uses it to find the box's top-left
        /// corner.
        /// </summary>
        Point startLocation = new Point(-1, -1);
        Point endPoint = new Point(-1, -1);
        private const int m_iNormal = 0;
        private const int m_iZoomPan = 4;
        private const int m_iZoomW = 5;
        private const int m_iZoomFit = 6;
        /// <summary>
        /// 0正常显示，4拖动，5局部放大，6 充满
        /// </summary>
        int m_ShowStatus = m_iNormal;
        /// <summary>
        /// Last dashed frame drawn, in screen coordinates. It is Empty when no frame is on screen.
        /// </summary>
        Rectangle lastRect = Rectangle.Empty;
        Size m_ImageSize = new Size();
        /// <summary>
        /// Source rectangle in image pixels that is drawn into the display area. It may have a
        /// negative location or reach past the image edges. It keeps the display area's aspect
        /// ratio, so the width ratio also scales the vertical axis.
        /// </summary>
        Rectangle m_ImageRect = Rectangle.Empty;
        private void ImageControl_Load(object sender, EventArgs e)
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            startLocation = e.Location;
            this.startPoint = this.PointToScreen(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (startPoint.X >= 0)
            {
                if (m_ShowStatus == m_iZoomW)
                {
                    // Reversible frames are XOR-drawn, so the first call erases the previous frame
                    // and the second draws the new one. The first call does nothing visible while
                    // lastRect is still Empty.
                    Point ptCurMove = this.PointToScreen(e.Location);
                    Size s = new Size(ptCurMove.X - startPoint.X, ptCurMove.Y - startPoint.Y);
                    ControlPaint.DrawReversibleFrame(this.lastRect, this.BackColor,
                        FrameStyle.Dashed); //绘制新的矩形,因为是可逆的，所以我们实际上最好上删除上次画的矩形，然后再重画
                    this.lastRect = new Rectangle(startPoint, s);
                    ControlPaint.DrawReversibleFrame(this.lastRect, this.BackColor,
                        FrameStyle.Dashed); //绘制新的矩形,因为是可逆的，所以我们实际上最好上删除上次画的矩形，然后再重画
                }
                else if (m_ShowStatus == m_iZoomPan)
                {
                    // The screen delta is turned into image pixels and subtracted, so the image
                    // follows the cursor. For example, with a 1200-pixel-wide source on an
                    // 800-pixel control, xRatio is 1.5 and a 20-pixel drag to the right moves the
                    // source 30 pixels left.
                    endPoint = this.PointToScreen(e.Location);
                    double x = endPoint.X - startPoint.X;
                    double y = endPoint.Y - startPoint.Y;
                    double xRatio = m_ImageRect.Size.Width * 1.0 / this.Width;
                    Point pt = m_ImageRect.Location;
                    Size sz = m_ImageRect.Size;
                    pt.X -= (int)(x * xRatio);
                    pt.Y -= (int)(y * xRatio);
                    m_ImageRect.Location = pt;
                    m_ImageRect.Size = sz;
                    this.Invalidate();
                    // Each move applies only the distance since the previous move, so the new
                    // point becomes the base for the next delta.
                    startPoint = endPoint;
                }
            }  
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (startPoint.X >= 0)
            {
                endPoint = this.PointToScreen(e.Location);
                if (m_ShowStatus == m_iZoomW)
                {
                    // Erases the last frame before the view changes.
                    ControlPaint.DrawReversibleFrame(lastRect, BackColor, FrameStyle.Dashed);

                    // Takes the smaller coordinate of the down and up points, so the box corner is
                    // top-left whichever way the drag went.
                    this.startLocation = new Point(Math.Min(e.Location.X, startLocation.X), Math.Min(e.Location.Y, startLocation.Y));
                    Point pt = m_ImageRect.Location;
                    Size sz = m_ImageRect.Size;
                    double xRatio = sz.Width * 1.0 / this.Width;
                    pt.X += (int)(this.startLocation.X * xRatio);
                    // The display area starts below the toolbar, so its height is removed before
                    // scaling Y into image pixels.
                    pt.Y += (int)((this.startLocation.Y - toolImage.Height) * xRatio);
                    Rectangle box = Normalize(lastRect);
                    double width = box.Width * xRatio;
                    double height = box.Height * xRatio;
                    double[] ratio = { sz.Width * 1.0 / sz.Height, width / height };
                    // Grows the box along one axis to match the current source aspect ratio. For
                    // example, a source of 800x600 (1.33) and a box of 100x100 image pixels (1.0)
                    // give a width of 133, so the zoomed view is not stretched.
                    if (ratio[0] > ratio[1])
                    {
                        width = height * ratio[0];
                    }
                    else
                    {
                        height = width / ratio[0];
                    }

                    // A click without a drag gives no box and leaves the view as it was.
                    if ((int)width > 0 && (int)height > 0)
                    {
                        m_ImageRect.Location = pt;
                        m_ImageRect.Size = new Size((int)width, (int)height);
                    }
                    this.startPoint.X = -1;
                    this.lastRect = Rectangle.Empty;
                    this.Invalidate();
                }
                else if (m_ShowStatus == m_iZoomPan)
                {
                    // Applies whatever delta is left since the last move, then ends the drag.
                    double x = endPoint.X - startPoint.X;
                    double y = endPoint.Y - startPoint.Y;
                    double xRatio = m_ImageRect.Size.Width * 1.0 / this.Width;
                    Point pt = m_ImageRect.Location;
                    Size sz = m_ImageRect.Size;
                    pt.X -= (int)(x * xRatio);
                    pt.Y -= (int)(y * xRatio);
                    m_ImageRect.Location = pt;
                    m_ImageRect.Size = sz;
                    this.Invalidate();
                    startPoint.X = -1;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_Image != null)
            {
                double[] ratio = { 1, 1 };
                // Area below the toolbar, in client pixels. Every source rectangle is scaled into
                // it.
                Rectangle showRect = new Rectangle(0, toolImage.Height, this.Width, this.Height - toolImage.Height);
                if (m_ShowStatus == m_iZoomFit)
                {
                    ratio[0] = this.Width * 1.0 / (this.Height - toolImage.Height);
                    ratio[1] = m_ImageSize.Width * 1.0 / m_ImageSize.Height;
                    // A wider display keeps the image height and widens the source, centring it
                    // with a negative X. For example, a display of 800x400 (ratio 2) and an image
                    // of 600x600 give a source of (-300, 0, 1200, 600), so the image sits centred
                    // with equal margins at the sides.
                    if (ratio[0] > ratio[1])
                    {//以高为准缩放
                        int newWidth = (int)(m_ImageSize.Height * ratio[0]);
                        m_ImageRect = new Rectangle(-(newWidth - m_ImageSize.Width) / 2, 0, newWidth, m_ImageSize.Height);
                    }
                    else
                    {//以宽为准缩放
                        int newHeight = (int)(m_ImageSize.Width / ratio[0]);
                        m_ImageRect = new Rectangle(0, -(newHeight - m_ImageSize.Height) / 2, m_ImageSize.Width, newHeight);
                    }
                }
                e.Graphics.DrawImage(m_Image, showRect, m_ImageRect, GraphicsUnit.Pixel);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Keeps the source width and recomputes its height from the new display aspect ratio.
            // The horizontal scale therefore follows the control width and the image is not
            // stretched.
            if ((m_Image != null) && (m_ImageRect != Rectangle.Empty))
            {
                try
                {
                    Size sz = m_ImageRect.Size;
                    double width = this.Width;
                    double height = this.Height - toolImage.Height;
                    double[] ratio = { width / height, sz.Width * 1.0 / sz.Height };
                    sz.Height =(int)( sz.Width / ratio[0]);
                    m_ImageRect.Size = sz;
                }
                catch (Exception)
                {

                }
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Flips a rectangle with a negative width or height so that X and Y become its top-left
        /// corner. For example, (100, 50, -30, 20) becomes (70, 50, 30, 20).
        /// </summary>
        private Rectangle Normalize(Rectangle rect)
        {
            if (rect.Width < 0)
            {
                rect.X += rect.Width;
                rect.Width = -rect.Width;
            }
            if (rect.Height < 0)
            {
                rect.Y += rect.Height;
                rect.Height = -rect.Height;
            }
            return rect;
        }

        private void toolImage_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripButton clickedButton = (ToolStripButton)e.ClickedItem;
            String btnName = clickedButton.Name;
            // Only the pan and box-zoom buttons stay checked, and only one at a time. Any other
            // button clears every check, because its action is immediate.
            foreach (ToolStripItem menuItem in this.toolImage.Items)
            {
                if (menuItem is ToolStripButton)
                {
                    clickedButton = (ToolStripButton)menuItem;
                    if (btnName == btnZoomPan.Name || btnName == btnZoomW.Name)
                    {
                        if (clickedButton.Name == btnName)
                        {
                            clickedButton.Checked = true;
                            clickedButton.CheckState = CheckState.Checked;
                        }
                        else
                        {
                            clickedButton.Checked = false;
                            clickedButton.CheckState = CheckState.Unchecked;
                        }
                    }
                    else
                    {
                        clickedButton.Checked = false;
                        clickedButton.CheckState = CheckState.Unchecked;
                    }
                }
            }
      
            if (btnName == btnZoomOut.Name)
            {//缩小
                // Leaves fit mode first. Otherwise the next paint would rebuild the rectangle and
                // undo the zoom.
                if (m_ShowStatus == m_iZoomFit)
                {
                    m_ShowStatus = m_iNormal;
                }

                Point pt = m_ImageRect.Location;
                Size sz = m_ImageRect.Size;
                // Shrinks the source to 80% around its centre, so the same area shows a smaller
                // part of the image. For example, 800x600 becomes 640x480 and the location moves
                // by (80, 60).
                double newWidth = sz.Width * 0.8;
                double newHeight = sz.Height * 0.8;
                double x = (sz.Width - newWidth) / 2;
                double y = (sz.Height - newHeight) / 2;
                pt.X += (int)x;
                pt.Y += (int)y;
                m_ImageRect.Location = pt;
                m_ImageRect.Size = new Size((int)newWidth, (int)newHeight);
                this.Invalidate();
            }
            else if (btnName == btnZoomIn.Name)
            {//放大
                if (m_ShowStatus == m_iZoomFit)
                {
                    m_ShowStatus = m_iNormal;
                }
                Point pt = m_ImageRect.Location;
                Size sz = m_ImageRect.Size;
                // Grows the source to 125% around its centre. For example, 800x600 becomes
                // 1000x750 and the location moves by (-100, -75).
                double newWidth = sz.Width * 1.25;
                double newHeight = sz.Height * 1.25;
                double x = (sz.Width - newWidth) / 2;
                double y = (sz.Height - newHeight) / 2;
                pt.X += (int)x;
                pt.Y += (int)y;
                m_ImageRect.Location = pt;
                m_ImageRect.Size = new Size((int)newWidth, (int)newHeight);
                this.Invalidate();
            }
            else if (btnName == btnZoomFull.Name)
            {//全屏显示
                // Shows the current image in a modal window and disposes the window once it
                // closes.
                frmFullView fullView = new frmFullView();
                fullView.m_Image = m_Image;
                fullView.ShowDialog();
                fullView.Dispose();
            }
            else if (btnName == btnZoomPan.Name)
            {//拖动
                this.m_ShowStatus = m_iZoomPan;
                // Clears any earlier drag, so panning starts only after a new mouse-down.
                this.startPoint = new Point(-1, -1);
                Cursor = Cursors.Hand;
            }
            else if (btnName == btnZoomW.Name)
            {//局部放大
                this.m_ShowStatus = m_iZoomW;
                this.startPoint = new Point(-1, -1);
                Cursor = Cursors.Cross;
            }
            else if (btnName == btnZoomFit.Name)
            {//充满
                Cursor = Cursors.Default;
                m_ShowStatus = m_iZoomFit;
                // Repaints so that OnPaint rebuilds the fitted rectangle.
                this.Invalidate();
            }
            else if (btnName == btnDefault.Name)
            {//正常显示
                // Keeps the current source rectangle and only stops fit mode from replacing it.
                m_ShowStatus = m_iNormal;
                Cursor = Cursors.Default;
            }
            else
            {
                m_ShowStatus = m_iNormal;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 释放所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent here never assigns components, so only the base class disposal
            // runs unless something else sets it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.toolImage = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDefault = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnZoomOut = new System.Windows.Forms.ToolStripButton();
            this.btnZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.btnZoomFull = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.btnZoomPan = new System.Windows.Forms.ToolStripButton();
            this.btnZoomW = new System.Windows.Forms.ToolStripButton();
            this.btnZoomFit = new System.Windows.Forms.ToolStripButton();
            this.toolImage.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolImage
            // 
            this.toolImage.AllowItemReorder = true;
            this.toolImage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator7,
            this.btnDefault,
            this.toolStripSeparator1,
            this.btnZoomOut,
            this.btnZoomIn,
            this.toolStripSeparator8,
            this.btnZoomFull,
            this.toolStripSeparator9,
            this.btnZoomPan,
            this.btnZoomW,
            this.btnZoomFit});
            this.toolImage.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolImage.Location = new System.Drawing.Point(0, 0);
            this.toolImage.Name = "toolImage";
            this.toolImage.Size = new System.Drawing.Size(727, 23);
            this.toolImage.TabIndex = 2;
            this.toolImage.Text = "toolStrip3";
            this.toolImage.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolImage_ItemClicked);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 23);
            // 
            // btnDefault
            // 
            this.btnDefault.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDefault.Image = global::ZalvaVio.Properties.Resources.Default;
            this.btnDefault.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(23, 20);
            this.btnDefault.Text = "toolStripButton1";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomOut.Image = global::ZalvaVio.Properties.Resources.ZoomOut;
            this.btnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(23, 20);
            this.btnZoomOut.Text = "放大";
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomIn.Image = global::ZalvaVio.Properties.Resources.ZoomIn;
            this.btnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(23, 20);
            this.btnZoomIn.Text = "缩小";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 23);
            // 
            // btnZoomFull
            // 
            this.btnZoomFull.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomFull.Image = global::ZalvaVio.Properties.Resources.DataFullScreen;
            this.btnZoomFull.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomFull.Name = "btnZoomFull";
            this.btnZoomFull.Size = new System.Drawing.Size(23, 20);
            this.btnZoomFull.Text = "全屏";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 23);
            // 
            // btnZoomPan
            // 
            this.btnZoomPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomPan.Image = global::ZalvaVio.Properties.Resources.ZoomPan;
            this.btnZoomPan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomPan.Name = "btnZoomPan";
            this.btnZoomPan.Size = new System.Drawing.Size(23, 20);
            this.btnZoomPan.Text = "拖动";
            // 
            // btnZoomW
            // 
            this.btnZoomW.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomW.Image = global::ZalvaVio.Properties.Resources.ZoomW;
            this.btnZoomW.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomW.Name = "btnZoomW";
            this.btnZoomW.Size = new System.Drawing.Size(23, 20);
            this.btnZoomW.Text = "局部放大";
            // 
            // btnZoomFit
            // 
            this.btnZoomFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomFit.Image = global::ZalvaVio.Properties.Resources.ZoomFit;
            this.btnZoomFit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomFit.Name = "btnZoomFit";
            this.btnZoomFit.Size = new System.Drawing.Size(23, 20);
            this.btnZoomFit.Text = "充满";
            // 
            // ImageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolImage);
            this.Name = "ImageControl";
            this.Size = new System.Drawing.Size(727, 469);
            this.Load += new System.EventHandler(this.ImageControl_Load);
            this.toolImage.ResumeLayout(false);
            this.toolImage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// The toolbar sits at the top of the control, and its height is subtracted from every
        /// display-area calculation above.
        /// </summary>
        private System.Windows.Forms.ToolStrip toolImage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton btnDefault;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnZoomOut;
        private System.Windows.Forms.ToolStripButton btnZoomIn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton btnZoomFull;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton btnZoomPan;
        private System.Windows.Forms.ToolStripButton btnZoomW;
        private System.Windows.Forms.ToolStripButton btnZoomFit;
    }
}
