/*
 * Owns the one CoreManager and drives sign-in. The constructor loads the server list and saved
 * settings, OnShown may sign in automatically, and signIn locks the inputs and calls core.login.
 * The core answers through loginResult, which unlocks the form on failure, and through
 * loginDataResult, which saves settings, opens FrmMain and hides this form. showLogin brings the
 * form back for another sign-in with the same core.
 */
using GALSATOR.ET.UM.UM001.Data;
using GALSATOR.ET.UM.UM001.Util;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 시작 폼: 하나뿐인 CoreManager를 만들고 로그인한 뒤 FrmMain을 연다. 로그아웃하면 다시 보인다.
    /// </summary>
    public class Login : Form
    {
        private CoreManager core;
        private FrmMain frmMain;
        /// <summary>
        /// Captured at sign-in so loginDataResult saves what was actually sent, not what the boxes
        /// hold when the answer arrives.
        /// </summary>
        private string loginId, loginPw, loginPin;

        public Login()
        {
            InitializeComponent();
            core = new CoreManager();
            core.mTargetLogin = this;
            cboServer.Items.Add(core.server);
            cboServer.Items.Add(core.server2);
            // The selected index, 0 for core.server or 1 for core.server2, is what core.login
            // receives.
            cboServer.SelectedIndex = 0;
            loadSetting();
        }

        /// <summary>
        /// 저장된 아이디와, 자동 로그인이면 비밀번호와 PIN을 채운다.
        /// </summary>
        private void loadSetting()
        {
            string id = UtilConfig.GetSetting(Application.ExecutablePath, "USERID");
            txtId.Text = id;
            // A stored id turns Save ID on. Password and PIN are read back only when AUTOLOGIN is
            // exactly "TRUE"; otherwise those boxes are emptied.
            chkSaveId.Checked = id.Length > 0;
            chkAutoLogin.Checked = UtilConfig.GetSetting(Application.ExecutablePath, "AUTOLOGIN") == "TRUE";
            txtPassword.Text = chkAutoLogin.Checked ? UtilConfig.GetSettingDEC(Application.ExecutablePath, "USERPW") : "";
            txtPin.Text = chkAutoLogin.Checked ? UtilConfig.GetSettingDEC(Application.ExecutablePath, "PINNO") : "";
            lblStatus.Text = "";
            setInputs(true);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Waits for OnShown so the form is visible with its handle created before the core can
            // call back; it needs a non-blank id and a non-empty password.
            if (chkAutoLogin.Checked && txtId.Text.Trim().Length > 0 && txtPassword.Text.Length > 0)
            {
                signIn();
            }
        }

        private void setInputs(bool enabled)
        {
            txtId.Enabled = enabled;
            txtPassword.Enabled = enabled;
            txtPin.Enabled = enabled;
            cboServer.Enabled = enabled;
            chkSaveId.Enabled = enabled;
            chkAutoLogin.Enabled = enabled;
            btnLogin.Enabled = enabled;
        }

        private void signIn()
        {
            loginId = txtId.Text.Trim();
            loginPw = txtPassword.Text;
            loginPin = txtPin.Text.Trim();
            if (loginId.Length == 0 || loginPw.Length == 0)
            {
                PopupBox.Show("아이디와 비밀번호를 입력하세요.", this);
                return;
            }
            // Inputs stay locked until loginResult reports a failure or loadSetting runs again, so
            // a second login cannot start while one is pending.
            setInputs(false);
            lblStatus.ForeColor = Color.FromArgb(34, 34, 34);
            lblStatus.Text = "로그인 중...";
            core.login(loginId, loginPw, loginPin, cboServer.SelectedIndex, Application.ProductVersion);
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            signIn();
        }

        public void loginResult(int kmxErrorCode)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(loginResult), kmxErrorCode);
                return;
            }
            // On success the status text stays, because the main window opens only in
            // loginDataResult.
            if (kmxErrorCode != (int)CoreManager.KmxErrorCode.KmxErrorNone)
            {
                lblStatus.ForeColor = Color.FromArgb(200, 40, 40);
                lblStatus.Text = "로그인에 실패했습니다. 아이디와 비밀번호를 확인하세요. (코드 " + kmxErrorCode + ")";
                setInputs(true);
                txtPassword.Focus();
                txtPassword.SelectAll();
            }
            else
            {
                lblStatus.Text = "로그인 중...";
            }
        }

        /// <summary>
        /// 로그인 중 GroupListResponse마다 불린다: 처음 한 번만 설정을 저장하고 FrmMain을 연다.
        /// </summary>
        public void loginDataResult()
        {
            // Set on the calling thread before marshaling, so every call clears it, including the
            // calls the guard below ignores.
            core.isLogin = false;
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(loginDataResult));
                return;
            }
            // showLogin resets frmMain to null, so the next login opens a fresh FrmMain.
            if (frmMain != null)
            {
                return;
            }
            bool auto = chkAutoLogin.Checked;
            // Auto login implies saving the id: Save ID off with auto on still stores it, and with
            // both off an empty value erases it.
            UtilConfig.SetSetting(Application.ExecutablePath, "USERID", chkSaveId.Checked || auto ? loginId : "");
            UtilConfig.SetSetting(Application.ExecutablePath, "AUTOLOGIN", auto ? "TRUE" : "");
            // Empty values wipe a stored password and PIN when auto login is off.
            UtilConfig.SetSettingDEC(Application.ExecutablePath, "USERPW", auto ? loginPw : "");
            UtilConfig.SetSettingDEC(Application.ExecutablePath, "PINNO", auto ? loginPin : "");
            frmMain = new FrmMain(core, this);
            frmMain.Show();
            // Hidden rather than closed so showLogin can show this same form and core again.
            Hide();
        }

        /// <summary>
        /// FrmMain이 로그아웃하면 부른다: 입력을 비우고 다시 로그인할 수 있게 보인다.
        /// </summary>
        public void showLogin()
        {
            frmMain = null;
            // Reloads from the settings, so a stored auto login refills password and PIN; focus
            // goes to the password box when an id is already there.
            loadSetting();
            Show();
            Activate();
            ActiveControl = txtId.Text.Length > 0 ? txtPassword : txtId;
        }

        #region Windows Form 디자이너에서 생성한 코드

        private Label lblLogo;
        private Label lblId;
        private TextBox txtId;
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblPin;
        private TextBox txtPin;
        private Label lblServer;
        private ComboboxBasic cboServer;
        private CheckBox chkSaveId;
        private CheckBox chkAutoLogin;
        private ButtonPopupBorder btnLogin;
        private Label lblStatus;

        private void InitializeComponent()
        {
            this.lblLogo = new Label();
            this.lblId = new Label();
            this.txtId = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.lblPin = new Label();
            this.txtPin = new TextBox();
            this.lblServer = new Label();
            this.cboServer = new ComboboxBasic();
            this.chkSaveId = new CheckBox();
            this.chkAutoLogin = new CheckBox();
            this.btnLogin = new ButtonPopupBorder();
            this.lblStatus = new Label();
            this.SuspendLayout();
            // 
            // lblLogo
            // 
            this.lblLogo.Font = new Font("나눔고딕", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(129)));
            this.lblLogo.ForeColor = Color.FromArgb(89, 131, 149);
            this.lblLogo.SetBounds(0, 30, 320, 50);
            this.lblLogo.Text = "UM001 메신저";
            this.lblLogo.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblId
            // 
            this.lblId.SetBounds(40, 100, 240, 18);
            this.lblId.Text = "아이디";
            // 
            // txtId
            // 
            this.txtId.SetBounds(40, 120, 240, 24);
            // 
            // lblPassword
            // 
            this.lblPassword.SetBounds(40, 152, 240, 18);
            this.lblPassword.Text = "비밀번호";
            // 
            // txtPassword
            // 
            this.txtPassword.SetBounds(40, 172, 240, 24);
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lblPin
            // 
            this.lblPin.SetBounds(40, 204, 240, 18);
            this.lblPin.Text = "PIN (선택)";
            // 
            // txtPin
            // 
            this.txtPin.SetBounds(40, 224, 240, 24);
            this.txtPin.UseSystemPasswordChar = true;
            // 
            // lblServer
            // 
            this.lblServer.SetBounds(40, 256, 240, 18);
            this.lblServer.Text = "서버";
            // 
            // cboServer
            // 
            this.cboServer.SetBounds(40, 276, 240, 22);
            // 
            // chkSaveId
            // 
            this.chkSaveId.SetBounds(40, 312, 110, 22);
            this.chkSaveId.Text = "아이디 저장";
            // 
            // chkAutoLogin
            // 
            this.chkAutoLogin.SetBounds(160, 312, 120, 22);
            this.chkAutoLogin.Text = "자동 로그인";
            // 
            // btnLogin
            // 
            this.btnLogin.Mode = ButtonPopupBorder.ModeString.BcakColor;
            this.btnLogin.SetBounds(40, 346, 240, 36);
            this.btnLogin.Text = "로그인";
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.SetBounds(20, 392, 280, 44);
            this.lblStatus.TextAlign = ContentAlignment.TopCenter;
            // 
            // Login
            // 
            this.AcceptButton = this.btnLogin;
            this.BackColor = Color.White;
            this.ClientSize = new Size(320, 450);
            this.Controls.Add(this.lblLogo);
            this.Controls.Add(this.lblId);
            this.Controls.Add(this.txtId);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPin);
            this.Controls.Add(this.txtPin);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.cboServer);
            this.Controls.Add(this.chkSaveId);
            this.Controls.Add(this.chkAutoLogin);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.lblStatus);
            this.Font = new Font("나눔고딕", 8.999999F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Login";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "로그인";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
