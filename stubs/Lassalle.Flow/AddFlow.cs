// Stands in for Lassalle AddFlow: a scrollable canvas that paints nodes and links and lets the user draw, re-target, select and delete links.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Lassalle.Flow
{
    public class AddFlow : ScrollableControl
    {
        public delegate void BeforeAddLinkEventHandler(object sender, BeforeAddLinkEventArgs e);
        public delegate void BeforeChangeDstEventHandler(object sender, BeforeChangeDstEventArgs e);

        public event BeforeAddLinkEventHandler BeforeAddLink;
        public event BeforeChangeDstEventHandler BeforeChangeDst;

        int updating;
        Node dragOrg;        // node a new link is drawn from
        Link dragLink;       // selected link whose destination end is being moved
        Point dragPoint;     // current mouse position (diagram coordinates)
        BorderStyle border;

        public AddFlow()
        {
            Nodes = new NodeCollection(this);
            DefNodeProp = new DefNode();
            DefLinkProp = new DefLink();
            BackColor = Color.White;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.Selectable, true);
        }

        public NodeCollection Nodes { get; private set; }
        public DefNode DefNodeProp { get; private set; }
        public DefLink DefLinkProp { get; private set; }
        public Item SelectedItem { get; private set; }
        public LinkCreationMode LinkCreationMode { get; set; }
        /// <summary>
        /// CanDrawNode, CanLabelEdit, JumpSize, PageUnit and ScrollbarsDisplayMode are only stored
        /// here and nothing reads them, so the user can never draw nodes or edit labels and no page
        /// unit is applied, whereas AddFlow acts on each of these settings.
        /// </summary>
        public bool CanDrawNode { get; set; }
        public bool CanLabelEdit { get; set; }
        public JumpSize JumpSize { get; set; }
        public GraphicsUnit PageUnit { get; set; }
        public ScrollbarsDisplayMode ScrollbarsDisplayMode { get; set; }
        public BorderStyle BorderStyle { get { return border; } set { border = value; Invalidate(); } }

        public void BeginUpdate() { updating++; }
        public void EndUpdate() { if (updating > 0) updating--; Changed(); }
        internal void Changed()
        {
            if (updating > 0) return;
            // As AddFlow does, the scrollable area grows to hold every node.
            Size min = AutoScrollMinSize;
            foreach (Node n in Nodes.All) min = new Size(Math.Max(min.Width, (int)Math.Ceiling(n.Rect.Right) + 4), Math.Max(min.Height, (int)Math.Ceiling(n.Rect.Bottom) + 4));
            if (min != AutoScrollMinSize) AutoScrollMinSize = min;
            Invalidate();
        }
        internal void Select(Item item) { SelectedItem = item; Changed(); }

        /// <summary>Deletes the selected link (the code deletes nothing else).</summary>
        public void DeleteSel()
        {
            Link lnk = SelectedItem as Link;
            if (lnk != null)
            {
                lnk.Org.Links.List.Remove(lnk);
                lnk.Dst.InLinks.List.Remove(lnk);
            }
            Select(null);
        }

        #region Mouse

        Point ToDiagram(Point p) { return new Point(p.X - AutoScrollPosition.X, p.Y - AutoScrollPosition.Y); }

        Node NodeAt(Point p)
        {
            Node hit = null;
            foreach (Node n in Nodes.All) if (n.Rect.Contains(p)) hit = n;
            return hit;
        }

        Link LinkAt(Point p)
        {
            foreach (Node n in Nodes.All)
                foreach (Link l in n.Links.List)
                {
                    PointF a, b;
                    Ends(l, out a, out b);
                    if (Distance(p, a, b) <= 4) return l;
                }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            Point p = ToDiagram(e.Location);
            dragPoint = p;
            Link sel = SelectedItem as Link;
            if (sel != null)
            {
                PointF a, b;
                Ends(sel, out a, out b);
                if (Math.Abs(p.X - b.X) <= 6 && Math.Abs(p.Y - b.Y) <= 6) { dragLink = sel; return; }
            }
            Node nd = NodeAt(p);
            Select((Item)nd ?? LinkAt(p));
            if (nd != null && LinkCreationMode == LinkCreationMode.ManualDraw) dragOrg = nd;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragOrg == null && dragLink == null) return;
            dragPoint = ToDiagram(e.Location);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Node org = dragOrg;
            Link lnk = dragLink;
            dragOrg = null;
            dragLink = null;
            Node dst = NodeAt(ToDiagram(e.Location));
            if (org != null && dst != null && dst != org)
            {
                BeforeAddLinkEventArgs a = new BeforeAddLinkEventArgs(org, dst);
                if (BeforeAddLink != null) BeforeAddLink(this, a);
                if (!a.Cancel.Cancel)
                {
                    Link n = new Link();
                    // Only the line style of DefLinkProp reaches a new link; its ArrowDst and Jump
                    // are not copied, and DrawLink always paints the same filled head, unlike
                    // AddFlow, which gives newly drawn links all of the default link properties.
                    n.Line.Style = DefLinkProp.Line.Style;
                    org.Links.Add(n, dst);
                    SelectedItem = n;
                }
            }
            else if (lnk != null && dst != null && dst != lnk.Dst)
            {
                BeforeChangeDstEventArgs a = new BeforeChangeDstEventArgs(dst);
                if (BeforeChangeDst != null) BeforeChangeDst(this, a);
                if (!a.Cancel.Cancel)
                {
                    lnk.Dst.InLinks.List.Remove(lnk);
                    lnk.Dst = dst;
                    dst.InLinks.List.Add(lnk);
                }
            }
            Invalidate();
        }

        #endregion

        #region Painting

        protected override void OnScroll(ScrollEventArgs se) { base.OnScroll(se); Invalidate(); }

        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); Invalidate(); }

        static PointF Center(RectangleF r) { return new PointF(r.X + r.Width / 2, r.Y + r.Height / 2); }

        // Point where the line from the centre of r towards p leaves r.
        static PointF Edge(RectangleF r, PointF p)
        {
            PointF c = Center(r);
            float dx = p.X - c.X, dy = p.Y - c.Y;
            if (dx == 0 && dy == 0) return c;
            float t = Math.Min(dx == 0 ? float.MaxValue : r.Width / 2 / Math.Abs(dx), dy == 0 ? float.MaxValue : r.Height / 2 / Math.Abs(dy));
            return t >= 1 ? c : new PointF(c.X + dx * t, c.Y + dy * t);
        }

        static void Ends(Link l, out PointF a, out PointF b)
        {
            a = Edge(l.Org.Rect, Center(l.Dst.Rect));
            b = Edge(l.Dst.Rect, Center(l.Org.Rect));
        }

        static float Distance(PointF p, PointF a, PointF b)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
            float t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len));
            float x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return (float)Math.Sqrt(x * x + y * y);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (updating > 0) return;
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            GraphicsState state = g.Save();
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            foreach (Node n in Nodes.All) foreach (Link l in n.Links.List) DrawLink(g, l);
            foreach (Node n in Nodes.All) DrawNode(g, n);
            if (dragOrg != null || dragLink != null)
                using (Pen p = new Pen(Color.Gray) { DashStyle = DashStyle.Dash })
                    g.DrawLine(p, dragOrg != null ? Center(dragOrg.Rect) : Center(dragLink.Org.Rect), dragPoint);
            g.Restore(state);
            if (border != BorderStyle.None)
                ControlPaint.DrawBorder(g, ClientRectangle, Color.Gray, border == BorderStyle.Fixed3D ? ButtonBorderStyle.Inset : ButtonBorderStyle.Solid);
        }

        void DrawNode(Graphics g, Node n)
        {
            RectangleF r = n.Rect;
            using (Brush b = new SolidBrush(n.Color))
                g.FillRectangle(b, r);
            using (Pen p = new Pen(n == SelectedItem ? Color.Blue : Color.Black, n == SelectedItem ? 2 : 1))
                g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
            using (StringFormat f = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                g.DrawString(n.Text, Font, Brushes.Black, r, f);
        }

        void DrawLink(Graphics g, Link l)
        {
            PointF a, b;
            Ends(l, out a, out b);
            bool sel = l == SelectedItem;
            Color c = sel ? Color.Blue : Color.Black;
            using (Pen p = new Pen(c, sel ? 2 : 1))
            {
                if (l.Line.Style == LineStyle.Dotted) p.DashStyle = DashStyle.Dot;
                g.DrawLine(p, a, b);
            }
            double ang = Math.Atan2(b.Y - a.Y, b.X - a.X), half = Math.PI / 12; // 30 degree head
            PointF[] head = {
                b,
                new PointF(b.X - (float)(10 * Math.Cos(ang - half)), b.Y - (float)(10 * Math.Sin(ang - half))),
                new PointF(b.X - (float)(10 * Math.Cos(ang + half)), b.Y - (float)(10 * Math.Sin(ang + half))) };
            using (Brush br = new SolidBrush(c))
                g.FillPolygon(br, head);
            if (sel)
                foreach (PointF h in new[] { a, b }) g.FillRectangle(Brushes.Blue, h.X - 3, h.Y - 3, 6, 6);
        }

        #endregion
    }
}
