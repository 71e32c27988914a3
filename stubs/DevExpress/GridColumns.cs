// Stand-in for DevExpress.XtraGrid.Columns (grid and layout-view columns, sort info).
using System.Collections;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Layout;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// Imitates grid columns. Each column holds its own visibility, display order and width. A
    /// change to its caption, field, visibility, order or width calls back into the view it was
    /// added to, so the shown columns are rebuilt.
    /// </summary>
    public class OptionsColumn
    {
        /// <summary>
        /// Of these options, only AllowSort and ShowInCustomizationForm are read in this stub; the
        /// others do not block editing, focusing or resizing as they do in DevExpress.
        /// </summary>
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public bool FixedWidth { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
    }

    public class OptionsColumnFilter { public bool AllowFilter { get; set; } = true; }

    public class GridColumn
    {
        internal BaseView View;
        internal bool vis;
        internal int vi = -1, w = 75;
        string caption, field;
        void Changed() { if (View != null) View.ColumnsChanged(); }

        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public string Caption { get { return caption ?? field; } set { caption = value; Changed(); } }
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public string FieldName { get { return field ?? ""; } set { field = value; Changed(); } }
        public int ImageIndex { get; set; } = -1;
        public string Name { get; set; } = "";
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public bool Visible
        {
            get { return vis; }
            set { if (vis == value) return; vis = value; if (value && vi < 0) vi = int.MaxValue; Changed(); }
        }
        public int VisibleIndex { get { return vis ? vi : -1; } set { vi = value; vis = value >= 0; Changed(); } }
        public int Width { get { return w; } set { w = value; Changed(); } }
        public void BestFit() { if (View != null) Width = View.BestWidth(this); }
        public override string ToString() { return Caption; }
    }

    public class LayoutViewColumn : GridColumn
    {
        public LayoutViewColumn() { vis = true; }
        public string CustomizationCaption { get; set; }
        public LayoutViewField LayoutViewField { get; set; }
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public UnboundColumnType UnboundType { get; set; }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    public class GridColumnSortInfoCollection : List<GridColumnSortInfo> { }

    // Columns[string] looks up by FieldName, ColumnByName by Name.
    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        readonly List<GridColumn> list = new List<GridColumn>();
        readonly BaseView view;
        internal GridColumnCollection(BaseView view) { this.view = view; }
        public int Count { get { return list.Count; } }
        public GridColumn this[int index] { get { return list[index]; } }
        public GridColumn this[string fieldName] { get { return list.Find(c => string.Equals(c.FieldName, fieldName, System.StringComparison.OrdinalIgnoreCase)); } }
        public GridColumn ColumnByName(string columnName) { return list.Find(c => c.Name == columnName); }
        public void Add(GridColumn column) { column.View = view; list.Add(column); view.ColumnsChanged(); }
        public void AddRange(GridColumn[] columns) { foreach (GridColumn c in columns) Add(c); }
        public void Clear() { list.Clear(); view.ColumnsChanged(); }
        public IEnumerator<GridColumn> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }
}
