// Stand-in for the DevExpress WinForms controls, on plain Windows Forms, with only what ParkConfig
// uses: the layout control (DevExpress.XtraLayout), which stacks its root group's items top to
// bottom, one row each: caption at the left, the item's control filling the rest of the row.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using LayoutPadding = DevExpress.XtraLayout.Utils.Padding;
using LayoutVisibility = DevExpress.XtraLayout.Utils.LayoutVisibility;

namespace DevExpress.XtraLayout
{
    /// <summary>布局控件</summary>
    public class LayoutControl : Panel, ISupportInitialize
    {
        private bool arranging;

        public LayoutControlGroup Root { get; set; }

        public void BeginInit() { }
        public void EndInit() { Arrange(); }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Arrange();
        }

        /// <summary>按 Items 顺序逐行排列可见项</summary>
        internal void Arrange()
        {
            if (Root == null || arranging) return;
            arranging = true;
            try
            {
                List<LayoutControlItem> rows = new List<LayoutControlItem>();
                // Only items directly in Root are placed; nested groups are skipped and their
                // items are not shown, whereas DevExpress lays out nested groups.
                foreach (LayoutControlItem item in Root.Items.OfType<LayoutControlItem>())
                {
                    item.Owner = this;
                    if (item.Control != null && item.ControlHeight == 0) item.ControlHeight = item.Control.Height;
                    bool shown = item.Visibility != LayoutVisibility.Never && item.Control != null;
                    if (item.Control != null) item.Control.Visible = shown;
                    if (item.TextVisible && item.Caption == null)
                    {
                        item.Caption = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
                        Controls.Add(item.Caption);
                    }
                    if (item.Caption != null)
                    {
                        item.Caption.Text = item.Text;
                        item.Caption.Font = item.AppearanceItemCaption.Font ?? Font;
                        item.Caption.Visible = shown && item.TextVisible;
                    }
                    if (shown) rows.Add(item);
                }
                int indent = Root.EnableIndentsWithoutBorders == DefaultBoolean.True ? 10 : 2;
                int captionWidth = rows.Where(i => i.TextVisible)
                    .Select(i => Math.Max(i.TextSize.Width, TextRenderer.MeasureText(i.Text ?? "", i.Caption.Font).Width))
                    .DefaultIfEmpty(0).Max();
                // Row height is the control's designed height plus the item's padding; rows shrink
                // evenly when they do not fit the height.
                int[] heights = rows.Select(i => i.ControlHeight + i.Padding.Top + i.Padding.Bottom).ToArray();
                // When rows do not fit, every row is cut by the same rounded-up amount instead of
                // the control scrolling as DevExpress does: with 3 rows 7 pixels too tall, each
                // loses 3.
                int over = heights.Sum() - (ClientSize.Height - 2 * indent);
                int cut = over > 0 && rows.Count > 0 ? (over + rows.Count - 1) / rows.Count : 0;
                int y = indent;
                for (int n = 0; n < rows.Count; n++)
                {
                    LayoutControlItem item = rows[n];
                    LayoutPadding p = item.Padding;
                    int h = heights[n] - cut;
                    int x = indent + p.Left;
                    if (item.TextVisible)
                    {
                        item.Caption.SetBounds(x, y + p.Top, captionWidth, h - p.Top - p.Bottom);
                        x += captionWidth + 4;
                    }
                    Control c = item.Control;
                    c.SetBounds(x, y + p.Top, Math.Max(ClientSize.Width - indent - p.Right - x, 10), Math.Max(h - p.Top - p.Bottom, 1));
                    // Single-line text boxes keep their own height: centre them in the row.
                    c.Top = y + (h - c.Height) / 2;
                    y += h;
                }
            }
            finally
            {
                arranging = false;
            }
        }
    }

    /// <summary>布局项基类</summary>
    public class BaseLayoutItem : Component, ISupportInitialize
    {
        private LayoutVisibility visibility;

        internal LayoutControl Owner;

        public BaseLayoutItem()
        {
            AppearanceItemCaption = new AppearanceObject(() => Owner?.Arrange());
        }

        public string Name { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Location and Size are kept but never used for placement; rows follow Items order only.
        /// </summary>
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size TextSize { get; set; }
        public bool TextVisible { get; set; } = true;
        public LayoutPadding Padding { get; set; } = new LayoutPadding(2, 2, 2, 2);
        public AppearanceObject AppearanceItemCaption { get; }

        /// <summary>Never 时该项及其控件不显示，其余行重新排列</summary>
        public LayoutVisibility Visibility
        {
            get { return visibility; }
            set { visibility = value; Owner?.Arrange(); }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>布局项：标题加一个控件</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        internal Label Caption;
        internal int ControlHeight;

        public Control Control { get; set; }
    }

    /// <summary>布局组</summary>
    public class LayoutControlGroup : BaseLayoutItem
    {
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        /// <summary>
        /// GroupBordersVisible is only stored; no group border or caption is drawn.
        /// </summary>
        public bool GroupBordersVisible { get; set; } = true;
    }
}

namespace DevExpress.XtraLayout.Utils
{
    /// <summary>可见性</summary>
    public enum LayoutVisibility { Always, Never }

    /// <summary>内边距</summary>
    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; }
        public int Right { get; }
        public int Top { get; }
        public int Bottom { get; }
    }
}
