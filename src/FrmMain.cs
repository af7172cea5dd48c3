/*
 * Runs the main window after login: the user's name and presence, tool buttons, and four tab forms
 * embedded in one panel, where only the selected one is visible. It registers as core.mTargetMain
 * so CoreManager can push unread counts, presence and logout from other threads; each such method
 * re-posts itself to the UI thread. Both logout and closing go through endSession, which logs out
 * the core, closes the session's other windows and nulls CoreManager's form references. The
 * loggedOut and exiting flags then decide whether the login window returns or the application
 * exits.
 */
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 메인 창: 내 이름과 상태, 도구 버튼, 조직도/마이리스트/대화/보관함 탭(폼을 패널에 넣어 보인다), 읽지 않은 개수.
    /// </summary>
    public class FrmMain : Form
    {
        public string _LoginUserID;
        /// <summary>
        /// Status the user last chose in the combo: 1 for available, 8 for away.
        /// </summary>
        public int _Presence = 1;
        /// <summary>
        /// True when the server reports 8 while the user chose 1, meaning away without choosing it.
        /// </summary>
        public bool _away;

        private CoreManager core;
        private Login login;
        private Form[] tabs;
        private ButtonPopupBorder[] tabButtons;
        /// <summary>
        /// Written before marshalling, so getCommMsgCount sees the new count even before the queued
        /// UI update runs.
        /// </summary>
        private int commCount;
        /// <summary>
        /// Set while code changes the combo, so that change is not sent back to the server as a
        /// user choice.
        /// </summary>
        private bool settingStatus;
        private bool loggedOut;
        private bool exiting;

        public FrmMain(CoreManager core, Login login)
        {
            this.core = core;
            this.login = login;
            InitializeComponent();
            _LoginUserID = core.userName;
            OrganizationData me = core.getOrgUserData(_LoginUserID);
            // Nickname "Kim" and ID "kim01" show "Kim (kim01)"; a null or empty nickname shows the
            // ID alone.
            lblName.Text = me.nickName != null && me.nickName.Length > 0 ? me.nickName + " (" + _LoginUserID + ")" : _LoginUserID;
            showStatus(0);

            tabButtons = new ButtonPopupBorder[] { btnTabOrganic, btnTabMylist, btnTabComm, btnTabCubby };
            // Order must match tabButtons, because selectTab pairs them by index; index 2 is the
            // conversation tab.
            tabs = new Form[] { new FrmOrganic(core), new FrmMylist(core), new FrmComm(core), new FrmCubby(core) };
            foreach (Form tab in tabs)
            {
                // A Form must stop being top-level before it can be added to another control.
                tab.TopLevel = false;
                tab.FormBorderStyle = FormBorderStyle.None;
                tab.Dock = DockStyle.Fill;
                panContent.Controls.Add(tab);
            }
            // CoreManager calls in from other threads at once: the handles must exist so that
            // those calls can marshal to this thread.
            IntPtr handle = Handle;
            // Reading Handle forces the handle to be created; the value itself is discarded.
            handle = panContent.Handle;
            foreach (Form tab in tabs)
            {
                handle = tab.Handle;
            }
            core.mTargetMain = this;
        }

        /// <summary>
        /// 탭 폼마다 한 번 보여 Load가 돌게 한 뒤 조직도 탭을 연다.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            foreach (Form tab in tabs)
            {
                // Load runs on a form's first show; selectTab then hides all but one.
                tab.Show();
            }
            selectTab(0);
        }

        private void FrmMain_Shown(object sender, EventArgs e)
        {
            requestChatRoomList();
            core.allPresenceRequest();
            core.readMessageCountRequest();
        }

        private void requestChatRoomList()
        {
            // The request runs on a background thread so the UI does not block, and it will not
            // keep the process alive at exit.
            Thread thread = new Thread(core.chatRoomListRequest);
            thread.IsBackground = true;
            thread.Start();
        }

        private void selectTab(int index)
        {
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].Visible = i == index;
                tabButtons[i].Mode = i == index ? ButtonPopupBorder.ModeString.BcakColor : ButtonPopupBorder.ModeString.BoderColor;
            }
            // The room list is fetched again each time the conversation tab is opened.
            if (index == 2)
            {
                requestChatRoomList();
            }
        }

        private void btnTab_Click(object sender, EventArgs e)
        {
            // Only the four tab buttons use this handler, so the index is 0 to 3.
            selectTab(Array.IndexOf(tabButtons, sender));
        }

        public void newMessage(int total, int ccnt, int scnt)
        {
            commCount = ccnt;
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int, int, int>(newMessage), total, ccnt, scnt);
                return;
            }
            btnTabComm.Text = ccnt > 0 ? "대화 (" + ccnt + ")" : "대화";
            btnTabCubby.Text = scnt > 0 ? "보관함 (" + scnt + ")" : "보관함";
            Text = total > 0 ? "UM001 메신저 (" + total + ")" : "UM001 메신저";
        }

        public int getCommMsgCount()
        {
            return commCount;
        }

        /// <summary>
        /// CoreManager가 알려 준 내 상태를 보인다(다시 보내지 않음). 대화가능을 고른 채 8이 오면 자리 비움(유휴)이다.
        /// </summary>
        public void setMyStatus(int presence)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(setMyStatus), presence);
                return;
            }
            // If the user chose available (1) and 8 arrives, _away becomes true and the combo
            // shows away; if the user chose away, _away stays false.
            _away = presence == 8 && _Presence == 1;
            // Any value other than 8 shows available (index 0).
            showStatus(presence == 8 ? 1 : 0);
        }

        private void showStatus(int index)
        {
            settingStatus = true;
            cboStatus.SelectedIndex = index;
            settingStatus = false;
        }

        private void cboStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (settingStatus)
            {
                return;
            }
            // Index 1 maps to 8, every other index to 1.
            int value = cboStatus.SelectedIndex == 1 ? 8 : 1;
            _Presence = value;
            core.presenceUpdateRequest(value);
            // Re-shows the choice with settingStatus set and clears _away, since _Presence now
            // equals value.
            setMyStatus(value);
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            new FrmOrganicSearch(core).Show();
        }

        private void btnMyInfo_Click(object sender, EventArgs e)
        {
            new FrmMyInfo(core).Show();
        }

        private void btnSession_Click(object sender, EventArgs e)
        {
            new FrmSession(core).Show();
        }

        private void btnLogout_Click(object sender, EventArgs e)
        {
            logout();
        }

        /// <summary>
        /// 로그아웃하고 이 세션의 창을 모두 닫은 뒤 로그인 창을 다시 보인다.
        /// </summary>
        public void logout()
        {
            // Checked before marshalling, so repeated calls, including already queued ones, do
            // nothing after the first.
            if (loggedOut)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(logout));
                return;
            }
            endSession();
            // endSession has set loggedOut, so the FormClosing that Close triggers skips a second
            // endSession and leaves exiting false, and the application keeps running.
            login.showLogin();
            Close();
        }

        private void endSession()
        {
            loggedOut = true;
            core.logout();
            PopupBox.delete();
            // Forms are gathered first and closed afterwards, because closing a form removes it
            // from Application.OpenForms while it is being enumerated.
            List<Form> open = new List<Form>(core._ChatRoomTarget.Values);
            foreach (Form form in Application.OpenForms)
            {
                // Embedded tab forms are not top-level and are closed separately below; Contains
                // keeps a chat room from being closed twice.
                if (form != this && form != login && form.TopLevel && !open.Contains(form))
                {
                    open.Add(form);
                }
            }
            foreach (Form form in open)
            {
                form.Close();
            }
            foreach (Form tab in tabs)
            {
                tab.Close();
            }
            core._ChatRoomTarget.Clear();
            core.mTargetMain = null;
            core.mTargetOrganic = null;
            core.mTargetMyList = null;
            core.mTargetComm = null;
            core.mTargetCubby = null;
            core.mTargetOrganicSearch = null;
            core.mTargetMyInfo = null;
            core.myObjInfo = null;
            core.mTargetUserInfo = null;
            core.objInfo = null;
            core.mTargetInviteUser = null;
            core.mTargetTransmit = null;
            core.mFrmMylistGroupAdd = null;
            core.mFrmChatRoomNameUpdate = null;
            core.mTargetSession = null;
        }

        /// <summary>
        /// X로 닫으면 로그아웃하고 프로그램을 끝낸다.
        /// </summary>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only when the window is closed without logout, as with the X button; exiting then
            // makes FormClosed end the application.
            if (!loggedOut)
            {
                endSession();
                exiting = true;
            }
        }

        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (exiting)
            {
                Application.Exit();
            }
        }

        #region Windows Form 디자이너에서 생성한 코드

        private Panel panTop;
        private Label lblName;
        private ComboboxBasic cboStatus;
        private Panel panTool;
        private ButtonPopupBorder btnSearch;
        private ButtonPopupBorder btnMyInfo;
        private ButtonPopupBorder btnSession;
        private ButtonPopupBorder btnLogout;
        private Panel panMenu;
        private ButtonPopupBorder btnTabOrganic;
        private ButtonPopupBorder btnTabMylist;
        private ButtonPopupBorder btnTabComm;
        private ButtonPopupBorder btnTabCubby;
        private Panel panContent;

        private void InitializeComponent()
        {
            this.panTop = new Panel();
            this.lblName = new Label();
            this.cboStatus = new ComboboxBasic();
            this.panTool = new Panel();
            this.btnSearch = new ButtonPopupBorder();
            this.btnMyInfo = new ButtonPopupBorder();
            this.btnSession = new ButtonPopupBorder();
            this.btnLogout = new ButtonPopupBorder();
            this.panMenu = new Panel();
            this.btnTabOrganic = new ButtonPopupBorder();
            this.btnTabMylist = new ButtonPopupBorder();
            this.btnTabComm = new ButtonPopupBorder();
            this.btnTabCubby = new ButtonPopupBorder();
            this.panContent = new Panel();
            this.panTop.SuspendLayout();
            this.panTool.SuspendLayout();
            this.panMenu.SuspendLayout();
            this.SuspendLayout();
            this.panTop.Size = new Size(400, 54);
            this.panTool.Size = new Size(400, 40);
            this.panMenu.Size = new Size(400, 36);
            // 
            // lblName
            // 
            this.lblName.Font = new Font("나눔고딕", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(129)));
            this.lblName.SetBounds(12, 14, 260, 26);
            this.lblName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cboStatus
            // 
            this.cboStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cboStatus.Items.AddRange(new object[] { "대화가능", "자리비움" });
            this.cboStatus.SetBounds(288, 16, 100, 22);
            this.cboStatus.SelectedIndexChanged += new EventHandler(this.cboStatus_SelectedIndexChanged);
            // 
            // panTop
            // 
            this.panTop.BackColor = Color.FromArgb(242, 242, 242);
            this.panTop.Controls.Add(this.lblName);
            this.panTop.Controls.Add(this.cboStatus);
            this.panTop.Dock = DockStyle.Top;
            // 
            // btnSearch, btnMyInfo, btnSession, btnLogout
            // 
            this.btnSearch.SetBounds(8, 6, 90, 28);
            this.btnSearch.Text = "조직도 검색";
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            this.btnMyInfo.SetBounds(102, 6, 80, 28);
            this.btnMyInfo.Text = "내 정보";
            this.btnMyInfo.Click += new EventHandler(this.btnMyInfo_Click);
            this.btnSession.SetBounds(186, 6, 80, 28);
            this.btnSession.Text = "세션";
            this.btnSession.Click += new EventHandler(this.btnSession_Click);
            this.btnLogout.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnLogout.SetBounds(308, 6, 80, 28);
            this.btnLogout.Text = "로그아웃";
            this.btnLogout.Click += new EventHandler(this.btnLogout_Click);
            // 
            // panTool
            // 
            this.panTool.Controls.Add(this.btnSearch);
            this.panTool.Controls.Add(this.btnMyInfo);
            this.panTool.Controls.Add(this.btnSession);
            this.panTool.Controls.Add(this.btnLogout);
            this.panTool.Dock = DockStyle.Top;
            // 
            // btnTabOrganic, btnTabMylist, btnTabComm, btnTabCubby
            // 
            this.btnTabOrganic.SetBounds(0, 0, 100, 36);
            this.btnTabOrganic.Text = "조직도";
            this.btnTabOrganic.Click += new EventHandler(this.btnTab_Click);
            this.btnTabMylist.SetBounds(100, 0, 100, 36);
            this.btnTabMylist.Text = "마이리스트";
            this.btnTabMylist.Click += new EventHandler(this.btnTab_Click);
            this.btnTabComm.SetBounds(200, 0, 100, 36);
            this.btnTabComm.Text = "대화";
            this.btnTabComm.Click += new EventHandler(this.btnTab_Click);
            this.btnTabCubby.SetBounds(300, 0, 100, 36);
            this.btnTabCubby.Text = "보관함";
            this.btnTabCubby.Click += new EventHandler(this.btnTab_Click);
            // 
            // panMenu
            // 
            this.panMenu.Controls.Add(this.btnTabOrganic);
            this.panMenu.Controls.Add(this.btnTabMylist);
            this.panMenu.Controls.Add(this.btnTabComm);
            this.panMenu.Controls.Add(this.btnTabCubby);
            this.panMenu.Dock = DockStyle.Top;
            // 
            // panContent
            // 
            this.panContent.BackColor = Color.White;
            this.panContent.Dock = DockStyle.Fill;
            // 
            // FrmMain
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(400, 640);
            this.Controls.Add(this.panContent);
            this.Controls.Add(this.panMenu);
            this.Controls.Add(this.panTool);
            this.Controls.Add(this.panTop);
            this.Font = new Font("나눔고딕", 8.999999F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.MaximizeBox = false;
            this.MinimumSize = new Size(416, 500);
            this.Name = "FrmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "UM001 메신저";
            this.Load += new EventHandler(this.FrmMain_Load);
            this.Shown += new EventHandler(this.FrmMain_Shown);
            this.FormClosing += new FormClosingEventHandler(this.FrmMain_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.FrmMain_FormClosed);
            this.panTop.ResumeLayout(false);
            this.panTool.ResumeLayout(false);
            this.panMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
