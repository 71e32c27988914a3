// Stand-in for DevExpress.XtraEditors.Controls (editor items, buttons, collections), built on System.Windows.Forms.
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// Imitates the DevExpress editor items and buttons on plain collections. Inserting, clearing
    /// or AddRange raises an internal Changed event for the owner to react to. Buttons and checked
    /// items keep a reference to their collection, which gives Index and passes on check-state
    /// changes.
    /// </summary>
    public enum BorderStyles { NoBorder }
    public enum ButtonPredefines { Combo, Ellipsis }
    public enum PictureSizeMode { Zoom }
    public enum PictureStoreMode { ByteArray }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }

    // Ordered list that tells its owner editor when it changes.
    public class ItemCollectionBase<T> : Collection<T>
    {
        internal event Action Changed;
        internal void OnChanged() { if (Changed != null) Changed(); }
        public void AddRange(T[] items) { foreach (T i in items) Items.Add(i); OnChanged(); }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
    }

    public class EditorButton
    {
        internal EditorButtonCollection Owner;
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
        public int Index { get { return Owner == null ? -1 : Owner.IndexOf(this); } }
    }
    public class EditorButtonCollection : ItemCollectionBase<EditorButton>
    {
        protected override void InsertItem(int index, EditorButton item) { item.Owner = this; base.InsertItem(index, item); }
        public new void AddRange(EditorButton[] items) { foreach (EditorButton b in items) b.Owner = this; base.AddRange(items); }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem() { Description = ""; ImageIndex = -1; }
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }
        public override string ToString() { return Description; }
    }
    public class ImageComboBoxItemCollection : ItemCollectionBase<ImageComboBoxItem> { }

    public class CheckedListBoxItem
    {
        internal CheckedListBoxItemCollection Owner;
        CheckState state;
        public string Description { get; set; }
        public object Value { get; set; }
        // A state set in code shows in the owner editor too.
        public CheckState CheckState { get { return state; } set { state = value; if (Owner != null) Owner.OnChanged(); } }
        public override string ToString() { return Description ?? (Value == null ? "" : Value.ToString()); }
    }
    public class CheckedListBoxItemCollection : ItemCollectionBase<CheckedListBoxItem>
    {
        protected override void InsertItem(int index, CheckedListBoxItem item) { item.Owner = this; base.InsertItem(index, item); }
    }

    public class ImageListBoxItem
    {
        public ImageListBoxItem(object value, int imageIndex) { Value = value; ImageIndex = imageIndex; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }
        public override string ToString() { return Value == null ? "" : Value.ToString(); }
    }
    public class ImageListBoxItemCollection
    {
        ListBox.ObjectCollection list;
        internal ImageListBoxItemCollection(ListBox.ObjectCollection list) { this.list = list; }
        public void Add(object value, int imageIndex) { list.Add(new ImageListBoxItem(value, imageIndex)); }
        public void Clear() { list.Clear(); }
    }

    public class Localizer
    {
        /// <summary>
        /// Active is only stored here, whereas in DevExpress assigning a Localizer replaces the
        /// strings that the editors show.
        /// </summary>
        public static Localizer Active { get; set; }
    }
}
