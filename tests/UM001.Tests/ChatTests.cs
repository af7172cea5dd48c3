using GALSATOR.ET.UM.UM001;
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace UM001.Tests
{
    // kimmj is the program; each test talks with its own peers (a pair's 1:1 room, or a new group room).
    public class ChatTests : IClassFixture<StandIn>, IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        static FrmMain Me() => Client.Main ?? Client.SignIn("kimmj", "kim1234");

        // n of "대화 (n)" / "보관함 (n)" on the main window.
        static int Count(string tab = "btnTabComm") => Ui.Run(() => { string t = Client.Field<Button>(Me(), tab).Text; return t.Contains("(") ? int.Parse(t.Split('(', ')')[1]) : 0; });

        // The chat tab's rows: room id, name, last message, unread.
        static List<string[]> Rows() => Ui.Run(() =>
        {
            if (!Ui.Find<FrmComm>().Visible) Client.Field<Button>(Me(), "btnTabComm").PerformClick();
            return Client.Field<ListView>(Ui.Find<FrmComm>(), "lstRoom").Items.Cast<ListViewItem>().Select(i => new[] { (string)i.Tag, i.Text, i.SubItems[1].Text, i.SubItems[3].Text }).ToList();
        });

        static string[] Row(string ci) => Rows().FirstOrDefault(r => r[0] == ci);

        static string Room(Peer p, string others = "kimmj", int type = 0)
        {
            p.Call("KmxSendCreateChatRoom", others, type);
            return (string)p.WaitEvent(17, j => (string)j["data"]["pl"] == others || type == 0)["data"]["ci"];
        }

        // The peer says text in ci; returns its smi.
        static string Say(Peer p, string ci, string text)
        {
            string mi = p.User + "-" + Guid.NewGuid().ToString("N");
            p.Call("KmxSendTextMessageUM", "kimmj", text, ci, mi, "1", 0, 1, 0);
            return (string)p.WaitEvent(10, j => (string)j["data"]["mi"] == mi)["data"]["smi"];
        }

        static string Heard(Peer p, string text) => (string)p.WaitEvent(43, j => (string)j["data"]["msg"] == text)["data"]["smi"];

        static T Get<T>(Func<T> f) where T : class { T v = null; Wait.Until(() => (v = f()) != null); return v; }

        // The chat window once its history is in.
        static FrmTalk Talk(Func<FrmTalk, bool> which) => Get(() => Ui.Run(() => Application.OpenForms.OfType<FrmTalk>().FirstOrDefault(t => which(t) && Client.Field<bool>(t, "_oldListDone"))));

        // Chat from the organization chart's menu on a person.
        static FrmTalk ChatWith(string user)
        {
            FrmOrganic org = Ui.Find<FrmOrganic>();
            Ui.Run(() =>
            {
                typeof(FrmOrganic).GetField("menuNode", Any).SetValue(org, new TreeNodeOrganic { data = Client.Core.getOrgUserData(user), nodeType = 1 });
                Client.Field<ToolStripItem>(org, "mnuChat").PerformClick();
            });
            return Talk(t => t._rcvIDs == user);
        }

        // Double-click on the room's row in the chat tab.
        static FrmTalk Open(string ci)
        {
            Wait.Until(() => Row(ci) != null);
            Ui.Run(() =>
            {
                FrmComm comm = Ui.Find<FrmComm>();
                Client.Field<ListView>(comm, "lstRoom").Items.Cast<ListViewItem>().First(i => (string)i.Tag == ci).Selected = true;
                typeof(FrmComm).GetMethod("lstRoom_DoubleClick", Any).Invoke(comm, new object[] { null, EventArgs.Empty });
            });
            return Talk(t => t._RoomID == ci);
        }

        // Text and Enter in the chat window; returns the state its row shows until the server answers.
        static string Type(FrmTalk t, string text) => Ui.Run(() =>
        {
            t.txInput.Text = text;
            typeof(FrmTalk).GetMethod("txInput_KeyDown", Any).Invoke(t, new object[] { t.txInput, new KeyEventArgs(Keys.Enter) });
            return Client.Field<Dictionary<string, string>>(t, "_state").Values.Last();
        });

        static List<MessageInfo> Msgs(FrmTalk t) => Ui.Run(() => Client.Field<ListBox>(t, "lstMsg").Items.Cast<MessageInfo>().ToList());

        static void X(string args) => Process.Start("xdotool", args).WaitForExit();

        // X input focus to the form: GetForegroundWindow is then it (with none set, the form under the pointer).
        static void Front(Form f)
        {
            IntPtr h = Ui.Run(() => f.Handle);
            X("windowfocus " + h);
            Wait.Until(() => CoreManager.GetForegroundWindow() == h);
        }

        // Back to xvfb's start (focus follows the pointer, mid-screen), no chat window open.
        public void Dispose()
        {
            X("windowfocus 1");// PointerRoot
            X("mousemove 640 512");
            Ui.Run(() => { foreach (FrmTalk t in Application.OpenForms.OfType<FrmTalk>().ToList()) t.Close(); });
        }

        [Fact]
        public void RoomListShowsRoomsNewestFirstWithUnreadCountsAndTheTotal()
        {
            Client.Close();
            using (Peer choi = new Peer("choisa", "choi1234"))
            using (Peer park = new Peer("parkjh", "park1234"))
            {
                string c1 = Room(choi), c2 = Room(park);
                Say(choi, c1, "회진 몇 시에 하나요?");
                Say(choi, c1, "답 주세요");
                Say(park, c2, "검사 결과 나왔습니다");
                Me();
                Wait.Until(() => Rows().Count >= 2 && Rows()[1][0] == c1);
                List<string[]> rows = Rows();
                Assert.Equal(new[] { c2, "박지훈", "검사 결과 나왔습니다", "1" }, rows[0]);
                Assert.Equal(new[] { c1, "최수아", "답 주세요", "2" }, rows[1]);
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
                Assert.Equal("이서연 (2)", Ui.Run(() => t.Text));
                Assert.Equal("전송중", Type(t, "안녕하세요, 오늘 당직이세요?"));
                var got = lee.WaitEvent(43, j => (string)j["data"]["msg"] == "안녕하세요, 오늘 당직이세요?")["data"];
                Assert.Equal(new object[] { "kimmj", t._RoomID, 1 }, new object[] { (string)got["fr"], (string)got["ci"], (int)got["ur"] });
                Wait.Until(() => Msgs(t).Any(m => m.smi == (string)got["smi"] && m.readCount == 1) && Ui.Run(() => Client.Field<Dictionary<string, string>>(t, "_state").Count == 0));

                Wait.Until(() => Row(t._RoomID) != null);// the new room is listed (fetched again after my first message)
                Say(lee, t._RoomID, "네, 오늘 밤입니다");
                Wait.Until(() => Msgs(t).Any(m => m.text == "네, 오늘 밤입니다" && m.nickName == "이서연"));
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
                string smi = Say(jung, ci, "처방 확인 부탁드립니다");
                Wait.Until(() => Count() == before + 1 && Row(ci)?[3] == "1");

                Front(Me());// opened on it, even with another window in front: read
                FrmTalk t = Open(ci);
                var read = jung.WaitEvent(53, j => (string)j["result"]["ci"] == ci && (string)j["result"]["to"] == "kimmj")["data"][0];
                Assert.Equal(new object[] { smi, 0 }, new object[] { (string)read["cmi"], (int)read["ur"] });
                Wait.Until(() => Count() == before && Row(ci)[3] == "");

                Type(t, "확인했습니다");
                string mine = Heard(jung, "확인했습니다");
                Wait.Until(() => Msgs(t).Any(m => m.smi == mine && m.readCount == 1));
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
                Type(t, "내일 수술 일정 보내드릴게요");
                Heard(kang, "내일 수술 일정 보내드릴게요");
                Wait.Until(() => Row(ci) != null);
                Say(kang, ci, "감사합니다");
                Wait.Until(() => Msgs(t).Count(m => m.smi != null) >= 2);
                Ui.Run(() => t.Close());
                Assert.False(Client.Core._ChatRoomTarget.ContainsKey(ci));

                List<string> texts = Msgs(t = Open(ci)).Select(m => m.text).ToList();
                Assert.Equal(new[] { "내일 수술 일정 보내드릴게요", "감사합니다" }, texts.Skip(texts.Count - 2));
                Assert.Equal(texts.Count, Client.Field<int>(t, "_safCount"));
            }
        }

        [Fact]
        public void WhoReadListsEachRecipientReadOrNot()
        {
            Me();
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                string ci = Room(lee, "kimmj,parkjh", 2);
                Say(lee, ci, "회의 시작합니다");
                FrmTalk t = Open(ci);
                Type(t, "참석하겠습니다");
                string smi = Heard(lee, "참석하겠습니다");
                lee.Call("KmxSendCheckMessage", ci, smi, "leesy-1");
                Wait.Until(() => Msgs(t).Any(m => m.smi == smi && m.readCount == 1));

                Ui.Run(() =>
                {
                    Client.Field<ListBox>(t, "lstMsg").SelectedItem = Msgs(t).First(m => m.smi == smi);
                    Client.Field<ToolStripItem>(t, "menuReaders").PerformClick();
                });
                FrmMessage popup = Get(() => Ui.Find<FrmMessage>());
                string text = Ui.Run(() => Client.Field<Label>(popup, "lblDescription").Text);
                Ui.Run(() => Client.Field<Button>(popup, "btnOk").PerformClick());
                Assert.Matches("^이서연  읽음  \\d\\d-\\d\\d \\d\\d:\\d\\d\n박지훈  안 읽음$", text);
            }
        }

        [Fact]
        public void NewMessagesAreCountedUnlessTheirWindowIsInFront()
        {
            Me();
            using (Peer choi = new Peer("choisa", "choi1234"))
            {
                string ci = Room(choi, "kimmj,jungwj", 2);
                int total = Count(), box = Count("btnTabCubby");
                Say(choi, ci, "첫 메시지");// a room not in the list yet: added, newest first
                Wait.Until(() => Count() == total + 1 && Rows()[0][0] == ci);
                Assert.Equal(new[] { ci, "최수아,정우진 (3)", "첫 메시지", "1" }, Rows()[0]);

                Say(choi, ci, "닫힌 창");// window closed
                Wait.Until(() => Count() == total + 2 && Row(ci)[3] == "2");

                Front(Me());// opened on unread messages, not in front: the room is read
                FrmTalk t = Open(ci);
                choi.WaitEvent(53, j => (string)j["result"]["ci"] == ci && (string)j["result"]["to"] == "kimmj");
                Wait.Until(() => Count() == total && Row(ci)[3] == "");

                Say(choi, ci, "뒤에 있는 창");// open, not in front
                Wait.Until(() => Count() == total + 1 && Row(ci)[3] == "1" && Msgs(t).Any(m => m.text == "뒤에 있는 창"));

                Front(t);// brought in front and clicked: read
                Rectangle b = Ui.Run(() => t.Bounds);
                X("mousemove " + (b.X + b.Width / 2) + " " + (b.Y + b.Height / 2) + " click 1");
                Wait.Until(() => choi.Events(53).Count == 2 && Count() == total && Row(ci)[3] == "");

                string smi = Say(choi, ci, "앞에 있는 창");// in front: read at once, not counted
                choi.WaitEvent(45, j => (string)j["data"]["cmi"] == smi && (string)j["data"]["to"] == "kimmj");
                Assert.Equal(new object[] { total, "" }, new object[] { Count(), Row(ci)[3] });

                StandIn.Admin("/admin/notice?to=kimmj&from=choisa&text=" + Uri.EscapeDataString("보관함 공지"));// saved box
                Wait.Until(() => Count("btnTabCubby") == box + 1);
                Assert.Equal(total, Count());
            }
        }

        [Fact]
        public void ReadNoticesNeverCountBelowZero()
        {
            Me();
            using (Peer kang = new Peer("kanghe", "kang1234"))
            using (Peer other = new Peer("kimmj", "kim1234"))
            {
                string ci = Room(kang, "kimmj,parkjh", 2);
                Say(kang, ci, "확인 부탁");
                Wait.Until(() => Row(ci)?[3] == "1");
                foreach (string[] row in Rows().Where(r => r[3] != "")) other.Call("KmxSendCheckMessageChatRoom", row[0], "0");// my other session reads all
                Wait.Until(() => Count() == 0 && Rows().All(r => r[3] == ""));

                // read notices of messages not counted here
                for (int i = 0; i < 2; i++) typeof(CoreManager).GetMethod("checkMove", Any).Invoke(Client.Core, new object[] { ci, "0", "kimmj", 0 });
                Assert.Equal(new object[] { 0, "" }, new object[] { Client.Field<int>(Client.Core, "_ccnt"), Row(ci)[3] });
                Say(kang, ci, "다시 확인 부탁");
                Wait.Until(() => Count() == 1 && Row(ci)[3] == "1");
            }
        }
    }
}
