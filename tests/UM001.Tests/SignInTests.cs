using GALSATOR.ET.UM.UM001;
using GALSATOR.ET.UM.UM001.Data;
using GALSATOR.ET.UM.UM001.Util;
using System.Windows.Forms;
using Xunit;

namespace UM001.Tests
{
    public class SignInTests : IClassFixture<StandIn>
    {
        [Fact]
        public void RightPasswordOpensMainWindowWithTheChartStored()
        {
            FrmMain main = Client.SignIn("kimmj", "kim1234");

            Assert.Equal("kimmj", main._LoginUserID);
            Assert.Equal("kimmj", UtilConfig.GetSetting(Application.ExecutablePath, "OWNER"));
            Assert.Equal("이서연", Client.Core.getOrgUserData("leesy").nickName);
            Assert.Equal(3, Client.Core.departmentIncludedUserCount("D100"));
        }

        [Fact]
        public void WrongPasswordIsRefusedAndOpensNoMainWindow()
        {
            Client.Start("kimmj", "wrong");

            Label status = Client.Field<Label>(Client.Login, "lblStatus");
            Wait.Until(() => Ui.Run(() => status.Text.Contains("실패")));
            Assert.Null(Client.Main);
            Assert.True(Ui.Run(() => Client.Field<Button>(Client.Login, "btnLogin").Enabled));
        }
    }
}
