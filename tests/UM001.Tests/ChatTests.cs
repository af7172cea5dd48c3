/*
 * Drives the signed-in client as kimmj through its forms and checks each chat behaviour against
 * Peer logins of other users on the StandIn server. Private fields come through F and private
 * handlers through Call. Peers create rooms and send messages, then wait for the server's events
 * by number. Server events and UI updates arrive asynchronously, so checks poll with Wait.Until.
 * Front moves X focus with xdotool, and Dispose restores focus and the pointer and closes every
 * FrmTalk, so Talk() in the next test finds only the window that test opens.
 */
using GALSATOR.ET.UM.UM001;
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace UM001.Tests
{
    // kimmj is the program; each test has its own peers and rooms.
    public class ChatTests : IClassFixture<StandIn>, IDisposable
    {
        /// <summary>
        /// Instance-only flags with NonPublic let Call reach private handlers such as
        /// lstRoom_DoubleClick and txInput_KeyDown.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Reuses the open main form; after Client.Close the next call signs in as kimmj again.
        /// </summary>
        static FrmMain Me() => Client.Main ?? Client.SignIn("kimmj", "kim1234");

        static T F<T>(object o, string field) => Client.Field<T>(o, field);

        /// <summary>
        /// A missing method gives a NullReferenceException, and an exception thrown by the method
        /// arrives wrapped in a TargetInvocationException.
        /// </summary>
        static void Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, Any).Invoke(o, args);

        // n of "대화 (n)", "보관함 (n)"
        static int Count(string tab = "btnTabComm") => Ui.Run(() => { string t = F<Button>(Me(), tab).Text; return t.Contains("(") ? int.Parse(t.Split('(', ')')[1]) : 0; });

        // The chat tab's rows: id, name, last message, unread.
        static List<string[]> Rows() => Ui.Run(() =>
        {
            // Clicks the chat tab when FrmComm is hidden, before reading its room list.
            if (!Ui.Find<FrmComm>().Visible) F<Button>(Me(), "btnTabComm").PerformClick();
            // Tag holds the room id, Text the name, SubItems[1] the last message and SubItems[3]
            // the unread count, which is "" when there is none.
            return F<ListView>(Ui.Find<FrmComm>(), "lstRoom").Items.Cast<ListViewItem>().Select(i => new[] { (string)i.Tag, i.Text, i.SubItems[1].Text, i.SubItems[3].Text }).ToList();
        });

        /// <summary>
        /// Null while the room is not listed; Open and several tests wait for it to be non-null.
        /// </summary>
        static string[] Row(string ci) => Rows().FirstOrDefault(r => r[0] == ci);

        /// <summary>
        /// others is a comma-separated member list, as in "kimmj,parkjh" with type 2; the default
        /// is a room with kimmj alone and type 0.
        /// </summary>
        static string Room(Peer p, string others = "kimmj", int type = 0)
        {
            p.Call("KmxSendCreateChatRoom", others, type);
            // The room id is data.ci of the peer's event 17.
            return (string)p.WaitEvent(17)["data"]["ci"];
        }

        // The peer's message (text is its mi too); returns its smi.
        static string Say(Peer p, string ci, string text)
        {
            // text is passed both as the message and as its mi, so the wait below can match this
            // send by mi.
            p.Call("KmxSendTextMessageUM", "kimmj", text, ci, text, "1", 0, 1, 0);
            // Returns data.smi of the event 10 whose mi matches; later steps compare it with the
            // window's and the peers' smi.
            return (string)p.WaitEvent(10, j => (string)j["data"]["mi"] == text)["data"]["smi"];
        }

        /// <summary>
        /// Matches the peer's event 43 by data.msg, which is how a message typed by kimmj reaches
        /// the peer; returns its smi.
        /// </summary>
        static string Heard(Peer p, string text) => (string)p.WaitEvent(43, j => (string)j["data"]["msg"] == text)["data"]["smi"];

        static List<MessageInfo> Msgs(FrmTalk t) => Ui.Run(() => F<ListBox>(t, "lstMsg").Items.Cast<MessageInfo>().ToList());

        // The new chat window, with its history.
        static FrmTalk Talk()
        {
            // Waits until a FrmTalk exists and its _oldListDone is set, so the checks that follow
            // don't run before the history is in.
            Wait.Until(() => Ui.Find<FrmTalk>() is FrmTalk t && F<bool>(t, "_oldListDone"));
            return Ui.Find<FrmTalk>();
        }

        // The org chart's chat on a person.
        static FrmTalk ChatWith(string user)
        {
            Ui.Run(() =>
            {
                FrmOrganic org = Ui.Find<FrmOrganic>();
                // Sets the private menuNode to a node made from the core's org data for the user,
                // with nodeType 1, so mnuChat acts on that person.
                org.GetType().GetField("menuNode", Any).SetValue(org, new TreeNodeOrganic { data = Client.Core.getOrgUserData(user), nodeType = 1 });
                F<ToolStripItem>(org, "mnuChat").PerformClick();
            });
            return Talk();
        }

        // Double-click on the room's row.
        static FrmTalk Open(string ci)
        {
            Wait.Until(() => Row(ci) != null);
            Ui.Run(() =>
            {
                FrmComm comm = Ui.Find<FrmComm>();
                // The row is selected first because the double-click handler is called with a null
                // sender.
                F<ListView>(comm, "lstRoom").Items.Cast<ListViewItem>().First(i => (string)i.Tag == ci).Selected = true;
                Call(comm, "lstRoom_DoubleClick", null, EventArgs.Empty);
            });
            return Talk();
        }

        // Text and Enter; returns the row's state until the server answers.
        static string Type(FrmTalk t, string text) => Ui.Run(() =>
        {
            t.txInput.Text = text;
            Call(t, "txInput_KeyDown", t.txInput, new KeyEventArgs(Keys.Enter));
            // Read in the same Ui.Run call as the Enter, so this is the new message's state before
            // the server's answer; the tests expect "전송중" here.
            return F<Dictionary<string, string>>(t, "_state").Values.Last();
        });

        /// <summary>
        /// Waits for xdotool to exit so its focus or pointer change is issued before the next step.
        /// </summary>
        static void Xdotool(string args) => Process.Start("xdotool", args).WaitForExit();

        // X focus to f: GetForegroundWindow is then f (none set: the form under the pointer).
        static void Front(Form f)
        {
            IntPtr h = Ui.Run(() => f.Handle);
            Xdotool("windowfocus " + h);
            // X focus changes asynchronously, so this waits until the client's own
            // GetForegroundWindow reports the handle.
            Wait.Until(() => CoreManager.GetForegroundWindow() == h);
        }

        // Back to xvfb's start (focus follows the pointer, mid-screen).
        public void Dispose()
        {
            Xdotool("windowfocus 1 mousemove 640 512");
            // Leftover chat windows would otherwise be picked up by Ui.Find<FrmTalk>() in the next
            // test.
            Ui.Run(() => Application.OpenForms.OfType<FrmTalk>().ToList().ForEach(t => t.Close()));
        }

        [Fact]
        public void RoomListShowsRoomsNewestFirstWithUnreadCountsAndTheTotal()
        {
            // Closed first so that kimmj signs in only after the peers' messages exist.
            Client.Close();
            using (Peer choi = new Peer("choisa", "choi1234"))
            using (Peer park = new Peer("parkjh", "park1234"))
            {
                // c1 is created before c2 and park's message is the last, so c2 is expected on top
                // and c1 second.
                string c1 = Room(choi), c2 = Room(park);
                Say(choi, c1, "회진?");
                Say(choi, c1, "답 주세요");
                Say(park, c2, "검사 결과");
                Me();
                Wait.Until(() => Rows().Count >= 2 && Rows()[1][0] == c1);
                List<string[]> rows = Rows();
                // Flattened rows: c2 with 1 unread and c1 with 2 unread, the last message shown
                // being each room's latest.
                Assert.Equal(new[] { c2, "박지훈", "검사 결과", "1", c1, "최수아", "답 주세요", "2" }, rows.Take(2).SelectMany(r => r));
                // The tab total sums every listed row, including rooms from other tests, with ""
                // counted as 0.
                Wait.Until(() => Count() == rows.Sum(r => r[3] == "" ? 0 : int.Parse(r[3])));
            }
        }

        [Fact]
        public void MessagesGoBothWaysBetweenTheChatWindowAndThePeer()
        {
            Me();
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                FrmTalk t = ChatWith("leesy");
                // Title is the peer's name with the member count 2.
                Assert.Equal("이서연 (2)", Ui.Run(() => t.Text));
                Assert.Equal("전송중", Type(t, "당직이세요?"));
                var got = lee.WaitEvent(43, j => (string)j["data"]["msg"] == "당직이세요?")["data"];
                // The peer sees fr kimmj, the window's room id and ur 1.
                Assert.Equal(new object[] { "kimmj", t._RoomID, 1 }, new object[] { (string)got["fr"], (string)got["ci"], (int)got["ur"] });
                // The window's copy with that smi reaches readCount 1.
                Wait.Until(() => Msgs(t).Any(m => m.smi == (string)got["smi"] && m.readCount == 1));

                Wait.Until(() => Row(t._RoomID) != null);// listed after my first message
                Say(lee, t._RoomID, "네, 밤에");
                Wait.Until(() => Msgs(t).Any(m => m.text == "네, 밤에" && m.nickName == "이서연"));
            }
        }

        // The server refuses a message (the room is gone there): the window marks it failed.
        [Fact]
        public void RefusedMessageIsMarkedFailedInItsWindow()
        {
            Me();
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                FrmTalk t = ChatWith("leesy");
                // A response with rst 1 for this window's room.
                string refused = "{\"result\":{\"rst\":1,\"rm\":\"대화방이 없습니다.\"},\"data\":{\"ci\":\"" + t._RoomID + "\"}}";
                Assert.Equal("전송 실패", Ui.Run(() =>
                {
                    Type(t, "아직 계세요?");// its real answer waits behind this call on the UI thread
                    // Fed to the core's uMThread as the text message response with error code 1,
                    // ahead of the server's own answer, so that answer is not the one that sets
                    // the state.
                    Call(Client.Core, "uMThread", (int)CoreManager.KmxEventStatus.KmxEvent_TextMessageResponse, (CoreManager.KmxErrorCode)1, refused, refused.Length);
                    return F<Dictionary<string, string>>(t, "_state").Values.Last();
                }));
                Wait.Until(() => Row(t._RoomID) != null);// the room list's refresh after that answer
            }
        }

        [Fact]
        public void ReadingDropsTheCountsOnBothSides()
        {
            Me();
            using (Peer jung = new Peer("jungwj", "jung1234"))
            {
                string ci = Room(jung);
                int before = Count();
                string smi = Say(jung, ci, "처방 확인");
                // The new message raises the tab total by one and the row shows 1.
                Wait.Until(() => Count() == before + 1 && Row(ci)?[3] == "1");

                Front(Me());// opened on it, even with another window in front: read
                FrmTalk t = Open(ci);
                // data[0] of the first event 53 carries the message's smi as cmi and ur 0.
                var read = jung.WaitEvent(53)["data"][0];
                Assert.Equal(new object[] { smi, 0 }, new object[] { (string)read["cmi"], (int)read["ur"] });
                Wait.Until(() => Count() == before && Row(ci)[3] == "");

                Type(t, "확인");
                string mine = Heard(jung, "확인");
                Wait.Until(() => Msgs(t).Any(m => m.smi == mine && m.readCount == 1));
                // jung marks kimmj's message read, which drops its readCount in the window from 1
                // to 0.
                jung.Call("KmxSendCheckMessage", ci, mine, "jungwj-1");
                Wait.Until(() => Msgs(t).Any(m => m.smi == mine && m.readCount == 0));
            }
        }

        [Fact]
        public void ReopenedRoomShowsItsHistory()
        {
            Me();
            using (Peer kang = new Peer("kanghe", "kang1234"))
            {
                FrmTalk t = ChatWith("kanghe");
                string ci = t._RoomID;
                Type(t, "수술 일정");
                Heard(kang, "수술 일정");
                Wait.Until(() => Row(ci) != null);
                Say(kang, ci, "감사합니다");
                Wait.Until(() => Msgs(t).Any(m => m.text == "감사합니다"));
                Ui.Run(() => t.Close());
                // Closing the window removes its room from the core's _ChatRoomTarget.
                Assert.False(Client.Core._ChatRoomTarget.ContainsKey(ci));

                t = Open(ci);
                // The reopened window loads both messages from history in order.
                Assert.Equal(new[] { "수술 일정", "감사합니다" }, Msgs(t).Select(m => m.text));
                Assert.Equal(2, F<int>(t, "_safCount"));
            }
        }

        [Fact]
        public void WhoReadListsEachRecipientReadOrNot()
        {
            Me();
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                string ci = Room(lee, "kimmj,parkjh", 2);
                string smi = Say(lee, ci, "회의 시작");
                Front(Me());
                FrmTalk t = Open(ci);// read by opening
                // Waits for the read notice so the read is recorded before the readers list is
                // asked for.
                lee.WaitEvent(53);
                Ui.Run(() =>
                {
                    F<ListBox>(t, "lstMsg").SelectedItem = Msgs(t).First(m => m.smi == smi);
                    // Selects the message, then opens its readers menu.
                    F<ToolStripItem>(t, "menuReaders").PerformClick();
                });
                Wait.Until(() => Ui.Find<FrmMessage>() != null);
                // One line per recipient: kimmj read with a two-digit date and time, parkjh not
                // read.
                Assert.Matches("^김민준  읽음  \\d\\d-\\d\\d \\d\\d:\\d\\d\n박지훈  안 읽음$", Ui.Run(() => F<Label>(Ui.Find<FrmMessage>(), "lblDescription").Text));
                Ui.Run(() => F<Button>(Ui.Find<FrmMessage>(), "btnOk").PerformClick());
            }
        }

        [Fact]
        public void MessagesAreCountedUnlessTheirWindowIsInFrontAndNeverBelowZero()
        {
            Me();
            using (Peer choi = new Peer("choisa", "choi1234"))
            using (Peer other = new Peer("kimmj", "kim1234"))
            {
                string ci = Room(choi, "kimmj,jungwj", 2);
                // Chat tab total and saved-box count before this test's messages.
                int total = Count(), box = Count("btnTabCubby");
                Say(choi, ci, "하나");// a room not listed yet: added on top
                Wait.Until(() => Count() == total + 1 && Rows()[0][0] == ci);
                // A group row's name lists the other members with the member count 3.
                Assert.Equal(new[] { ci, "최수아,정우진 (3)", "하나", "1" }, Rows()[0]);

                Say(choi, ci, "둘");// window closed
                Wait.Until(() => Count() == total + 2 && Row(ci)[3] == "2");

                Front(Me());// opened on unread messages, not in front: read
                FrmTalk t = Open(ci);
                Wait.Until(() => choi.Events(53).Count == 1 && Count() == total && Row(ci)[3] == "");

                Say(choi, ci, "셋");// open, not in front
                Wait.Until(() => Count() == total + 1 && Row(ci)[3] == "1" && Msgs(t).Any(m => m.text == "셋"));

                Front(t);// brought in front and clicked: read
                var b = Ui.Run(() => t.Bounds);
                // Clicks the window's centre after bringing it in front.
                Xdotool("mousemove " + (b.X + b.Width / 2) + " " + (b.Y + b.Height / 2) + " click 1");
                Wait.Until(() => choi.Events(53).Count == 2 && Count() == total && Row(ci)[3] == "");

                string smi = Say(choi, ci, "넷");// in front: read at once, not counted
                // The read notice for "넷" is addressed to kimmj, and neither the total nor the row
                // changes.
                Assert.Equal("kimmj", (string)choi.WaitEvent(45, j => (string)j["data"]["cmi"] == smi)["data"]["to"]);
                Assert.Equal(new object[] { total, "" }, new object[] { Count(), Row(ci)[3] });

                StandIn.Admin("/admin/notice?to=kimmj&from=choisa&text=notice");// saved box
                // The notice raises only the saved-box count; the chat total stays as it was.
                Wait.Until(() => Count("btnTabCubby") == box + 1);
                Assert.Equal(total, Count());

                // The other session reads every room that shows unread messages, which should
                // bring this session's counts to zero.
                foreach (var row in Rows().Where(r => r[3] != "")) other.Call("KmxSendCheckMessageChatRoom", row[0], "0");// my other session reads all
                Wait.Until(() => Count() == 0 && Rows().All(r => r[3] == ""));
                // Two more read notices for the room with the total already at 0; _ccnt must stay
                // 0, not go negative.
                for (int i = 0; i < 2; i++) Call(Client.Core, "checkMove", ci, "0", "kimmj", 0);// notices of reads not counted here
                Assert.Equal(new object[] { 0, "" }, new object[] { F<int>(Client.Core, "_ccnt"), Row(ci)[3] });
                Ui.Run(() => t.Close());
                Say(choi, ci, "다섯");
                // After the window is closed, a new message is counted from zero again: total 1
                // and row 1.
                Wait.Until(() => Count() == 1 && Row(ci)[3] == "1");
            }
        }
    }
}
