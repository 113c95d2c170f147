/*
 * Applies one shared look to a DevExpress grid view. The grid becomes read-only, with no group
 * panel, auto-filter row, detail buttons, or column and footer menus. Rows can be resized, headers
 * are centered, and headers and rows both use a 10.5pt font.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using System.Drawing;

namespace ParkConfig
{
    public class DevExpressHelper
    {
        public static void InitGridStyle(GridView gv)
        {
            gv.OptionsBehavior.Editable = false;
            gv.OptionsView.ShowGroupPanel = false;
            // With automatic column width off, columns keep their own widths and the grid scrolls
            // horizontally instead of squeezing them to fit.
            gv.OptionsView.ColumnAutoWidth = false;
            gv.OptionsCustomization.AllowQuickHideColumns = false;
            gv.OptionsCustomization.AllowRowSizing = true;
            gv.OptionsMenu.EnableColumnMenu = false;
            gv.OptionsMenu.EnableFooterMenu = false;
            gv.OptionsView.ShowAutoFilterRow = false;
            gv.OptionsView.ShowDetailButtons = false;
            gv.ColumnPanelRowHeight = 30;
            gv.Appearance.HeaderPanel.TextOptions.HAlignment = HorzAlignment.Center;
            gv.Appearance.HeaderPanel.Font = new Font("微软雅黑", 10.5f);
            gv.Appearance.Row.Font = new Font("微软雅黑", 10.5f);
            gv.OptionsSelection.EnableAppearanceFocusedRow = true;
        }
    }
}
