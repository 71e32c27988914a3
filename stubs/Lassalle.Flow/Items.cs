// Stands in for Lassalle AddFlow's diagram items: Node, Link, their collections, style objects and enums.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Lassalle.Flow
{
    public enum ArrowAngle { _30 }
    public enum Jump { None, Bridge }
    public enum JumpSize { Small }
    public enum LineStyle { Solid, Dotted }
    public enum LinkCreationMode { None, ManualDraw }
    public enum ScrollbarsDisplayMode { IfNeeded }
    public enum ShapeOrientation { Flat }
    public enum ShapeStyle { Round }

    public class Shape
    {
        /// <summary>
        /// The style and orientation are ignored in this stub, and every node is painted as a plain
        /// rectangle, whereas AddFlow draws the chosen shape.
        /// </summary>
        public Shape(ShapeStyle style, ShapeOrientation orientation) { }
    }

    public class Arrow
    {
        public ArrowAngle Angle { get; set; }
        public bool Filled { get; set; }
    }

    public class Line
    {
        public LineStyle Style { get; set; }
    }

    /// <summary>Style given to links the user draws.</summary>
    public class DefLink
    {
        public DefLink() { ArrowDst = new Arrow(); Line = new Line(); }
        public Arrow ArrowDst { get; private set; }
        public Line Line { get; private set; }
        public Jump Jump { get; set; }
    }

    /// <summary>Style copied into each new Node (only its colour is drawn).</summary>
    public class DefNode
    {
        public DockStyle Dock { get; set; }
        public bool Gradient { get; set; }
        public Color GradientColor { get; set; } = Color.White;
        public LinearGradientMode GradientMode { get; set; }
        public Shape Shape { get; set; }
    }

    /// <summary>Common base of Node and Link (what AddFlow.SelectedItem holds).</summary>
    public abstract class Item
    {
    }

    public class Node : Item
    {
        internal AddFlow Flow;
        internal RectangleF Rect;
        internal Color Color;

        public Node(float left, float top, float width, float height, string text, DefNode defNodeProp)
        {
            Rect = new RectangleF(left, top, width, height);
            Text = text;
            Color = defNodeProp.GradientColor;
            Links = new LinkCollection(this);
            InLinks = new LinkCollection(this);
        }

        public string Text { get; private set; }
        /// <summary>Outgoing links.</summary>
        public LinkCollection Links { get; private set; }
        /// <summary>Incoming links.</summary>
        public LinkCollection InLinks { get; private set; }
        /// <summary>Position in AddFlow.Nodes (insertion order).</summary>
        public int Index { get { return Flow.Nodes.IndexOf(this); } }
    }

    public class Link : Item
    {
        public Link() { ArrowDst = new Arrow(); Line = new Line(); }
        internal Node Org;
        public Node Dst { get; internal set; }
        public Arrow ArrowDst { get; private set; }
        public Line Line { get; private set; }
        /// <summary>
        /// Jump is stored but never read when painting, so crossing links get no bridges here,
        /// unlike AddFlow.
        /// </summary>
        public Jump Jump { get; set; }
    }

    public class LinkCollection
    {
        readonly Node owner;
        internal readonly List<Link> List = new List<Link>();
        internal LinkCollection(Node owner) { this.owner = owner; }

        public int Count { get { return List.Count; } }
        public Link this[int index] { get { return List[index]; } }

        /// <summary>Joins the owner node to dst with the link.</summary>
        public void Add(Link link, Node dst)
        {
            link.Org = owner;
            link.Dst = dst;
            owner.Links.List.Add(link);
            dst.InLinks.List.Add(link);
            if (owner.Flow != null) owner.Flow.Changed();
        }
    }

    public class NodeCollection
    {
        readonly AddFlow flow;
        readonly List<Node> list = new List<Node>();
        internal NodeCollection(AddFlow flow) { this.flow = flow; }

        public int Count { get { return list.Count; } }
        public Node this[int index] { get { return list[index]; } }
        internal int IndexOf(Node node) { return list.IndexOf(node); }
        internal IEnumerable<Node> All { get { return list; } }

        public void Add(Node node)
        {
            node.Flow = flow;
            list.Add(node);
            flow.Changed();
        }

        public void Clear()
        {
            list.Clear();
            flow.Select(null);
        }
    }

    public class BeforeAddLinkEventArgs : System.EventArgs
    {
        internal BeforeAddLinkEventArgs(Node org, Node dst) { Org = org; Dst = dst; Cancel = new CancelEventArgs(); }
        public Node Org { get; private set; }
        public Node Dst { get; private set; }
        /// <summary>Set Cancel.Cancel to refuse the link.</summary>
        public CancelEventArgs Cancel { get; private set; }
    }

    public class BeforeChangeDstEventArgs : System.EventArgs
    {
        internal BeforeChangeDstEventArgs(Node dst) { Dst = dst; Cancel = new CancelEventArgs(); }
        /// <summary>The node the link end is being moved to.</summary>
        public Node Dst { get; private set; }
        public CancelEventArgs Cancel { get; private set; }
    }
}
