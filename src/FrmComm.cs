/*
 * Shows the chat room list, keeping its own display order as room ids in _order while the room
 * data itself stays in CoreManager. Update methods edit the shared ChatRoomData fields, move the
 * room to the front with toTop and call repaint. repaint moves to the UI thread and rebuilds every
 * row by joining _order with a fresh copy of core.getChatRoomList(). Ids in _order without room
 * data are skipped, and rooms absent from _order are not shown. _order has its own lock because
 * the update methods reach toTop without first moving to the UI thread.
 */
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 대화 탭: 대화방 목록(이름, 마지막 메시지, 시간, 안 읽은 수), 최근 대화가 위.
    /// 데이터는 CoreManager의 ChatRoomData 객체를 그대로 고치고, 화면 순서는 방 ID 목록으로 둔다.
    /// </summary>
    public class FrmComm : Form
    {
        private CoreManager core;
        /// <summary>
        /// Room ids newest first, with index 0 as the top row; toTop removes an id before inserting
        /// it, so moving a room does not duplicate it.
        /// </summary>
        private List<string> _order = new List<string>();

        public FrmComm(CoreManager core)
        {
            this.core = core;
            InitializeComponent();
            core.mTargetComm = this;
        }

        /// <summary>
        /// 방 목록 전체를 최근 메시지 순으로 보인다.
        /// </summary>
        public void resultChatRoomList(List<ChatRoomData> list)
        {
            List<ChatRoomData> rooms = new List<ChatRoomData>(list);
            // Descending ordinal compare on the fixed-width yyyyMMddHHmmssfff text, which orders
            // the same as the times themselves; a null time becomes "" and sorts last.
            rooms.Sort((a, b) => string.CompareOrdinal(b.last_message_time ?? "", a.last_message_time ?? ""));
            lock (_order)
            {
                _order.Clear();
                foreach (ChatRoomData room in rooms)
                {
                    _order.Add(room.chatRoom_Id);
                }
            }
            repaint();
        }

        public void addChatRoomList(ChatRoomData room)
        {
            // Only the order changes here; the row shows only if core.getChatRoomList() already
            // holds a room with this id.
            toTop(room.chatRoom_Id);
            repaint();
        }

        /// <summary>
        /// 다른 곳에서 메시지를 읽었다: 그 방의 안 읽은 수를 하나 줄인다.
        /// </summary>
        public void updateList(string ci, bool read)
        {
            ChatRoomData room = core.getChatRoom(ci);
            // The count stops at zero, and read false leaves it unchanged but still redraws.
            if (room != null && read && room.new_message_count > 0)
            {
                room.new_message_count--;
            }
            repaint();
        }

        /// <summary>
        /// 새 마지막 메시지(time: 유닉스 초). 내 것도 아니고 보고 있지도 않으면 안 읽은 수를 늘린다.
        /// </summary>
        public void updateList(string ci, string text, long time, bool flash, bool focus, bool mine)
        {
            ChatRoomData room = core.getChatRoom(ci);
            if (room == null)
            {
                // 내가 새로 만든 방이라 목록에 없으면 목록을 다시 받는다.
                if (mine)
                {
                    // The list request runs on its own thread so the caller does not wait;
                    // IsBackground lets the process exit without it.
                    Thread thread = new Thread(core.chatRoomListRequest);
                    thread.IsBackground = true;
                    thread.Start();
                }
                return;
            }
            room.last_message_content = text;
            // Stored in the same yyyyMMddHHmmssfff form that the sort and repaint parse; whole
            // seconds make the fff part 000.
            room.last_message_time = DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime.ToString("yyyyMMddHHmmssfff");
            // Example: a message from someone else while the room is not focused raises the count
            // from 2 to 3; my own message or a focused room leaves it.
            if (!mine && !focus)
            {
                room.new_message_count++;
            }
            toTop(ci);
            repaint();
        }

        /// <summary>
        /// 메시지 목록 종류의 알림: 그 방의 마지막 메시지로 보인다.
        /// </summary>
        public void notifyMessage(MessageInfo msg)
        {
            ChatRoomData room = core.getChatRoom(msg.chatRoomID);
            if (room == null)
            {
                return;
            }
            // Unlike updateList, this never changes the unread count.
            room.last_message_content = msg.text;
            room.last_message_time = DateTimeOffset.FromUnixTimeSeconds(msg.time).LocalDateTime.ToString("yyyyMMddHHmmssfff");
            toTop(msg.chatRoomID);
            repaint();
        }

        public void inviteUser(string ci, string pl)
        {
            ChatRoomData room = core.getChatRoom(ci);
            if (room != null)
            {
                room.participant_list = pl;
                // Counts comma-separated entries: "a,b,c" gives 3, and an empty string still gives
                // 1 because Split returns one empty entry.
                room.participant_count = pl.Split(',').Length;
            }
            repaint();
        }

        /// <summary>
        /// 내가 나간 방: 줄을 지우고 열린 창이 있으면 닫는다(데이터는 CoreManager가 이미 지웠다).
        /// </summary>
        public void leaveRoom(string ci)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(leaveRoom), ci);
                return;
            }
            lock (_order)
            {
                _order.Remove(ci);
            }
            // Open forms are copied to a list first because closing a form changes
            // Application.OpenForms during the loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form is FrmTalk && ((FrmTalk)form)._RoomID == ci)
                {
                    form.Close();
                }
            }
            repaint();
        }

        public void leaveUser(string ci, string unm)
        {
            ChatRoomData room = core.getChatRoom(ci);
            if (room != null && room.participant_list != null)
            {
                // Only the first matching id is removed, and the count drops only when a match was
                // found, never below zero.
                List<string> users = new List<string>(room.participant_list.Split(','));
                if (users.Remove(unm))
                {
                    room.participant_list = string.Join(",", users);
                    room.participant_count = Math.Max(0, room.participant_count - 1);
                }
            }
            repaint();
        }

        public void resultNameChange()
        {
            repaint();
        }

        /// <summary>
        /// 모든 방의 안 읽은 수 합계(어느 스레드에서나, 데이터만 읽는다).
        /// </summary>
        public int getnewMessageCount()
        {
            int count = 0;
            // Sums over a copy of the list rather than the list CoreManager holds.
            foreach (ChatRoomData room in new List<ChatRoomData>(core.getChatRoomList()))
            {
                count += room.new_message_count;
            }
            return count;
        }

        /// <summary>
        /// 그 방의 안 읽은 수를 0으로 하고 이전 값을 돌려준다.
        /// </summary>
        public int getresetUnreadCnt(string ci)
        {
            ChatRoomData room = core.getChatRoom(ci);
            if (room == null)
            {
                return 0;
            }
            // The old count is returned before zeroing; a missing room gives 0.
            int count = room.new_message_count;
            room.new_message_count = 0;
            return count;
        }

        public void reSortCommList(string ci)
        {
            repaint();
        }

        private void toTop(string ci)
        {
            lock (_order)
            {
                _order.Remove(ci);
                _order.Insert(0, ci);
            }
        }

        /// <summary>
        /// 화면 순서대로 목록을 다시 그린다(UI 스레드로 넘겨서).
        /// </summary>
        private void repaint()
        {
            // BeginInvoke cannot be used before the handle exists, so early updates are dropped;
            // FrmComm_Load draws the full list once it does.
            if (!IsHandleCreated)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action(repaint));
                return;
            }
            // The selected room id is remembered so the rebuilt row for it can be reselected.
            string selected = lstRoom.SelectedItems.Count > 0 ? (string)lstRoom.SelectedItems[0].Tag : null;
            Dictionary<string, ChatRoomData> rooms = new Dictionary<string, ChatRoomData>();
            // Keyed by id so each entry of _order is looked up once; a later duplicate id in the
            // data replaces an earlier one.
            foreach (ChatRoomData room in new List<ChatRoomData>(core.getChatRoomList()))
            {
                rooms[room.chatRoom_Id] = room;
            }
            List<string> order;
            lock (_order)
            {
                // Copied under the lock so the rebuild neither holds the lock nor sees changes
                // made meanwhile.
                order = new List<string>(_order);
            }
            lstRoom.BeginUpdate();
            lstRoom.Items.Clear();
            foreach (string ci in order)
            {
                ChatRoomData room;
                if (!rooms.TryGetValue(ci, out room))
                {
                    continue;
                }
                // Type 2 rooms also show their participant count; a name with 5 participants shows
                // as "name (5)".
                string name = room.chatRoom_type == 2 ? room.chatRoom_Name + " (" + room.participant_count + ")" : room.chatRoom_Name;
                DateTime time;
                // A null or unparsable time leaves the column blank; otherwise it shows month-day
                // and hour:minute.
                string timeText = DateTime.TryParseExact(room.last_message_time, "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture, DateTimeStyles.None, out time) ? time.ToString("MM-dd HH:mm") : "";
                ListViewItem item = new ListViewItem(new string[] { name, room.last_message_content, timeText, room.new_message_count > 0 ? room.new_message_count.ToString() : "" });
                item.Tag = ci;
                item.Selected = ci == selected;
                lstRoom.Items.Add(item);
            }
            lstRoom.EndUpdate();
        }

        private void FrmComm_Load(object sender, EventArgs e)
        {
            repaint();
        }

        private ChatRoomData selectedRoom()
        {
            return lstRoom.SelectedItems.Count > 0 ? core.getChatRoom((string)lstRoom.SelectedItems[0].Tag) : null;
        }

        private void lstRoom_DoubleClick(object sender, EventArgs e)
        {
            ChatRoomData room = selectedRoom();
            if (room == null)
            {
                return;
            }
            // An open talk window is brought forward; otherwise CoreManager is asked to open the
            // room.
            if (core._ChatRoomTarget.ContainsKey(room.chatRoom_Id))
            {
                core._ChatRoomTarget[room.chatRoom_Id].Activate();
            }
            else
            {
                core.resultCreateChatRoom(room.chatRoom_Id, room.chatRoom_type);
            }
        }

        private void menuRoom_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps the menu from opening when no room is selected.
            e.Cancel = selectedRoom() == null;
        }

        private void menuLeave_Click(object sender, EventArgs e)
        {
            ChatRoomData room = selectedRoom();
            if (room == null || PopupBox.ShowConfirm("대화방을 나가시겠습니까?") != DialogResult.OK)
            {
                return;
            }
            Form talk;
            if (core._ChatRoomTarget.TryGetValue(room.chatRoom_Id, out talk))
            {
                // Any open window for the room is closed first; the row is then dropped locally
                // without waiting for leaveRoom.
                talk.Close();
            }
            core.leaveChatRoomRequest(room.chatRoom_Id, room.chatRoom_type);
            lock (_order)
            {
                _order.Remove(room.chatRoom_Id);
            }
            repaint();
        }

        private void menuRename_Click(object sender, EventArgs e)
        {
            ChatRoomData room = selectedRoom();
            if (room != null)
            {
                new FrmChatRoomNameUpdate(core, room.chatRoom_Id, room.chatRoom_Name).ShowDialog();
            }
        }

        private void lstRoom_Resize(object sender, EventArgs e)
        {
            int width = lstRoom.ClientSize.Width;
            // Name takes 30% and time and count are fixed; text gets the rest, at least 40.
            // Example: width 400 gives 120, 80, 36 and 164.
            colName.Width = width * 30 / 100;
            colTime.Width = 80;
            colCount.Width = 36;
            colText.Width = Math.Max(40, width - colName.Width - colTime.Width - colCount.Width);
        }

        #region Windows Form 디자이너에서 생성한 코드

        private ListBasic lstRoom;
        private ColumnHeader colName;
        private ColumnHeader colText;
        private ColumnHeader colTime;
        private ColumnHeader colCount;
        private ContextMenuStrip menuRoom;
        private ToolStripMenuItem menuLeave;
        private ToolStripMenuItem menuRename;

        private void InitializeComponent()
        {
            this.lstRoom = new ListBasic();
            this.colName = new ColumnHeader();
            this.colText = new ColumnHeader();
            this.colTime = new ColumnHeader();
            this.colCount = new ColumnHeader();
            this.menuRoom = new ContextMenuStrip();
            this.menuLeave = new ToolStripMenuItem();
            this.menuRename = new ToolStripMenuItem();
            this.menuRoom.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstRoom
            // 
            this.lstRoom.Columns.AddRange(new ColumnHeader[] { this.colName, this.colText, this.colTime, this.colCount });
            this.lstRoom.ContextMenuStrip = this.menuRoom;
            this.lstRoom.Dock = DockStyle.Fill;
            this.lstRoom.MultiSelect = false;
            this.lstRoom.DoubleClick += new EventHandler(this.lstRoom_DoubleClick);
            this.lstRoom.Resize += new EventHandler(this.lstRoom_Resize);
            // 
            // menuRoom
            // 
            this.menuRoom.Items.AddRange(new ToolStripItem[] { this.menuRename, this.menuLeave });
            this.menuRoom.Opening += new System.ComponentModel.CancelEventHandler(this.menuRoom_Opening);
            // 
            // menuRename
            // 
            this.menuRename.Text = "이름 변경";
            this.menuRename.Click += new EventHandler(this.menuRename_Click);
            // 
            // menuLeave
            // 
            this.menuLeave.Text = "대화방 나가기";
            this.menuLeave.Click += new EventHandler(this.menuLeave_Click);
            // 
            // FrmComm
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(360, 520);
            this.Controls.Add(this.lstRoom);
            this.Font = new Font("나눔고딕", 8.999999F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmComm";
            this.Text = "대화";
            this.Load += new EventHandler(this.FrmComm_Load);
            this.menuRoom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
