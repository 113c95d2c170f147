/*
 * Logs a user in and opens a park in two steps on one form. btnLogin_Click checks the fields,
 * calls HttpHelper.Login, and on success stores the user name, token and park list in GlobalData,
 * then fills ddlPark and enables it and btnEnter, which the designer leaves disabled.
 * btnEnter_Click then asks HttpHelper.Park for the chosen park with that name and token, stores
 * the park, its ways and its cards in GlobalData, and swaps this form for FrmMaster.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;

namespace ParkConfig
{
    /// <summary>
    /// 登录窗口
    /// </summary>
    public partial class FrmLogin : DevExpress.XtraEditors.XtraForm
    {
        public FrmLogin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 登录
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Both fields must hold more than whitespace; the account is then trimmed before it is
            // sent and stored, while the password is sent as typed.
            if (string.IsNullOrWhiteSpace(txtUser.Text) || string.IsNullOrWhiteSpace(txtPass.Text))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("请输入账号和密码", "提示", MessageBoxButtons.OK);
                return;
            }
            LoginResponse response = HttpHelper.Login(txtUser.Text.Trim(), txtPass.Text);
            if (!response.Status)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(response.Message, "提示", MessageBoxButtons.OK);
                return;
            }
            GlobalData.UserName = txtUser.Text.Trim();
            GlobalData.UserToken = response.Data.Token;
            // Parks arrives as a JSON object of park names keyed by park id.
            Dictionary<string, JsonElement> parks = JsonHelper.DeserializeObject((object)response.Data.Parks);
            // int.Parse turns each key into the park id, so every key must be integer text.
            GlobalData.Parks = parks.Select(o => new KeyValueModel { Id = int.Parse(o.Key), Name = o.Value.GetString() }).ToList();
            // Filled in list order, so SelectedIndex indexes GlobalData.Parks.
            ddlPark.Properties.Items.Clear();
            foreach (KeyValueModel park in GlobalData.Parks)
            {
                ddlPark.Properties.Items.Add(park.Name);
            }
            ddlPark.Enabled = true;
            btnEnter.Enabled = true;
        }

        /// <summary>
        /// 进入场库
        /// </summary>
        private void btnEnter_Click(object sender, EventArgs e)
        {
            // The designer hides ddlPark's text editor, so only a pick from the list sets an
            // index; it stays -1 until one is picked.
            if (ddlPark.SelectedIndex == -1)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("请选择场库", "提示", MessageBoxButtons.OK);
                return;
            }
            KeyValueModel park = GlobalData.Parks[ddlPark.SelectedIndex];
            ParkResponse response = HttpHelper.Park(GlobalData.UserName, park.Id, GlobalData.UserToken);
            if (!response.Status)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(response.Message, "提示", MessageBoxButtons.OK);
                return;
            }
            // response.Data is unboxed as a JsonElement and its raw JSON is parsed again into
            // ParkResponseData.
            ParkResponseData data = JsonSerializer.Deserialize<ParkResponseData>(((JsonElement)response.Data).GetRawText());
            GlobalData.ParkId = park.Id;
            GlobalData.ParkName = park.Name;
            GlobalData.WayArray = data.Ways.Select(o => new KeyValueModel { Id = o.Key, Name = o.Value }).ToList();
            GlobalData.LedArray = data.Cards.Select(o => new KeyValueModel { Id = o.Key, Name = o.Value }).ToList();
            // The login window stays hidden for the life of the process; FrmMaster_FormClosed ends it.
            Hide();
            new FrmMaster().Show();
        }
    }
}
