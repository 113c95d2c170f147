// Stand-in for the DevExpress WinForms controls, on plain Windows Forms, with only what ParkConfig
// uses: the grid (DevExpress.XtraGrid) as a read-only DataGridView that shows one row per item of
// the data source and one column per visible GridColumn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>表格控件</summary>
    public class GridControl : Control, ISupportInitialize
    {
        /// <summary>
        /// The inner DataGridView is always read-only, so OptionsBehavior.Editable and each
        /// column's OptionsColumn.AllowEdit have no effect here, whereas a DevExpress grid lets
        /// cells be edited by default.
        /// </summary>
        private readonly DataGridView grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AutoGenerateColumns = false,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            MultiSelect = false,
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
        };
        private object dataSource;

        public GridControl()
        {
            Controls.Add(grid);
            // Any mouse button on a data row raises RowClick, and header clicks (row index below
            // zero) raise nothing.
            grid.CellMouseClick += (s, e) =>
            {
                if (e.RowIndex < 0) return;
                grid.CurrentCell = grid.Rows[e.RowIndex].Cells[Math.Max(e.ColumnIndex, 0)];
                (MainView as GridView)?.OnRowClick();
            };
        }

        /// <summary>数据源（IList），每次赋值都按列表当前内容重建行</summary>
        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; Rebuild(); }
        }

        public BaseView MainView { get; set; }
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public void BeginInit() { }
        public void EndInit() { Rebuild(); }

        internal int[] SelectedRows => grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToArray();

        internal object Row(int handle)
        {
            IList list = dataSource as IList;
            return list != null && handle >= 0 && handle < list.Count ? list[handle] : null;
        }

        /// <summary>应用视图的表头高度、字体和列宽方式</summary>
        internal void ApplyStyle(GridView view)
        {
            if (view.ColumnPanelRowHeight > 0) grid.ColumnHeadersHeight = view.ColumnPanelRowHeight;
            if (view.Appearance.HeaderPanel.Font != null) grid.ColumnHeadersDefaultCellStyle.Font = view.Appearance.HeaderPanel.Font;
            if (view.Appearance.HeaderPanel.TextOptions.HAlignment == HorzAlignment.Center)
                grid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            if (view.Appearance.Row.Font != null)
            {
                grid.DefaultCellStyle.Font = view.Appearance.Row.Font;
                grid.RowTemplate.Height = view.Appearance.Row.Font.Height + 8;
            }
            DataGridViewAutoSizeColumnsMode mode = view.OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            if (grid.AutoSizeColumnsMode != mode)
            {
                grid.AutoSizeColumnsMode = mode;
                // Leaving fill mode: columns go back to their own widths.
                foreach (DataGridViewColumn col in grid.Columns) col.Width = (int)col.FillWeight;
            }
            grid.AllowUserToResizeRows = view.OptionsCustomization.AllowRowSizing;
        }

        /// <summary>按可见列和数据源当前内容重建表格；行号即列表下标</summary>
        internal void Rebuild()
        {
            GridView view = MainView as GridView;
            if (view == null) return;
            ApplyStyle(view);
            GridColumn[] cols = view.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToArray();
            // Columns are rebuilt only when the count of visible columns changes, so a change of
            // caption, width or order that keeps the count is not shown until the count changes,
            // unlike DevExpress, which redraws column changes at once.
            if (grid.ColumnCount != cols.Length)
            {
                grid.Columns.Clear();
                foreach (GridColumn c in cols)
                {
                    // Every column is made not sortable, so OptionsColumn.AllowSort is ignored,
                    // whereas DevExpress lets the user sort by clicking a header by default.
                    DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn
                    {
                        HeaderText = c.Caption,
                        Name = c.Name,
                        Width = c.Width > 0 ? c.Width : 75,
                        FillWeight = c.Width > 0 ? c.Width : 75,
                        SortMode = DataGridViewColumnSortMode.NotSortable,
                    };
                    if (c.AppearanceCell.Options.UseTextOptions && c.AppearanceCell.TextOptions.HAlignment == HorzAlignment.Center)
                        col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    grid.Columns.Add(col);
                }
            }
            int selected = grid.CurrentRow?.Index ?? -1;
            grid.Rows.Clear();
            // Only a data source that implements IList gives rows here; a DataTable or other
            // IListSource shows an empty grid, while DevExpress binds those too.
            IList list = dataSource as IList;
            if (list == null || cols.Length == 0) return;
            foreach (object item in list)
                grid.Rows.Add(cols.Select(c => item?.GetType().GetProperty(c.FieldName ?? "")?.GetValue(item)).ToArray());
            if (selected >= 0 && selected < grid.RowCount) grid.CurrentCell = grid.Rows[selected].Cells[0];
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>视图基类</summary>
    public abstract class BaseView : Component
    {
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>焦点框样式</summary>
    public enum DrawFocusRectStyle { None, RowFocus }

    /// <summary>行点击事件参数</summary>
    public class RowClickEventArgs : EventArgs
    {
    }

    /// <summary>行点击事件</summary>
    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    /// <summary>表格视图</summary>
    public class GridView : BaseView, ISupportInitialize
    {
        public GridView()
        {
            Appearance = new GridViewAppearances(Restyle);
        }

        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        public GridControl GridControl { get; set; }
        public string Name { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridViewAppearances Appearance { get; }

        private int columnPanelRowHeight;
        /// <summary>表头高度</summary>
        public int ColumnPanelRowHeight
        {
            get { return columnPanelRowHeight; }
            set { columnPanelRowHeight = value; Restyle(); }
        }

        /// <summary>点击某行（该行已选中）</summary>
        public event RowClickEventHandler RowClick;

        public void BeginInit() { }
        public void EndInit() { GridControl?.Rebuild(); }

        /// <summary>选中行的行号（即数据源下标）</summary>
        public int[] GetSelectedRows() => GridControl?.SelectedRows ?? new int[0];

        /// <summary>行号对应的数据项</summary>
        public object GetRow(int rowHandle) => GridControl?.Row(rowHandle);

        /// <summary>按数据源当前内容刷新</summary>
        public void RefreshData() => GridControl?.Rebuild();

        /// <summary>
        /// The RowClickEventArgs passed here carry no row handle or mouse data, unlike DevExpress,
        /// whose RowClickEventArgs give RowHandle and the mouse button; handlers must read the row
        /// from GetSelectedRows.
        /// </summary>
        internal void OnRowClick() => RowClick?.Invoke(this, new RowClickEventArgs());

        private void Restyle() => GridControl?.ApplyStyle(this);
    }

    /// <summary>行为选项</summary>
    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }

    /// <summary>显示选项</summary>
    public class GridOptionsView
    {
        /// <summary>
        /// These view options, other than ColumnAutoWidth, are only stored: no group panel, auto
        /// filter row or detail buttons are ever drawn, so their defaults change nothing.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowDetailButtons { get; set; } = true;
    }

    /// <summary>定制选项</summary>
    public class GridOptionsCustomization
    {
        /// <summary>
        /// AllowQuickHideColumns is only stored; AllowRowSizing is copied to the inner grid by
        /// ApplyStyle.
        /// </summary>
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowRowSizing { get; set; }
    }

    /// <summary>菜单选项</summary>
    public class GridOptionsMenu
    {
        /// <summary>
        /// No column or footer menu exists in this stub, so both flags are only stored.
        /// </summary>
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
    }

    /// <summary>选择选项</summary>
    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedRow { get; set; } = true;
    }

    /// <summary>视图外观</summary>
    public class GridViewAppearances
    {
        internal GridViewAppearances(Action changed)
        {
            HeaderPanel = new AppearanceObject(changed);
            Row = new AppearanceObject(changed);
        }

        public AppearanceObject HeaderPanel { get; }
        public AppearanceObject Row { get; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>列选项</summary>
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        /// <summary>
        /// AllowGroup, AllowSort and AllowMerge are only stored; the stub never groups, sorts or
        /// merges cells.
        /// </summary>
        public DefaultBoolean AllowGroup { get; set; }
        public DefaultBoolean AllowSort { get; set; }
        public DefaultBoolean AllowMerge { get; set; }
    }

    /// <summary>表格列</summary>
    public class GridColumn
    {
        public string Caption { get; set; }
        /// <summary>数据项的属性名</summary>
        public string FieldName { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Visible and VisibleIndex are separate here: a column shows only when Visible is true and
        /// VisibleIndex only orders it, whereas in DevExpress giving VisibleIndex a value of zero
        /// or more also makes the column visible.
        /// </summary>
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        /// <summary>
        /// This appearance has no change callback, so setting its Font does nothing; Rebuild reads
        /// only its centre alignment, unlike DevExpress, which applies a cell font.
        /// </summary>
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject(null);
    }
}
