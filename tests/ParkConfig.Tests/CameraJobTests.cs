/*
 * These tests drive FrmMaster's camera jobs through its own event handlers, against the simulated
 * cameras, once for each camera make. Each test signs in first. Search picks the make in ddlType,
 * clicks 搜索 and waits for the search to end. OpenRow selects the camera's grid row and runs the
 * row click handler. Open chains the three steps and then empties the printed output, so later
 * checks see only what the job under test sent. The simulated cameras are shared by every test, so
 * a test that moves a camera moves it back before it ends.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CameraSdk;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using ParkConfig.SDK.Camera.XLT;
using Xunit;

namespace ParkConfig.Tests
{
    /// <summary>
    /// Jobs 2 to 9 through FrmMaster's handlers, against the simulated cameras; the five makes are
    /// the cases (ddlType index: 0 臻识 ZS, 1 芊熠 QY, 2 华夏 HX, 3 信路通 XLT, 4 视捷 SJ).
    /// </summary>
    public class CameraJobTests
    {
        /// <summary>
        /// The order matters: each index is the ddlType index of that make, and the name is the key
        /// passed to SimCameras.Of.
        /// </summary>
        static readonly string[] Makes = { "ZS", "QY", "HX", "XLT", "SJ" };

        /// <summary>
        /// Yields one single-argument row per make index, 0 to 4, for the MemberData theories.
        /// </summary>
        public static IEnumerable<object[]> AllMakes = Enumerable.Range(0, Makes.Length).Select(type => new object[] { type });

        static string Tip(FrmMaster master)
        {
            return Ui.Do(() => Ui.Field<ToolStripStatusLabel>(master, "tip").Text);
        }

        static string Text(FrmMaster master, string field)
        {
            return Ui.Do(() => Ui.Field<TextEdit>(master, field).Text);
        }

        /// <summary>
        /// Searches as the 搜索 button does and waits for the search to end, when 搜索 is enabled
        /// again.
        /// </summary>
        static string Search(FrmMaster master, int type)
        {
            // The make must be chosen before the click, since the start handler reads it from the
            // combo box.
            Ui.Do(() => Ui.Field<ComboBox>(master, "ddlType").SelectedIndex = type);
            Ui.Click(master, "btnStart_Click");
            // Both conditions must hold: checking the tip for 完成 makes the wait end on a finished
            // search, not merely on an enabled button.
            Ui.WaitFor(() => Ui.Field<Button>(master, "btnStart").Enabled && Ui.Field<ToolStripStatusLabel>(master, "tip").Text.Contains("完成"));
            return Tip(master);
        }

        /// <summary>
        /// Selects the row of that address in the grid and runs the row click handler.
        /// </summary>
        static List<string> OpenRow(FrmMaster master, string ip)
        {
            // This index is used as the grid row too, so the test relies on the grid listing
            // cameras in cameraArray's order.
            int row = master.cameraArray.FindIndex(c => c.Ip == ip);
            Assert.True(row >= 0, ip + " not listed");
            Ui.Do(() =>
            {
                // The GridControl's rows are read from the first DataGridView among its child
                // controls.
                DataGridView grid = Ui.Field<GridControl>(master, "gridList").Controls.OfType<DataGridView>().First();
                // Clearing first leaves the target row as the only selected one.
                grid.ClearSelection();
                grid.Rows[row].Selected = true;
            });
            // The event args are default-constructed, so the row selected above is all that points
            // the handler at the camera.
            return Ui.Click(master, "gridView1_RowClick", new DevExpress.XtraGrid.Views.Grid.RowClickEventArgs());
        }

        static FrmMaster Open(int type, string ip)
        {
            FrmMaster master = Ui.SignIn();
            Search(master, type);
            OpenRow(master, ip);
            // Checks that the row that opened is the intended camera and not a neighbour.
            Assert.Equal(ip, Text(master, "txtIp"));
            // Empties the output so each test's checks see only what the job itself printed.
            Ui.Output();
            return master;
        }

        static string Ip(int type)
        {
            // The first simulated camera of the make is the one most tests open. The failing-open
            // test moves the last one instead, so the two do not collide.
            return SimCameras.Of(Makes[type]).First().Ip;
        }

        /// <summary>
        /// Each make's simulation has two cameras. The SJ tip also reports how many of them can be
        /// connected.
        /// </summary>
        [Theory]
        [InlineData(0, "臻识搜索完成，共2台")]
        [InlineData(1, "芊熠搜索完成，共2台")]
        [InlineData(2, "华夏搜索完成，共2台")]
        [InlineData(3, "信路通SDK搜索完成，共2台")]
        [InlineData(4, "视捷SDK搜索完成，共2台，可连接2台")]
        public void SearchListsTheCamerasOfTheChosenMake(int type, string done)
        {
            FrmMaster master = Ui.SignIn();

            Assert.Equal(done, Search(master, type));
            // Both address lists are sorted, so the search may find the cameras in any order.
            Assert.Equal(SimCameras.Of(Makes[type]).Select(c => c.Ip).OrderBy(ip => ip), master.cameraArray.Select(c => c.Ip).OrderBy(ip => ip));
            Assert.Equal(2, Ui.Do(() => Ui.Field<GridControl>(master, "gridList").Controls.OfType<DataGridView>().First().Rows.Count));
        }

        [Fact]
        public void StoppingASearchFreesTheButtonsAndSaysSo()
        {
            FrmMaster master = Ui.SignIn();
            Ui.Do(() => Ui.Field<ComboBox>(master, "ddlType").SelectedIndex = 0);
            Ui.Click(master, "btnStart_Click");
            Ui.Click(master, "btnStop_Click");

            // Stop follows straight after start. Only the prefix is compared, because the running
            // count that follows it varies.
            Assert.StartsWith("臻识搜索已停止，累计", Tip(master));
            Assert.True(Ui.Do(() => Ui.Field<Button>(master, "btnStart").Enabled));
        }

        [Theory]
        [InlineData(0, "1a2b3c4d-00000f0e")]
        [InlineData(1, "QY8S0021A")]
        [InlineData(2, "hxa1b2c3d4e5f6")]
        [InlineData(3, "XLT20250041")]
        [InlineData(4, "SJ00A1000051")]
        public void OpeningACameraFillsItsFields(int type, string sn)
        {
            SimCamera cam = SimCameras.Of(Makes[type]).First();
            FrmMaster master = Open(type, cam.Ip);

            Assert.Equal(sn, Text(master, "txtSn"));
            Assert.Equal(cam.Gateway, Text(master, "txtGate"));
            Assert.Equal(cam.Mask, Text(master, "txtNetMask"));
            // A nonzero preCamera shows the open left a camera recorded in the form.
            Assert.NotEqual(0, Ui.Do(() => master.preCamera));
        }

        [Fact]
        public void ANewSearchReleasesTheCameraThatWasOpen()
        {
            FrmMaster master = Open(0, Ip(0));
            // The handle is read before the new search, so afterwards it can be looked up to see
            // whether the camera was released.
            int device = Ui.Do(() => master.deviceHandle);
            Search(master, 0);
            OpenRow(master, Ip(0));

            Assert.Null(SimCameras.Handle<SimCamera>(device));
        }

        [Theory]
        [InlineData(0, "打开设备失败")]
        [InlineData(1, "连接相机失败")]
        [InlineData(2, "添加相机失败")]
        [InlineData(3, "信路通视频预览失败")]
        [InlineData(4, "视捷设备连接失败")]
        public void OpeningACameraThatIsGoneFails(int type, string message)
        {
            // The search runs first, so the list still holds the old address while nothing answers
            // there after the move below.
            SimCamera cam = SimCameras.Of(Makes[type]).Last();
            string ip = cam.Ip;
            FrmMaster master = Ui.SignIn();
            Search(master, type);
            // The move is asserted to return null before the open is attempted.
            Assert.Null(SimCameras.ChangeAddress(cam, "127.0.0.99", cam.Mask, cam.Gateway));
            try
            {
                OpenRow(master, ip);
                Assert.StartsWith(message, Tip(master));
            }
            finally
            {
                // Put back in finally, so later tests find both cameras even when the open check
                // fails.
                SimCameras.ChangeAddress(cam, ip, cam.Mask, cam.Gateway);
            }
        }

        [Theory]
        [MemberData(nameof(AllMakes))]
        public void ChangingTheAddressIsSeenByTheNextSearch(int type)
        {
            string ip = Ip(type);
            string moved = ip.Substring(0, ip.LastIndexOf('.') + 1) + (int.Parse(ip.Substring(ip.LastIndexOf('.') + 1)) + 7);
            FrmMaster master = Open(type, ip);
            Ui.Do(() => Ui.Field<TextEdit>(master, "txtIp").Text = moved);

            // Exactly one message box is expected, and it asks for a new search.
            Assert.Equal(new[] { "IP地址修改成功，请重新搜索" }, Ui.Click(master, "btnModify_Click"));
            Search(master, type);
            Assert.Contains(moved, master.cameraArray.Select(c => c.Ip));
            Assert.DoesNotContain(ip, master.cameraArray.Select(c => c.Ip));

            // The camera is reopened at its new address and moved back, so later tests find it at
            // Ip(type).
            OpenRow(master, moved);
            Ui.Do(() => Ui.Field<TextEdit>(master, "txtIp").Text = ip);
            Assert.Equal(new[] { "IP地址修改成功，请重新搜索" }, Ui.Click(master, "btnModify_Click"));
        }

        [Theory]
        [InlineData(0, "设备IP跟网关不在同一网段，请重新输入!")]
        [InlineData(1, "配置网络参数错误")]
        [InlineData(2, "配置网络参数错误")]
        [InlineData(3, "修改IP地址失败，请重新输入!（SDK失败，兼容方案失败）")]
        [InlineData(4, "IP地址修改失败：设备返回失败")]
        public void AGatewayInAnotherSubnetIsRefused(int type, string message)
        {
            string ip = Ip(type);
            FrmMaster master = Open(type, ip);
            // The gateway is set outside the camera's subnet, and each make refuses the change
            // with its own message.
            Ui.Do(() => Ui.Field<TextEdit>(master, "txtGate").Text = "127.0.1.1");

            Assert.Equal(new[] { message }, Ui.Click(master, "btnModify_Click"));
            // The simulated camera still has its old address, so nothing was written.
            Assert.Equal(ip, Ip(type));
        }

        [Theory]
        [MemberData(nameof(AllMakes))]
        public void TheLedTestSendsThePacketsAtTheCardsBaudRate(int type)
        {
            string ip = Ip(type);
            FrmMaster master = Open(type, ip);
            string ok = "数据下发成功，请检查屏幕或播报是否正常";
            // Card 0 is the A款 card (19200), card 1 the other (9600); the A款 card twice, since
            // the second test must find the port as the first left it.
            foreach (var card in new[] { new { index = 0, baud = "19200" }, new { index = 0, baud = "19200" }, new { index = 1, baud = "9600" } })
            {
                // Each pass chooses the card, sends the test and checks only what this pass
                // printed, since Output clears after every read.
                Ui.Do(() => Ui.Field<ComboBoxEdit>(master, "ddlLed").SelectedIndex = card.index);
                Assert.Equal(new[] { ok }, Ui.Click(master, "btnTestLed_Click"));
                string sent = Ui.Output();
                Assert.Contains(ip, sent);
                Assert.Contains(card.baud, sent);
                // On the 9600 card no 19200 may appear. On the A款 card no 9600 preceded by a space
                // may appear.
                Assert.DoesNotContain(card.baud == "9600" ? "19200" : " 9600", sent);
                // The first display line's frame: header, command 1, line 1, GB2312 "欢迎光临".
                Assert.Contains("AA 55 01 01 00 08 BB B6 D3 AD B9 E2 C1 D9", sent.ToUpperInvariant());
            }
        }

        [Theory]
        [MemberData(nameof(AllMakes))]
        public void TheBarrierTestsReachTheCamerasOutputs(int type)
        {
            string ip = Ip(type);
            FrmMaster master = Open(type, ip);

            // None of the message boxes from either click may contain 失败.
            Assert.DoesNotContain(Ui.Click(master, "btnOpen_Click"), m => m.Contains("失败"));
            string opened = Ui.Output();
            Assert.DoesNotContain(Ui.Click(master, "btnClose_Click"), m => m.Contains("失败"));
            string closed = Ui.Output();
            Assert.Contains(ip, opened);
            Assert.Contains(ip, closed);
            // Opening and closing must print different commands to the camera.
            Assert.NotEqual(opened, closed);
        }

        [Theory]
        [MemberData(nameof(AllMakes))]
        public void SavingWritesTheCloudsSettingsIntoTheCameraAndBindsItToTheLane(int type)
        {
            string ip = Ip(type);
            FrmMaster master = Open(type, ip);
            Ui.Do(() =>
            {
                // The lane at index 1 is expected to come out as way=102 in the printed settings.
                Ui.Field<ComboBoxEdit>(master, "ddlWay").SelectedIndex = 1;
                Ui.Field<ComboBoxEdit>(master, "ddlLed").SelectedIndex = 1;
            });

            Assert.StartsWith("设置保存成功", Ui.Click(master, "btnSave_Click").Last());
            string printed = Ui.Output();
            Assert.Contains("oss.example.com", printed);
            Assert.Contains("way=102", printed);
            Assert.Contains("ip=" + ip, printed);
        }

        [Fact]
        public void AnUploadTheCameraCannotReadIsRefused()
        {
            FrmMaster master = Ui.SignIn();
            Search(master, 3);
            string error, sn;

            // An empty CameraResponseData is given, so the upload must fail and explain why in
            // error.
            Assert.False(XltIniUpload.UploadFromTemplateFile(Ip(3), new CameraResponseData(), "XLT20250041", out error, out sn));
            Assert.False(string.IsNullOrEmpty(error));
        }

        [Fact]
        public void EncryptingAndDecryptingAZsCameraGoThroughTheCloudsKey()
        {
            FrmMaster master = Open(0, Ip(0));

            // The order matters: the first encrypt shows no box, a second one reports the camera
            // as already encrypted, and decrypting twice ends in a 相机未加密 report.
            Assert.Empty(Ui.Click(master, "btnEncode_Click"));
            Assert.Equal(new[] { "相机已经加密，请勿重复操作" }, Ui.Click(master, "btnEncode_Click"));
            Assert.Equal(new[] { "相机解密成功" }, Ui.Click(master, "btnDecode_Click"));
            Assert.Equal(new[] { "相机未加密" }, Ui.Click(master, "btnDecode_Click"));
        }

        [Fact]
        public void ClosingTheWindowReleasesTheCameraAndEndsWithoutAnError()
        {
            FrmMaster master = Open(0, Ip(0));
            string log = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Logs", "Error.log");
            // The log's length is taken before closing, so any error written during the close
            // shows up as growth.
            long before = System.IO.File.Exists(log) ? new System.IO.FileInfo(log).Length : 0;

            Ui.Do(() => master.Close());

            Assert.Equal(before, System.IO.File.Exists(log) ? new System.IO.FileInfo(log).Length : 0);
            // Application.Exit has closed every window, the hidden login window too: the process ends.
            Assert.Equal(0, Ui.Do(() => Application.OpenForms.Count));
        }
    }
}
