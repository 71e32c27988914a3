// Stand-in for DevExpress.XtraGrid (GridControl, BaseView, GridView) built on System.Windows.Forms.DataGridView.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Imitates the grid on a Windows Forms DataGridView. GridControl holds the data source and
    /// hosts the control of its MainView. BaseView holds the sorted DataView, the focused row and
    /// the selection, and GridView copies columns, focus and selection into its DataGridView in
    /// Rebuild and Show. Pull reads the user's changes back. A sync flag keeps the DataGridView's
    /// own events from writing back while the view pushes its state in.
    /// </summary>
    public class ViewRepository : List<BaseView> { }

    public class GridControl : Control, ISupportInitialize, IPrintable
    {
        BaseView view;
        object src;
        /// <summary>
        /// Only a DataTable is shown (see Table). Any other source, such as a list, leaves the view
        /// empty here, unlike DevExpress, which also binds lists and other data sources.
        /// </summary>
        public object DataSource { get { return src; } set { src = value; if (view != null) view.Bind(); } }
        public BaseView MainView
        {
            get { return view; }
            set
            {
                if (view != null) Controls.Remove(view.Ui);
                view = value;
                if (view == null) return;
                view.GridControl = this;
                view.Ui.Dock = DockStyle.Fill;
                view.Ui.ContextMenuStrip = ContextMenuStrip;
                Controls.Add(view.Ui);
                if (src != null) view.Bind();
            }
        }
        public object MenuManager { get; set; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public ViewRepository ViewCollection { get; } = new ViewRepository();
        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, while in DevExpress they hold back
        /// updates until initialization ends.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
        public void ShowPrintPreview() { if (view != null) PrintHelper.Preview(this, view.PrintSize, view.PrintTo); }
        internal DataTable Table { get { return src as DataTable; } }
        internal void RaiseKeyDown(KeyEventArgs e) { OnKeyDown(e); }
        internal void RaiseDoubleClick(MouseEventArgs e) { OnMouseDoubleClick(e); }
        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            if (view != null) view.Ui.ContextMenuStrip = ContextMenuStrip;
            base.OnContextMenuStripChanged(e);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum GridAnimationType { AnimateAllContent }
    public enum ShowFilterPanelMode { ShowAlways }
    public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);

    public class RowAllowEventArgs : EventArgs { public bool Allow { get; set; } = true; }

    // Rows are the bound DataTable seen through a DataView (sorted by SortInfo); a row handle is its index there.
    public abstract class BaseView : Component, ISupportInitialize
    {
        internal DataView Dv;
        /// <summary>
        /// An empty view has focus -1 here, whereas DevExpress reports GridControl.InvalidRowHandle
        /// when there is no focused row.
        /// </summary>
        internal int Focus = -1;
        internal List<int> Sel = new List<int>();
        internal readonly GridColumnCollection Cols;
        internal readonly GridColumnSortInfoCollection Sorts = new GridColumnSortInfoCollection();
        protected BaseView() { Cols = new GridColumnCollection(this); }
        internal abstract Control Ui { get; }
        internal abstract void Rebuild();
        internal abstract void Show();
        internal abstract Size PrintSize { get; }
        internal abstract void PrintTo(Graphics g);

        public GridControl GridControl { get; set; }
        public string Name { get; set; }
        public int RowCount { get { return Dv == null ? 0 : Dv.Count; } }
        public int SelectedRowsCount { get { return GetSelectedRows().Length; } }
        public virtual int[] GetSelectedRows() { return Focus >= 0 ? new[] { Focus } : new int[0]; }
        public int FocusedRowHandle { get { return Focus; } set { SetFocus(value); } }
        public bool IsFirstRow { get { return Focus <= 0; } }
        public bool IsLastRow { get { return Focus >= RowCount - 1; } }
        /// <summary>
        /// This is always false because this stub has no grouping; in DevExpress, group rows have
        /// negative handles and this returns true for them.
        /// </summary>
        public bool IsGroupRow(int rowHandle) { return false; }
        public object GetRowCellValue(int rowHandle, GridColumn column) { return column == null ? null : GetRowCellValue(rowHandle, column.FieldName); }
        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            if (rowHandle < 0 || rowHandle >= RowCount || !Dv.Table.Columns.Contains(fieldName)) return null;
            return Dv[rowHandle].Row[fieldName];
        }
        public object GetFocusedRowCellValue(string fieldName) { return GetRowCellValue(Focus, fieldName); }
        public void MoveBy(int delta) { SetFocus(Math.Max(Focus, 0) + delta); }
        public void MoveFirst() { SetFocus(0); }
        public void MoveLast() { SetFocus(RowCount - 1); }
        public void DeleteRow(int rowHandle)
        {
            if (rowHandle < 0 || rowHandle >= RowCount) return;
            DataRow r = Dv[rowHandle].Row;
            r.Table.Rows.Remove(r);
            RefreshData();
        }
        public void RefreshData()
        {
            if (Dv != null && Dv.Sort != SortString()) Dv.Sort = SortString();
            Sel = Sel.Where(i => i < RowCount).ToList();
            SetFocus(Focus);
        }
        public void BeginInit() { }
        public void EndInit() { }

        internal void SetFocus(int h)
        {
            h = Math.Min(h, RowCount - 1);
            if (h < 0 && RowCount > 0) h = 0;
            if (h != Focus || Sel.Count == 0) Sel = h < 0 ? new List<int>() : new List<int> { h };
            Focus = h;
            Show();
        }

        internal void Bind()
        {
            DataTable t = GridControl == null ? null : GridControl.Table;
            Dv = null;
            if (t != null && Cols.Count == 0)
                foreach (DataColumn dc in t.Columns)
                    Cols.Add(new GridColumn { FieldName = dc.ColumnName, Caption = dc.Caption, Name = "col" + dc.ColumnName, Visible = true });
            if (t != null) Dv = new DataView(t) { Sort = SortString() };
            Focus = -1;
            Sel.Clear();
            Rebuild();
            SetFocus(0);
        }

        internal string SortString()
        {
            DataTable t = GridControl == null ? null : GridControl.Table;
            return t == null ? "" : string.Join(",", Sorts.Where(s => s.Column != null && t.Columns.Contains(s.Column.FieldName))
                .Select(s => "[" + s.Column.FieldName + "]" + (s.SortOrder == ColumnSortOrder.Descending ? " DESC" : "")));
        }

        internal void ColumnsChanged() { if (Dv != null) { Rebuild(); Show(); } }

        internal List<GridColumn> VisibleColumns()
        {
            List<GridColumn> l = Cols.Where(c => c.Visible).OrderBy(c => c.vi).ToList();
            for (int i = 0; i < l.Count; i++) l[i].vi = i;
            return l;
        }

        internal static string Text(object v, GridColumn c)
        {
            string f = c.DisplayFormat.FormatString;
            IFormattable fv = v as IFormattable;
            return fv != null && !string.IsNullOrEmpty(f) ? fv.ToString(f, null) : Convert.ToString(v);
        }

        internal int BestWidth(GridColumn c)
        {
            Font f = Ui.Font;
            int w = TextRenderer.MeasureText(c.Caption ?? "", f).Width;
            for (int i = 0; i < Math.Min(RowCount, 500); i++)
                w = Math.Max(w, TextRenderer.MeasureText(Text(GetRowCellValue(i, c), c), f).Width);
            return w + 16;
        }

        public void SaveLayoutToXml(string xmlFile)
        {
            new XElement("GridLayout",
                Cols.Select(c => new XElement("Column", new XAttribute("Name", c.Name ?? ""), new XAttribute("Visible", c.Visible),
                    new XAttribute("Index", c.VisibleIndex), new XAttribute("Width", c.Width))),
                Sorts.Where(s => s.Column != null).Select(s => new XElement("Sort", new XAttribute("Name", s.Column.Name ?? ""), new XAttribute("Order", s.SortOrder))))
                .Save(xmlFile);
        }

        // Files in any other format (e.g. written by the real library) are ignored; unknown columns are skipped.
        public void RestoreLayoutFromXml(string xmlFile)
        {
            try
            {
                XElement x = XElement.Load(xmlFile);
                if (x.Name != "GridLayout") return;
                foreach (XElement e in x.Elements("Column"))
                {
                    GridColumn c = Cols.ColumnByName((string)e.Attribute("Name"));
                    if (c == null) continue;
                    c.vis = (bool)e.Attribute("Visible");
                    c.vi = (int)e.Attribute("Index");
                    c.w = (int)e.Attribute("Width");
                }
                Sorts.Clear();
                foreach (XElement e in x.Elements("Sort"))
                {
                    GridColumn c = Cols.ColumnByName((string)e.Attribute("Name"));
                    if (c != null) Sorts.Add(new GridColumnSortInfo(c, (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), (string)e.Attribute("Order"))));
                }
            }
            catch (Exception) { }
            if (Dv != null) Dv.Sort = SortString();
            ColumnsChanged();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None }
    /// <summary>
    /// Editable is never read: the DataGridView is always read-only, whereas in DevExpress a true
    /// value allows in-place editing.
    /// </summary>
    public class GridOptionsBehavior { public bool Editable { get; set; } = true; }
    /// <summary>
    /// Only AllowSort is read here. Columns can always be reordered and there is no filtering UI,
    /// while DevExpress honours each of these flags.
    /// </summary>
    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }
    public class GridOptionsFilter { public bool AllowFilterEditor { get; set; } = true; }
    public class GridOptionsPrint { public bool AutoWidth { get; set; } = true; }
    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool MultiSelect { get; set; }
    }
    /// <summary>
    /// ShowGroupPanel and ShowFilterPanelMode are never read, so no group or filter panel appears,
    /// whereas DevExpress shows the group panel by default.
    /// </summary>
    public class GridOptionsView
    {
        public bool ColumnAutoWidth { get; set; } = true;
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
    }

    // Ctrl+click toggles a row here, because Mono's DataGridView drops the whole selection on Ctrl+click;
    // a right click on a selected row keeps the selection (for the context menu), as Mono's would select that row alone.
    class Dgv : DataGridView
    {
        protected override void OnMouseDown(MouseEventArgs e)
        {
            HitTestInfo h = HitTest(e.X, e.Y);
            if (e.Button == MouseButtons.Right && h.Type == DataGridViewHitTestType.Cell && Rows[h.RowIndex].Selected) return;
            if (!MultiSelect || ModifierKeys != Keys.Control || e.Button != MouseButtons.Left || h.Type != DataGridViewHitTestType.Cell) { base.OnMouseDown(e); return; }
            List<int> keep = SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToList();
            if (!keep.Remove(h.RowIndex)) keep.Add(h.RowIndex);
            CurrentCell = this[h.ColumnIndex, h.RowIndex];
            ClearSelection();
            foreach (int i in keep) Rows[i].Selected = true;
        }
    }

    public class GridView : BaseView
    {
        readonly DataGridView g = new Dgv
        {
            ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AllowUserToOrderColumns = true,
            AutoGenerateColumns = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersWidth = 24,
            BackgroundColor = SystemColors.Window
        };
        bool sync;
        Form chooser;

        public GridView()
        {
            g.DataError += (s, e) => { };
            g.DataBindingComplete += (s, e) => Show();
            g.CellMouseUp += (s, e) => Pull();
            g.KeyUp += (s, e) => Pull();
            g.Sorted += (s, e) =>
            {
                GridColumn c = g.SortedColumn == null ? null : (GridColumn)g.SortedColumn.Tag;
                Sorts.Clear();
                if (c != null) Sorts.Add(new GridColumnSortInfo(c, g.SortOrder == SortOrder.Descending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending));
                Pull();
            };
            g.CellMouseDown += (s, e) =>
            {
                if (e.Button != MouseButtons.Right || e.RowIndex < 0 || g.Rows[e.RowIndex].Selected) return;
                g.ClearSelection();
                g.CurrentCell = g[Math.Max(e.ColumnIndex, 0), e.RowIndex];
                Pull();
            };
            g.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0 && DoubleClick != null) DoubleClick(this, EventArgs.Empty); };
            g.KeyDown += (s, e) => { if (GridControl != null) GridControl.RaiseKeyDown(e); };
            g.MouseDoubleClick += (s, e) => { if (GridControl != null) GridControl.RaiseDoubleClick(e); };
            g.ColumnWidthChanged += (s, e) => { if (!sync) ((GridColumn)e.Column.Tag).w = e.Column.Width; };
            g.ColumnDisplayIndexChanged += (s, e) => { if (!sync) foreach (DataGridViewColumn dc in g.Columns) ((GridColumn)dc.Tag).vi = dc.DisplayIndex; };
        }

        internal override Control Ui { get { return g; } }
        public GridColumnCollection Columns { get { return Cols; } }
        public GridColumnSortInfoCollection SortInfo { get { return Sorts; } }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public object Images { get; set; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public event EventHandler DoubleClick;

        public override int[] GetSelectedRows() { return Sel.Where(i => i < RowCount).OrderBy(i => i).ToArray(); }

        internal override void Rebuild()
        {
            sync = true;
            // Mono's DataGridView keeps its first shown column when the columns are replaced and then paints and
            // selects past the new ones (a crash after scrolling right): scroll back to the first column first.
            typeof(DataGridView).GetMethod("OnHScrollBarScroll", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                ?.Invoke(g, new object[] { null, new ScrollEventArgs(ScrollEventType.First, 0) });
            g.DataSource = null;
            g.Columns.Clear();
            g.MultiSelect = OptionsSelection.MultiSelect;
            g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            foreach (GridColumn c in VisibleColumns())
            {
                DataGridViewTextBoxColumn dc = new DataGridViewTextBoxColumn { DataPropertyName = c.FieldName, HeaderText = c.Caption, Name = c.Name, Width = c.Width, Tag = c };
                dc.DefaultCellStyle.Format = c.DisplayFormat.FormatString;
                if (!OptionsCustomization.AllowSort || c.OptionsColumn.AllowSort == DefaultBoolean.False) dc.SortMode = DataGridViewColumnSortMode.NotSortable;
                g.Columns.Add(dc);
            }
            g.DataSource = Dv;
            sync = false;
        }

        internal override void Show()
        {
            if (g.Rows.Count != RowCount || g.ColumnCount == 0) return;
            sync = true;
            try
            {
                if (Focus >= 0) g.CurrentCell = g[0, Focus];
                g.ClearSelection();
                foreach (int i in Sel) g.Rows[i].Selected = true;
            }
            catch (InvalidOperationException) { }
            sync = false;
        }

        internal override Size PrintSize { get { return new Size(VisibleColumns().Sum(c => c.Width) + 1, (RowCount + 1) * 22 + 1); } }
        internal override void PrintTo(Graphics gr)
        {
            int x = 0;
            foreach (GridColumn c in VisibleColumns())
            {
                gr.FillRectangle(SystemBrushes.Control, x, 0, c.Width, 22);
                for (int r = -1; r < RowCount; r++)
                {
                    Rectangle b = new Rectangle(x, (r + 1) * 22, c.Width, 22);
                    gr.DrawRectangle(Pens.Gray, b);
                    PrintHelper.Text(gr, r < 0 ? c.Caption : Text(GetRowCellValue(r, c), c), g.Font, Color.Black, Rectangle.Inflate(b, -2, 0));
                }
                x += c.Width;
            }
        }

        void Pull()
        {
            if (sync || g.Rows.Count != RowCount) return;
            if (g.CurrentCell != null) Focus = g.CurrentCell.RowIndex;
            Sel = g.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToList();
        }

        /// <summary>
        /// This shows a checked list that toggles Visible for each column, instead of the
        /// DevExpress customization form, from which hidden columns are dragged back onto the
        /// header.
        /// </summary>
        public void ColumnsCustomization()
        {
            if (chooser != null && !chooser.IsDisposed) { chooser.Activate(); return; }
            CheckedListBox l = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            foreach (GridColumn c in Cols)
                if (c.OptionsColumn.ShowInCustomizationForm) l.Items.Add(c, c.Visible);
            l.ItemCheck += (s, e) => ((GridColumn)l.Items[e.Index]).Visible = e.NewValue == CheckState.Checked;
            chooser = new Form { Text = "自定义栏目", FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, Size = new Size(200, 300), StartPosition = FormStartPosition.CenterParent };
            chooser.Controls.Add(l);
            chooser.Show(GridControl == null ? null : GridControl.FindForm());
        }

        // Visible rows (in view order) and columns, captions as the header row.
        public void ExportToXls(string filePath)
        {
            NPOI.HSSF.UserModel.HSSFWorkbook wb = new NPOI.HSSF.UserModel.HSSFWorkbook();
            NPOI.SS.UserModel.ISheet sh = wb.CreateSheet("Sheet1");
            NPOI.SS.UserModel.ICellStyle ds = wb.CreateCellStyle();
            ds.DataFormat = wb.CreateDataFormat().GetFormat("yyyy-mm-dd hh:mm:ss");
            List<GridColumn> cols = VisibleColumns();
            NPOI.SS.UserModel.IRow row = sh.CreateRow(0);
            for (int i = 0; i < cols.Count; i++)
            {
                row.CreateCell(i).SetCellValue(cols[i].Caption);
                sh.SetColumnWidth(i, Math.Min(cols[i].Width * 40, 60000));
            }
            for (int r = 0; r < RowCount; r++)
            {
                row = sh.CreateRow(r + 1);
                for (int i = 0; i < cols.Count; i++)
                {
                    object v = GetRowCellValue(r, cols[i].FieldName);
                    NPOI.SS.UserModel.ICell cell = row.CreateCell(i);
                    TypeCode t = v == null ? TypeCode.Empty : Type.GetTypeCode(v.GetType());
                    if (t == TypeCode.DateTime) { cell.SetCellValue((DateTime)v); cell.CellStyle = ds; }
                    else if (t == TypeCode.Boolean) cell.SetCellValue((bool)v);
                    else if (t >= TypeCode.SByte && t <= TypeCode.Decimal) cell.SetCellValue(Convert.ToDouble(v));
                    else if (t == TypeCode.String) cell.SetCellValue((string)v);
                }
            }
            using (FileStream fs = File.Create(filePath)) wb.Write(fs);
        }
    }
}
