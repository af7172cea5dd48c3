/*
 * Popup that renames one chat room through CoreManager and applies the new title once the answer
 * arrives. The constructor and each OK press register the form as core.mFrmChatRoomNameUpdate.
 * btnOk_Click stores the trimmed name in newName and sends the request. chatRoomNameResult
 * receives a code on any thread and moves to the UI thread. On 0 it retitles the open talk window
 * and closes. FormClosed clears the registration only if it still points at this form.
 */
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 대화방 이름 변경 팝업
    /// </summary>
    public class FrmChatRoomNameUpdate : FrmMove
    {
        private CoreManager core;
        private string chatRoomId;
        /// <summary>
        /// Held until the result arrives, because chatRoomNameResult gets only a code and needs the
        /// name to retitle the talk window.
        /// </summary>
        private string newName;

        public FrmChatRoomNameUpdate(CoreManager core, string chatRoomId, string currentName)
        {
            this.core = core;
            this.chatRoomId = chatRoomId;
            InitializeComponent();
            txName.Text = currentName;
            core.mFrmChatRoomNameUpdate = this;
        }

        /// <summary>
        /// 이름 변경 결과: 0 이면 닫고 아니면 알린다.
        /// </summary>
        public void chatRoomNameResult(int rst)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the call on the UI thread without waiting, so the caller's
                // thread is not blocked.
                BeginInvoke(new Action<int>(chatRoomNameResult), rst);
                return;
            }
            if (rst == 0)
            {
                // CoreManager retitles only rooms in its list; a room made just now is not there yet.
                Form talk;
                // With no open talk window there is nothing to retitle, but the form still closes.
                if (core._ChatRoomTarget.TryGetValue(chatRoomId, out talk))
                {
                    ((FrmTalk)talk).isNameChange = 1;
                    ((FrmTalk)talk).titleName = newName;
                    ((FrmTalk)talk).setTitle();
                }
                Close();
            }
            else
            {
                PopupBox.Show("대화방 이름을 변경하지 못했습니다.", this);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string name = txName.Text.Trim();
            // A name made only of spaces trims to empty and is refused before any request is sent.
            if (name.Length == 0)
            {
                PopupBox.Show("대화방 이름을 입력하세요.", this);
                return;
            }
            // CoreManager clears the field after each answer, so set it again for a retry.
            core.mFrmChatRoomNameUpdate = this;
            newName = name;
            core.chatroomNameUpdateRequest(chatRoomId, name);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void txName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                btnOk_Click(sender, e);
            }
        }

        private void FrmChatRoomNameUpdate_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cleared only when it still refers to this form, so a rename popup that registered
            // later keeps its slot.
            if (core.mFrmChatRoomNameUpdate == this)
            {
                core.mFrmChatRoomNameUpdate = null;
            }
        }

        #region Windows Form 디자이너에서 생성한 코드

        private Panel panTitle;
        private Label lblTitle;
        private Button btnClose;
        private TextBox txName;
        private ButtonPopupColor btnOk;
        private ButtonPopupBorder btnCancel;

        private void InitializeComponent()
        {
            this.panTitle = new Panel();
            this.lblTitle = new Label();
            this.btnClose = new Button();
            this.txName = new TextBox();
            this.btnOk = new ButtonPopupColor();
            this.btnCancel = new ButtonPopupBorder();
            this.panTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // panTitle
            // 
            this.panTitle.BackColor = Color.FromArgb(89, 131, 149);
            this.panTitle.Controls.Add(this.btnClose);
            this.panTitle.Controls.Add(this.lblTitle);
            this.panTitle.Location = new Point(1, 1);
            this.panTitle.Size = new Size(318, 34);
            this.panTitle.MouseDown += new MouseEventHandler(this.panTitle_MouseDown);
            this.panTitle.MouseMove += new MouseEventHandler(this.panTitle_MouseMove);
            this.panTitle.MouseUp += new MouseEventHandler(this.panTitle_MouseUp);
            // 
            // lblTitle
            // 
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point(12, 9);
            this.lblTitle.Size = new Size(250, 18);
            this.lblTitle.Text = "대화방 이름 변경";
            this.lblTitle.MouseDown += new MouseEventHandler(this.panTitle_MouseDown);
            this.lblTitle.MouseMove += new MouseEventHandler(this.panTitle_MouseMove);
            this.lblTitle.MouseUp += new MouseEventHandler(this.panTitle_MouseUp);
            // 
            // btnClose
            // 
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.ForeColor = Color.White;
            this.btnClose.Location = new Point(286, 4);
            this.btnClose.Size = new Size(28, 26);
            this.btnClose.TabStop = false;
            this.btnClose.Text = "X";
            this.btnClose.Click += new EventHandler(this.btnCancel_Click);
            // 
            // txName
            // 
            this.txName.Location = new Point(20, 55);
            this.txName.MaxLength = 50;
            this.txName.Size = new Size(280, 23);
            this.txName.KeyDown += new KeyEventHandler(this.txName_KeyDown);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(84, 98);
            this.btnOk.Size = new Size(72, 28);
            this.btnOk.Text = "확인";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(164, 98);
            this.btnCancel.Size = new Size(72, 28);
            this.btnCancel.Text = "취소";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // FrmChatRoomNameUpdate
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(320, 145);
            this.Controls.Add(this.panTitle);
            this.Controls.Add(this.txName);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("나눔고딕", 8.999999F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmChatRoomNameUpdate";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "대화방 이름 변경";
            this.FormClosed += new FormClosedEventHandler(this.FrmChatRoomNameUpdate_FormClosed);
            this.panTitle.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
