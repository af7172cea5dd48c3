/*
 * Shows saved messages that the server sends back one at a time after a request, each keyed by its
 * smi. reload clears the list and calls saveListRequest with the current read and important
 * filters. Each reply then arrives through notifyMessage, which drops messages outside the filters
 * and otherwise replaces, appends or inserts a row. Buttons send read, status, recipient and reply
 * requests through CoreManager, and the public result methods move to the UI thread before
 * touching rows. Filter handlers are attached only in Load, so setting the starting index in
 * InitializeComponent sends no request.
 */
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 보관함 탭: 서버가 다시 보내 주는 보관함 메시지 목록(smi로 구분), 읽기, 중요 표시, 삭제, 읽은 사람, 답장.
    /// </summary>
    public class FrmCubby : Form
    {
        private CoreManager core;

        public FrmCubby(CoreManager core)
        {
            this.core = core;
            InitializeComponent();
            // Registered so CoreManager can route replies here; FormClosed clears it only if it
            // still points at this form.
            core.mTargetCubby = this;
        }

        private void FrmCubby_Load(object sender, EventArgs e)
        {
            cboRead.SelectedIndexChanged += new EventHandler(this.filter_Changed);
            cboImportant.SelectedIndexChanged += new EventHandler(this.filter_Changed);
            reload();
        }

        private void FrmCubby_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (core.mTargetCubby == this)
            {
                core.mTargetCubby = null;
            }
        }

        private int readFilter()
        {
            // Index 0, 1, 2 (all, unread, read) becomes -1, 0, 1: -1 means no filter, otherwise it
            // is the readYN value to keep.
            return cboRead.SelectedIndex - 1;
        }

        private int importantFilter()
        {
            // Index 1 keeps important_yn 1; any other index gives -1, meaning no filter.
            return cboImportant.SelectedIndex == 1 ? 1 : -1;
        }

        /// <summary>
        /// 목록을 비우고 필터대로 보관함을 다시 요청한다; 메시지는 notifyMessage로 온다.
        /// </summary>
        private void reload()
        {
            listCubby.Items.Clear();
            // Only the read and important filters come from the UI; the other arguments are fixed.
            core.saveListRequest("", "", "", "", 0, readFilter(), importantFilter(), 0);
        }

        private void filter_Changed(object sender, EventArgs e)
        {
            reload();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            reload();
        }

        private static string timeText(long time)
        {
            // Unix seconds shown in local time, to the minute.
            return DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime.ToString("yyyy-MM-dd HH:mm");
        }

        private static ListViewItem makeItem(MessageInfo msg)
        {
            ListViewItem item = new ListViewItem(new string[] { msg.nickName, msg.text, timeText(msg.time), msg.important_yn == 1 ? "★" : "", msg.readYN == 1 ? "읽음" : "안읽음" });
            // Name holds the smi so IndexOfKey and RemoveByKey find the row; Tag keeps the
            // MessageInfo for the buttons.
            item.Name = msg.smi;
            item.Tag = msg;
            return item;
        }

        /// <summary>
        /// 같은 smi가 있으면 바꾸고, 다시 받은 목록(isSaf 1)은 아래에, 새로 온 것은 맨 위에 넣는다.
        /// </summary>
        public void notifyMessage(MessageInfo msg)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<MessageInfo>(notifyMessage), msg);
                return;
            }
            // Messages outside the current filters are dropped before any row lookup.
            if ((readFilter() != -1 && msg.readYN != readFilter()) || (importantFilter() != -1 && msg.important_yn != importantFilter()))
            {
                return;
            }
            int index = listCubby.Items.IndexOfKey(msg.smi);
            if (index >= 0)
            {
                // The same smi replaces the row in place, keeping its position.
                listCubby.Items[index] = makeItem(msg);
            }
            else if (msg.isSaf == 1)
            {
                // Appending keeps the order in which the list replies arrive.
                listCubby.Items.Add(makeItem(msg));
            }
            else
            {
                listCubby.Items.Insert(0, makeItem(msg));
            }
        }

        private MessageInfo selected()
        {
            return listCubby.SelectedItems.Count == 0 ? null : (MessageInfo)listCubby.SelectedItems[0].Tag;
        }

        private void refreshItem(MessageInfo msg)
        {
            int index = listCubby.Items.IndexOfKey(msg.smi);
            if (index >= 0)
            {
                // Replacing an item loses its selection, so it is restored and the button label is
                // recomputed.
                bool wasSelected = listCubby.Items[index].Selected;
                listCubby.Items[index] = makeItem(msg);
                listCubby.Items[index].Selected = wasSelected;
            }
            // Passing nulls works because the handler reads only the current selection.
            listCubby_SelectedIndexChanged(null, null);
        }

        private void listCubby_SelectedIndexChanged(object sender, EventArgs e)
        {
            MessageInfo msg = selected();
            btnImportant.Text = msg != null && msg.important_yn == 1 ? "중요 해제" : "중요";
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            MessageInfo msg = selected();
            if (msg == null)
            {
                return;
            }
            // Marked read locally right after the request is sent, without waiting for an answer.
            if (msg.readYN == 0)
            {
                core.checkMessageRequest(msg.chatRoomID, msg.smi, true);
                msg.readYN = 1;
                refreshItem(msg);
            }
            PopupBox.Show(msg.nickName, msg.text);
        }

        private void btnImportant_Click(object sender, EventArgs e)
        {
            MessageInfo msg = selected();
            if (msg != null)
            {
                // Sends "R" when the message is important and "I" otherwise; the row changes only
                // when setImportant_yn is called back.
                core.changeMessageStatusRequest(msg.smi, msg.important_yn == 1 ? "R" : "I", msg.chatRoomID);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            MessageInfo msg = selected();
            if (msg != null && PopupBox.ShowConfirm("선택한 메시지를 삭제하시겠습니까?") == DialogResult.OK)
            {
                // The row is removed only when deleteMessage is called back.
                core.changeMessageStatusRequest(msg.smi, "E", msg.chatRoomID);
            }
        }

        private void btnReadUser_Click(object sender, EventArgs e)
        {
            MessageInfo msg = selected();
            if (msg != null)
            {
                core.messageReadRecipientRequest(msg.smi, msg.chatRoomID);
            }
        }

        private void btnReply_Click(object sender, EventArgs e)
        {
            MessageInfo msg = selected();
            if (msg != null)
            {
                // Requests a chat room with the message's sender, from msg.from.
                core.createChatRoomRequest(msg.from, 0, 3);
            }
        }

        public void setImportant_yn(bool important, string smi)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool, string>(setImportant_yn), important, smi);
                return;
            }
            int index = listCubby.Items.IndexOfKey(smi);
            if (index >= 0)
            {
                MessageInfo msg = (MessageInfo)listCubby.Items[index].Tag;
                // The stored MessageInfo is changed in place so later button presses see the new
                // flag.
                msg.important_yn = important ? 1 : 0;
                refreshItem(msg);
            }
        }

        public void deleteMessage(string smi)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(deleteMessage), smi);
                return;
            }
            // An smi with no row removes nothing.
            listCubby.Items.RemoveByKey(smi);
        }

        /// <summary>
        /// 읽은 사람 목록(이름, 읽음 여부, 시간)을 보인다.
        /// </summary>
        public void readUserView(List<ReadRecipientData> list)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<List<ReadRecipientData>>(readUserView), list);
                return;
            }
            List<string> lines = new List<string>();
            foreach (ReadRecipientData data in list)
            {
                // readYn here is a "Y" string, unlike the numeric readYN of MessageInfo.
                lines.Add(data.nickName + "  " + (data.readYn == "Y" ? "읽음" : "안읽음") + "  " + data.time);
            }
            PopupBox.Show("읽은 사람", string.Join("\n", lines));
        }

        public void resultCreateChatRoom(string ci)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(resultCreateChatRoom), ci);
                return;
            }
            // Opens the room with type 0 on the UI thread.
            core.resultCreateChatRoom(ci, 0);
        }

        #region Windows Form 디자이너에서 생성한 코드

        private Label lblRead;
        private ComboboxBasic cboRead;
        private Label lblImportant;
        private ComboboxBasic cboImportant;
        private ButtonPopupBorder btnRefresh;
        private ListHeaderBasic listCubby;
        private ButtonPopupBorder btnOpen;
        private ButtonPopupBorder btnImportant;
        private ButtonPopupBorder btnDelete;
        private ButtonPopupBorder btnReadUser;
        private ButtonPopupBorder btnReply;

        private void InitializeComponent()
        {
            this.lblRead = new Label();
            this.cboRead = new ComboboxBasic();
            this.lblImportant = new Label();
            this.cboImportant = new ComboboxBasic();
            this.btnRefresh = new ButtonPopupBorder();
            this.listCubby = new ListHeaderBasic();
            this.btnOpen = new ButtonPopupBorder();
            this.btnImportant = new ButtonPopupBorder();
            this.btnDelete = new ButtonPopupBorder();
            this.btnReadUser = new ButtonPopupBorder();
            this.btnReply = new ButtonPopupBorder();
            this.SuspendLayout();
            // 
            // lblRead, cboRead, lblImportant, cboImportant
            // 
            this.lblRead.SetBounds(8, 12, 32, 20);
            this.lblRead.Text = "읽음";
            this.lblRead.TextAlign = ContentAlignment.MiddleLeft;
            this.cboRead.Items.AddRange(new object[] { "전체", "안읽음", "읽음" });
            this.cboRead.SelectedIndex = 0;
            this.cboRead.SetBounds(40, 10, 80, 22);
            this.lblImportant.SetBounds(130, 12, 32, 20);
            this.lblImportant.Text = "중요";
            this.lblImportant.TextAlign = ContentAlignment.MiddleLeft;
            this.cboImportant.Items.AddRange(new object[] { "전체", "중요" });
            this.cboImportant.SelectedIndex = 0;
            this.cboImportant.SetBounds(162, 10, 80, 22);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnRefresh.SetBounds(312, 7, 80, 28);
            this.btnRefresh.Text = "새로고침";
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // listCubby
            // 
            this.listCubby.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listCubby.Columns.Add("보낸사람", 70);
            this.listCubby.Columns.Add("내용", 140);
            this.listCubby.Columns.Add("시간", 105);
            this.listCubby.Columns.Add("중요", 36);
            this.listCubby.Columns.Add("읽음", 48);
            this.listCubby.MultiSelect = false;
            this.listCubby.SetBounds(0, 42, 400, 412);
            this.listCubby.SelectedIndexChanged += new EventHandler(this.listCubby_SelectedIndexChanged);
            this.listCubby.DoubleClick += new EventHandler(this.btnOpen_Click);
            // 
            // btnOpen, btnImportant, btnDelete, btnReadUser, btnReply
            // 
            this.btnOpen.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOpen.SetBounds(8, 462, 72, 30);
            this.btnOpen.Text = "열기";
            this.btnOpen.Click += new EventHandler(this.btnOpen_Click);
            this.btnImportant.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnImportant.SetBounds(84, 462, 72, 30);
            this.btnImportant.Text = "중요";
            this.btnImportant.Click += new EventHandler(this.btnImportant_Click);
            this.btnDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnDelete.SetBounds(160, 462, 72, 30);
            this.btnDelete.Text = "삭제";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnReadUser.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnReadUser.SetBounds(236, 462, 76, 30);
            this.btnReadUser.Text = "읽은 사람";
            this.btnReadUser.Click += new EventHandler(this.btnReadUser_Click);
            this.btnReply.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnReply.SetBounds(316, 462, 76, 30);
            this.btnReply.Text = "답장";
            this.btnReply.Click += new EventHandler(this.btnReply_Click);
            // 
            // FrmCubby
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(400, 500);
            this.Controls.Add(this.lblRead);
            this.Controls.Add(this.cboRead);
            this.Controls.Add(this.lblImportant);
            this.Controls.Add(this.cboImportant);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.listCubby);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.btnImportant);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnReadUser);
            this.Controls.Add(this.btnReply);
            this.Font = new Font("나눔고딕", 8.999999F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmCubby";
            this.Text = "보관함";
            this.Load += new EventHandler(this.FrmCubby_Load);
            this.FormClosed += new FormClosedEventHandler(this.FrmCubby_FormClosed);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
