// Stand-in for DevExpress.XtraBars (bar manager, tool bars, menus), shown as WinForms ToolStrips.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarCanDockStyle { Bottom }
    public enum BarDockStyle { Top, Bottom }
    public enum BarItemPaintStyle { CaptionInMenu, CaptionGlyph }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }

    public class BarShortcut
    {
        /// <summary>
        /// The key is discarded, so this stub binds no keyboard shortcut. In DevExpress, pressing
        /// an item's ItemShortcut clicks that item.
        /// </summary>
        public BarShortcut(Keys key) { }
    }

    public class BarItem : Component
    {
        internal BarManager Manager;
        string caption = "";
        bool enabled = true;
        internal void Changed() { if (Manager != null) Manager.Invalidate(); }
        public string Caption { get { return caption; } set { caption = value; Changed(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public string Hint { get; set; }
        public int Id { get; set; }
        public int ImageIndex { get; set; } = -1;
        public BarShortcut ItemShortcut { get; set; }
        public string Name { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public object Tag { get; set; }
        public event ItemClickEventHandler ItemClick;
        public void PerformClick() { Click(null); }
        internal virtual void Click(BarItemLink link)
        {
            if (!Enabled) return;
            if (ItemClick != null) ItemClick(this, new ItemClickEventArgs(this, link));
        }
    }

    public class BarButtonItem : BarItem { }

    public class BarStaticItem : BarItem
    {
        public StringAlignment TextAlignment { get; set; }
    }

    public class BarCheckItem : BarItem
    {
        bool isChecked;
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                Changed();
                if (CheckedChanged != null) CheckedChanged(this, new ItemClickEventArgs(this, null));
            }
        }
        public event ItemClickEventHandler CheckedChanged;
        internal override void Click(BarItemLink link)
        {
            if (!Enabled) return;
            Checked = !Checked;
            base.Click(link);
        }
    }

    public class BarSubItem : BarItem
    {
        public BarSubItem() { ItemLinks = new BarItemLinkCollection(() => Manager); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public LinksInfo LinksPersistInfo { get; private set; }
        public BarItemLink AddItem(BarItem item) { return ItemLinks.Add(item, false); }
        public void RemoveLink(BarItemLink link) { ItemLinks.Remove(link); }
        public void ClearLinks() { ItemLinks.Clear(); }
    }

    public class BarItemLink
    {
        internal BarItemLinkCollection Owner;
        bool beginGroup, visible = true;
        internal BarItemLink(BarItem item, bool beginGroup) { Item = item; this.beginGroup = beginGroup; }
        public BarItem Item { get; private set; }
        public bool BeginGroup { get { return beginGroup; } set { beginGroup = value; Owner.Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Owner.Changed(); } }
    }

    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        List<BarItemLink> list = new List<BarItemLink>();
        Func<BarManager> manager;
        internal BarItemLinkCollection(Func<BarManager> manager) { this.manager = manager; }
        internal void Changed() { BarManager m = manager(); if (m != null) m.Invalidate(); }
        public int Count { get { return list.Count; } }
        public BarItemLink this[int index] { get { return list[index]; } }
        internal BarItemLink Add(BarItem item, bool beginGroup)
        {
            BarItemLink l = new BarItemLink(item, beginGroup) { Owner = this };
            list.Add(l);
            Changed();
            return l;
        }
        internal void Remove(BarItemLink link) { list.Remove(link); Changed(); }
        internal void Clear() { list.Clear(); Changed(); }
        public IEnumerator<BarItemLink> GetEnumerator() { return list.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        internal BarItem Item;
        internal bool BeginGroup;
    }

    // Designer links of a bar or sub-menu; they become its first ItemLinks.
    public class LinksInfo
    {
        BarItemLinkCollection links;
        internal LinksInfo(BarItemLinkCollection links) { this.links = links; }
        public void AddRange(LinkPersistInfo[] items) { foreach (LinkPersistInfo i in items) links.Add(i.Item, i.BeginGroup); }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        internal BarManager Manager;
        internal ToolStrip Strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = System.Windows.Forms.DockStyle.Top };
        public Bar() { ItemLinks = new BarItemLinkCollection(() => Manager); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public string BarName { get; set; }
        public string Text { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public Point FloatLocation { get; set; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public BarItemLinkCollection ItemLinks { get; private set; }
        public LinksInfo LinksPersistInfo { get; private set; }
    }

    public class Bars : Collection<Bar>
    {
        BarManager m;
        internal Bars(BarManager m) { this.m = m; }
        protected override void InsertItem(int index, Bar item) { item.Manager = m; base.InsertItem(index, item); m.Invalidate(); }
        public void AddRange(Bar[] bars) { foreach (Bar b in bars) Add(b); }
    }

    public class BarItems : Collection<BarItem>
    {
        BarManager m;
        internal BarItems(BarManager m) { this.m = m; }
        protected override void InsertItem(int index, BarItem item) { item.Manager = m; base.InsertItem(index, item); }
        public void AddRange(BarItem[] items) { foreach (BarItem i in items) Add(i); }
    }

    public class BarDockControls : List<BarDockControl> { }

    public class BarDockControl : Control
    {
        public BarDockControl() { TabStop = false; }
    }

    public class BarManager : Component, ISupportInitialize
    {
        bool init = true, pending;
        public BarManager(IContainer container) { Bars = new Bars(this); Items = new BarItems(this); if (container != null) container.Add(this); }
        public Bars Bars { get; private set; }
        public BarItems Items { get; private set; }
        public BarDockControls DockControls { get; } = new BarDockControls();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public Control Form { get; set; }
        public object Images { get; set; }
        /// <summary>
        /// StatusBar is only stored, and its strip is laid out like any other bar. DevExpress draws
        /// the status bar across the bottom of the form.
        /// </summary>
        public Bar StatusBar { get; set; }
        public int MaxItemId { get; set; }
        public bool AllowCustomization { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool ShowFullMenus { get; set; }
        public void BeginInit() { init = true; }
        public void EndInit() { init = false; Build(); }

        // Rebuilds the tool strips; deferred to the message loop once the form has a window.
        internal void Invalidate()
        {
            if (init || pending) return;
            if (Form != null && Form.IsHandleCreated) { pending = true; Form.BeginInvoke((Action)Build); }
            else Build();
        }

        void Build()
        {
            pending = false;
            if (init) return;
            foreach (Bar bar in Bars)
            {
                if (bar.Strip.Parent == null) Place(bar);
                bar.Strip.SuspendLayout();
                bar.Strip.Items.Clear();
                bar.Strip.Items.AddRange(MakeItems(bar.ItemLinks, true));
                bar.Strip.ResumeLayout();
            }
            foreach (BarDockControl dc in DockControls)
            {
                int h = 0;
                foreach (Control c in dc.Controls) h += c.Height;
                if (dc.Dock == DockStyle.Top || dc.Dock == DockStyle.Bottom) dc.Height = h;
                else if (dc.Dock == DockStyle.Left || dc.Dock == DockStyle.Right) dc.Width = 0;
            }
        }

        void Place(Bar bar)
        {
            DockStyle want = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
            // Only top and bottom placement exist in this stub, and DockRow, DockCol and
            // FloatLocation are ignored. DevExpress uses them to order bars within a dock and to
            // float them.
            Control host = DockControls.Find(d => d.Dock == want) ?? Form;
            if (host == null) return;
            bar.Strip.Dock = host is BarDockControl ? DockStyle.Top : want;
            host.Controls.Add(bar.Strip);
            bar.Strip.SendToBack(); // docks before the form's Fill control, not over it
        }

        ToolStripItem[] MakeItems(BarItemLinkCollection links, bool top)
        {
            List<ToolStripItem> list = new List<ToolStripItem>();
            foreach (BarItemLink link in links)
            {
                BarItem item = link.Item;
                if (item.Manager == null) item.Manager = this;
                if (!link.Visible) continue;
                if (link.BeginGroup && list.Count > 0) list.Add(new ToolStripSeparator());
                list.Add(MakeItem(link, top));
            }
            return list.ToArray();
        }

        ToolStripItem MakeItem(BarItemLink link, bool top)
        {
            BarItem item = link.Item;
            BarSubItem sub = item as BarSubItem;
            BarCheckItem check = item as BarCheckItem;
            ToolStripItem t;
            if (sub != null)
            {
                ToolStripDropDownItem d = top ? (ToolStripDropDownItem)new ToolStripDropDownButton() : new ToolStripMenuItem();
                d.DropDownItems.AddRange(MakeItems(sub.ItemLinks, false));
                t = d;
            }
            else if (item is BarStaticItem) t = new ToolStripLabel();
            else if (top) t = new ToolStripButton { Checked = check != null && check.Checked };
            else t = new ToolStripMenuItem { Checked = check != null && check.Checked };
            t.Text = item.Caption;
            t.Image = ImageCollection.Get(Images, item.ImageIndex);
            // Every item shows both image and text whatever its PaintStyle. In DevExpress,
            // CaptionInMenu shows only the image when the item sits on a toolbar.
            t.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            t.Enabled = item.Enabled;
            t.ToolTipText = item.Hint;
            if (sub == null) t.Click += (s, e) => item.Click(link);
            return t;
        }
    }
}

namespace DevExpress.XtraBars.Localization
{
    public class BarLocalizer
    {
        public static BarLocalizer Active { get; set; }
    }
}
