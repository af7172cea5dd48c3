/*
 * Shows a colleague's profile in two passes. The constructor fills the form from CoreManager's
 * local organization data. OnLoad then asks for the server profile, and setUserInfo repaints the
 * same labels through showInfo when it arrives. While open, the form sits in both core.objInfo and
 * core.mTargetUserInfo. The Chat button requests a room, and resultCreateChatRoom hands the new
 * room to CoreManager and closes the form.
 */
using GALSATOR.ET.UM.UM001.Data;
using GALSATOR.ET.UM.UM001.Util;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 동료 프로필 팝업: 로컬 조직도 정보를 먼저 보이고, 서버 프로필이 오면 바꾼다.
    /// </summary>
    public class FrmUserInfo : FrmMove
    {
        /// <summary>
        /// getPresence() 값(UtilConst.StatusImage 순서)의 표시 문구
        /// </summary>
        private static readonly string[] StatusText = { "대화 가능", "백그라운드", "비행기 모드", "포그라운드", "알 수 없음", "자리 비움", "오프라인" };

        private CoreManager core;
        private string userName;

        public FrmUserInfo(CoreManager core, string userName)
        {
            this.core = core;
            this.userName = userName;
            InitializeComponent();

            // Copies the organization entry into a UserProfileData so the first paint takes the
            // same showInfo path as the server answer; rooName and statusMsg are left unset here.
            OrganizationData org = core.getOrgUserInfoData(userName);
            UserProfileData local = new UserProfileData();
            local.userName = userName;
            local.nickName = org.nickName;
            local.rank = org.rank;
            local.deptName = org.fullDeptName;
            local.phoneNum = org.phoneNum;
            local.corpPhone = org.corpPhone;
            local.corpMobile = org.corpMobile;
            local.presence = org.presence;
            local.online = org.online;
            showInfo(local);
            // One line per organization entry of the user; departmentYN 1 adds the "(주) " prefix,
            // so deptName X and rooName Y give "(주) X Y".
            foreach (OrganizationData dept in core.getOrgListByUserId(userName))
            {
                lstDept.Items.Add((dept.departmentYN == 1 ? "(주) " : "") + dept.deptName + " " + dept.rooName);
            }

            core.objInfo = this;
            core.mTargetUserInfo = this;
            // Each slot is cleared only if it still points here, so another profile window that
            // replaced it stays hooked.
            FormClosed += (s, e) =>
            {
                if (core.objInfo == this) core.objInfo = null;
                if (core.mTargetUserInfo == this) core.mTargetUserInfo = null;
            };
        }

        /// <summary>
        /// Runs once the handle exists, so setUserInfo's BeginInvoke can post the reply; a failing
        /// request is only logged and the local data stays on screen.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // On this thread: CoreManager refreshes and raises the window when the profile comes.
            try
            {
                core.userProfileRequest(userName);
            }
            catch (Exception ex)
            {
                LogWriter.LogWrite("userProfileRequest error=" + ex);
            }
        }

        public void setUserInfo(UserProfileData data)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<UserProfileData>(setUserInfo), data);
                return;
            }
            showInfo(data);
        }

        public void resultCreateChatRoom(string ci)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(resultCreateChatRoom), ci);
                return;
            }
            core.resultCreateChatRoom(ci, 0);
            Close();
        }

        private void showInfo(UserProfileData data)
        {
            // Exists only to reuse getPresence. Its result indexes UtilConst.StatusImage and the
            // seven-entry StatusText, so anything outside 0 to 6 throws IndexOutOfRangeException.
            OrganizationData state = new OrganizationData();
            state.presence = data.presence;
            state.online = data.online;
            int status = state.getPresence();

            lblName.Text = data.nickName + " " + data.rank;
            // With no rooName the department shows alone, without a trailing space.
            lblDept.Text = data.deptName + (string.IsNullOrEmpty(data.rooName) ? "" : " " + data.rooName);
            picStatus.Image = UtilConst.StatusImage[status];
            lblStatus.Text = StatusText[status];
            lblStatusMsg.Text = data.statusMsg;
            lblPhone.Text = "전화번호 : " + data.phoneNum + "\n회사 전화 : " + data.corpPhone + "\n회사 휴대폰 : " + data.corpMobile;
        }

        private void btnChat_Click(object sender, EventArgs e)
        {
            // Room type 0 matches the 0 that resultCreateChatRoom passes to CoreManager.
            core.createChatRoomRequest(userName, 0, 7);
        }

        #region Windows Form 디자이너에서 생성한 코드

        private void InitializeComponent()
        {
            this.panTitle = new Panel();
            this.lblTitle = new Label();
            this.btnClose = new ButtonPopupBorder();
            this.picPhoto = new PictureBox();
            this.lblName = new Label();
            this.picStatus = new PictureBox();
            this.lblStatus = new Label();
            this.lblDept = new Label();
            this.lblStatusMsg = new Label();
            this.lstDept = new ListBasic();
            this.lblPhone = new Label();
            this.btnChat = new ButtonPopupBorder();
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
            this.panTitle.Size = new Size(320, 40);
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
            this.lblTitle.Text = "프로필";
            // 
            // btnClose
            // 
            this.btnClose.Location = new Point(286, 8);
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
            this.lblName.Location = new Point(94, 56);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(210, 22);
            // 
            // picStatus
            // 
            this.picStatus.Location = new Point(96, 84);
            this.picStatus.Name = "picStatus";
            this.picStatus.Size = new Size(11, 11);
            this.picStatus.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new Point(110, 80);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(194, 18);
            // 
            // lblDept
            // 
            this.lblDept.Location = new Point(94, 100);
            this.lblDept.Name = "lblDept";
            this.lblDept.Size = new Size(210, 18);
            // 
            // lblStatusMsg
            // 
            this.lblStatusMsg.ForeColor = Color.FromArgb(89, 131, 149);
            this.lblStatusMsg.Location = new Point(20, 126);
            this.lblStatusMsg.Name = "lblStatusMsg";
            this.lblStatusMsg.Size = new Size(284, 36);
            // 
            // lstDept
            // 
            this.lstDept.Columns.Add("", 280);
            this.lstDept.Location = new Point(20, 166);
            this.lstDept.Name = "lstDept";
            this.lstDept.Size = new Size(284, 92);
            // 
            // lblPhone
            // 
            this.lblPhone.Location = new Point(20, 266);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new Size(284, 60);
            // 
            // btnChat
            // 
            this.btnChat.Location = new Point(20, 340);
            this.btnChat.Mode = ButtonPopupBorder.ModeString.BcakColor;
            this.btnChat.Name = "btnChat";
            this.btnChat.Size = new Size(137, 32);
            this.btnChat.Text = "대화";
            this.btnChat.Click += new EventHandler(this.btnChat_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(167, 340);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(137, 32);
            this.btnCancel.Text = "닫기";
            this.btnCancel.Click += (s, e) => Close();
            // 
            // FrmUserInfo
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(320, 390);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnChat);
            this.Controls.Add(this.lblPhone);
            this.Controls.Add(this.lstDept);
            this.Controls.Add(this.lblStatusMsg);
            this.Controls.Add(this.lblDept);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.picStatus);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.picPhoto);
            this.Controls.Add(this.panTitle);
            this.Font = new Font("나눔고딕", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmUserInfo";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "프로필";
            this.panTitle.ResumeLayout(false);
            this.panTitle.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private Panel panTitle;
        private Label lblTitle;
        private ButtonPopupBorder btnClose;
        private PictureBox picPhoto;
        private Label lblName;
        private PictureBox picStatus;
        private Label lblStatus;
        private Label lblDept;
        private Label lblStatusMsg;
        private ListBasic lstDept;
        private Label lblPhone;
        private ButtonPopupBorder btnChat;
        private ButtonPopupBorder btnCancel;
    }
}
