/*
 * Tests the organisation chart after sign-in: tree layout and expansion, chart search, a
 * colleague's profile and the user's own profile, presence moving between sessions, and direct
 * checks of OrganizationDataManager queries and presence mappings. F reads private fields through
 * Client.Field, Find walks the whole tree depth-first for a user row, and Open builds and shows a
 * form inside Ui.Run. Tests that change the server profile or presence set them back at the end,
 * so later classes start from the seed values.
 */
using GALSATOR.ET.UM.UM001;
using GALSATOR.ET.UM.UM001.Data;
using GALSATOR.ET.UM.UM001.Protocol;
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
    public class OrgTests : IClassFixture<StandIn>
    {
        /// <summary>
        /// Short form of Client.Field, used for the many private controls read below.
        /// </summary>
        private static T F<T>(object target, string name) { return Client.Field<T>(target, name); }

        private static string[] Texts(TreeNodeCollection nodes) { return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray(); }

        /// <summary>
        /// Depth-first search that matches only user rows (nodeType 1) and descends into every
        /// row's children. A user under a department whose children have not been filled yet is not
        /// found.
        /// </summary>
        private static TreeNodeOrganic Find(TreeNodeCollection nodes, string user)
        {
            foreach (TreeNodeOrganic node in nodes)
            {
                if (node.nodeType == 1 && node.data.userName == user) return node;
                TreeNodeOrganic inner = Find(node.Nodes, user);
                if (inner != null) return inner;
            }
            return null;
        }

        private static T Open<T>(System.Func<T> make) where T : Form { return Ui.Run(() => { T form = make(); form.Show(); return form; }); }

        [Fact]
        public void BrowseAndSearchShowTheChartInTheTrees()
        {
            Client.SignIn("kimmj", "kim1234");
            TreeViewOrganic tree = F<TreeViewOrganic>(Client.Core.mTargetOrganic, "treeOrg");
            // Three top-level departments with the first one expanded shows that the initial fill
            // and automatic expansion have finished.
            Wait.Until(() => Ui.Run(() => tree.Nodes.Count == 3 && tree.Nodes[0].IsExpanded));
            Ui.Run(() =>
            {
                // my home department opens under its parent, my second membership (행정부) too
                Assert.Equal(new[] { "진료부 (3)", "간호부 (1)", "행정부 (1)" }, Texts(tree.Nodes));
                TreeNode clinic = tree.Nodes[0];
                Assert.Equal(new[] { "내과 (1)", "외과 (1)", "강하은 진료부장" }, Texts(clinic.Nodes));
                // Only the departments that hold the user's memberships open on their own; the
                // sibling department and the second top-level one stay closed.
                Assert.True(clinic.Nodes[0].IsExpanded && !clinic.Nodes[1].IsExpanded && !tree.Nodes[1].IsExpanded && tree.Nodes[2].IsExpanded);
                Assert.Equal(new[] { "김민준 과장", "이서연 전공의" }, Texts(clinic.Nodes[0].Nodes));
                // Expanding the closed department fills its rows, so its first child can then be
                // read.
                clinic.Nodes[1].Expand();
                TreeNodeOrganic park = (TreeNodeOrganic)clinic.Nodes[1].Nodes[0];
                Assert.Equal("박지훈 교수", park.Text);
                // The status on the row must equal getPresence of the stored chart data for that
                // user.
                Assert.Equal(Client.Core.getOrgUserData("parkjh").getPresence(), park.status);
            });

            FrmOrganicSearch search = Open(() => new FrmOrganicSearch(Client.Core));
            TreeViewOrganic found = F<TreeViewOrganic>(search, "treeSearch");
            Ui.Run(() =>
            {
                TextBox text = F<TextBox>(search, "txtSearch");
                text.ForeColor = Color.Black;
                text.Text = "외과";
                F<Button>(search, "btnSearch").PerformClick();
                // The single search result row carries the person with their department path.
                Assert.Equal(new[] { "박지훈 - 외과/진료부" }, Texts(found.Nodes));
                search.Close();
            });
        }

        [Fact]
        public void ColleagueProfileShownThenMyOwnUpdatedAndShownAgain()
        {
            Client.SignIn("kimmj", "kim1234");
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                // The colleague's profile is changed from another session, and event 21 is
                // awaited, before the form is opened, so the form loads the new status message.
                lee.Call("KmxSendUserProfileUpdate", "당직 중", "D110", 0);
                lee.WaitEvent(21);
            }
            FrmUserInfo info = Open(() => new FrmUserInfo(Client.Core, "leesy"));
            // Only the status label is waited on; the other labels are asserted once it has the
            // new value.
            Wait.Until(() => Ui.Run(() => F<Label>(info, "lblStatusMsg").Text == "당직 중"));
            Ui.Run(() =>
            {
                Assert.Equal("이서연 전공의", F<Label>(info, "lblName").Text);
                Assert.Equal("내과 전공의", F<Label>(info, "lblDept").Text);
                Assert.Equal("(주) 내과 전공의", F<ListView>(info, "lstDept").Items[0].Text);
                info.Close();
            });

            // save 회의중, 행정부, auto reply and see them again; then restore the seed values for later classes
            foreach (var (msg, dept, reply) in new[] { ("회의중", "행정부", true), ("외래 진료중", "내과", false) })
            {
                FrmMyInfo mine = Open(() => new FrmMyInfo(Client.Core));
                TextBox text = F<TextBox>(mine, "txtStatusMsg");
                // Editing starts only after the status box has been filled, so the loaded values
                // cannot replace the values typed by the test.
                Wait.Until(() => Ui.Run(() => text.Text.Length > 0));
                Ui.Run(() =>
                {
                    text.Text = msg;
                    ComboBox combo = F<ComboBox>(mine, "cmbDept");
                    // IndexOf gives -1 if the department is not in the list, which leaves the
                    // combo with no selection.
                    combo.SelectedIndex = combo.Items.IndexOf(dept);
                    F<CheckBox>(mine, "chkAutoReply").Checked = reply;
                    F<Button>(mine, "btnSave").PerformClick();
                });
                Wait.Until(() => Ui.Run(() => F<Label>(mine, "lblNote").Text == "저장되었습니다."));
                // The department flagged departmentYN 1 is read from the local chart, so the save
                // must have updated local data too. Single also fails if more than one row has the
                // flag.
                Assert.Equal(dept, Client.Core.getOrgListByUserId("kimmj").Single(d => d.departmentYN == 1).deptName);
                Ui.Run(() => { Assert.Equal(dept, F<Label>(mine, "lblDept").Text); mine.Close(); });
                // Only the first pass reopens the form to see the saved values come back; the
                // second pass just restores the seed values.
                if (reply)
                {
                    mine = Open(() => new FrmMyInfo(Client.Core));
                    text = F<TextBox>(mine, "txtStatusMsg");
                    Wait.Until(() => Ui.Run(() => text.Text == "회의중"));
                    Ui.Run(() =>
                    {
                        Assert.True(F<CheckBox>(mine, "chkAutoReply").Checked);
                        Assert.Equal("행정부", F<ComboBox>(mine, "cmbDept").Text);
                        Assert.Equal("행정부", F<Label>(mine, "lblDept").Text);
                        mine.Close();
                    });
                }
            }
        }

        [Fact]
        public void ProfileOnMyOwnChartRowOpensMyInfoWithTheServersProfile()
        {
            Client.SignIn("kimmj", "kim1234");
            Form org = Client.Core.mTargetOrganic;
            TreeViewOrganic tree = F<TreeViewOrganic>(org, "treeOrg");
            Wait.Until(() => Ui.Run(() => Find(tree.Nodes, "kimmj")) != null);
            Ui.Run(() =>
            {
                // menuNode is the row the context menu acts on. Pointing it at the user's own row
                // makes mnuProfile open FrmMyInfo.
                typeof(FrmOrganic).GetField("menuNode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(org, Find(tree.Nodes, "kimmj"));
                F<ToolStripMenuItem>(org, "mnuProfile").PerformClick();
            });
            FrmMyInfo mine = null;
            Wait.Until(() => (mine = Ui.Find<FrmMyInfo>()) != null);
            // The status box is filled from the server's profile, so the test waits for it rather
            // than reading it at once.
            Wait.Until(() => Ui.Run(() => F<TextBox>(mine, "txtStatusMsg").Text) == "외래 진료중");
            Ui.Run(() => { Assert.Equal("내과", F<Label>(mine, "lblDept").Text); mine.Close(); });
        }

        [Fact]
        public void PresenceChangeInASecondSessionReachesTheFirst()
        {
            FrmMain main = Client.SignIn("kimmj", "kim1234");
            TreeViewOrganic tree = F<TreeViewOrganic>(Client.Core.mTargetOrganic, "treeOrg");
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                lee.Call("KmxSendPresenceUpdate", 8);
                // The other session's presence must be stored locally before the tree is checked.
                Wait.Until(() => Client.Core.getOrgUserData("leesy").presence == 8);
                Ui.Run(() =>
                {
                    F<Button>(main, "btnTabMylist").PerformClick();
                    // Switching to the my-list tab and back re-shows the chart, and the row must
                    // then show status 5 for presence 8.
                    F<Button>(main, "btnTabOrganic").PerformClick();
                    Assert.Equal(5, Find(tree.Nodes, "leesy").status);
                    // Selecting index 1 changes this client's own presence. The other session then
                    // expects event 48 reporting this user with ps 8.
                    F<ComboBox>(main, "cboStatus").SelectedIndex = 1;
                });
                lee.WaitEvent(48, j => (string)j["data"]["cu"] == "kimmj" && (int)j["data"]["ps"] == 8);
            }
        }

        // My presence from my other session changes no colleague's presence in the rooms.
        [Fact]
        public void MyPresenceFromMyOtherSessionLeavesTheRoomsColleaguesAsTheyAre()
        {
            // The client is closed first, so the room and its message are already on the server
            // when it signs in.
            Client.Close();
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                lee.Call("KmxSendCreateChatRoom", "kimmj", 0);
                // Event 17 carries the new room's id (ci), which the message and the room lookup
                // both use.
                string ci = (string)lee.WaitEvent(17)["data"]["ci"];
                lee.Call("KmxSendTextMessageUM", "kimmj", "회진 전에", ci, "회진 전에", "1", 0, 1, 0);
                lee.WaitEvent(10);
                Client.SignIn("kimmj", "kim1234");
                TreeViewOrganic tree = F<TreeViewOrganic>(Client.Core.mTargetOrganic, "treeOrg");
                ChatRoomData room = null;
                // Both the room and the user's own chart row must be loaded before the presence
                // change, or the check would pass with nothing to compare.
                Wait.Until(() => (room = Ui.Run(() => Client.Core.getChatRoom(ci))) != null && Ui.Run(() => Find(tree.Nodes, "kimmj")) != null);
                OrganizationData leeInRoom = room.orgList.Single(o => o.userName == "leesy");
                // The room's own OrganizationData object is kept, and its presence is recorded
                // before the change and compared on that same object afterwards.
                int presence = leeInRoom.presence;
                using (Peer me = new Peer("kimmj", "kim1234"))
                {
                    me.Call("KmxSendPresenceUpdate", 8);
                    // The user's own chart row turning to status 5 shows the notice arrived before
                    // the room is checked.
                    Wait.Until(() => Ui.Run(() => Find(tree.Nodes, "kimmj").status) == 5);
                }
                Assert.Equal(presence, leeInRoom.presence);
            }
        }

        [Fact]
        public void ChartQueriesKeepOrderLevelsAndMembership()
        {
            Client.SignIn("kimmj", "kim1234");
            // The manager is a private field of CoreManager, so the test uses the same instance
            // that holds the signed-in chart.
            OrganizationDataManager org = F<OrganizationDataManager>(Client.Core, "_organizationManager");
            // on the UI thread: the list is shared with the chart, which the tree refills there
            Assert.Equal(new[] { "D100", "D200", "D300" }, Ui.Run(() => org.getOrganizationData(0, null).Select(d => d.deptCd).ToList()));
            // people, then sub-departments, then the rooCd 9999 people, all at the caller's level
            org.addOrg(new OrgList { deptCd = "D100", userName = "parkjh", rooCd = "10", rooName = "교수", updateDate = "20261201090000000" });
            try
            {
                var rows = Ui.Run(() => org.getOrganizationData(1, "D100").ToList());
                Assert.Equal(new[] { "parkjh/0", "D110/1", "D120/1", "kanghe/0" }, rows.Select(d => (d.departmentYN == 1 ? d.deptCd : d.userName) + "/" + d.departmentYN));
                // Every row returned for a level-1 query carries depth 1, people and departments
                // alike.
                Assert.All(rows, d => Assert.Equal(1, d.depth));
            }
            finally
            {
                // useYn 1 deletes the row again, as the counter test in SignInTests shows, so the
                // added membership does not leak into later checks.
                org.addOrg(new OrgList { deptCd = "D100", userName = "parkjh", useYn = 1 });
            }
            // the whole department with its sub-departments, but not me
            Assert.Equal(new[] { "kanghe", "leesy", "parkjh" }, org.getAllOrganizationId("D100").Select(d => d.userName).OrderBy(n => n));
            // included when a member of the target or of one of its ancestors
            Assert.True(org.isIncludeDepartment("kimmj", "D110"));
            // kanghe is a member of D100, which is an ancestor of D120.
            Assert.True(org.isIncludeDepartment("kanghe", "D120"));
            // Membership of the child D110 does not count as being included in its parent D100.
            Assert.False(org.isIncludeDepartment("kimmj", "D100"));
            Assert.False(org.isIncludeDepartment("choisa", "D110"));
        }

        [Fact]
        public void PresenceMappingsAndTheAllPresenceAnswer()
        {
            // presence, online -> OrganizationData.getPresence, getMyPresence, MyListData.getPresence
            int[][] cases = { new[] { 1, 0, 0, 0, 0 }, new[] { 2, 1, 1, 1, 1 }, new[] { 2, 0, 2, 1, 2 }, new[] { 3, 1, 3, 3, 3 },
                              new[] { 3, 0, 4, 3, 4 }, new[] { 8, 0, 5, 5, 5 }, new[] { 0, 0, 6, 6, 6 } };
            // Example: presence 2 with online 1 gives 1, 1, 1, while presence 2 with online 0
            // gives 2, 1, 2. getMyPresence ignores online for 2 and 3, and the other two do not.
            foreach (int[] c in cases)
            {
                OrganizationData o = new OrganizationData { presence = c[0], online = c[1] };
                Assert.Equal(new[] { c[2], c[3], c[4] }, new[] { o.getPresence(), o.getMyPresence(), new MyListData { presence = c[0], online = c[1] }.getPresence() });
            }

            Client.SignIn("kimmj", "kim1234");
            OrganizationDataManager org = F<OrganizationDataManager>(Client.Core, "_organizationManager");
            // Shared opening of a successful answer; each case appends its own psList entries and
            // closing brackets.
            string ok = "{'result':{'rst':0,'rm':''},'data':{'psList':[";
            // listed: mine is returned, all are stored (repeated: the sign-in's own answer may land in between)
            Wait.Until(() => new MsgS2CAllPresence(ok + "{'unm':'choisa','ps':8,'ol':1},{'unm':'kimmj','ps':8,'ol':1}]}}", org).process("kimmj") == 8
                && Client.Core.getOrgUserData("choisa").presence == 8);
            // The user's own entry is missing, so process returns 1, and the colleague's presence
            // 0 is stored.
            Assert.Equal(1, new MsgS2CAllPresence(ok + "{'unm':'choisa','ps':0,'ol':0}]}}", org).process("kimmj"));
            // With rst 1 the answer is refused: process returns 1, and the next line shows nothing
            // from its list was stored.
            Assert.Equal(1, new MsgS2CAllPresence("{'result':{'rst':1,'rm':'x'},'data':{'psList':[{'unm':'choisa','ps':8,'ol':1}]}}", org).process("kimmj"));
            Assert.Equal(0, Client.Core.getOrgUserData("choisa").presence);
            // Puts the signed-in user back to presence 1 and online 1 for later tests.
            org.setPresenceUpdate("kimmj", 1, 1);
        }
    }
}
