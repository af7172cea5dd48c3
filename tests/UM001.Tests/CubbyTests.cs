/*
 * Drives the client's saved-box tab through its real WinForms controls and checks both what the
 * list shows and what the server reports. Each test signs in a user with Client.SignIn, opens the
 * tab with Box, then polls the list through Rows, because the list fills from server events and
 * not at once. All control access goes through Ui.Run so it runs on the UI thread. Notices are
 * posted through the StandIn fixture's admin URL and chats through a second Peer connection, while
 * window flashing is read back from the X11 hints directly.
 */
using GALSATOR.ET.UM.UM001;
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace UM001.Tests
{
    // Each test signs in its own user, so the box state the stand-in keeps across the class never crosses tests.
    public class CubbyTests : IClassFixture<StandIn>
    {
        /// <summary>
        /// Notice texts that several tests share; rows are matched on the content column, so these
        /// must equal the sent text character for character.
        /// </summary>
        const string Check = "12월 정기 점검: 15일 22시부터 전산 시스템 점검이 있습니다.", Edu = "병동 감염관리 교육 일정 안내";

        // The saved box tab, opened as a click does, once its replayed list has rows rows.
        static FrmCubby Box(string user, string password, int rows)
        {
            Client.SignIn(user, password);
            // PerformClick runs the tab button's handler, and the cast below expects that handler
            // to leave an FrmCubby in Core.mTargetCubby.
            Ui.Run(() => Client.Field<Button>(Client.Main, "btnTabCubby").PerformClick());
            FrmCubby box = (FrmCubby)Client.Core.mTargetCubby;
            // Waiting for an exact row count, not just a non-empty list, keeps later assertions
            // from racing the rest of the list as it loads.
            Wait.Until(() => Rows(box).Length == rows);
            return box;
        }

        // Each row as the user sees it: sender|content|important|read (time left out).
        static string[] Rows(FrmCubby box) => Ui.Run(() => Client.Field<ListView>(box, "listCubby").Items.Cast<ListViewItem>()
            .Select(i => i.SubItems[0].Text + "|" + i.SubItems[1].Text + "|" + i.SubItems[3].Text + "|" + i.SubItems[4].Text).ToArray());

        /// <summary>
        /// Polls until the list matches rows in both order and length; with SequenceEqual an extra
        /// or reordered row counts as a mismatch.
        /// </summary>
        static void Shows(FrmCubby box, params string[] rows) => Wait.Until(() => Rows(box).SequenceEqual(rows));

        /// <summary>
        /// Selects the first row whose content column equals text; First throws if none matches, so
        /// call it only once the row is known to be shown.
        /// </summary>
        static void Select(FrmCubby box, string text) => Ui.Run(() => Client.Field<ListView>(box, "listCubby").Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == text).Selected = true);

        static void Press(Form f, string button) => Ui.Run(() => Client.Field<Button>(f, button).PerformClick());

        /// <summary>
        /// The tab caption carries the unread count, for example 보관함 (1) with one unread and plain
        /// 보관함 at zero, so tests read the count from it.
        /// </summary>
        static string BoxTab() => Ui.Run(() => Client.Field<Button>(Client.Main, "btnTabCubby").Text);

        /// <summary>
        /// Only text is URL-escaped; more is appended as it stands, so it must already be a query
        /// fragment starting with &amp;, as in the direct-view test.
        /// </summary>
        static void Notice(string to, string text, string more = "") => StandIn.Admin("/admin/notice?to=" + to + "&from=jungwj&text=" + Uri.EscapeDataString(text) + more);

        // leesy's message to user in their 1:1 room; returns the room.
        static string ChatFromLeesy(string to, string text)
        {
            using (Peer leesy = new Peer("leesy", "lee1234"))
            {
                // An empty room id is passed and the room comes back in the answer; the client
                // message id is built from the text's length, so two texts of equal length would
                // share it.
                leesy.Call("KmxSendTextMessageUM", to, text, "", "leesy-" + text.Length, "", 0, 1, 0);
                // Event 10 answers the send, and its data.ci names the room the message went to.
                return (string)leesy.WaitEvent(10)["data"]["ci"];
            }
        }

        /// <summary>
        /// One X display connection, opened when the class loads and shared by the focus call and
        /// every Flashing check.
        /// </summary>
        static readonly IntPtr display = XOpenDisplay(IntPtr.Zero);
        /// <summary>
        /// Xlib entry points bound from libX11.so.6, so these tests need a running X server.
        /// </summary>
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XSetInputFocus(IntPtr d, IntPtr w, int revertTo, IntPtr time);
        [DllImport("libX11.so.6")] static extern int XSync(IntPtr d, bool discard);
        [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr d, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr kids, out int n);
        [DllImport("libX11.so.6")] static extern IntPtr XGetWMHints(IntPtr d, IntPtr w);

        // The X urgency hint (FlashWindow's flash) on the form's top-level window, the parent of Form.Handle under Mono.
        static bool Flashing(Form form)
        {
            IntPtr root, parent, kids, hints;
            // Form.Handle is read on the UI thread; XQueryTree then gives the parent window, which
            // is the one that carries the WM hints.
            XQueryTree(display, Ui.Run(() => form.Handle), out root, out parent, out kids, out int n);
            // 256 is 1 << 8, the UrgencyHint bit of XWMHints.flags, which is the struct's first
            // field and is read here as a 64-bit long; a null hints pointer means no hints are set
            // and counts as not flashing.
            return (hints = XGetWMHints(display, parent)) != IntPtr.Zero && (Marshal.ReadInt64(hints) & 256) != 0;
        }

        [Fact]
        public void SeedNoticesAreListedAndTheUnreadCounted()
        {
            // This user starts with two notices: one already read, and one marked important and
            // still unread.
            FrmCubby box = Box("kimmj", "kim1234", 2);
            Assert.Equal(new[] { "최수아|" + Edu + "||읽음", "정우진|" + Check + "|★|안읽음" }, Rows(box));
            // Only the unread notice is counted in the caption.
            Wait.Until(() => BoxTab() == "보관함 (1)");
        }

        [Fact]
        public void OpeningANoticeLowersTheCountAndTheServerAgrees()
        {
            FrmCubby box = Box("leesy", "lee1234", 1);
            Wait.Until(() => BoxTab() == "보관함 (1)");
            Select(box, "전공의 당직표가 게시되었습니다.");
            // Opening a notice shows its text in a popup, and ClickForPopup returns that text.
            Assert.Equal("전공의 당직표가 게시되었습니다.", SignInTests.ClickForPopup(box, "btnOpen"));
            Shows(box, "정우진|전공의 당직표가 게시되었습니다.||읽음");
            // The count drops to zero, so the caption loses its bracket.
            Wait.Until(() => BoxTab() == "보관함");
            using (Peer me = new Peer("leesy", "lee1234"))
            {
                // A separate connection signed in as the same user asks for the unread count;
                // event 26 answers with scnt, which is 0 only if the read reached the server.
                me.Call("KmxSendUnReadMessageCount");
                Assert.Equal(0, (int)me.WaitEvent(26)["data"]["scnt"]);
            }
        }

        [Fact]
        public void ImportantNotImportantAndDelete()
        {
            // This user starts with no notices, so the list holds exactly these two, the newer one
            // first.
            Notice("kanghe", "사내 공지");
            Notice("kanghe", "장비 점검 안내");
            FrmCubby box = Box("kanghe", "kang1234", 2);
            Select(box, "장비 점검 안내");
            Press(box, "btnImportant");
            // Marking a notice important puts a star in its column, and the button switches to its
            // un-mark caption.
            Shows(box, "정우진|장비 점검 안내|★|안읽음", "정우진|사내 공지||안읽음");
            Assert.Equal("중요 해제", Ui.Run(() => Client.Field<Button>(box, "btnImportant").Text));
            Press(box, "btnImportant");
            Shows(box, "정우진|장비 점검 안내||안읽음", "정우진|사내 공지||안읽음");
            Wait.Until(() => BoxTab() == "보관함 (2)");
            // Delete asks for confirmation first; the popup's text is returned and checked.
            Assert.Equal("선택한 메시지를 삭제하시겠습니까?", SignInTests.ClickForPopup(box, "btnDelete"));
            Shows(box, "정우진|사내 공지||안읽음");
            Wait.Until(() => BoxTab() == "보관함 (1)");   // the deleted one was unread
            Press(box, "btnRefresh");   // the server's list: the newest (deleted) one would come first
            Wait.Until(() => Rows(box).Length > 0);
            // Row 0 being the older notice shows that the delete reached the server and not only
            // the list.
            Assert.Equal("정우진|사내 공지||안읽음", Rows(box)[0]);
        }

        [Fact]
        public void NoticePostedLiveArrivesCountedAndFlashesTheMainWindow()
        {
            // This user starts with an empty box, so the live notice is the only row.
            FrmCubby box = Box("parkjh", "park1234", 0);
            XSetInputFocus(display, IntPtr.Zero, 0, IntPtr.Zero);   // the user works in another program: no window of ours has the focus
            // XSync flushes the focus change to the X server before the notice is posted, so no
            // window of ours has the focus when the notice arrives.
            XSync(display, false);
            Notice("parkjh", "수술실 공조 점검");
            Shows(box, "정우진|수술실 공조 점검||안읽음");
            Wait.Until(() => BoxTab() == "보관함 (1)");
            // The urgency hint is expected on the main window, not on the box form.
            Wait.Until(() => Flashing(Client.Main));
        }

        [Fact]
        public void ReplyOpensAChatWithTheSender()
        {
            FrmCubby box = Box("kimmj", "kim1234", 2);
            Select(box, Check);
            // Reply on a notice opens a chat window addressed to the notice's sender.
            Press(box, "btnReply");
            FrmTalk talk = null;
            // The FrmTalk can exist before its recipient ids are set, so the wait checks both.
            Wait.Until(() => (talk = Ui.Find<FrmTalk>()) != null && Ui.Run(() => talk._rcvIDs) == "jungwj");
            // The reply window must be registered under its room id in the core's room map, the
            // same way windows opened from the chat list are.
            Assert.True(Client.Core._ChatRoomTarget.ContainsKey(Ui.Run(() => talk._RoomID)));
        }

        [Fact]
        public void ChatMessageSavedFromTheChatWindowIsInTheBox()
        {
            FrmCubby box = Box("jungwj", "jung1234", 0);
            // The peer writes to this user and creates a 1:1 room; resultCreateChatRoom then opens
            // that room's window as opening it from the list does.
            string ci = ChatFromLeesy("jungwj", "회의록 보관 바랍니다");
            Ui.Run(() => Client.Core.resultCreateChatRoom(ci, 0));
            FrmTalk talk = null;
            ListBox lst = null;
            // Waits until the window exists and has loaded at least one message.
            Wait.Until(() => (talk = Ui.Find<FrmTalk>()) != null && Ui.Run(() => (lst = Client.Field<ListBox>(talk, "lstMsg")).Items.Count) > 0);
            Ui.Run(() => lst.SelectedItem = lst.Items.Cast<MessageInfo>().Single(m => m.text == "회의록 보관 바랍니다"));
            // BeginInvoke is used, not Ui.Run, because the save click shows a modal FrmMessage
            // that would block a synchronous UI call until it is dismissed.
            talk.BeginInvoke(new Action(() => Client.Field<ToolStripMenuItem>(talk, "menuSave").PerformClick()));
            FrmMessage saved = null;
            Wait.Until(() => (saved = Ui.Find<FrmMessage>()) != null);
            Assert.DoesNotContain(Ui.Run(() => Application.OpenForms.Cast<Form>().ToList()), f => f.GetType().Name == "MessageBoxForm");// no raw server answer
            Assert.Equal("보관함에 저장되었습니다.", Ui.Run(() => Client.Field<Label>(saved, "lblDescription").Text));
            Ui.Run(() => Client.Field<Button>(saved, "btnOk").PerformClick());
            // The box list reloads saved items only on refresh; a chat message saved from the
            // window appears already read.
            Press(box, "btnRefresh");
            Shows(box, "이서연|회의록 보관 바랍니다||읽음");
        }

        [Fact]
        public void FiltersShowUnreadReadOrImportantOnly()
        {
            FrmCubby box = Box("kimmj", "kim1234", 2);
            // Read filter index 1 shows unread only and 2 shows read only; important filter index
            // 1 shows starred only, as the expected rows below show.
            ComboBox read = Client.Field<ComboBox>(box, "cboRead"), important = Client.Field<ComboBox>(box, "cboImportant");
            Ui.Run(() => read.SelectedIndex = 1);
            Shows(box, "정우진|" + Check + "|★|안읽음");
            Ui.Run(() => read.SelectedIndex = 2);
            Shows(box, "최수아|" + Edu + "||읽음");
            // The read filter is reset in the same UI call, so the important filter alone decides
            // the rows.
            Ui.Run(() => { read.SelectedIndex = 0; important.SelectedIndex = 1; });
            Shows(box, "정우진|" + Check + "|★|안읽음");
        }

        [Fact]
        public void WhoReadShowsEachNoticesReader()
        {
            FrmCubby box = Box("kimmj", "kim1234", 2);
            Select(box, Edu);
            // The reader popup lists each recipient with a read state; the signed-in user has read
            // the first notice but not the important one.
            Assert.StartsWith("김민준  읽음", SignInTests.ClickForPopup(box, "btnReadUser"));
            Select(box, Check);
            Assert.StartsWith("김민준  안읽음", SignInTests.ClickForPopup(box, "btnReadUser"));
        }

        // A direct-view notice is read at once (count unchanged) and should show read; opening a notice
        // when the box count is 0 must not take the count (or the title's total) below zero.
        [Fact]
        public void DirectViewNoticeAndTheCountNeverBelowZero()
        {
            FrmCubby box = Box("choisa", "choi1234", 0);
            // An unread chat makes the window title show (1), so the total is nonzero before the
            // notice arrives.
            ChatFromLeesy("choisa", "확인 부탁드립니다");
            Wait.Until(() => Ui.Run(() => Client.Main.Text) == "UM001 메신저 (1)");
            // dv=1 sends a direct-view notice, which must arrive already read and leave the box
            // count at zero.
            Notice("choisa", "검사 결과 확인", "&dv=1&lsi=EMR01");
            Wait.Until(() => Rows(box).Length == 1);
            string row = Rows(box)[0];
            Assert.Equal("보관함", BoxTab());
            string title = Ui.Run(() =>
            {
                // Called directly with a count of 0 while the box count is already 0; the title
                // and caption are read in the same UI call, so no other event can change them in
                // between.
                Client.Core.checkMessageRequest("ifmchoisa", "0", true);
                return Client.Main.Text + " " + BoxTab();
            });
            // The row shows read, the chat total stays (1), and the caption shows no negative
            // count.
            Assert.Equal(new[] { "정우진|검사 결과 확인||읽음", "UM001 메신저 (1) 보관함" }, new[] { row, title });
        }
    }
}
