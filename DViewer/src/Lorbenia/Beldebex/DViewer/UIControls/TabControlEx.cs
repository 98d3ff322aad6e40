/*
 * An owner-drawn tab strip in which the last tab acts as an "add tab" button and the selected tab
 * shows a close icon. OnPaint draws every tab with a gradient fill and then calls DrawTab for the
 * outline, and DrawTabTitle for the caption on all tabs except the last. OnMouseMove paints hover
 * highlights and icons straight onto the control. Those highlights last only until OnMouseLeave
 * invalidates it and OnPaint redraws. OnMouseDown turns clicks into OnClose or OnAddEmptyTab
 * events, and the owner handles those events by actually removing or adding pages.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using Lorbenia.Beldebex.DViewer.Properties;

namespace Lorbenia.Beldebex.DViewer.UIControls
{
    /// <summary>
    /// Tab geometry always comes from GetTabRect, so every hit test and every drawing offset here
    /// is relative to the native tab rectangles.
    /// </summary>
    public class TabControlEx : TabControl
    {
        public delegate void OnHeaderCloseDelegate(object sender, CloseEventArgs e);
        public delegate void OnAddEmptyTabDelegate(object sender, EventArgs e);
        /// <summary>
        /// Raised with the index of the tab to close. It is raised for a middle click on any tab
        /// but the last, or for a left click inside the close region of the selected tab.
        /// </summary>
        public event OnHeaderCloseDelegate OnClose;
        /// <summary>
        /// Raised from OnMouseDown whenever the last tab is the selected one, whatever button was
        /// pressed.
        /// </summary>
        public event OnAddEmptyTabDelegate OnAddEmptyTab;
        /// <summary>
        /// Holds the index of the tab most recently highlighted in OnMouseMove; OnMouseLeave checks
        /// it against TabCount before using it.
        /// </summary>
        private int tabIndex;

        public TabControlEx()
        {
            // UserPaint hands all drawing to OnPaint, and OptimizedDoubleBuffer with
            // AllPaintingInWmPaint keeps the full repaint from flickering. ResizeRedraw makes the
            // control repaint whenever it is resized.
            this.DrawMode = TabDrawMode.Normal;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);
        
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Sends a tab-control message with lParam 24 to the native control. This needs a
            // window handle, so it runs only after base.OnHandleCreated has created one.
            SendMessage(this.Handle, 0x1300 + 49, IntPtr.Zero, (IntPtr)(24));
        }

        /// <summary>
        /// Outlines a tab and, when it is selected, paints over the edge that touches the page so
        /// the tab looks joined to its page.
        /// </summary>
        private void DrawTab(Graphics g, TabPage tabPage, int nIndex)
        {
            // recBounds drives the outline; tabTextArea is computed but not used in the drawing
            // below.
            Rectangle recBounds = GetTabRect(nIndex);
            RectangleF tabTextArea = (RectangleF)GetTabRect(nIndex);

            bool bSelected = (this.SelectedIndex == nIndex);
            Point[] pt = new Point[5];

            // For Top alignment the outline starts and ends at the bottom-left corner. Every other
            // alignment uses the else branch, which starts at the top-left corner; in both cases
            // the fifth point closes the shape.
            if (this.Alignment == TabAlignment.Top)
            {
                pt[0] = new Point(recBounds.Left, recBounds.Bottom);
                pt[1] = new Point(recBounds.Left, recBounds.Top);
                pt[2] = new Point(recBounds.Right, recBounds.Top);
                pt[3] = new Point(recBounds.Right, recBounds.Bottom);
                pt[4] = new Point(recBounds.Left, recBounds.Bottom);
            }
            else
            {
                pt[0] = new Point(recBounds.Left, recBounds.Top);
                pt[1] = new Point(recBounds.Right, recBounds.Top);
                pt[2] = new Point(recBounds.Right, recBounds.Bottom);
                pt[3] = new Point(recBounds.Left, recBounds.Bottom);
                pt[4] = new Point(recBounds.Left, recBounds.Top);
            }

            g.DrawPolygon(SystemPens.ControlDark, pt);
            // Only Top and Bottom alignments get the joining lines. With Left or Right alignment
            // the selected tab keeps its full outline.
            if (bSelected)
            {
                var lineColor = new Pen(tabPage.BackColor);
                switch (this.Alignment)
                {
                    case TabAlignment.Top:
                        
                        // The lines run from Left+1 to Right-1, which leaves the vertical sides of
                        // the outline in place. Two rows, at Bottom and Bottom+1, are painted in
                        // the page's BackColor.
                        g.DrawLine(lineColor, recBounds.Left + 1, recBounds.Bottom, recBounds.Right - 1,
                            recBounds.Bottom);

                        g.DrawLine(lineColor, recBounds.Left + 1, recBounds.Bottom + 1, recBounds.Right - 1,
                            recBounds.Bottom + 1);
                        break;
                    case TabAlignment.Bottom:
                        // For bottom tabs the edge facing the page is the top, so three rows are
                        // covered: Top, Top-1 and Top-2.
                        g.DrawLine(lineColor, recBounds.Left + 1, recBounds.Top, recBounds.Right - 1, recBounds.Top);

                        g.DrawLine(lineColor, recBounds.Left + 1, recBounds.Top - 1, recBounds.Right - 1,
                            recBounds.Top - 1);
                        g.DrawLine(lineColor, recBounds.Left + 1, recBounds.Top - 2,
                            recBounds.Right - 1, recBounds.Top - 2);
                        break;
                }
                lineColor.Dispose();
            }
        }

        /// <summary>
        /// Draws the tab's caption 4 pixels in from the top-left corner of r, in the tab page's
        /// ForeColor.
        /// </summary>
        private void DrawTabTitle(int index, Graphics grfx, RectangleF r)
        {
            string text = "";
            StringFormat sFrm = new StringFormat();
            sFrm.Alignment = StringAlignment.Near;
            text = this.TabPages[index].Text;
            // The title is shortened only when it is longer than 14 characters and the page
            // already holds controls. For example, "QuarterlyReportSummary" (22 characters)
            // becomes "QuarterlyRepor...", while an empty page shows the full text.
            if (text.Length > 14 && this.TabPages[index].Controls.Count > 0)
            {
                text = text.Substring(0, 14) + "...";
            }
            grfx.DrawString(text, this.Font, new SolidBrush(this.TabPages[index].ForeColor), r.X + 4, r.Y + 4, sFrm);
        }

        /// <summary>
        /// Frames the page area of the selected tab; OnPaint calls it only while drawing that tab.
        /// </summary>
        private void DrawBorder(Graphics grfx)
        {
            if (this.Visible == false)
                return;

            Rectangle rec = this.DisplayRectangle;
            var Width = SystemInformation.Border3DSize.Width; // setting border size
            Pen borderPen = new Pen(SystemColors.ControlDark);
            // Inflate grows each side by the 3D border width. With a width of 2, a display
            // rectangle at (4,26) of size 300x200 becomes (2,24) of size 304x204, so the frame
            // sits just outside the page.
            rec.Inflate(Width, Width);
            grfx.DrawRectangle(borderPen, rec);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            RectangleF rec = RectangleF.Empty;
            // Clearing to BackColor wipes whatever base.OnPaint drew, so the loop below produces
            // everything visible in the tab strip.
            e.Graphics.Clear(this.BackColor);

            for (int i = 0; i < this.TabCount; ++i)
            {
                // The last tab is the "new tab" button. It gets the unselected gradient and an
                // outline but no title, and the return ends the loop. Even when the last tab is
                // selected it is drawn this way, with no close icon or page border.
                if (i == this.TabCount - 1)
                {
                    rec = (RectangleF)this.GetTabRect(i);
                    GraphicsPath path = new GraphicsPath();
                    path.AddRectangle(rec);
                    using (LinearGradientBrush lgb = new LinearGradientBrush(rec,
                                                                             SystemColors.Control,
                                                                             SystemColors.ControlLight,
                                                                             LinearGradientMode.Vertical))
                    {
                        // There are four colour stops. The jump between positions 0.4 and 0.5 (to
                        // ControlDark) gives unselected tabs a sharp two-tone band across the
                        // middle.
                        ColorBlend cb = new ColorBlend(3);
                        cb.Colors = new Color[] {SystemColors.ControlLightLight,
                                                 Color.FromArgb(255, SystemColors.ControlLight),
                                                 SystemColors.ControlDark,
                                                 SystemColors.ControlLightLight};
                        cb.Positions = new float[] {0, 0.4f, 0.5f, 1};
                        lgb.InterpolationColors = cb;
                        e.Graphics.FillPath(lgb, path);
                    }
                    path.Dispose();
                    DrawTab(e.Graphics, this.TabPages[i], i);
                    return;
                }

                // Tabs other than the selected one get the darker banded fill, an outline and a
                // title.
                if (i != this.SelectedIndex)
                {
                    rec = (RectangleF)this.GetTabRect(i);
                    GraphicsPath path = new GraphicsPath();
                    path.AddRectangle(rec);
                    using (LinearGradientBrush lgb = new LinearGradientBrush(rec,
                                                                             SystemColors.Control,
                                                                             SystemColors.ControlLight,
                                                                             LinearGradientMode.Vertical))
                    {
                        ColorBlend cb = new ColorBlend(3);
                        cb.Colors = new Color[] {SystemColors.ControlLightLight,
                                                 Color.FromArgb(255, SystemColors.ControlLight),
                                                 SystemColors.ControlDark,
                                                 SystemColors.ControlLightLight};
                        cb.Positions = new float[] {0, 0.4f, 0.5f, 1};
                        lgb.InterpolationColors = cb;
                        e.Graphics.FillPath(lgb, path);
                    }
                    path.Dispose();
                    DrawTab(e.Graphics, this.TabPages[i], i);
                    DrawTabTitle(i, e.Graphics, rec);
                }
                else
                {
                    rec = (RectangleF)this.GetTabRect(i);
                    GraphicsPath path = new GraphicsPath();
                    path.AddRectangle(rec);
                    using (LinearGradientBrush lgb = new LinearGradientBrush(rec,
                                                                             SystemColors.Control,
                                                                             SystemColors.ControlLight,
                                                                             LinearGradientMode.Vertical))
                    {
                        // The selected tab uses a softer blend of Control and ControlLight, so it
                        // stands out from the banded unselected tabs.
                        ColorBlend cb = new ColorBlend(3);
                        cb.Colors = new Color[] {SystemColors.ControlLightLight,
                                                 Color.FromArgb(255, SystemColors.Control),
                                                 SystemColors.ControlLight,
                                                 SystemColors.Control};
                        cb.Positions = new float[] {0, 0.4f, 0.5f, 1};
                        lgb.InterpolationColors = cb;
                        e.Graphics.FillPath(lgb, path);
                        // The gray close icon is placed 16 pixels in from the right edge and 2
                        // down. OnMouseDown hit-tests for the close button using its own
                        // rectangle, not the icon's position.
                        e.Graphics.DrawIcon(Resources.tab_close_gray, (int)(rec.X + rec.Width - 16), (int)rec.Y + 2);

                        // The page border is drawn before the tab outline. DrawTab can then paint
                        // over the border segment under the selected tab and open it into the
                        // page.
                        DrawBorder(e.Graphics);

                        DrawTab(e.Graphics, this.TabPages[i], i);
                        DrawTabTitle(i, e.Graphics, rec);
                    }
                    path.Dispose();
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Drawing here goes straight onto the control, outside the paint cycle. Any highlight
            // stays until the next OnPaint, for example the one triggered by OnMouseLeave.
            using (Graphics g = this.CreateGraphics())
            using (var blue = new SolidBrush(Color.White))
            {
            g.SmoothingMode = SmoothingMode.AntiAlias;

            for (int i = 0; i < TabCount; ++i)
            {
                var recBounds = (RectangleF)this.GetTabRect(i);
                // This is the close-button hit area. It is anchored to the tab's right edge, but
                // its Y is fixed at 4 rather than the tab's Top. For a tab at X=100 with width 120
                // and height 22, it spans X 201 to 220 and Y 4 to 21.
                var recClose = new RectangleF(recBounds.X + recBounds.Width - 19, 4, (recBounds.Height - 3),
                                              (recBounds.Height - 5));
                var location = new Point(e.X, e.Y);

                // Hovering the last tab repaints it with the highlight gradient and the new-tab
                // icon, then stops. Tabs after it do not exist, so nothing is skipped.
                if (i == this.TabCount - 1 && recBounds.Contains(location))
                {
                    using (LinearGradientBrush lgb = new LinearGradientBrush(recBounds,
                                                                             SystemColors.Control,
                                                                             SystemColors.ControlLight,
                                                                             LinearGradientMode.Vertical))
                    {
                        ColorBlend cb = new ColorBlend(3);
                        cb.Colors = new Color[] {SystemColors.ControlLightLight,
                                                 Color.FromArgb(255, SystemColors.Control),
                                                 SystemColors.ControlLight,
                                                 SystemColors.Control};
                        cb.Positions = new float[] {0, 0.4f, 0.5f, 1};
                        lgb.InterpolationColors = cb;
                        g.FillRectangle(lgb, recBounds);
                    }
                    g.DrawIcon(Resources.new_tab, (int)(recBounds.X + recBounds.Width - 20), (int)recBounds.Y + 2);

                    tabIndex = i;

                    DrawTab(g, this.TabPages[i], i);
                    return;
                }

                // Inside the selected tab's close area, the gray icon drawn by OnPaint is
                // overdrawn with the normal close icon at the same spot.
                if (this.TabPages[i].Equals(SelectedTab) && recClose.Contains(new Point(e.X, e.Y)))
                {
                    g.DrawIcon(Resources.tab_close, (int)(recBounds.X + recBounds.Width - 16), (int)recBounds.Y + 2);
                    tabIndex = i;
                    DrawTab(g, this.TabPages[i], i);
                }

                // Unselected tabs get the hover gradient with their title redrawn on top. Their
                // close area is checked too, so the close icon can show on a hovered unselected
                // tab.
                if (i != this.SelectedIndex)
                {
                    recBounds = (RectangleF)this.GetTabRect(i);
                    if (recBounds.Contains(location))
                    {
                        using (LinearGradientBrush lgb = new LinearGradientBrush(recBounds,
                                                                                 SystemColors.Control,
                                                                                 SystemColors.ControlLight,
                                                                                 LinearGradientMode.Vertical))
                        {
                            ColorBlend cb = new ColorBlend(3);
                            cb.Colors = new Color[] {SystemColors.ControlLightLight,
                                                     Color.FromArgb(255, SystemColors.Control),
                                                     SystemColors.ControlLight,
                                                     SystemColors.Control};
                            cb.Positions = new float[] {0, 0.4f, 0.5f, 1};
                            lgb.InterpolationColors = cb;
                            g.FillRectangle(lgb, recBounds);

                            DrawTabTitle(i, g, (RectangleF)recBounds);
                            DrawTab(g, this.TabPages[i], i);
                            tabIndex = i;
                        }
                    }
                    if (recClose.Contains(new Point(e.X, e.Y)))
                    {
                        g.DrawIcon(Resources.tab_close, (int)(recBounds.X + recBounds.Width - 16),
                                   (int)recBounds.Y + 2);
                        tabIndex = i;
                        DrawTab(g, this.TabPages[i], i);
                    }
                }
            }
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            Graphics g = this.CreateGraphics();
            g.SmoothingMode = SmoothingMode.AntiAlias;
            SolidBrush blue = new SolidBrush(Color.White);
            // recBounds is computed only when tabIndex is still a valid index. The Invalidate call
            // then repaints the whole control, which removes every hover effect OnMouseMove drew.
            Rectangle recBounds = tabIndex < this.TabCount ? this.GetTabRect(tabIndex) : Rectangle.Empty;
            this.Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Graphics g = this.CreateGraphics();
            // This captures the selected tab's rectangle before any event handlers run. The
            // left-click close test below uses this rectangle, not the tab under the pointer.
            RectangleF recBounds = (RectangleF)this.GetTabRect(this.SelectedIndex);

            // A middle click closes the tab under the pointer. The last tab is
            // excluded because it is the "new tab" button.
            if (e.Button == MouseButtons.Middle)
            {
                for (int i = 0; i < this.TabCount - 1; ++i)
                {
                    if (this.GetTabRect(i).Contains(e.Location))
                    {
                        if (this.OnClose != null)
                            this.OnClose(this, new CloseEventArgs(i));
                        break;
                    }
                }
            }

            // The close rectangle uses the same formula as OnMouseMove, so the clickable area
            // matches the hover area for the selected tab.
            recBounds = new RectangleF(recBounds.X + recBounds.Width - 19, 4, (recBounds.Height - 3),
                                       (recBounds.Height - 5));
            Point location = new Point(e.X, e.Y);
            // Left-click close is ignored when the selected tab is the last one, because that tab
            // has no page to close.
            if (e.Button == MouseButtons.Left && this.SelectedIndex != this.TabPages.Count - 1 && recBounds.Contains(location))
            {
                if (this.OnClose != null)
                    this.OnClose(this, new CloseEventArgs(SelectedIndex));
            }

            // This check is separate from the close handling, so it runs on any mouse button. It
            // also reads SelectedIndex again, after the OnClose handlers may have changed the
            // pages.
            if (this.SelectedIndex == this.TabPages.Count - 1)
            {
                if (this.OnAddEmptyTab != null)
                    OnAddEmptyTab(this, new EventArgs());
            }
        }
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. Pens, brushes and icons used in
            // drawing are not owned through components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
