/*
 * Tests room management between the signed-in client and peer accounts: inviting into group and
 * 1:1 rooms, leaving, renaming, exporting history, calls, and how leaving a room lowers the unread
 * total. Say sets up a room by having a peer create it and send texts. Open then waits until the
 * core knows that room and opens its FrmTalk through resultCreateChatRoom. Effects are checked on
 * the peer side by event number, and on the client side through the window's user list, the
 * FrmComm room row read by Row, and the private _ccnt total.
 */
using GALSATOR.ET.UM.UM001;
using GALSATOR.ET.UM.UM001.Chat;
using GALSATOR.ET.UM.UM001.Data;
using GALSATOR.ET.UM.UM001.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace UM001.Tests
{
    /// <summary>Invite, leave, rename, export and call between the signed-in client and peers.</summary>
    public class RoomTests : IClassFixture<StandIn>
    {
        [Fact]
        public void InviteIntoGroupRoomReachesThePeerAndTheWindow()
        {
            Client.SignIn("kimmj", "kim1234");
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                // Type 2 makes a group room; the peer's greeting makes the client list the room
                // before its window opens.
                FrmTalk talk = Open(lee, "kimmj", 2);
                string ci = talk._RoomID;
                Invite(talk, "박지훈");
                // Event 15 tells room members who was added, in its apl field.
                Assert.Equal("parkjh", (string)lee.WaitEvent(15, j => (string)j["data"]["ci"] == ci)["data"]["apl"]);
                Wait.Until(() => Users(talk).Contains("parkjh"));
                // The room's row in the list shows the member count, now 3.
                Assert.Contains("(3)", Row(ci));
            }
        }

        [Fact]
        public void InviteFromOneToOneRoomOpensANewGroupRoom()
        {
            Client.SignIn("kimmj", "kim1234");
            using (Peer choi = new Peer("choisa", "choi1234"))
            {
                // Type 0 makes a 1:1 room; inviting from it must open a new room instead of adding
                // to this one.
                FrmTalk talk = Open(choi, "kimmj", 0);
                string ci = talk._RoomID;
                Invite(talk, "박지훈");
                FrmTalk group = null;
                // The new window is any FrmTalk other than the 1:1 one, with a different room id.
                Wait.Until(() => (group = Ui.Find<FrmTalk>()) != talk && group._RoomID != ci);
                Wait.Until(() => Users(group).Count == 3);
                // The new room is a group room, type 2, and the pending invite target has been
                // cleared.
                Assert.Equal(2, group.nChatRoomType);
                Assert.Null(Client.Core.mTargetInviteUser);
                // The 1:1 room keeps its two members, and its peer gets no invite event.
                Assert.Equal(new[] { "choisa", "kimmj" }, Users(talk).OrderBy(u => u));
                Assert.Empty(choi.Events(15));
            }
        }

        [Fact]
        public void LeaveIsSeenOnBothSides()
        {
            Client.SignIn("kimmj", "kim1234");
            using (Peer lee = new Peer("leesy", "lee1234"))
            using (Peer park = new Peer("parkjh", "park1234"))
            {
                FrmTalk talk = Open(lee, "kimmj,parkjh", 2);
                string ci = talk._RoomID;
                // Another member leaves; the client must drop them from the user list and show the
                // lower count in the row.
                park.Call("KmxSendLeaveChatRoom", ci, 2);
                Wait.Until(() => !Users(talk).Contains("parkjh"));
                Wait.Until(() => Row(ci).Contains("(2)"));

                // The client's own leave asks for confirmation first.
                SignInTests.ClickForPopup(talk, "btnLeave");
                // Event 46 tells the remaining members who left, in its unm field.
                lee.WaitEvent(46, j => (string)j["data"]["ci"] == ci && (string)j["data"]["unm"] == "kimmj");
                // The client's own leave removes the room from the list and from the core's window
                // map, and disposes the window.
                Wait.Until(() => Row(ci) == null && !Client.Core._ChatRoomTarget.ContainsKey(ci));
                Assert.True(talk.IsDisposed);
            }
        }

        [Fact]
        public void RenameIsSeenOnBothSides()
        {
            Client.SignIn("kimmj", "kim1234");
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                FrmTalk talk = Open(lee, "kimmj,parkjh", 2);
                string ci = talk._RoomID;
                // The click is posted with BeginInvoke, because the rename dialog is modal and
                // would otherwise block inside Ui.Run.
                Ui.Run(() => talk.BeginInvoke(new Action(() => Client.Field<Button>(talk, "btnRename").PerformClick())));
                FrmChatRoomNameUpdate rename = null;
                Wait.Until(() => (rename = Ui.Find<FrmChatRoomNameUpdate>()) != null);
                Ui.Run(() =>
                {
                    Client.Field<TextBox>(rename, "txName").Text = "수술팀";
                    Client.Field<Button>(rename, "btnOk").PerformClick();
                });
                Assert.Equal("수술팀", (string)lee.WaitEvent(55, j => (string)j["data"]["ci"] == ci)["data"]["cn"]);
                // The window title is the room name followed by the member count in brackets.
                Wait.Until(() => Ui.Find<FrmChatRoomNameUpdate>() == null && Ui.Run(() => talk.Text) == "수술팀 (3)");
                Wait.Until(() => Row(ci) == "수술팀 (3)");

                // A rename from the peer's side must reach both the title and the row as well.
                lee.Call("KmxSendChatRoomNameUpdate", ci, "회진팀");
                Wait.Until(() => Ui.Run(() => talk.Text) == "회진팀 (3)" && Row(ci) == "회진팀 (3)");
            }
        }

        [Fact]
        public void ExportNamesTheServersFileWithTheHistory()
        {
            Client.SignIn("kimmj", "kim1234");
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                FrmTalk talk = Open(lee, "kimmj", 2);
                string ci = talk._RoomID;
                // The popup's first line is the done message and its second line is the path of
                // the exported file.
                string[] shown = SignInTests.ClickForPopup(talk, "btnExport").Split('\n');
                Assert.Equal("대화 내용을 내보냈습니다.", shown[0]);
                Assert.StartsWith(ci + "_", Path.GetFileName(shown[1]));
                // The only line is the peer's greeting, after a bracketed prefix.
                Assert.EndsWith("] 이서연: 안녕하세요", File.ReadAllLines(shown[1]).Single());
            }
        }

        [Fact]
        public void CallIsSeenOnBothSidesAndPlaysWithCallPlay()
        {
            Client.SignIn("kimmj", "kim1234");
            // The CALLPLAY setting is program-wide, so its old value is kept here and put back in
            // finally.
            string old = UtilConfig.GetSetting(Application.ExecutablePath, "CALLPLAY");
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                FrmTalk talk = Open(lee, "kimmj", 2);
                string ci = talk._RoomID;
                Ui.Run(() => Client.Field<Button>(talk, "btnCall").PerformClick());
                // Event 44 carries the call message to the peer, and its mt must be the call type.
                Assert.Equal(MessageInfo.TYPE_CALL_MESSAGE, (int)lee.WaitEvent(44, j => (string)j["data"]["ci"] == ci)["data"]["mt"]);
                // The client's own call row appears once it has an smi.
                Wait.Until(() => Messages(talk).Any(m => m.messageType == MessageInfo.TYPE_CALL_MESSAGE && m.from == "kimmj" && m.smi != null));

                // no sound device under Xvfb: playCall must not break the incoming call
                UtilConfig.SetSetting(Application.ExecutablePath, "CALLPLAY", "TRUE");
                // Today's log file; the lines counted in seen were written earlier, so only lines
                // after them are checked.
                string log = Path.Combine("Log", "UM001_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
                int seen = File.ReadAllLines(log).Length;
                try
                {
                    lee.Call("KmxSendCallMessage", "kimmj", ci, "leesy-call", 2);
                    Wait.Until(() => Messages(talk).Any(m => m.messageType == MessageInfo.TYPE_CALL_MESSAGE && m.from == "leesy"));
                    // The handler's end line shows it ran to completion, and no error line may be
                    // logged for the same event.
                    Wait.Until(() => File.ReadAllLines(log).Skip(seen).Any(l => l.EndsWith("end uMThread = KmxEvent_NotifyCallMessage")));
                    Assert.DoesNotContain(File.ReadAllLines(log).Skip(seen), l => l.Contains("error= KmxEvent_NotifyCallMessage"));
                }
                finally
                {
                    UtilConfig.SetSetting(Application.ExecutablePath, "CALLPLAY", old ?? "");
                }
            }
        }

        [Fact]
        public void LeavingTakesTheRoomsUnreadCountOffTheTotalNeverBelowZero()
        {
            using (Peer kang = new Peer("kanghe", "kang1234"))
            using (Peer choi = new Peer("choisa", "choi1234"))
            {
                // unread before sign-in: the room list and the total both come from the server
                string a = Say(kang, "jungwj", 0, 3), b = Say(choi, "jungwj", 0, 2);
                FrmMain main = Client.SignIn("jungwj", "jung1234");
                Wait.Until(() => Row(a) != null && Row(b) != null && Client.Field<int>(Client.Core, "_ccnt") == 5);
                // Leaving the room with two unread takes the total from 5 to 3.
                LeaveFromList(b);
                Assert.Equal(3, Client.Field<int>(Client.Core, "_ccnt"));

                // a total below the room's own count (as after a read elsewhere) stops at zero
                typeof(CoreManager).GetField("_ccnt", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Client.Core, 1);
                LeaveFromList(a);
                Assert.Equal(0, Client.Field<int>(Client.Core, "_ccnt"));
                // A caption with no count means zero, and both rows are gone.
                Wait.Until(() => Ui.Run(() => Client.Field<Button>(main, "btnTabComm").Text) == "대화" && Row(a) == null && Row(b) == null);
                kang.WaitEvent(46, j => (string)j["data"]["unm"] == "jungwj");
                choi.WaitEvent(46, j => (string)j["data"]["unm"] == "jungwj");
            }
        }

        /// <summary>The peer opens a room and says hello; the client opens its window as FrmComm does.</summary>
        private static FrmTalk Open(Peer peer, string others, int type)
        {
            string room = Say(peer, others, type, 1);
            // Waits until the core knows the room from the greeting before opening its window.
            Wait.Until(() => Client.Core.getChatRoom(room) != null);
            Ui.Run(() => Client.Core.resultCreateChatRoom(room, type));
            Wait.Until(() => Client.Core._ChatRoomTarget.ContainsKey(room));
            return (FrmTalk)Client.Core._ChatRoomTarget[room];
        }

        /// <summary>The peer creates the room and sends count texts; returns its id.</summary>
        private static string Say(Peer peer, string others, int type, int count)
        {
            // The count of earlier event 17s marks where the new room's event will sit, at index
            // n.
            int n = peer.Events(17).Count;
            peer.Call("KmxSendCreateChatRoom", others, type);
            Wait.Until(() => peer.Events(17).Count > n);
            string ci = (string)peer.Events(17)[n]["data"]["ci"];
            n = peer.Events(10).Count;
            for (int i = 0; i < count; i++)
            {
                // The message id joins the user, room id and index, so each send gets its own id.
                peer.Call("KmxSendTextMessageUM", others, "안녕하세요", ci, peer.User + "-" + ci + i, "1", type, 1, 0);
            }
            // Waits for one event 10 per send, so every text has been accepted before the room id
            // is returned.
            Wait.Until(() => peer.Events(10).Count == n + count);
            return ci;
        }

        /// <summary>FrmTalk's 초대, search name, add the first match, 초대.</summary>
        private static void Invite(FrmTalk talk, string name)
        {
            Ui.Run(() => Client.Field<Button>(talk, "btnInvite").PerformClick());
            // Find runs right after the click, so the invite dialog must already be open when the
            // click returns.
            FrmInviteUser invite = Ui.Find<FrmInviteUser>();
            UserChooser chooser = Client.Field<UserChooser>(invite, "chooser");
            Ui.Run(() =>
            {
                Client.Field<TextBox>(chooser, "txSearch").Text = name;
                Client.Field<Button>(chooser, "btnSearch").PerformClick();
                Client.Field<ListBox>(chooser, "lstCand").SelectedIndex = 0;
                Client.Field<Button>(chooser, "btnAdd").PerformClick();
                Client.Field<Button>(invite, "btnOk").PerformClick();
            });
            // The dialog is disposed once the invite is accepted.
            Wait.Until(() => invite.IsDisposed);
        }

        private static void LeaveFromList(string ci)
        {
            FrmComm comm = (FrmComm)Client.Core.mTargetComm;
            ListView list = Client.Field<ListView>(comm, "lstRoom");
            // Each room row keeps its room id in Tag; Single throws if the room is listed twice or
            // not at all.
            Ui.Run(() => list.Items.Cast<ListViewItem>().Single(i => (string)i.Tag == ci).Selected = true);
            // Leaves through the list's context menu, and ClickForPopup takes care of the
            // confirmation popup.
            SignInTests.ClickForPopup(comm, () => Client.Field<ToolStripMenuItem>(comm, "menuLeave").PerformClick());
            // The leave is done once the core no longer holds the room.
            Wait.Until(() => Client.Core.getChatRoom(ci) == null);
        }

        private static List<string> Users(FrmTalk talk)
        {
            // The ids of the members shown in the window's user list.
            return Ui.Run(() => Client.Field<ListBox>(talk, "lstUser").Items.Cast<MyListuserType>().Select(u => u._myID).ToList());
        }

        private static List<MessageInfo> Messages(FrmTalk talk)
        {
            return Ui.Run(() => Client.Field<ListBox>(talk, "lstMsg").Items.Cast<MessageInfo>().ToList());
        }

        /// <summary>The name column of the room's row in FrmComm; null when the room is not listed.</summary>
        private static string Row(string ci)
        {
            FrmComm comm = (FrmComm)Client.Core.mTargetComm;
            // Reads the FrmComm list on the UI thread and takes the first row tagged with the room
            // id.
            return Ui.Run(() => Client.Field<ListView>(comm, "lstRoom").Items.Cast<ListViewItem>().Where(i => (string)i.Tag == ci).Select(i => i.Text).FirstOrDefault());
        }
    }
}
