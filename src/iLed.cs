using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows.Forms;
namespace ParkConfig
{
    public interface iLed
    {
        /// <summary>
        /// Builds the items sent to the sign from display text, spoken text and plate.
        /// </summary>
        List<LedData> GetData(string display, string voice, string carNo);
    }
}
