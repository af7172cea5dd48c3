/*
 * A borderless popup that shows the current user's name, rank, department, status message and
 * auto-reply flag, and saves changes to them. The constructor first fills it from local
 * organization data, then OnLoad asks CoreManager for the server profile, which arrives through
 * setUserInfo. Saving sends the status text, department code and auto-reply flag to CoreManager;
 * after a successful save, updateProfile reads chStatusMsg, chAutoReply and chDeptCd. showInfo is
 * the one place that replaces data and rebuilds the department combo box.
 */
using GALSATOR.ET.UM.UM001.Data;
using GALSATOR.ET.UM.UM001.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 내 정보 팝업: 상태 메시지, 대표 부서, 자동 응답을 바꾸고 저장한다.
    /// </summary>
    public class FrmMyInfo : FrmMove
    {
        private CoreManager core;
        public UserProfileData data;
        /// <summary>
        /// CoreManager.userProfileUpdateRequest 가 보낸 값(저장 응답 뒤 updateProfile 에서 보인다)
        /// </summary>
        public string chDeptCd, chStatusMsg;
        public int chAutoReply;
        /// <summary>
        /// Holds departments in the same order as the cmbDept items, so a combo index maps straight
        /// to an entry; showInfo replaces it on every call.
        /// </summary>
        private List<OrganizationData> deptList = new List<OrganizationData>();

        public FrmMyInfo(CoreManager core)
        {
            this.core = core;
            InitializeComponent();

            // Shows local data with an empty status message right away, so the popup has content
            // before the server profile arrives.
            OrganizationData org = core.getOrgUserInfoData(core.userName);
            UserProfileData local = new UserProfileData();
            local.userName = core.userName;
            local.nickName = org.nickName;
            local.rank = org.rank;
            local.deptName = org.fullDeptName;
            local.statusMsg = "";
            showInfo(local);

            // Both CoreManager slots point here so results can reach this window; the close
            // handler clears a slot only if it still holds this instance, so a newer window that
            // took the slot stays registered.
            core.myObjInfo = this;
            core.mTargetMyInfo = this;
            FormClosed += (s, e) =>
            {
                if (core.myObjInfo == this) core.myObjInfo = null;
                if (core.mTargetMyInfo == this) core.mTargetMyInfo = null;
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // On this thread: CoreManager refreshes and raises the window when the profile comes.
            try
            {
                // Sent after base.OnLoad, when the window handle exists, so the BeginInvoke in
                // setUserInfo has a handle to post to; on an exception the window keeps the local
                // data.
                core.userProfileRequest(core.userName);
            }
            catch (Exception ex)
            {
                LogWriter.LogWrite("userProfileRequest error=" + ex);
            }
        }

        public void setUserInfo(UserProfileData data)
        {
            // The profile may arrive off the UI thread; BeginInvoke re-enters this method on the
            // UI thread before any control is touched.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<UserProfileData>(setUserInfo), data);
                return;
            }
            showInfo(data);
        }

        /// <summary>
        /// 저장 성공 뒤 CoreManager 가 부른다(대표 부서는 로컬 DB 에 이미 반영됨).
        /// </summary>
        public void updateProfile()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(updateProfile));
                return;
            }
            data.statusMsg = chStatusMsg;
            data.autoReply = chAutoReply;
            // The department name comes from deptList by code, e.g. chDeptCd equal to the second
            // entry's deptCd yields that entry's deptName for lblDept.
            data.deptName = deptList.Find(d => d.deptCd == chDeptCd).deptName;
            showInfo(data);
            lblNote.Text = "저장되었습니다.";
        }

        public void resultCreateChatRoom(string ci)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(resultCreateChatRoom), ci);
                return;
            }
            // Passes type 0, matching the type btnMyChat_Click uses for its request.
            core.resultCreateChatRoom(ci, 0);
        }

        private void showInfo(UserProfileData profile)
        {
            // Keeps the given object itself, so updateProfile later changes this same instance.
            data = profile;
            lblName.Text = profile.nickName + " " + profile.rank;
            lblDept.Text = profile.deptName;
            txtStatusMsg.Text = profile.statusMsg;
            chkAutoReply.Checked = profile.autoReply == 1;

            deptList = core.getOrgListByUserId(core.userName);
            cmbDept.Items.Clear();
            foreach (OrganizationData dept in deptList)
            {
                cmbDept.Items.Add(dept.deptName);
                if (dept.departmentYN == 1)
                {
                    // Selects the department flagged with departmentYN 1; if several are flagged,
                    // the last one stays selected.
                    cmbDept.SelectedIndex = cmbDept.Items.Count - 1;
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Indexing deptList is valid because showInfo added combo items in deptList order;
            // with no selection an empty code is sent.
            string deptCd = cmbDept.SelectedIndex < 0 ? "" : deptList[cmbDept.SelectedIndex].deptCd;
            lblNote.Text = "";
            core.userProfileUpdateRequest(txtStatusMsg.Text.Trim(), deptCd, chkAutoReply.Checked ? 1 : 0);
        }

        private void btnMyChat_Click(object sender, EventArgs e)
        {
            // Requests a chat room whose target is the user's own name.
            core.createChatRoomRequest(core.userName, 0, 6);
        }

        #region Windows Form 디자이너에서 생성한 코드

        private void InitializeComponent()
        {
            this.panTitle = new Panel();
            this.lblTitle = new Label();
            this.btnClose = new ButtonPopupBorder();
            this.picPhoto = new PictureBox();
            this.lblName = new Label();
            this.lblDept = new Label();
            this.lblMsgTitle = new Label();
            this.txtStatusMsg = new TextBox();
            this.lblDeptTitle = new Label();
            this.cmbDept = new ComboboxBasic();
            this.chkAutoReply = new CheckBox();
            this.lblNote = new Label();
            this.btnSave = new ButtonPopupBorder();
            this.btnMyChat = new ButtonPopupBorder();
            this.btnCancel = new ButtonPopupBorder();
            this.panTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // panTitle
            // 
            this.panTitle.BackColor = Color.FromArgb(89, 131, 149);
            this.panTitle.Controls.Add(this.btnClose);
            this.panTitle.Controls.Add(this.lblTitle);
            this.panTitle.Location = new Point(0, 0);
            this.panTitle.Name = "panTitle";
            this.panTitle.Size = new Size(340, 40);
            this.panTitle.MouseDown += new MouseEventHandler(this.panTitle_MouseDown);
            this.panTitle.MouseMove += new MouseEventHandler(this.panTitle_MouseMove);
            this.panTitle.MouseUp += new MouseEventHandler(this.panTitle_MouseUp);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point(14, 13);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Text = "내 정보";
            // 
            // btnClose
            // 
            this.btnClose.Location = new Point(306, 8);
            this.btnClose.Mode = ButtonPopupBorder.ModeString.BcakColor;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(24, 24);
            this.btnClose.Text = "X";
            this.btnClose.Click += (s, e) => Close();
            // 
            // picPhoto
            // 
            this.picPhoto.Image = GALSATOR.ET.UM.UM001.Properties.Resources.ico_header_user_pic;
            this.picPhoto.Location = new Point(20, 56);
            this.picPhoto.Name = "picPhoto";
            this.picPhoto.Size = new Size(60, 60);
            this.picPhoto.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // lblName
            // 
            this.lblName.Font = new Font("나눔고딕", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(129)));
            this.lblName.Location = new Point(94, 64);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(230, 22);
            // 
            // lblDept
            // 
            this.lblDept.Location = new Point(94, 90);
            this.lblDept.Name = "lblDept";
            this.lblDept.Size = new Size(230, 18);
            // 
            // lblMsgTitle
            // 
            this.lblMsgTitle.AutoSize = true;
            this.lblMsgTitle.Location = new Point(20, 130);
            this.lblMsgTitle.Name = "lblMsgTitle";
            this.lblMsgTitle.Text = "상태 메시지";
            // 
            // txtStatusMsg
            // 
            this.txtStatusMsg.BorderStyle = BorderStyle.FixedSingle;
            this.txtStatusMsg.Location = new Point(20, 150);
            this.txtStatusMsg.Name = "txtStatusMsg";
            this.txtStatusMsg.Size = new Size(300, 23);
            // 
            // lblDeptTitle
            // 
            this.lblDeptTitle.AutoSize = true;
            this.lblDeptTitle.Location = new Point(20, 186);
            this.lblDeptTitle.Name = "lblDeptTitle";
            this.lblDeptTitle.Text = "대표 부서";
            // 
            // cmbDept
            // 
            this.cmbDept.Location = new Point(20, 206);
            this.cmbDept.Name = "cmbDept";
            this.cmbDept.Size = new Size(300, 26);
            // 
            // chkAutoReply
            // 
            this.chkAutoReply.AutoSize = true;
            this.chkAutoReply.Location = new Point(20, 244);
            this.chkAutoReply.Name = "chkAutoReply";
            this.chkAutoReply.Text = "자동 응답";
            // 
            // lblNote
            // 
            this.lblNote.ForeColor = Color.FromArgb(89, 131, 149);
            this.lblNote.Location = new Point(20, 274);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new Size(300, 18);
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(20, 310);
            this.btnSave.Mode = ButtonPopupBorder.ModeString.BcakColor;
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(94, 32);
            this.btnSave.Text = "저장";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnMyChat
            // 
            this.btnMyChat.Location = new Point(123, 310);
            this.btnMyChat.Name = "btnMyChat";
            this.btnMyChat.Size = new Size(94, 32);
            this.btnMyChat.Text = "나와의 대화";
            this.btnMyChat.Click += new EventHandler(this.btnMyChat_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(226, 310);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(94, 32);
            this.btnCancel.Text = "닫기";
            this.btnCancel.Click += (s, e) => Close();
            // 
            // FrmMyInfo
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(340, 360);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnMyChat);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.chkAutoReply);
            this.Controls.Add(this.cmbDept);
            this.Controls.Add(this.lblDeptTitle);
            this.Controls.Add(this.txtStatusMsg);
            this.Controls.Add(this.lblMsgTitle);
            this.Controls.Add(this.lblDept);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.picPhoto);
            this.Controls.Add(this.panTitle);
            this.Font = new Font("나눔고딕", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmMyInfo";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "내 정보";
            this.panTitle.ResumeLayout(false);
            this.panTitle.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Panel panTitle;
        private Label lblTitle;
        private ButtonPopupBorder btnClose;
        private PictureBox picPhoto;
        private Label lblName;
        private Label lblDept;
        private Label lblMsgTitle;
        private TextBox txtStatusMsg;
        private Label lblDeptTitle;
        private ComboboxBasic cmbDept;
        private CheckBox chkAutoReply;
        private Label lblNote;
        private ButtonPopupBorder btnSave;
        private ButtonPopupBorder btnMyChat;
        private ButtonPopupBorder btnCancel;
    }
}
