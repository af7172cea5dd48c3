/*
 * Checks voice messages, file transfer in both directions and forwarding between the signed-in
 * client and peer accounts driven over the protocol. Open signs in, has the peer create a 1:1 room
 * and opens that room's FrmTalk through resultCreateChatRoom. File dialogs would block, so tests
 * call the window's private attachFile and downloadTo by reflection through Invoke, and they click
 * ordinary buttons directly. Results are checked on the peer side by event number with WaitEvent
 * and the peer's Lines, and on the client side by polling the lstMsg rows and a copy of the
 * window's _state map.
 */
using GALSATOR.ET.UM.UM001;
using GALSATOR.ET.UM.UM001.Chat;
using GALSATOR.ET.UM.UM001.Data;
using GALSATOR.ET.UM.UM001.Protocol;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace UM001.Tests
{
    /// <summary>
    /// Voice, file and forward. The file dialogs can't be driven: the tests call the window's code
    /// below them (attachFile(path), downloadTo(msg, path)).
    /// </summary>
    public class MediaTests : IClassFixture<StandIn>
    {
        [Fact]
        public void VoiceMessageReachesTheOtherSideWithItsLengthAndIsRead()
        {
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                FrmTalk talk = Open(lee);
                Click(talk, "btnVoice");
                // Event 34 starts a voice message, and its smi identifies that message in the
                // events that follow.
                string smi = (string)lee.WaitEvent(34)["data"]["smi"];
                lee.Call("KmxSendCheckMessage", talk._RoomID, smi, "leesy-c1");  // as a recipient's open window does on 34
                // Records for a little over two seconds, so the length md reported at the end is
                // at least 2.
                Thread.Sleep(2100);
                Click(talk, "btnVoice");
                // Event 35 ends the voice message and carries its length.
                JObject end = lee.WaitEvent(35);
                int md = (int)end["data"]["md"];
                Assert.Equal(smi, (string)end["data"]["smi"]);
                Assert.True(md >= 2);
                // The sender's own row takes its length from the end event and, once the peer's
                // check arrives, shows a read count of 0.
                Wait.Until(() => Rows(talk).Any(m => m.smi == smi && m.duration == md && m.readCount == 0));

                // Now the peer records toward the signed-in user; event 33 answers the start, and
                // the client must show a row with length 0 until the recording stops.
                lee.Call("KmxStartAudioRecord", "kimmj", "leesy-v1", talk._RoomID, 0, false);
                string peerSmi = (string)lee.WaitEvent(33)["data"]["smi"];
                Wait.Until(() => Rows(talk).Any(m => m.smi == peerSmi && m.from == "leesy" && m.duration == 0));
                Thread.Sleep(1100);
                lee.Call("KmxStopRecording");
                // Event 36 reports the peer's finished recording, and the client row must update
                // to that length.
                int peerMd = (int)lee.WaitEvent(36)["data"]["md"];
                Wait.Until(() => Rows(talk).Any(m => m.smi == peerSmi && m.duration == peerMd));
            }
        }

        [Fact]
        public void FileGoesBothWaysWithTheSameBytes()
        {
            byte[] bytes = new byte[70000];
            // A fixed seed gives the same 70000 bytes on every run.
            new Random(9).NextBytes(bytes);
            // The file name contains a space and non-ASCII characters, and it must come through
            // unchanged as the attachment name.
            string path = Path.Combine(Path.GetTempPath(), "um001 검사결과.bin"), copy = path + ".down";
            File.WriteAllBytes(path, bytes);
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                FrmTalk talk = Open(lee);
                Ui.Run(() => Invoke(talk, "attachFile", path));
                // Event 43 can carry text or a file; the filter keeps the file message, whose an
                // and as fields give the name and size.
                JObject file = (JObject)lee.WaitEvent(43, j => (int)j["data"]["mt"] == MessageInfo.TYPE_FILE)["data"];
                Assert.Equal("um001 검사결과.bin", (string)file["an"]);
                Assert.Equal(bytes.Length, (int)file["as"]);
                // The test treats an empty _state map as the upload having finished.
                Wait.Until(() => Rows(talk).Any(m => m.smi == (string)file["smi"]) && State(talk).Count == 0);
                lee.Call("KmxAttachFileDownLoad", (string)file["al"], "/x", talk._RoomID, (string)file["smi"]);
                // The peer's lines hold DLCHUNK entries with the base64 payload in the fifth
                // field, then a DOWNLOADED line; joining the chunks in order rebuilds the file.
                Wait.Until(() => Lines(lee).Any(l => l.StartsWith("DOWNLOADED 1 ")));
                Assert.Equal(bytes, Lines(lee).Where(l => l.StartsWith("DLCHUNK ")).SelectMany(l => Convert.FromBase64String(l.Split(' ')[4])).ToArray());

                // The peer uploads the same bytes in a single chunk, reads the URL from the fourth
                // field of its UPLOADED line, and sends a file message that points at it.
                lee.Call("KmxAttachFileUpload", "보고.bin", path, talk._RoomID, "leesy-f1");
                lee.Call("KmxUploadChunk", "leesy-f1", Convert.ToBase64String(bytes));
                lee.Call("KmxUploadEnd", "leesy-f1");
                Wait.Until(() => Lines(lee).Any(l => l.StartsWith("UPLOADED ")));
                string url = Lines(lee).First(l => l.StartsWith("UPLOADED ")).Split(' ')[3];
                lee.Call("KmxAttachFileSendMessageUM", "kimmj", url, "보고.bin", bytes.Length, talk._RoomID, "leesy-f1", "1", 0, MessageInfo.TYPE_FILE, 0);
                MessageInfo got = null;
                Wait.Until(() => (got = Rows(talk).FirstOrDefault(m => m.attachmentName == "보고.bin")) != null);
                // Deleting any earlier copy first means the final compare can only pass on freshly
                // written bytes.
                File.Delete(copy);
                Ui.Run(() => Invoke(talk, "downloadTo", got, copy));
                // The window records 다운로드 완료 in _state when its download finishes.
                Wait.Until(() => State(talk).ContainsValue("다운로드 완료"));
                Assert.Equal(bytes, File.ReadAllBytes(copy));
            }
        }

        [Fact]
        public void ForwardedTextAndVoiceArrive()
        {
            using (Peer lee = new Peer("leesy", "lee1234"))
            using (Peer park = new Peer("parkjh", "park1234"))
            {
                FrmTalk talk = Open(lee);
                // The peer sends a text into the room so that there is something to forward.
                lee.Call("KmxSendTextMessageUM", "kimmj", "전달할 검사 결과", talk._RoomID, "leesy-t1", "1", 0, 1, 0);
                Forward(talk, WaitRow(talk, m => m.text == "전달할 검사 결과"));  // a new room: resultCreateChatRoom
                // The third account receives the forwarded text with the signed-in user as fr.
                JObject text = (JObject)park.WaitEvent(43, j => (string)j["data"]["msg"] == "전달할 검사 결과")["data"];
                Assert.Equal("kimmj", (string)text["fr"]);
                // The forward created a new room, and its window is found under the ci from that
                // event.
                FrmTalk room = (FrmTalk)Ui.Run(() => Client.Core._ChatRoomTarget[(string)text["ci"]]);
                WaitRow(room, m => m.smi == (string)text["smi"]);  // and shows in my new window

                lee.Call("KmxStartAudioRecord", "kimmj", "leesy-v2", talk._RoomID, 0, false);
                Thread.Sleep(1100);
                lee.Call("KmxStopRecording");
                int md = (int)lee.WaitEvent(36)["data"]["md"];
                Forward(talk, WaitRow(talk, m => m.from == "leesy" && m.duration == md));  // the room is open now: resultExistingChatRoom
                // The forwarded voice reaches the same new room as a start and end pair, events 34
                // and 35, and the end carries the original length.
                string smi = (string)park.WaitEvent(34, j => (string)j["data"]["ci"] == (string)text["ci"])["data"]["smi"];
                Assert.Equal(md, (int)park.WaitEvent(35, j => (string)j["data"]["smi"] == smi)["data"]["md"]);
                WaitRow(room, m => m.smi == smi && m.duration == md);
            }
        }

        [Fact]
        public void RecipientListLeavesOutTheSignedInUser()
        {
            // A begin event for a room of three, parsed for the signed-in id.
            MsgS2CBeginAudioMessage begin = new MsgS2CBeginAudioMessage("{\"data\":{\"ci\":\"7\",\"crt\":2,\"fr\":\"leesy\",\"mi\":\"m\",\"nn\":\"이서연\",\"pc\":3,"
                + "\"rl\":\"kimmj,parkjh\",\"saf\":0,\"smi\":\"9\",\"ts\":1}}", "kimmj");
            begin.process();
            // The recipient list must leave out the signed-in id and add the sender, each entry
            // followed by a comma, and readCount must come out as 1.
            Assert.Equal("parkjh,leesy,", begin.message.to);
            Assert.Equal(1, begin.message.readCount);

            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                FrmTalk talk = Open(lee);
                // The window's recipient ids include the signed-in user, but the outgoing begin
                // must still address only the peer.
                Ui.Run(() => talk._rcvIDs = "kimmj,leesy");
                Click(talk, "btnVoice");
                // _sendBeginAudio holds the message for the recording in progress; the ?.
                // operators cover the moment before it exists.
                Wait.Until(() => Client.Core._sendBeginAudio?.message?.to == "leesy");
                // A second click stops the recording, and waiting for event 35 keeps the test open
                // until the peer has seen the end.
                Click(talk, "btnVoice");
                lee.WaitEvent(35);
            }
        }

        [Fact]
        public void UnreadableFileIsMarkedFailedAndNothingIsSent()
        {
            using (Peer lee = new Peer("leesy", "lee1234"))
            {
                string gone = Path.Combine(Path.GetTempPath(), "um001-gone.txt"), link = gone + ".lnk";
                System.Diagnostics.Process.Start("ln", "-sf " + gone + " " + link).WaitForExit();  // listed, but kmxcommon can't open it
                FrmTalk talk = Open(lee);
                Ui.Run(() => Invoke(talk, "attachFile", link));
                // The window marks the attachment 전송 실패 in _state.
                Wait.Until(() => State(talk).ContainsValue("전송 실패"));
                // A short pause gives a wrongly sent message time to arrive before the test checks
                // that none did.
                Thread.Sleep(500);
                Assert.Empty(lee.Events(43));
                // The cancel button must be hidden once the transfer has failed.
                Assert.False(Ui.Run(() => Client.Field<Button>(talk, "btnCancel").Visible));
            }
        }

        /// <summary>Signs in as kimmj and opens the 1:1 room the peer makes with kimmj.</summary>
        private static FrmTalk Open(Peer peer)
        {
            Client.SignIn("kimmj", "kim1234");
            peer.Call("KmxSendCreateChatRoom", "kimmj", 0);
            // Event 17 answers the room creation with the new room's id.
            string ci = (string)peer.WaitEvent(17)["data"]["ci"];
            // Opens the window as the client does after creating a room, then waits for the window
            // to be registered in _ChatRoomTarget.
            Ui.Run(() => Client.Core.resultCreateChatRoom(ci, 0));
            Wait.Until(() => Ui.Run(() => Client.Core._ChatRoomTarget.ContainsKey(ci)));
            return (FrmTalk)Ui.Run(() => Client.Core._ChatRoomTarget[ci]);
        }

        /// <summary>Forward from the message menu to 박지훈, chosen by search in the popup.</summary>
        private static void Forward(FrmTalk talk, MessageInfo msg)
        {
            Ui.Run(() =>
            {
                Client.Field<ListBox>(talk, "lstMsg").SelectedItem = msg;
                Client.Field<ToolStripMenuItem>(talk, "menuForward").PerformClick();
                // Last picks the most recently opened FrmTransmit.
                FrmTransmit transmit = Application.OpenForms.OfType<FrmTransmit>().Last();
                UserChooser chooser = Client.Field<UserChooser>(transmit, "chooser");
                Client.Field<TextBox>(chooser, "txSearch").Text = "박지훈";
                Client.Field<Button>(chooser, "btnSearch").PerformClick();
                // The first search result is taken, so the search name has to pick out a single
                // user.
                Client.Field<ListBox>(chooser, "lstCand").SelectedIndex = 0;
                Client.Field<Button>(chooser, "btnAdd").PerformClick();
                Client.Field<Button>(transmit, "btnOk").PerformClick();
            });
            // Waiting for the popup to close keeps the next step from finding this FrmTransmit
            // still open.
            Wait.Until(() => Ui.Find<FrmTransmit>() == null);
        }

        /// <summary>
        /// A snapshot of the message rows, copied on the UI thread so that callers can test it from
        /// another thread.
        /// </summary>
        private static List<MessageInfo> Rows(FrmTalk talk)
        {
            return Ui.Run(() => Client.Field<ListBox>(talk, "lstMsg").Items.Cast<MessageInfo>().ToList());
        }

        /// <summary>
        /// Polls until a row matches and returns the MessageInfo the list holds, so Forward can
        /// select that same object.
        /// </summary>
        private static MessageInfo WaitRow(FrmTalk talk, Func<MessageInfo, bool> match)
        {
            MessageInfo found = null;
            Wait.Until(() => (found = Rows(talk).FirstOrDefault(match)) != null);
            return found;
        }

        private static Dictionary<string, string> State(FrmTalk talk)
        {
            // Copies the private _state map on the UI thread, so the caller's reads don't race the
            // window's updates.
            return Ui.Run(() => new Dictionary<string, string>(Client.Field<Dictionary<string, string>>(talk, "_state")));
        }

        private static List<string> Lines(Peer peer)
        {
            List<string> lines = Client.Field<List<string>>(peer, "lines");
            // The copy is made under a lock on the peer's lines list itself.
            lock (lines) return lines.ToList();
        }

        private static void Click(Form form, string button)
        {
            Ui.Run(() => Client.Field<Button>(form, button).PerformClick());
        }

        private static void Invoke(object target, string method, params object[] args)
        {
            // GetMethod returns null for an unknown name, which makes the call throw
            // NullReferenceException; exceptions thrown inside the method come back wrapped in
            // TargetInvocationException.
            target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(target, args);
        }
    }
}
