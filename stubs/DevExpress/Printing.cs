// Stand-in for DevExpress.XtraPrinting: print preview of what a control paints, cut into pages.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting
{
    public interface IPrintable { }

    public static class PrintHelper
    {
        /// <summary>
        /// This is always true here; DevExpress reports whether its printing library can be loaded.
        /// </summary>
        public static bool IsPrintingAvailable { get { return true; } }
        /// <summary>
        /// Only GridControl and ChartControl get a preview; any other IPrintable is silently
        /// ignored, while DevExpress previews any printable component.
        /// </summary>
        public static void ShowPreview(IPrintable printable)
        {
            XtraGrid.GridControl g = printable as XtraGrid.GridControl;
            if (g != null) g.ShowPrintPreview();
            else if (printable is XtraCharts.ChartControl) ((XtraCharts.ChartControl)printable).ShowPrintPreview();
        }

        internal static void Text(Graphics g, string s, Font f, Color c, Rectangle r)
        {
            using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
            using (Brush b = new SolidBrush(c))
                g.DrawString(s ?? "", f, b, r, sf);
        }

        // Draws page i of content of the given size, scaled down to the page width; true when more pages follow.
        static bool Page(Graphics g, Rectangle m, Size size, Action<Graphics> paint, int i)
        {
            float k = Math.Min(1f, (float)m.Width / Math.Max(1, size.Width)), h = m.Height / k;
            GraphicsState st = g.Save();
            g.SetClip(m);
            g.TranslateTransform(m.X, m.Y);
            g.ScaleTransform(k, k);
            g.TranslateTransform(0, -i * h);
            paint(g);
            g.Restore(st);
            return (i + 1) * h < size.Height;
        }

        // Without an installed printer the preview control cannot lay out pages, so the pages are shown as pictures.
        internal static void Preview(Control owner, Size size, Action<Graphics> paint)
        {
            using (PrintDocument doc = new PrintDocument())
            using (PrintPreviewDialog dlg = new PrintPreviewDialog { Document = doc, Size = new Size(900, 700) })
            {
                int n = 0;
                doc.PrintPage += (s, e) => { e.HasMorePages = Page(e.Graphics, e.MarginBounds, size, paint, n++); if (!e.HasMorePages) n = 0; };
                if (!doc.PrinterSettings.IsValid)
                {
                    dlg.PrintPreviewControl.Visible = false;
                    FlowLayoutPanel p = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = SystemColors.AppWorkspace };
                    bool more = true;
                    for (int i = 0; more && i < 50; i++)
                    {
                        Bitmap b = new Bitmap(850, 1100);
                        using (Graphics g = Graphics.FromImage(b)) { g.Clear(Color.White); more = Page(g, new Rectangle(100, 100, 650, 900), size, paint, i); }
                        p.Controls.Add(new PictureBox { Image = b, Size = b.Size });
                    }
                    dlg.Controls.Add(p);
                    p.BringToFront();
                }
                dlg.ShowDialog(owner.FindForm());
            }
        }
    }
}
