/*
 * Forwards one MessageInfo to people picked in a UserChooser. OK sends a room request to
 * CoreManager. The answer lands in resultCreateChatRoom for a new room or in
 * resultExistingChatRoom for an open window, and both end with an FrmTalk sending the message and
 * this popup closing. The popup holds core.mTargetTransmit only while it is open.
 */
using GALSATOR.ET.UM.UM001.Chat;
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 메시지 전달 팝업: 고른 사람들과의 방을 열고(callType 9) 그 방으로 메시지를 보낸다.
    /// </summary>
    public class FrmTransmit : FrmMove
    {
        private CoreManager core;
        private FrmTalk talk;
        private MessageInfo msg;
        private string recipients = "";
        /// <summary>
        /// Set in btnOk_Click and read later in resultCreateChatRoom, so the type handed to
        /// CoreManager matches the one requested.
        /// </summary>
        private int roomType;

        public FrmTransmit(CoreManager core, FrmTalk talk, MessageInfo msg)
        {
            this.core = core;
            this.talk = talk;
            this.msg = msg;
            InitializeComponent();
            // Built here rather than in InitializeComponent because it needs core and the talk
            // window's login id.
            chooser = new UserChooser(core, new List<string> { talk._LoginUserID });
            chooser.Location = new Point(20, 50);
            Controls.Add(chooser);
            core.mTargetTransmit = this;
        }

        /// <summary>
        /// 새 방: 창을 열고 메시지를 보낸다.
        /// </summary>
        public void resultCreateChatRoom(string ci)
        {
            // Result callbacks may arrive off the UI thread; BeginInvoke reruns the method there
            // without blocking the caller.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(resultCreateChatRoom), ci);
                return;
            }
            // Expects core.resultCreateChatRoom to have left an FrmTalk for ci open, because Last
            // throws InvalidOperationException when no open form matches.
            core.resultCreateChatRoom(ci, roomType);
            // 새 창이 보내야 내 메시지 줄이 생긴다(지난 대화 요청이 먼저 답해질 수 있다).
            resultExistingChatRoom(Application.OpenForms.OfType<FrmTalk>().Last(t => t._RoomID == ci));
        }

        /// <summary>
        /// 이미 열린 방: 그 창이 보내게 하여 창에 보이게 한다.
        /// </summary>
        public void resultExistingChatRoom(FrmTalk target)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<FrmTalk>(resultExistingChatRoom), target);
                return;
            }
            target.forwardMessage(msg);
            target.Activate();
            // Closing raises FormClosed, which releases core.mTargetTransmit.
            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            recipients = chooser.getSelectedList();
            if (recipients.Length == 0)
            {
                PopupBox.Show("전달할 사람을 선택하세요.", this);
                return;
            }
            // A comma means more than one id: "a,b" gives room type 2, and "a" gives 0.
            roomType = recipients.Contains(",") ? 2 : 0;
            core.createChatRoomRequest(recipients, roomType, 9);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FrmTransmit_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cleared only if it still points here, so a newer FrmTransmit that took the slot
            // keeps it.
            if (core.mTargetTransmit == this)
            {
                core.mTargetTransmit = null;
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
            this.lblTitle.Text = "메시지 전달";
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
            this.btnOk.Text = "전달";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(244, 388);
            this.btnCancel.Size = new Size(72, 28);
            this.btnCancel.Text = "취소";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // FrmTransmit
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(480, 432);
            this.Controls.Add(this.panTitle);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("나눔고딕", 8.999999F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmTransmit";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "메시지 전달";
            this.FormClosed += new FormClosedEventHandler(this.FrmTransmit_FormClosed);
            this.panTitle.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
