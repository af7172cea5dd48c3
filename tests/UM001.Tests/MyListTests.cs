/*
 * Tests the my-list tab end to end: adding, renaming and deleting groups, adding and removing
 * members, search, and changes arriving from a second session of the same account, plus direct
 * checks of MyListManager's storage rules. Tab opens the tab from the main window, Node and Shows
 * find or wait for a top-level tree row by its "name (count)" text, and Type raises OnGotFocus
 * before setting text. Dialog posts a click with BeginInvoke so the test can pick up the modal
 * form the handler opens. Most tests first create their group through a Peer signed in as the same
 * user, then wait for the row to appear before acting on it.
 */
using GALSATOR.ET.UM.UM001;
using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace UM001.Tests
{
    /// <summary>
    /// xUnit gives every test in this class one shared StandIn instance through IClassFixture.
    /// </summary>
    public class MyListTests : IClassFixture<StandIn>
    {
        /// <summary>
        /// Reaches both public and non-public instance members by name, such as the forms' menuNode
        /// field and the protected Control.OnGotFocus.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        // The my list tab of kimmj's main window (signs in when no one is), selected as a click does.
        static FrmMylist Tab()
        {
            // Signing in only when no main window exists lets tests that closed the client, and
            // tests that run first, start from a signed-in window.
            if (Client.Main == null) Client.SignIn("kimmj", "kim1234");
            Ui.Run(() => Client.Field<Button>(Client.Main, "btnTabMylist").PerformClick());
            return Ui.Find<FrmMylist>();
        }

        /// <summary>
        /// Only top-level rows are searched, so member rows under a group never match. The text
        /// must match exactly, count included, and null is returned when no row has it.
        /// </summary>
        static TreeNodeOrganic Node(FrmMylist f, string text) => Ui.Run(() => Client.Field<TreeView>(f, "treeMyList").Nodes.Cast<TreeNodeOrganic>().FirstOrDefault(n => n.Text == text));

        /// <summary>
        /// With shown false this waits for the row to be gone, which is how the rename and delete
        /// tests confirm the old text has left.
        /// </summary>
        static void Shows(FrmMylist f, string text, bool shown = true) => Wait.Until(() => (Node(f, text) != null) == shown);

        // Focus (which clears the hint) then typing.
        static void Type(Form f, string box, string text)
        {
            TextBox t = Client.Field<TextBox>(f, box);
            // OnGotFocus is protected, so it is invoked through reflection on Control. It runs
            // before Text is set; in the other order the focus handling would run after the typed
            // value is already in place.
            typeof(Control).GetMethod("OnGotFocus", Any).Invoke(t, new object[] { EventArgs.Empty });
            t.Text = text;
        }

        // Runs a click whose handler blocks in ShowDialog, and returns the dialog it opens.
        static T Dialog<T>(Form owner, string control, TreeNode menuNode = null) where T : Form
        {
            Ui.Run(() =>
            {
                // The rename and delete handlers act on the node stored in menuNode, so it is set
                // directly instead of opening the context menu.
                if (menuNode != null) owner.GetType().GetField("menuNode", Any).SetValue(owner, menuNode);
                object c = owner.GetType().GetField(control, Any).GetValue(owner);
                // The click is posted rather than run here, so this delegate returns before the
                // handler blocks in ShowDialog. Buttons and menu items have different PerformClick
                // methods, so either kind of control is accepted.
                owner.BeginInvoke(new Action(() => { if (c is Button b) b.PerformClick(); else ((ToolStripItem)c).PerformClick(); }));
            });
            Wait.Until(() => Ui.Find<T>() != null);
            // Find is called again because the form seen by the wait condition is not kept.
            return Ui.Find<T>();
        }

        static void Press(Form f, string button) => Ui.Run(() => Client.Field<Button>(f, button).PerformClick());

        /// <summary>
        /// Group id 0 yields the group rows with their member counts, and a real group id yields
        /// that group's members, as the manager test below shows. The result is copied into a new
        /// list.
        /// </summary>
        static List<MyListData> MyList(long gid) => Ui.Run(() => new List<MyListData>(Client.Core.getMyList(gid)));

        // A group made by my other session (the Peer), arrived here by notice.
        static long PeerGroup(Peer me, string name, string members)
        {
            me.Call("KmxSendGroupAdd", name);
            // Event 4 is matched on the group name, so group-add events for other groups are
            // skipped. The new group's id is read from the matching event.
            long gid = (long)me.WaitEvent(4, j => (string)j["data"]["gnm"] == name)["data"]["gid"];
            // An empty member string skips the update and leaves a group with zero members.
            if (members != "")
            {
                me.Call("KmxSendGroupUserUpdate", gid.ToString(), members, "", "", 0);
                // Event 8 is awaited until its userList contains the new gid, so the member change
                // is in place before the caller checks counts.
                me.WaitEvent(8, j => j["data"]["userList"].Any(u => (long)u["gid"] == gid));
            }
            return gid;
        }

        [Fact]
        public void SignInShowsGroupsWithTheirMemberCounts()
        {
            Client.Close();
            // The group is made while the client is closed, so it can reach the tree only through
            // the sign-in's load and not through a notice.
            using (Peer me = new Peer("kimmj", "kim1234")) PeerGroup(me, "응급실", "leesy,parkjh");
            Client.SignIn("kimmj", "kim1234");
            Wait.Until(() => MyList(0).Any(g => g.group_Name == "응급실" && g.count == 2));// members stored (HTTP)
            Shows(Tab(), "응급실 (2)");
        }

        [Fact]
        public void AddedGroupIsListed()
        {
            FrmMylist f = Tab();
            FrmMylistGroupAdd add = Dialog<FrmMylistGroupAdd>(f, "btnAddGroup");
            Ui.Run(() => Type(add, "txtName", "외래팀"));
            Press(add, "btnOk");
            // The dialog closing shows that OK accepted the name; only then is the tree checked.
            Wait.Until(() => Ui.Find<FrmMylistGroupAdd>() == null);
            Shows(f, "외래팀 (0)");
        }

        [Fact]
        public void DuplicateGroupNameIsRefusedBeforeSending()
        {
            FrmMylist f = Tab();
            using (Peer me = new Peer("kimmj", "kim1234")) PeerGroup(me, "병동", "");
            Shows(f, "병동 (0)");
            FrmMylistGroupAdd add = Dialog<FrmMylistGroupAdd>(f, "btnAddGroup");
            Ui.Run(() => Type(add, "txtName", "병동"));
            // The refusal from the add dialog's OK handler is itself a modal FrmMessage, so it is
            // opened through Dialog as well.
            FrmMessage msg = Dialog<FrmMessage>(add, "btnOk");
            Assert.Equal("이미 사용중인 그룹명입니다.", Ui.Run(() => Client.Field<Label>(msg, "lblDescription").Text));// the local check, not the server's refusal
            Press(msg, "btnOk");
            Ui.Run(() => add.Close());
            // The server's group list must still hold exactly one group with this name, so the
            // refused attempt sent nothing.
            Assert.Single(JObject.Parse(StandIn.Admin("/channel/msg/groupList?unm=kimmj"))["data"]["groupList"], g => (string)g["gnm"] == "병동");
        }

        [Fact]
        public void RenamedGroupIsListedUnderItsNewName()
        {
            FrmMylist f = Tab();
            using (Peer me = new Peer("kimmj", "kim1234")) PeerGroup(me, "수술실", "");
            Shows(f, "수술실 (0)");
            // Passing the node makes Dialog set menuNode, so the rename dialog acts on this group.
            FrmMylistGroupAdd rename = Dialog<FrmMylistGroupAdd>(f, "mnuRename", Node(f, "수술실 (0)"));
            Ui.Run(() => Type(rename, "txtName", "수술실 A"));
            Press(rename, "btnOk");
            Shows(f, "수술실 A (0)");
            Shows(f, "수술실 (0)", false);
        }

        [Fact]
        public void DeletedGroupLeavesTheListAfterConfirming()
        {
            FrmMylist f = Tab();
            using (Peer me = new Peer("kimmj", "kim1234")) PeerGroup(me, "임시", "parkjh");
            Shows(f, "임시 (1)");
            // Delete asks for confirmation first; the row must stay until OK is pressed on that
            // message.
            FrmMessage confirm = Dialog<FrmMessage>(f, "mnuDelete", Node(f, "임시 (1)"));
            Press(confirm, "btnOk");
            Shows(f, "임시 (1)", false);
        }

        [Fact]
        public void MemberAddedFromTheChartAndRemovedFromTheList()
        {
            FrmMylist f = Tab();
            using (Peer me = new Peer("kimmj", "kim1234")) PeerGroup(me, "약제팀", "");
            Shows(f, "약제팀 (0)");
            // A group row's key is its group id, which the chart's menu handler expects in the
            // menu item's Tag.
            long gid = Node(f, "약제팀 (0)").key;
            FrmOrganic org = Ui.Find<FrmOrganic>();
            Ui.Run(() =>
            {
                org.GetType().GetField("menuNode", Any).SetValue(org, new TreeNodeOrganic { data = Client.Core.getOrgUserData("jungwj") });
                // menuNode holds a row built around the colleague's chart data, and mnuGroup_Click
                // is called with a menu item tagged with the group id, as when the group is picked
                // from the chart's context menu.
                org.GetType().GetMethod("mnuGroup_Click", Any).Invoke(org, new object[] { new ToolStripMenuItem { Tag = gid }, EventArgs.Empty });
            });
            Shows(f, "약제팀 (1)");
            // Member rows sit under the group row, so the group is expanded and its first child is
            // read.
            TreeNodeOrganic member = Ui.Run(() => { TreeNode g = Node(f, "약제팀 (1)"); g.Expand(); return (TreeNodeOrganic)g.Nodes[0]; });
            Assert.Equal("jungwj", member.data.userName);
            Ui.Run(() =>
            {
                f.GetType().GetField("menuNode", Any).SetValue(f, member);
                // mnuDeleteUser removes the member held in menuNode, so the group's count drops
                // from 1 back to 0.
                Client.Field<ToolStripMenuItem>(f, "mnuDeleteUser").PerformClick();
            });
            Shows(f, "약제팀 (0)");
        }

        [Fact]
        public void SearchListsMatchingMembersThenGroups()
        {
            FrmMylist f = Tab();
            using (Peer me = new Peer("kimmj", "kim1234")) PeerGroup(me, "강 교수팀", "kanghe");
            Shows(f, "강 교수팀 (1)");
            Ui.Run(() => Type(f, "txtSearch", "강"));
            // While searching, member rows (nodeType 1) are compared by user name and other rows
            // by text. The expected order is the matching member first, then the matching group.
            Wait.Until(() => Ui.Run(() => Client.Field<TreeView>(f, "treeMyList").Nodes.Cast<TreeNodeOrganic>().Select(n => n.nodeType == 1 ? n.data.userName : n.Text).SequenceEqual(new[] { "kanghe", "강 교수팀 (1)" })));
            // Clearing the search box must restore the normal group listing.
            Ui.Run(() => Client.Field<TextBox>(f, "txtSearch").Text = "");
            Shows(f, "강 교수팀 (1)");
        }

        [Fact]
        public void ChangesInMyOtherSessionArriveByNotice()
        {
            FrmMylist f = Tab();
            using (Peer me = new Peer("kimmj", "kim1234"))
            {
                // No event is awaited on the Peer here, so the row can appear only through the
                // notice this client receives.
                me.Call("KmxSendGroupAdd", "야간당직");
                Shows(f, "야간당직 (0)");
                // The new group's id is taken from the tree row, then one member is added to it
                // from the other session.
                me.Call("KmxSendGroupUserUpdate", Node(f, "야간당직 (0)").key.ToString(), "leesy", "", "", 0);
                Shows(f, "야간당직 (1)");
            }
        }

        [Fact]
        public void MyListManagerCountsKnownStaffOnlyAndUpdatesBeforeInserting()
        {
            Tab();
            // A MyListManager is used directly, without going through a session.
            MyListManager m = new MyListManager { userName = "rules" };
            m.addGroup(new MyListData { group_Id = 900001, group_Name = "규칙 A", updateDate = "1" });
            // The second call has the same group_Id, so it updates the row instead of adding one;
            // only the later name remains.
            m.addGroup(new MyListData { group_Id = 900001, group_Name = "규칙 B", updateDate = "2" });
            m.addGroup(new MyListData { group_Id = 900002, group_Name = "규칙 C", updateDate = "2" });
            m.addUser(new MyListData { group_user_Id = 900011, group_Id = 900001, userName = "leesy", updateDate = "1" });
            m.addUser(new MyListData { group_user_Id = 900011, group_Id = 900002, userName = "leesy", updateDate = "2" });// moved, not doubled
            m.addUser(new MyListData { group_user_Id = 900012, group_Id = 900002, userName = "nostaff", updateDate = "2" });// no T_OrgUser row

            // Group B loses its only member when that member moves to C, giving 0. C counts only
            // the moved member because the unknown user is not counted, giving 1.
            Assert.Equal(new[] { "규칙 B:0", "규칙 C:1" }, m.getMyList(0).Select(g => g.group_Name + ":" + g.count).OrderBy(s => s));
            // The group's member listing leaves out the user with no chart row as well.
            Assert.Equal(new[] { "leesy" }, m.getMyList(900002).Select(u => u.userName));
        }

        [Fact]
        public void GroupDeletedInMyOtherSessionTakesItsMembersOutOfSearch()
        {
            FrmMylist f = Tab();
            using (Peer me = new Peer("kimmj", "kim1234"))
            {
                long gid = PeerGroup(me, "해체팀", "choisa");
                Shows(f, "해체팀 (1)");
                // The member must be stored locally before the delete, otherwise the later search
                // check would prove nothing.
                Assert.Contains(MyList(gid), u => u.userName == "choisa");
                me.Call("KmxSendGroupDelete", gid.ToString());
                Shows(f, "해체팀 (1)", false);
            }
            // Deleting the group must also remove its members from the local search data, not only
            // the group row from the tree.
            Assert.DoesNotContain(Ui.Run(() => new List<MyListData>(Client.Core.getMyListSearchData("최수아"))), u => u.userName == "choisa");
        }
    }
}
