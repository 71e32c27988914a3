// Stand-in for DevExpress.XtraGrid.Views.Layout (card view, one card at a time) and DevExpress.XtraLayout items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraLayout;

namespace DevExpress.XtraLayout.Utils
{
    /// <summary>
    /// The four sides are dropped in this stub, so a Padding carries no values; DevExpress's
    /// Padding keeps left, right, top and bottom.
    /// </summary>
    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom) { }
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Custom }

    public class BaseLayoutItem : Component, ISupportInitialize
    {
        public Point Location { get; set; }
        public string Name { get; set; }
        public Utils.Padding Padding { get; set; }
        public Size Size { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    public enum FieldTextAlignMode { AutoSize }
    public enum LayoutViewMode { Carousel }

    public class LayoutItemCollection : List<BaseLayoutItem> { }
    public class OptionsItemText { public int TextToControlDistance { get; set; } }
    public class LayoutViewAppearances
    {
        public AppearanceObject Card { get; } = new AppearanceObject();
        public AppearanceObject FieldCaption { get; } = new AppearanceObject();
    }
    /// <summary>
    /// CardPanel does not read Editable. Values are only painted as text and no in-place editor
    /// opens, whereas DevExpress cards can be edited.
    /// </summary>
    public class LayoutViewOptionsBehavior { public bool Editable { get; set; } = true; }
    /// <summary>
    /// Carousel settings are only stored. CardPanel draws just the focused card, flat and centred,
    /// while DevExpress's carousel mode shows several cards in perspective.
    /// </summary>
    public class LayoutViewOptionsCarouselMode
    {
        public float BottomCardAlphaLevel { get; set; }
        public int CardCount { get; set; }
        public float PitchAngle { get; set; }
    }
    public class LayoutViewOptionsCustomization
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }
    public class LayoutViewOptionsItemText { public FieldTextAlignMode AlignMode { get; set; } }
    public class LayoutViewOptionsView
    {
        public bool AllowHotTrackFields { get; set; } = true;
        public GridAnimationType AnimationType { get; set; }
        public bool ShowCardLines { get; set; } = true;
        public LayoutViewMode ViewMode { get; set; }
    }

    public class LayoutViewField : BaseLayoutItem
    {
        public int EditorPreferredWidth { get; set; }
        public Size MaxSize { get; set; }
        public Size MinSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Size TextSize { get; set; }
        public int TextToControlDistance { get; set; } = 5;
        public bool TextVisible { get; set; } = true;
    }

    public class LayoutViewCard : BaseLayoutItem
    {
        public string CustomizationFormText { get; set; }
        public GroupElementLocation ExpandButtonLocation { get; set; }
        public LayoutItemCollection Items { get; } = new LayoutItemCollection();
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
        public XtraLayout.Utils.Padding Spacing { get; set; }
        public string Text { get; set; }
    }

    public class LayoutView : BaseView
    {
        readonly CardPanel ui;
        public LayoutView() { ui = new CardPanel(this); }
        internal override Control Ui { get { return ui; } }
        internal override void Rebuild() { ui.Invalidate(); }
        internal override void Show() { ui.Invalidate(); }
        internal override Size PrintSize { get { Size s = ui.CardSize(); return new Size(s.Width + 20, RowCount * (s.Height + 10) + 10); } }
        internal override void PrintTo(Graphics g)
        {
            Size s = ui.CardSize();
            for (int i = 0; i < RowCount; i++) ui.DrawCard(g, i, new Rectangle(10, 10 + i * (s.Height + 10), s.Width, s.Height));
        }

        public GridColumnCollection Columns { get { return Cols; } }
        public LayoutViewAppearances Appearance { get; } = new LayoutViewAppearances();
        public string CardCaptionFormat { get; set; } = "{0}/{1}";
        public Size CardMinSize { get; set; } = new Size(200, 100);
        public string FieldCaptionFormat { get; set; } = "{0}:";
        public LayoutItemCollection HiddenItems { get; } = new LayoutItemCollection();
        public LayoutViewOptionsBehavior OptionsBehavior { get; } = new LayoutViewOptionsBehavior();
        public LayoutViewOptionsCarouselMode OptionsCarouselMode { get; } = new LayoutViewOptionsCarouselMode();
        public LayoutViewOptionsCustomization OptionsCustomization { get; } = new LayoutViewOptionsCustomization();
        public LayoutViewOptionsItemText OptionsItemText { get; } = new LayoutViewOptionsItemText();
        public LayoutViewOptionsView OptionsView { get; } = new LayoutViewOptionsView();
        public LayoutViewCard TemplateCard { get; set; }
        /// <summary>
        /// Only collapsing raises an event here, and it can veto. Expanding happens without asking,
        /// and this stub has no CardExpanding event like the one DevExpress offers.
        /// </summary>
        public event RowAllowEventHandler CardCollapsing;

        internal bool RaiseCollapsing()
        {
            RowAllowEventArgs e = new RowAllowEventArgs();
            if (CardCollapsing != null) CardCollapsing(this, e);
            return e.Allow;
        }

        internal string Caption(int row)
        {
            List<object> a = new List<object> { row + 1, RowCount };
            a.AddRange(Cols.Select(c => GetRowCellValue(row, c)));
            try { return string.Format(CardCaptionFormat, a.ToArray()); } catch (FormatException) { return (row + 1) + "/" + RowCount; }
        }

        // Columns shown on the card: visible ones whose field is not among HiddenItems.
        internal IEnumerable<LayoutViewColumn> Fields()
        {
            return Cols.OfType<LayoutViewColumn>().Where(c => c.Visible && (c.LayoutViewField == null || !HiddenItems.Contains(c.LayoutViewField)));
        }
    }

    // Paints the focused row as a card: caption bar with a collapse button, then fields at their designer places.
    class CardPanel : Control
    {
        readonly LayoutView v;
        bool collapsed;
        Rectangle button;
        public CardPanel(LayoutView v)
        {
            this.v = v;
            DoubleBuffered = true;
            ResizeRedraw = true;
            TabStop = true;
            SetStyle(ControlStyles.Selectable, true);
            BackColor = SystemColors.AppWorkspace;
        }

        // Each shown column with its place on the card; fields without a designer place are stacked below.
        List<KeyValuePair<LayoutViewColumn, Rectangle>> Items()
        {
            List<KeyValuePair<LayoutViewColumn, Rectangle>> items = new List<KeyValuePair<LayoutViewColumn, Rectangle>>();
            int y = 0;
            foreach (LayoutViewColumn c in v.Fields())
            {
                LayoutViewField f = c.LayoutViewField;
                Rectangle r = f != null && !f.Size.IsEmpty ? new Rectangle(f.Location, f.Size) : new Rectangle(0, y, 298, 22);
                y = Math.Max(y, r.Bottom);
                items.Add(new KeyValuePair<LayoutViewColumn, Rectangle>(c, r));
            }
            return items;
        }

        internal Size CardSize()
        {
            List<KeyValuePair<LayoutViewColumn, Rectangle>> items = Items();
            return new Size(Math.Max(v.CardMinSize.Width, items.Select(i => i.Value.Right).DefaultIfEmpty().Max() + 8),
                Math.Max(v.CardMinSize.Height, items.Select(i => i.Value.Bottom).DefaultIfEmpty().Max() + 32));
        }

        internal void DrawCard(Graphics g, int row, Rectangle card)
        {
            g.FillRectangle(SystemBrushes.Window, card);
            g.FillRectangle(SystemBrushes.ActiveCaption, card.X, card.Y, card.Width, 22);
            g.DrawRectangle(SystemPens.ControlDark, card);
            XtraPrinting.PrintHelper.Text(g, v.Caption(row), Font, SystemColors.ActiveCaptionText, new Rectangle(card.X + 6, card.Y, card.Width - 30, 22));
            if (card.Height <= 24) return;
            foreach (KeyValuePair<LayoutViewColumn, Rectangle> i in Items())
            {
                Rectangle r = i.Value;
                r.Offset(card.X + 4, card.Y + 26);
                object val = v.GetRowCellValue(row, i.Key);
                if (val is byte[]) { DrawImage(g, (byte[])val, Rectangle.Inflate(r, -3, -3)); continue; }
                LayoutViewField f = i.Key.LayoutViewField;
                int tw = 0;
                if (f == null || f.TextVisible)
                {
                    string cap = string.Format(v.FieldCaptionFormat, i.Key.Caption);
                    tw = f != null && f.TextSize.Width > 0 ? f.TextSize.Width : (int)g.MeasureString(cap, Font).Width;
                    XtraPrinting.PrintHelper.Text(g, cap, Font, SystemColors.GrayText, new Rectangle(r.X + 3, r.Y, tw + 4, r.Height));
                    tw += f == null ? 5 : f.TextToControlDistance;
                }
                XtraPrinting.PrintHelper.Text(g, BaseView.Text(val, i.Key), Font, ForeColor, new Rectangle(r.X + 3 + tw, r.Y, r.Width - tw - 6, r.Height));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (v.Focus < 0) return;
            Size s = CardSize();
            if (collapsed) s.Height = 24;
            Rectangle card = new Rectangle(Math.Max(4, (Width - s.Width) / 2), Math.Max(4, (Height - s.Height) / 2), s.Width, s.Height);
            DrawCard(e.Graphics, v.Focus, card);
            button = new Rectangle(card.Right - 22, card.Y + 3, 16, 16);
            XtraPrinting.PrintHelper.Text(e.Graphics, collapsed ? "▼" : "▲", Font, SystemColors.ActiveCaptionText, button);
        }

        static void DrawImage(Graphics g, byte[] data, Rectangle r)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream(data))
                using (Image im = Image.FromStream(ms))
                {
                    float k = Math.Min((float)r.Width / im.Width, (float)r.Height / im.Height);
                    g.DrawImage(im, r.X + (r.Width - im.Width * k) / 2, r.Y + (r.Height - im.Height * k) / 2, im.Width * k, im.Height * k);
                }
            }
            catch (Exception) { g.DrawRectangle(SystemPens.ControlLight, r); }
        }

        protected override bool IsInputKey(Keys keyData) { return keyData == Keys.Left || keyData == Keys.Right || base.IsInputKey(keyData); }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (v.GridControl != null) v.GridControl.RaiseKeyDown(e);
            if (e.KeyCode == Keys.Left) v.MoveBy(-1);
            if (e.KeyCode == Keys.Right) v.MoveBy(1);
        }

        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); v.MoveBy(e.Delta > 0 ? -1 : 1); }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (button.Contains(e.Location) && v.Focus >= 0 && (collapsed || v.RaiseCollapsing()))
            {
                collapsed = !collapsed;
                Invalidate();
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (v.GridControl != null) v.GridControl.RaiseDoubleClick(e);
        }
    }
}
