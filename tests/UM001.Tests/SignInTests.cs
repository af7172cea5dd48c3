/*
 * Tests sign-in and the local organisation store: successful and refused sign-in, the
 * empty-password check before any call, button painting with a partial clip, insert, update and
 * delete counting in OrganizationDataManager, getLastDate, and parser error paths. Db runs a
 * scalar query against DataBaseManager's database, and Dept, User and Org build rows in test
 * department T900. ClickForPopup drives a click that opens a modal FrmMessage and is also used by
 * SessionTests.
 */
using GALSATOR.ET.UM.UM001;
using GALSATOR.ET.UM.UM001.Data;
using GALSATOR.ET.UM.UM001.Protocol;
using GALSATOR.ET.UM.UM001.Util;
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace UM001.Tests
{
    /// <summary>
    /// xUnit gives every test in this class one shared StandIn instance through IClassFixture.
    /// </summary>
    public class SignInTests : IClassFixture<StandIn>
    {
        [Fact]
        public void RightPasswordOpensMainWindowWithTheChartStored()
        {
            FrmMain main = Client.SignIn("kimmj", "kim1234");

            Assert.Equal("kimmj", main._LoginUserID);
            // A successful sign-in saves the account as OWNER in the executable's config.
            Assert.Equal("kimmj", UtilConfig.GetSetting(Application.ExecutablePath, "OWNER"));
            Assert.Equal("이서연", Client.Core.getOrgUserData("leesy").nickName);
            // D100 counts three people, matching the "(3)" the chart shows for it.
            Assert.Equal(3, Client.Core.departmentIncludedUserCount("D100"));
        }

        [Fact]
        public void WrongPasswordIsRefusedAndOpensNoMainWindow()
        {
            Client.Start("kimmj", "wrong");

            Label status = Client.Field<Label>(Client.Login, "lblStatus");
            // The status label reporting failure shows the refusal has been handled.
            Wait.Until(() => Ui.Run(() => status.Text.Contains("실패")));
            Assert.Null(Client.Main);
            // The login button is enabled again, so the user can retry.
            Assert.True(Ui.Run(() => Client.Field<Button>(Client.Login, "btnLogin").Enabled));
        }

        // A repaint of part of a button draws its caption where a whole repaint does.
        [Fact]
        public void ButtonCaptionStaysCentredWhenOnlyPartIsRepainted()
        {
            Ui.Run(() =>
            {
                foreach (Button button in new Button[] { new ButtonPopupBorder { Text = "로그인" }, new ButtonPopupColor { Text = "확인" } })
                {
                    // At 120 by 30, the second clip covers only the left half.
                    button.Size = new Size(120, 30);
                    // Both paints must give the same pixels, so the caption is placed from the
                    // button's size and not from the clip rectangle.
                    Assert.Equal(Paint(button, button.ClientRectangle), Paint(button, new Rectangle(0, 0, 60, 30)));
                    button.Dispose();
                }
            });
        }

        private static string Paint(Control control, Rectangle clip)
        {
            using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    control.GetType().GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new PaintEventArgs(graphics, clip) });
                }
                // Pixels are joined row by row as ARGB values, so any difference in any pixel
                // makes the strings differ.
                return string.Join(",", Enumerable.Range(0, bitmap.Width * bitmap.Height).Select(i => bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width).ToArgb()));
            }
        }

        [Fact]
        public void EmptyPasswordIsRefusedBeforeAnyCall()
        {
            Client.Close();
            Ui.Run(() =>
            {
                Client.Login = new Login();
                Client.Login.Show();
                Client.Field<TextBox>(Client.Login, "txtId").Text = "kimmj";
                Client.Field<TextBox>(Client.Login, "txtPassword").Text = "";
            });
            // The CoreManager is read from the new Login, so isLogin can be checked below.
            Client.Core = Client.Field<CoreManager>(Client.Login, "core");

            Assert.Equal("아이디와 비밀번호를 입력하세요.", ClickForPopup(Client.Login, "btnLogin"));
            // isLogin staying false shows the check stopped the sign-in before any call.
            Assert.False(Client.Core.isLogin);
            Assert.True(Ui.Run(() => Client.Field<Button>(Client.Login, "btnLogin").Enabled));
        }

        [Fact]
        public void OrganizationRowsAreInsertedUpdatedDeletedAndCounted()
        {
            OrganizationDataManager org = new OrganizationDataManager();
            // Resets the counters that cntString reports at the end.
            org.cleanCnt();
            // The first pass inserts each row and the second finds and updates it, giving one add
            // and one update per table.
            for (int pass = 0; pass < 2; pass++)
            {
                org.addOrgDept(Dept("T900", "검사부" + pass, 0, "20990101000000000"));
                // The spaces around the name are trimmed when stored, as the nickName check shows.
                org.addOrgUser(User("tuser", " 홍길동" + pass + " ", 0, "20990101000000000"));
                org.addOrg(Org("T900", "tuser", "검사" + pass, 0, "20990101000000000"));
            }
            Assert.Equal("검사부1", Db("select deptName from t_orgdept where deptCd = 'T900'"));
            Assert.Equal("홍길동1", Db("select nickName from t_orguser where userName = 'tuser'"));
            Assert.Equal("검사1", Db("select rooName from t_org where userName = 'tuser'"));

            // accountStatus 1 deletes the user; the next line shows the user's t_org row is still
            // there.
            org.addOrgUser(User("tuser", "홍길동", 1, ""));
            Assert.Equal("1", Db("select count(*) from t_org where userName = 'tuser'"));
            // useYn 1 deletes the membership row, and then the department.
            org.addOrg(Org("T900", "tuser", "", 1, ""));
            org.addOrgDept(Dept("T900", "", 1, ""));

            Assert.Equal("0", Db("select (select count(*) from t_orgdept where deptCd = 'T900') + (select count(*) from t_orguser where userName = 'tuser')"));
            // Each table ends with exactly one add, one update and one delete.
            Assert.Equal(" organization process count. deptAddCnt=1, deptUpdCnt=1, deptDelCnt=1, userAddCnt=1, userUpdCnt=1, userDelCnt=1, orgAddCnt=1, orgUpdCnt=1, orgDelCnt=1", org.cntString());
        }

        [Fact]
        public void LastDateIsEmptyBeforeAnySyncThenTheNewestUpdateDateOfTheThreeTables()
        {
            OrganizationDataManager org = new OrganizationDataManager();
            // Clears the local tables, so no update date exists yet.
            DataBaseManager.getInstance().allDeleteDB();
            Assert.Equal("", org.getLastDate());

            org.addOrgDept(Dept("T900", "검사부", 0, "20970101000000000"));
            org.addOrgUser(User("tuser", "홍길동", 0, "20990101000000000"));
            org.addOrg(Org("T900", "tuser", "검사", 0, "20980101000000000"));
            // The newest date across the three tables is the user row's, whichever table it comes
            // from.
            Assert.Equal("20990101000000000", org.getLastDate());
            DataBaseManager.getInstance().allDeleteDB();
        }

        [Fact]
        public void ParserErrorPaths()
        {
            MsgS2CLogin login = new MsgS2CLogin("{\"result\":{\"rst\":1,\"rm\":\"아이디 또는 비밀번호가 올바르지 않습니다.\"},\"data\":{}}");
            login.process();
            Assert.Equal(1, login.rst);
            // A refused answer leaves username null.
            Assert.Null(login.username);

            // a good department, then a user row without nickName: the pass is rolled back, its counters stay
            OrganizationDataManager org = new OrganizationDataManager();
            // The user row has no nickName, so processing fails after the department row has been
            // handled.
            new MsgS2COrganizationList("{\"data\":{\"deptList\":[{\"deptCd\":\"T901\",\"deptName\":\"검사부\",\"fullDeptName\":\"검사부\",\"parentDeptCd\":\"0001\","
                + "\"deptLevel\":\"1\",\"displayOrder\":9,\"useYn\":0,\"updateDate\":\"20990101000000000\"}],\"userList\":[{\"userName\":\"tuser\"}],\"orgList\":[]}}", org).process();
            // The department is not stored, because the whole pass was rolled back.
            Assert.Equal("0", Db("select count(*) from t_orgdept where deptCd = 'T901'"));
            // The department add is still counted even though the pass was rolled back.
            Assert.StartsWith(" organization process count. deptAddCnt=1, deptUpdCnt=0, deptDelCnt=0, userAddCnt=0,", org.cntString());
        }

        private static OrganizationData Dept(string cd, string name, int useYn, string date)
        {
            return new OrganizationData { deptCd = cd, deptName = name, fullDeptName = name, parentDeptCd = "0001", deptLevel = "1", displayOrder = 9, useYn = useYn, updateDate = date };
        }

        private static OrganizationData User(string id, string name, int accountStatus, string date)
        {
            return new OrganizationData { userName = id, nickName = name, deptCd = "T900", accountStatus = accountStatus, updateDate = date };
        }

        private static OrgList Org(string cd, string id, string rooName, int useYn, string date)
        {
            return new OrgList { deptCd = cd, userName = id, rooName = rooName, useYn = useYn, updateDate = date };
        }

        private static string Db(string query)
        {
            // Convert.ToString turns a null scalar into an empty string, so a query with no result
            // reads as "".
            return Convert.ToString(DataBaseManager.getInstance().sqlSelectedCommand(query).ExecuteScalar());
        }

        /// <summary>Clicks a button whose handler shows a modal PopupBox; returns its text and closes it.</summary>
        internal static string ClickForPopup(Form form, string button)
        {
            return ClickForPopup(form, () => Client.Field<Button>(form, button).PerformClick());
        }

        /// <summary>Runs a click, posted to form, that opens a modal PopupBox; returns its text and closes it.</summary>
        internal static string ClickForPopup(Form form, Action click)
        {
            // The click is posted, so this returns before the handler blocks in the popup's
            // ShowDialog.
            Ui.Run(() => form.BeginInvoke(click));
            FrmMessage popup = null;
            Wait.Until(() => (popup = Ui.Find<FrmMessage>()) != null);
            string text = Ui.Run(() => Client.Field<Label>(popup, "lblDescription").Text);
            Ui.Run(() => Client.Field<Button>(popup, "btnOk").PerformClick());
            // Waits for the popup to close, so a later call cannot find this one instead of its
            // own.
            Wait.Until(() => Ui.Find<FrmMessage>() == null);
            return text;
        }
    }
}
