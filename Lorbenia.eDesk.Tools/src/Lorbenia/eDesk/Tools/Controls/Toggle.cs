/*
 * Draws a checkbox as a switch: a rounded gray track with a circular thumb that sits at the right
 * edge when checked and at the left when unchecked.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Lorbenia.eDesk.Tools.Controls
{
    public class Toggle : CheckBox
    {
        public Toggle()
        {
            // UserPaint makes OnPaint draw the whole control in place of the standard checkbox.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            Padding = new Padding(6);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            OnPaintBackground(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = new GraphicsPath())
            {
                // Padding.All is -1 when the four sides differ, which would shift and enlarge the
                // track.
                Int32 m = Padding.All;
                // For Height 30 and the default padding 6, d is 18: two half-circle arcs at x 6
                // and Width-24 form a track spanning y 6 to 24.
                Int32 d = Height - (2 * m);
                path.AddArc(m, m, d, d, 90, 180);
                path.AddArc(Width - d - m, m, d, d, -90, 180);
                path.CloseFigure();
                e.Graphics.FillPath(Checked ? Brushes.DarkGray : Brushes.LightGray, path);
                // The thumb is taller than the track, Height-1 (29 for a 30-pixel control), so it
                // overlaps the track.
                d = Height - 1;
                Rectangle r = Checked ? new Rectangle(Width - d - 1, 0, d, d) : new Rectangle(0, 0, d, d);
                e.Graphics.FillEllipse(Checked ? Brushes.Gray : Brushes.WhiteSmoke, r);
            }
        }
    }
}
