/*
 * Lets the user pick people to add to the conversation of a FrmTalk, offering everyone except the
 * room's current members and the logged-in user. On OK, a type 2 room gets an invite request for
 * that same room and the popup closes at once. Any other room gets a request for a new room built
 * from its receivers plus the picks. In that case the popup stays open until CoreManager, which
 * holds it in mTargetInviteUser, calls resultCreateChatRoom or resultExistingChatRoom.
 */
using GALSATOR.ET.UM.UM001.Chat;
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 대화 상대 초대 팝업: 그룹방은 그 방에 초대하고, 1:1 방은 새 그룹방을 만든다.
    /// </summary>
    public class FrmInviteUser : FrmMove
    {
        private CoreManager core;
        private FrmTalk talk;

        public FrmInviteUser(CoreManager core, FrmTalk talk)
        {
            this.core = core;
            this.talk = talk;
            InitializeComponent();
            // 이미 방에 있는 사람과 나는 고를 수 없다.
            List<string> exclude = talk.getUserIDs();
            exclude.Add(talk._LoginUserID);
            // The chooser is created here, after InitializeComponent, because it needs the
            // exclusion list and the designer code never creates it.
            chooser = new UserChooser(core, exclude);
            chooser.Location = new Point(20, 50);
            Controls.Add(chooser);
            // Registering lets CoreManager route the create-room reply to this popup; a later
            // invite popup replaces the reference.
            core.mTargetInviteUser = this;
        }

        /// <summary>
        /// 새로 만든 그룹방을 연다(callType 8).
        /// </summary>
        public void resultCreateChatRoom(string ci)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the call on the UI thread and returns, so the calling thread
                // does not wait for the form.
                BeginInvoke(new Action<string>(resultCreateChatRoom), ci);
                return;
            }
            core.resultCreateChatRoom(ci, 2);
            Close();
        }

        /// <summary>
        /// 그 방이 이미 열려 있으면 앞으로 가져온다.
        /// </summary>
        public void resultExistingChatRoom(FrmTalk talk)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<FrmTalk>(resultExistingChatRoom), talk);
                return;
            }
            talk.Activate();
            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string list = chooser.getSelectedList();
            // An empty string means nobody was picked, and no request is sent.
            if (list.Length == 0)
            {
                PopupBox.Show("초대할 사람을 선택하세요.", this);
                return;
            }
            if (talk.nChatRoomType == 2)
            {
                core.inviteChatRoomRequest(talk._RoomID, list, 2);
                Close();
            }
            else
            {
                // With _rcvIDs "a,b" and picks "c" the request carries "a,b,c"; with empty _rcvIDs
                // only the picks go. The popup is not closed here but in a result callback.
                core.createChatRoomRequest(talk._rcvIDs.Length > 0 ? talk._rcvIDs + "," + list : list, 2, 8);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FrmInviteUser_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The check keeps this popup from clearing a reference that a newer invite popup has
            // already taken.
            if (core.mTargetInviteUser == this)
            {
                core.mTargetInviteUser = null;
            }
        }

        #region Windows Form 디자이너에서 생성한 코드

        private Panel panTitle;
        private Label lblTitle;
        private Button btnClose;
        private UserChooser chooser;
        private ButtonPopupColor btnOk;
        private ButtonPopupBorder btnCancel;

        private void InitializeComponent()
        {
            this.panTitle = new Panel();
            this.lblTitle = new Label();
            this.btnClose = new Button();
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
            this.panTitle.Size = new Size(478, 34);
            this.panTitle.MouseDown += new MouseEventHandler(this.panTitle_MouseDown);
            this.panTitle.MouseMove += new MouseEventHandler(this.panTitle_MouseMove);
            this.panTitle.MouseUp += new MouseEventHandler(this.panTitle_MouseUp);
            // 
            // lblTitle
            // 
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point(12, 9);
            this.lblTitle.Size = new Size(300, 18);
            this.lblTitle.Text = "대화 상대 초대";
            this.lblTitle.MouseDown += new MouseEventHandler(this.panTitle_MouseDown);
            this.lblTitle.MouseMove += new MouseEventHandler(this.panTitle_MouseMove);
            this.lblTitle.MouseUp += new MouseEventHandler(this.panTitle_MouseUp);
            // 
            // btnClose
            // 
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.ForeColor = Color.White;
            this.btnClose.Location = new Point(446, 4);
            this.btnClose.Size = new Size(28, 26);
            this.btnClose.TabStop = false;
            this.btnClose.Text = "X";
            this.btnClose.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(164, 388);
            this.btnOk.Size = new Size(72, 28);
            this.btnOk.Text = "초대";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(244, 388);
            this.btnCancel.Size = new Size(72, 28);
            this.btnCancel.Text = "취소";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // FrmInviteUser
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(480, 432);
            this.Controls.Add(this.panTitle);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("나눔고딕", 8.999999F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmInviteUser";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "대화 상대 초대";
            this.FormClosed += new FormClosedEventHandler(this.FrmInviteUser_FormClosed);
            this.panTitle.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
