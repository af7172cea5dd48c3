using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 내 아이디로 동시에 접속한 세션 목록; 현재 세션이 아닌 세션의 연결을 끊는다.
    /// </summary>
    public class FrmSession : FrmMove
    {
        private CoreManager core;
        private ListViewItem disconnecting;

        public FrmSession(CoreManager core)
        {
            this.core = core;
            InitializeComponent();
            core.mTargetSession = this;
        }

        private void FrmSession_Load(object sender, EventArgs e)
        {
            core.sessionListRequest();
        }

        private void FrmSession_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (core.mTargetSession == this)
            {
                core.mTargetSession = null;
            }
        }

        public void addSessionList(List<SessionData> list)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<List<SessionData>>(addSessionList), list);
                return;
            }
            listSession.Items.Clear();
            foreach (SessionData data in list)
            {
                ListViewItem item = new ListViewItem(new string[] { data.session_Id.ToString(), data.session_Name, data.session_type == 1 ? core.server2 : core.server, data.session_owner == 1 ? "현재" : "" });
                item.Tag = data;
                listSession.Items.Add(item);
            }
        }

        /// <summary>
        /// 연결을 끊은 세션을 목록에서 뺀다.
        /// </summary>
        public void deleteItem()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(deleteItem));
                return;
            }
            if (disconnecting != null)
            {
                listSession.Items.Remove(disconnecting);
                disconnecting = null;
            }
        }

        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            if (listSession.SelectedItems.Count == 0)
            {
                PopupBox.Show("연결을 끊을 세션을 선택하세요.", this);
                return;
            }
            SessionData data = (SessionData)listSession.SelectedItems[0].Tag;
            if (data.session_owner == 1)
            {
                PopupBox.Show("현재 세션은 연결을 끊을 수 없습니다.", this);
                return;
            }
            disconnecting = listSession.SelectedItems[0];
            core.sessionListDisconnect(data.session_Id);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows Form 디자이너에서 생성한 코드

        private Label lblTitle;
        private ListHeaderBasic listSession;
        private ButtonPopupBorder btnDisconnect;
        private ButtonPopupBorder btnClose;

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.listSession = new ListHeaderBasic();
            this.btnDisconnect = new ButtonPopupBorder();
            this.btnClose = new ButtonPopupBorder();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = Color.FromArgb(89, 131, 149);
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Font = new Font("나눔고딕", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(129)));
            this.lblTitle.Padding = new Padding(10, 0, 0, 0);
            this.lblTitle.SetBounds(0, 0, 420, 34);
            this.lblTitle.Text = "동시 접속 세션";
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.lblTitle.MouseDown += new MouseEventHandler(this.panTitle_MouseDown);
            this.lblTitle.MouseMove += new MouseEventHandler(this.panTitle_MouseMove);
            this.lblTitle.MouseUp += new MouseEventHandler(this.panTitle_MouseUp);
            // 
            // listSession
            // 
            this.listSession.Columns.Add("세션 ID", 80);
            this.listSession.Columns.Add("이름", 160);
            this.listSession.Columns.Add("유형", 70);
            this.listSession.Columns.Add("현재 세션", 80);
            this.listSession.MultiSelect = false;
            this.listSession.SetBounds(12, 46, 396, 200);
            // 
            // btnDisconnect
            // 
            this.btnDisconnect.Mode = ButtonPopupBorder.ModeString.BcakColor;
            this.btnDisconnect.SetBounds(236, 258, 84, 30);
            this.btnDisconnect.Text = "연결 끊기";
            this.btnDisconnect.Click += new EventHandler(this.btnDisconnect_Click);
            // 
            // btnClose
            // 
            this.btnClose.SetBounds(324, 258, 84, 30);
            this.btnClose.Text = "닫기";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // FrmSession
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(420, 300);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.listSession);
            this.Controls.Add(this.btnDisconnect);
            this.Controls.Add(this.btnClose);
            this.Font = new Font("나눔고딕", 8.999999F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmSession";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "세션";
            this.Load += new EventHandler(this.FrmSession_Load);
            this.FormClosed += new FormClosedEventHandler(this.FrmSession_FormClosed);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
