/*
 * Tests session handling for one account: listing and disconnecting another session, being ended
 * by another session, a server notification that clears the saved sign-in, logout followed by a
 * new sign-in, refusals in the session dialog, and the disconnect answer parser. OpenSessions
 * opens FrmSession from the main window and returns its session list, where column 3 marks the
 * current session. Setting reads saved values from the executable's config through UtilConfig.
 */
using GALSATOR.ET.UM.UM001;
using GALSATOR.ET.UM.UM001.Data;
using GALSATOR.ET.UM.UM001.Protocol;
using GALSATOR.ET.UM.UM001.Util;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace UM001.Tests
{
    /// <summary>
    /// xUnit gives every test in this class one shared StandIn instance through IClassFixture.
    /// </summary>
    public class SessionTests : IClassFixture<StandIn>
    {
        [Fact]
        public void OtherSessionOfTheUserIsListedAndDisconnected()
        {
            FrmMain main = Client.SignIn("kimmj", "kim1234");
            using (Peer other = new Peer("kimmj", "kim1234"))
            {
                ListView list = OpenSessions(main);
                Wait.Until(() => Ui.Run(() => list.Items.Count) == 2);
                // Sorted so the order of the rows does not matter: the other session's marker is
                // empty and the current one is marked.
                Assert.Equal(new[] { "", "현재" }, Ui.Run(() => list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).OrderBy(t => t).ToArray()));

                FrmSession frm = Ui.Find<FrmSession>();
                Ui.Run(() =>
                {
                    // The row with an empty marker is the other session; it is selected before
                    // Disconnect is pressed.
                    list.Items.Cast<ListViewItem>().First(i => i.SubItems[3].Text == "").Selected = true;
                    Client.Field<Button>(frm, "btnDisconnect").PerformClick();
                });
                Wait.Until(() => Ui.Run(() => list.Items.Count) == 1);
                Assert.Equal("현재", Ui.Run(() => list.Items[0].SubItems[3].Text));
                Socket socket = Client.Field<TcpClient>(other, "tcp").Client;
                // A socket that is readable with no data available has been closed by the remote
                // side, so the other session was really cut off.
                Wait.Until(() => socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0);
            }
        }

        [Fact]
        public void SessionEndedByAnotherSessionReturnsToLogin()
        {
            Client.SignIn("kimmj", "kim1234");
            using (Peer other = new Peer("kimmj", "kim1234"))
            {
                other.Call("KmxSendSessionList");
                // Event 27 carries the session list. The single entry with so 0 is the target, and
                // its si is sent to disconnect it.
                other.Call("KmxSendSessionDisconnect", (int)other.WaitEvent(27)["data"]["sessionList"].Single(s => (int)s["so"] == 0)["si"]);
                Wait.Until(() => Client.Main == null && Ui.Run(() => Client.Login.Visible));
            }
        }

        [Fact]
        public void ServerNotificationClearsTheSavedSignInAndReturnsToLogin()
        {
            Client.Close();
            Ui.Run(() =>
            {
                // A new Login is built by hand so that the save-id and auto-login boxes can be
                // ticked before signing in.
                Client.Login = new Login();
                Client.Login.Show();
                Client.Field<TextBox>(Client.Login, "txtId").Text = "kimmj";
                Client.Field<TextBox>(Client.Login, "txtPassword").Text = "kim1234";
                Client.Field<TextBox>(Client.Login, "txtPin").Text = "2580";
                Client.Field<CheckBox>(Client.Login, "chkSaveId").Checked = true;
                Client.Field<CheckBox>(Client.Login, "chkAutoLogin").Checked = true;
                Client.Field<Button>(Client.Login, "btnLogin").PerformClick();
            });
            // The CoreManager is read from the new Login, because this sign-in does not go through
            // Client.SignIn.
            Client.Core = Client.Field<CoreManager>(Client.Login, "core");
            Wait.Until(() => Client.Main != null, 20000);
            // The password and PIN are read through GetSettingDEC, while the id and auto-login
            // flag are read as plain settings.
            Assert.Equal("kimmj TRUE kim1234 2580", Setting("USERID") + " " + Setting("AUTOLOGIN") + " " + UtilConfig.GetSettingDEC(Application.ExecutablePath, "USERPW")
                + " " + UtilConfig.GetSettingDEC(Application.ExecutablePath, "PINNO"));

            // The admin call makes the server send this user the notification.
            StandIn.Admin("/admin/serverNotification?unm=kimmj");

            Wait.Until(() => Client.Main == null && Ui.Run(() => Client.Login.Visible));
            // All four saved values must be empty after the notification.
            Assert.Equal("", Setting("USERID") + Setting("USERPW") + Setting("PINNO") + Setting("AUTOLOGIN"));
            Assert.Equal("", Ui.Run(() => Client.Field<TextBox>(Client.Login, "txtId").Text + Client.Field<TextBox>(Client.Login, "txtPassword").Text));
            // Auto-login is unticked too, so the next start does not sign in again.
            Assert.False(Ui.Run(() => Client.Field<CheckBox>(Client.Login, "chkAutoLogin").Checked));
        }

        [Fact]
        public void LogoutButtonClosesTheWindowsReturnsToLoginAndSigningInAgainWorks()
        {
            FrmMain main = Client.SignIn("kimmj", "kim1234");
            // The session dialog is opened first so the test can check that logout closes it.
            OpenSessions(main);

            Ui.Run(() => Client.Field<Button>(main, "btnLogout").PerformClick());
            Wait.Until(() => Client.Main == null && Ui.Run(() => Client.Login.Visible));
            Assert.Null(Ui.Find<FrmSession>());
            // CoreManager drops its session form reference as well.
            Assert.Null(Client.Core.mTargetSession);

            Ui.Run(() =>
            {
                Client.Field<TextBox>(Client.Login, "txtId").Text = "leesy";
                Client.Field<TextBox>(Client.Login, "txtPassword").Text = "lee1234";
                Client.Field<Button>(Client.Login, "btnLogin").PerformClick();
            });
            Wait.Until(() => Client.Main != null && Ui.Run(() => Client.Main.Visible), 20000);
            Assert.Equal("leesy", Client.Main._LoginUserID);
            // OWNER now names the second account, so the saved owner follows each sign-in.
            Assert.Equal("leesy", Setting("OWNER"));
        }

        [Fact]
        public void DisconnectRefusesNoSelectionAndTheCurrentSession()
        {
            ListView list = OpenSessions(Client.SignIn("kimmj", "kim1234"));
            Wait.Until(() => Ui.Run(() => list.Items.Count) == 1);
            FrmSession frm = Ui.Find<FrmSession>();

            // Pressing Disconnect with nothing selected shows the first refusal.
            Assert.Equal("연결을 끊을 세션을 선택하세요.", SignInTests.ClickForPopup(frm, "btnDisconnect"));
            Ui.Run(() => list.Items[0].Selected = true);
            // Selecting the only row, the current session, shows the second refusal.
            Assert.Equal("현재 세션은 연결을 끊을 수 없습니다.", SignInTests.ClickForPopup(frm, "btnDisconnect"));
            // Neither refusal removed a row from the list.
            Assert.Equal(1, Ui.Run(() => list.Items.Count));
        }

        [Fact]
        public void RefusedDisconnectParsesNoSessionId()
        {
            // A refused answer with empty data.
            MsgS2CSessionDisconnect refused = new MsgS2CSessionDisconnect("{\"result\":{\"rst\":1,\"rm\":\"종료할 수 없는 세션입니다.\"},\"data\":{}}");
            refused.process();
            Assert.Equal(1, refused.rst);
            // si keeps its default 0 because the refused answer is not read further.
            Assert.Equal(0, refused.si);
        }

        private static ListView OpenSessions(FrmMain main)
        {
            Ui.Run(() => Client.Field<Button>(main, "btnSession").PerformClick());
            Wait.Until(() => Ui.Find<FrmSession>() != null);
            // The list is read from the FrmSession that the button opened.
            return Client.Field<ListView>(Ui.Find<FrmSession>(), "listSession");
        }

        private static string Setting(string key)
        {
            return UtilConfig.GetSetting(Application.ExecutablePath, key);
        }
    }
}
