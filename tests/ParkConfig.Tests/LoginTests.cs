/*
 * Covers the login window: a good sign-in with a park chosen opens the main window with that
 * park's lanes and LED cards and hides the login window, while bad input keeps the login window
 * open.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Xunit;

namespace ParkConfig.Tests
{
    public class LoginTests
    {
        [Fact]
        public void SigningInAndChoosingAParkOpensTheMainWindowWithItsLanesAndCards()
        {
            FrmMaster master = Ui.SignIn();

            // Choosing the first park in the list is expected to set park id 1.
            Assert.Equal(1, GlobalData.ParkId);
            Assert.Equal(new[] { "东门入口", "东门出口" }, Ui.Do(() => Ui.Field<ComboBoxEdit>(master, "ddlWay").Properties.Items.Cast<object>().Select(o => o.ToString()).ToArray()));
            Assert.Equal(new[] { "A款双行屏", "B款四行屏" }, Ui.Do(() => Ui.Field<ComboBoxEdit>(master, "ddlLed").Properties.Items.Cast<object>().Select(o => o.ToString()).ToArray()));
            Assert.True(Ui.Do(() => master.Visible));
            // The login window stays open but hidden, not closed.
            Assert.False(Ui.Do(() => Application.OpenForms.OfType<FrmLogin>().Last().Visible));
        }

        [Theory]
        [InlineData("installer", "wrong", "用户名或密码错误")]
        [InlineData("installer", "", "请输入账号和密码")]
        [InlineData("", "123456", "请输入账号和密码")]
        public void AWrongPasswordOrAnEmptyFieldIsRefusedAndTheLoginWindowStays(string user, string password, string message)
        {
            // A fresh login window is made without Ui.SignIn, since that helper asserts success.
            FrmLogin login = Ui.Do(() => { FrmLogin f = new FrmLogin(); f.Show(); return f; });
            Ui.Do(() =>
            {
                Ui.Field<TextEdit>(login, "txtUser").Text = user;
                Ui.Field<TextEdit>(login, "txtPass").Text = password;
            });

            Assert.Equal(new[] { message }, Ui.Click(login, "btnLogin_Click"));
            Assert.True(Ui.Do(() => login.Visible));
            // The park choice stays disabled after a refused sign-in.
            Assert.False(Ui.Do(() => Ui.Field<ComboBoxEdit>(login, "ddlPark").Enabled));
            // Closed so it does not stay among Application.OpenForms for later tests.
            Ui.Do(() => login.Close());
        }
    }
}
