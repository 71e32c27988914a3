// Stand-in for DevExpress.XtraNavBar: groups with clickable item links, painted as a simple list.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraNavBar
{
    public enum NavBarViewKind { NavigationPane }
    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);

    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; }
    }

    public class NavBarItem : Component
    {
        public string Caption { get; set; }
        public string Name { get; set; }
        public int SmallImageIndex { get; set; } = -1;
        public object Tag { get; set; }
        public event NavBarLinkEventHandler LinkClicked;
        internal void RaiseLinkClicked(NavBarItemLink link) { if (LinkClicked != null) LinkClicked(this, new NavBarLinkEventArgs(link)); }
    }

    public class NavBarItemLink
    {
        public NavBarItemLink(NavBarItem item) { Item = item; }
        public NavBarItem Item { get; }
        public string Caption { get { return Item.Caption; } }
    }

    public class NavLinkCollection : List<NavBarItemLink> { }
    public class NavGroupCollection : List<NavBarGroup> { }
    public class NavItemCollection : List<NavBarItem> { }
    public class OptionsNavPane { public int ExpandedWidth { get; set; } }

    public class NavBarGroup : Component
    {
        public string Caption { get; set; }
        public bool Expanded { get; set; }
        public NavLinkCollection ItemLinks { get; } = new NavLinkCollection();
        public string Name { get; set; }
        public int SelectedLinkIndex { get; set; } = -1;
        public Image SmallImage { get; set; }
    }

    public class NavBarControl : Control, ISupportInitialize
    {
        NavBarGroup active;
        NavBarItemLink selected;
        const int GroupHeight = 26, LinkHeight = 24;

        public NavBarControl() { DoubleBuffered = true; ResizeRedraw = true; BackColor = SystemColors.Window; }
        public NavBarGroup ActiveGroup { get { return active; } set { active = value; if (value != null) value.Expanded = true; Invalidate(); } }
        public bool AllowSelectedLink { get; set; }
        public string ContentButtonHint { get; set; }
        public NavGroupCollection Groups { get; } = new NavGroupCollection();
        public NavItemCollection Items { get; } = new NavItemCollection();
        public OptionsNavPane OptionsNavPane { get; } = new OptionsNavPane();
        /// <summary>
        /// NavigationPane is only stored. Every group is drawn as a header with its links listed
        /// under it when expanded, unlike DevExpress's pane, which shows one group's content at a
        /// time.
        /// </summary>
        public NavBarViewKind PaintStyleKind { get; set; }
        public object SmallImages { get; set; }

        // Until a link is clicked: the link at SelectedLinkIndex (at least the first) of the active (else first) group.
        public NavBarItemLink SelectedLink
        {
            get
            {
                if (selected != null) return selected;
                NavBarGroup g = active ?? (Groups.Count > 0 ? Groups[0] : null);
                return g == null || g.ItemLinks.Count == 0 ? null : g.ItemLinks[Math.Min(Math.Max(g.SelectedLinkIndex, 0), g.ItemLinks.Count - 1)];
            }
            set { selected = value; Invalidate(); }
        }
        public void BeginInit() { }
        public void EndInit() { }

        IEnumerable<KeyValuePair<Rectangle, object>> Entries()
        {
            int y = 0;
            foreach (NavBarGroup g in Groups)
            {
                yield return new KeyValuePair<Rectangle, object>(new Rectangle(0, y, Width, GroupHeight), g);
                y += GroupHeight;
                if (!g.Expanded) continue;
                foreach (NavBarItemLink l in g.ItemLinks)
                {
                    yield return new KeyValuePair<Rectangle, object>(new Rectangle(0, y, Width, LinkHeight), l);
                    y += LinkHeight;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics gr = e.Graphics;
            using (Font bold = new Font(Font, FontStyle.Bold))
                foreach (KeyValuePair<Rectangle, object> i in Entries())
                {
                    Rectangle r = i.Key;
                    NavBarGroup g = i.Value as NavBarGroup;
                    NavBarItemLink l = i.Value as NavBarItemLink;
                    if (g != null)
                    {
                        gr.FillRectangle(SystemBrushes.Control, r);
                        gr.DrawLine(SystemPens.ControlDark, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
                        if (g.SmallImage != null) gr.DrawImage(g.SmallImage, r.X + 4, r.Y + (r.Height - 16) / 2, 16, 16);
                        TextRenderer.DrawText(gr, g.Caption, bold, new Rectangle(r.X + 24, r.Y, r.Width - 24, r.Height), ForeColor, TextFormatFlags.VerticalCenter);
                        continue;
                    }
                    if (l == SelectedLink) gr.FillRectangle(SystemBrushes.Highlight, r);
                    Image im = ImageCollection.Get(SmallImages, l.Item.SmallImageIndex);
                    if (im != null) gr.DrawImage(im, r.X + 10, r.Y + (r.Height - 16) / 2, 16, 16);
                    TextRenderer.DrawText(gr, l.Caption, Font, new Rectangle(r.X + 30, r.Y, r.Width - 30, r.Height),
                        l == SelectedLink ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            foreach (KeyValuePair<Rectangle, object> i in Entries())
            {
                if (!i.Key.Contains(e.Location)) continue;
                NavBarGroup g = i.Value as NavBarGroup;
                NavBarItemLink l = i.Value as NavBarItemLink;
                if (g != null) { g.Expanded = !g.Expanded; active = g; Invalidate(); }
                else { SelectedLink = l; l.Item.RaiseLinkClicked(l); }
                return;
            }
        }
    }
}
