// Stand-in for DevExpress.XtraEditors (forms, editors, buttons, panels), built on System.Windows.Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, Vertical }

    public class XtraForm : Form { }

    public static class XtraMessageBox
    {
        /// <summary>
        /// Passes the call to the WinForms MessageBox, so the dialog has system styling instead of
        /// the DevExpress skin.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(text, caption, buttons, icon); }
    }

    // Editor base: a Control hosting one WinForms control (Inner) and holding EditValue.
    public class BaseEdit : Control
    {
        internal RepositoryItem P;
        protected Control Inner;
        protected bool Sync;
        object editValue;
        protected BaseEdit(RepositoryItem p, Control inner)
        {
            P = p;
            Size = new Size(100, 20);
            if (inner != null)
            {
                Inner = inner;
                inner.Dock = DockStyle.Fill;
                inner.KeyDown += (s, e) => OnKeyDown(e);
                Controls.Add(inner);
            }
        }
        public virtual object EditValue
        {
            get { return editValue; }
            set { editValue = value; Sync = true; try { ShowValue(); } finally { Sync = false; } }
        }
        // Puts EditValue into the inner control (Sync is true meanwhile).
        protected virtual void ShowValue() { }
        // Takes a value the user entered.
        protected void UserValue(object value) { if (!Sync) editValue = value; }
        /// <summary>
        /// Both are stored but never used, so no context menu or super tooltip ever appears, unlike
        /// DevExpress, where they supply the editor's menu and tooltip.
        /// </summary>
        public object MenuManager { get; set; }
        public SuperToolTip SuperTip { get; set; }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); if (Inner != null) Inner.Focus(); }
        // Mono's TextBox takes its one-line height again when its handle is made: lay it out anew.
        protected override void OnCreateControl() { base.OnCreateControl(); PerformLayout(); }
    }

    public class TextEdit : BaseEdit
    {
        protected TextBox Box { get { return (TextBox)Inner; } }
        public TextEdit() : this(new RepositoryItemTextEdit()) { }
        protected TextEdit(RepositoryItem p) : base(p, new TextBox())
        {
            Box.TextChanged += (s, e) => { UserValue(TextToValue(Box.Text)); OnTextChanged(e); };
            P.Changed += () => { Box.PasswordChar = Properties.PasswordChar; Box.ReadOnly = P.ReadOnly; };
        }
        public RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)P; } }
        public override string Text { get { return Box.Text; } set { Box.Text = value; } }
        protected virtual object TextToValue(string text) { return text; }
        protected override void ShowValue() { Box.Text = EditValue == null || EditValue is DBNull ? "" : EditValue.ToString(); }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Box.Multiline = true; Box.ScrollBars = ScrollBars.Vertical; Box.AcceptsReturn = true; }
    }

    public class ButtonEdit : TextEdit
    {
        Panel buttons = new Panel { Dock = DockStyle.Right, Width = 0 };
        public ButtonEdit() : base(new RepositoryItemButtonEdit())
        {
            Controls.Add(buttons);
            Properties.Buttons.Changed += ShowButtons;
        }
        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)P; } }
        public event ButtonPressedEventHandler ButtonClick;
        void ShowButtons()
        {
            buttons.Controls.Clear();
            foreach (EditorButton eb in Properties.Buttons)
            {
                EditorButton b = eb;
                Button c = new Button { Text = b.Kind == ButtonPredefines.Ellipsis ? "..." : "v", Width = 20, Dock = DockStyle.Right, Padding = Padding.Empty, Font = new Font(FontFamily.GenericSansSerif, 6f) };
                c.Click += (s, e) => OnButtonClick(b);
                buttons.Controls.Add(c);
                c.BringToFront();
            }
            buttons.Width = 20 * Properties.Buttons.Count;
        }
        protected virtual void OnButtonClick(EditorButton b) { if (ButtonClick != null) ButtonClick(this, new ButtonPressedEventArgs(b)); }
    }

    public class CalcEdit : ButtonEdit
    {
        /// <summary>
        /// No calculator popup opens in this stub, unlike the DevExpress CalcEdit.
        /// </summary>
        protected override object TextToValue(string text) { decimal d; return decimal.TryParse(text, out d) ? d : 0m; }
    }

    public class ImageComboBoxEdit : BaseEdit
    {
        int sel = -1;
        ComboBox Combo { get { return (ComboBox)Inner; } }
        public ImageComboBoxEdit() : base(new RepositoryItemImageComboBox(), new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList })
        {
            Properties.Items.Changed += () => { Sync = true; try { Combo.Items.Clear(); foreach (ImageComboBoxItem i in Properties.Items) Combo.Items.Add(i); ShowValue(); } finally { Sync = false; } };
            Combo.SelectedIndexChanged += (s, e) => { if (!Sync) SelectedIndex = Combo.SelectedIndex; };
        }
        public RepositoryItemImageComboBox Properties { get { return (RepositoryItemImageComboBox)P; } }
        public event EventHandler SelectedIndexChanged;
        int IndexOf(object value)
        {
            ImageComboBoxItemCollection items = Properties.Items;
            if (sel >= 0 && sel < items.Count && Equals(items[sel].Value, value)) return sel;
            for (int i = 0; i < items.Count; i++) if (Equals(items[i].Value, value)) return i;
            return -1;
        }
        public int SelectedIndex
        {
            get { return IndexOf(EditValue); }
            set
            {
                bool ok = value >= 0 && value < Properties.Items.Count;
                int old = SelectedIndex;
                sel = ok ? value : -1;
                SetValue(ok ? Properties.Items[value].Value : null, old);
            }
        }
        public override object EditValue { get { return base.EditValue; } set { SetValue(value, SelectedIndex); } }
        void SetValue(object value, int old)
        {
            base.EditValue = value;
            if (SelectedIndex != old && SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
        }
        protected override void ShowValue() { int i = SelectedIndex; if (i < Combo.Items.Count) Combo.SelectedIndex = i; }
        public override string Text { get { int i = SelectedIndex; return i < 0 ? "" : Properties.Items[i].Description; } }
    }

    public class CheckedComboBoxEdit : BaseEdit
    {
        TextBox Box { get { return (TextBox)Inner; } }
        public CheckedComboBoxEdit() : base(new RepositoryItemCheckedComboBoxEdit(), new TextBox { ReadOnly = true })
        {
            Button b = new Button { Text = "v", Width = 20, Dock = DockStyle.Right, Padding = Padding.Empty, Font = new Font(FontFamily.GenericSansSerif, 6f) };
            b.Click += (s, e) => ShowPopup();
            Box.Click += (s, e) => ShowPopup();
            Controls.Add(b);
            Properties.Items.Changed += ShowValue;
        }
        public RepositoryItemCheckedComboBoxEdit Properties { get { return (RepositoryItemCheckedComboBoxEdit)P; } }
        /// <summary>
        /// The setter ignores its value, so assigning EditValue (or Text) checks no items;
        /// DevExpress checks the items whose values are listed in the assigned string.
        /// </summary>
        public override object EditValue { get { return Join(false); } set { } }
        string Join(bool text)
        {
            System.Collections.Generic.List<string> s = new System.Collections.Generic.List<string>();
            foreach (CheckedListBoxItem i in Properties.Items)
                if (i.CheckState == CheckState.Checked) s.Add(text ? i.ToString() : Convert.ToString(i.Value));
            return string.Join(", ", s);
        }
        protected override void ShowValue() { Box.Text = Join(true); }
        public override string Text { get { return Join(true); } set { } }
        void ShowPopup()
        {
            CheckedListBox list = new CheckedListBox { CheckOnClick = true, IntegralHeight = false };
            foreach (CheckedListBoxItem i in Properties.Items) list.Items.Add(i, i.CheckState);
            list.Size = new Size(Math.Max(Width, 120), Math.Min(200, 18 * Properties.Items.Count + 6));
            list.ItemCheck += (s, e) => { Properties.Items[e.Index].CheckState = e.NewValue; BeginInvoke((Action)ShowValue); };
            ToolStripDropDown dd = new ToolStripDropDown { Padding = Padding.Empty };
            dd.Items.Add(new ToolStripControlHost(list) { Padding = Padding.Empty, AutoSize = false, Size = list.Size });
            dd.Closed += (s, e) => dd.Dispose();
            dd.Show(this, 0, Height);
        }
    }

    public class DateEdit : BaseEdit
    {
        DateTimePicker Picker { get { return (DateTimePicker)Inner; } }
        public DateEdit() : base(new RepositoryItemDateEdit(), new DateTimePicker { Format = DateTimePickerFormat.Short })
        {
            Picker.ValueChanged += (s, e) => UserValue(Picker.Value.Date);
        }
        public RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)P; } }
        public DateTime DateTime
        {
            get { return EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue; }
            set { EditValue = value; }
        }
        /// <summary>
        /// A null or non-DateTime EditValue becomes DateTime.MinValue, which lies below the
        /// picker's MinDate, so the picker keeps its previous date instead of showing an empty box
        /// as a DevExpress DateEdit does.
        /// </summary>
        protected override void ShowValue()
        {
            DateTime d = DateTime;
            if (d >= Picker.MinDate && d <= Picker.MaxDate) Picker.Value = d;
        }
    }

    public class CheckEdit : BaseEdit
    {
        CheckBox Box { get { return (CheckBox)Inner; } }
        public CheckEdit() : base(new RepositoryItemCheckEdit(), new CheckBox())
        {
            EditValue = false;
            Box.CheckedChanged += (s, e) => UserValue(Box.Checked);
            Properties.Changed += () => Box.Text = Properties.Caption;
        }
        public RepositoryItemCheckEdit Properties { get { return (RepositoryItemCheckEdit)P; } }
        public bool Checked { get { return EditValue is bool && (bool)EditValue; } set { EditValue = value; } }
        protected override void ShowValue() { Box.Checked = Checked; }
    }

    public class PictureEdit : BaseEdit
    {
        PictureBox Box { get { return (PictureBox)Inner; } }
        public PictureEdit() : base(new RepositoryItemPictureEdit(), new PictureBox { SizeMode = PictureBoxSizeMode.Zoom }) { }
        public RepositoryItemPictureEdit Properties { get { return (RepositoryItemPictureEdit)P; } }
        public Image Image { get { return Box.Image; } set { EditValue = value; } }
        protected override void ShowValue()
        {
            byte[] b = EditValue as byte[];
            Box.Image = b != null && b.Length > 0 ? Image.FromStream(new MemoryStream(b)) : EditValue as Image;
        }
    }

    public class TrackBarControl : BaseEdit
    {
        TrackBar Bar { get { return (TrackBar)Inner; } }
        public TrackBarControl() : base(new RepositoryItemTrackBar(), new TrackBar { AutoSize = false })
        {
            EditValue = 0;
            Bar.ValueChanged += (s, e) => UserValue(Bar.Value);
        }
        public RepositoryItemTrackBar Properties { get { return (RepositoryItemTrackBar)P; } }
        public int Value { get { return Bar.Value; } set { EditValue = value; } }
        protected override void ShowValue()
        {
            int v;
            if (EditValue == null || EditValue is DBNull || !int.TryParse(EditValue.ToString(), out v)) v = 0;
            Bar.Value = Math.Max(Bar.Minimum, Math.Min(Bar.Maximum, v));
        }
    }

    public class MarqueeProgressBarControl : BaseEdit
    {
        public MarqueeProgressBarControl() : base(new RepositoryItemMarqueeProgressBar(), new ProgressBar { Style = ProgressBarStyle.Marquee }) { }
        public RepositoryItemMarqueeProgressBar Properties { get { return (RepositoryItemMarqueeProgressBar)P; } }
    }

    public class ProgressBarControl : BaseEdit
    {
        ProgressBar Bar { get { return (ProgressBar)Inner; } }
        public ProgressBarControl() : base(new RepositoryItemProgressBar(), new ProgressBar()) { }
        public RepositoryItemProgressBar Properties { get { return (RepositoryItemProgressBar)P; } }
        public int Position
        {
            get { return Bar.Value; }
            set { Bar.Maximum = Properties.Maximum; Bar.Value = Math.Max(0, Math.Min(Properties.Maximum, value)); }
        }
    }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = false; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LabelAutoSizeMode AutoSizeMode { get; set; }
        /// <summary>
        /// Appearance is copied onto the label only once, when its handle is created; later changes
        /// to Appearance do not show, while DevExpress applies them at once.
        /// </summary>
        protected override void OnCreateControl()
        {
            if (AutoSizeMode == LabelAutoSizeMode.Default) AutoSize = true;
            if (Appearance.Font != null) Font = Appearance.Font;
            if (!Appearance.ForeColor.IsEmpty) ForeColor = Appearance.ForeColor;
            if (!Appearance.BackColor.IsEmpty) BackColor = Appearance.BackColor;
            base.OnCreateControl();
        }
    }

    public class SimpleButton : Button { }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl() { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class XtraScrollableControl : ScrollableControl
    {
        public XtraScrollableControl() { AutoScroll = true; }
    }

    public class SplitterControl : Splitter { }

    public class ImageListBoxControl : ListBox, ISupportInitialize
    {
        public ImageListBoxControl()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            Items = new ImageListBoxItemCollection(base.Items);
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public new ImageListBoxItemCollection Items { get; private set; }
        object imageList;
        public object ImageList
        {
            get { return imageList; }
            set { imageList = value; ImageCollection c = value as ImageCollection; if (c != null) ItemHeight = Math.Max(16, c.ImageSize.Height + 4); }
        }
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < base.Items.Count)
            {
                ImageListBoxItem item = (ImageListBoxItem)base.Items[e.Index];
                Image img = ImageCollection.Get(imageList, item.ImageIndex);
                int x = e.Bounds.X + 2;
                if (img != null) { e.Graphics.DrawImage(img, x, e.Bounds.Y + 2, img.Width, img.Height); x += img.Width + 4; }
                TextRenderer.DrawText(e.Graphics, item.ToString(), Font, new Point(x, e.Bounds.Y + 2), e.ForeColor);
            }
            e.DrawFocusRectangle();
        }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
