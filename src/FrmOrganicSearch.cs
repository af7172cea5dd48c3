using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 조직도 검색 팝업: 이름 또는 부서로 찾고, 대화하거나 프로필을 연다.
    /// </summary>
    public class FrmOrganicSearch : FrmMove
    {
        private CoreManager core;

        public FrmOrganicSearch(CoreManager core)
        {
            this.core = core;
            InitializeComponent();
            treeSearch.DrawSearchMode();
            core.mTargetOrganicSearch = this;
            FormClosed += (s, e) => { if (core.mTargetOrganicSearch == this) core.mTargetOrganicSearch = null; };
        }

        public void resultCreateChatRoom(string ci)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(resultCreateChatRoom), ci);
                return;
            }
            core.resultCreateChatRoom(ci, 0);
        }

        private void search()
        {
            string text = txtSearch.ForeColor == Color.Gray ? "" : txtSearch.Text.Trim();
            if (text.Length == 0)
            {
                return;
            }
            List<TreeNodeOrganic> users = new List<TreeNodeOrganic>();
            treeSearch.BeginUpdate();
            treeSearch.Nodes.Clear();
            foreach (OrganizationData data in new List<OrganizationData>(core.getOrgSearchData(text)))
            {
                TreeNodeOrganic node = new TreeNodeOrganic();
                node.nodeType = 1;
                node.data = data;
                node.status = data.getPresence();
                node.Text = data.nickName + " - " + data.fullDeptName;
                treeSearch.Nodes.Add(node);
                users.Add(node);
            }
            treeSearch.EndUpdate();
            FrmOrganic.loadPhotos(treeSearch, users);
        }

        private string selectedUser()
        {
            TreeNodeOrganic node = treeSearch.SelectedNode as TreeNodeOrganic;
            return node == null ? null : node.data.userName;
        }

        private void chat(string userName)
        {
            if (userName != null)
            {
                core.createChatRoomRequest(userName, 0, 5);
            }
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                search();
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            search();
        }

        private void treeSearch_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            chat(((TreeNodeOrganic)e.Node).data.userName);
        }

        private void btnChat_Click(object sender, EventArgs e)
        {
            chat(selectedUser());
        }

        private void btnProfile_Click(object sender, EventArgs e)
        {
            if (selectedUser() != null)
            {
                FrmOrganic.showProfile(core, selectedUser());
            }
        }

        #region Windows Form 디자이너에서 생성한 코드

        private void InitializeComponent()
        {
            this.panTitle = new Panel();
            this.lblTitle = new Label();
            this.btnClose = new ButtonPopupBorder();
            this.txtSearch = new TextBoxPlaceHolder();
            this.btnSearch = new ButtonPopupBorder();
            this.treeSearch = new TreeViewOrganic();
            this.btnChat = new ButtonPopupBorder();
            this.btnProfile = new ButtonPopupBorder();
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
            this.panTitle.Size = new Size(360, 40);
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
            this.lblTitle.Text = "조직도 검색";
            // 
            // btnClose
            // 
            this.btnClose.Location = new Point(326, 8);
            this.btnClose.Mode = ButtonPopupBorder.ModeString.BcakColor;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(24, 24);
            this.btnClose.Text = "X";
            this.btnClose.Click += (s, e) => Close();
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new Point(14, 54);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.PlaceHolderText = "이름 또는 부서 검색";
            this.txtSearch.Size = new Size(256, 23);
            this.txtSearch.KeyDown += new KeyEventHandler(this.txtSearch_KeyDown);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new Point(276, 52);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(70, 27);
            this.btnSearch.Text = "검색";
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // treeSearch
            // 
            this.treeSearch.BackColor = Color.White;
            this.treeSearch.ItemHeight = 60;
            this.treeSearch.Location = new Point(1, 90);
            this.treeSearch.Name = "treeSearch";
            this.treeSearch.Size = new Size(358, 380);
            this.treeSearch.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeSearch_NodeMouseDoubleClick);
            // 
            // btnChat
            // 
            this.btnChat.Location = new Point(100, 480);
            this.btnChat.Mode = ButtonPopupBorder.ModeString.BcakColor;
            this.btnChat.Name = "btnChat";
            this.btnChat.Size = new Size(76, 30);
            this.btnChat.Text = "대화";
            this.btnChat.Click += new EventHandler(this.btnChat_Click);
            // 
            // btnProfile
            // 
            this.btnProfile.Location = new Point(184, 480);
            this.btnProfile.Name = "btnProfile";
            this.btnProfile.Size = new Size(76, 30);
            this.btnProfile.Text = "프로필";
            this.btnProfile.Click += new EventHandler(this.btnProfile_Click);
            // 
            // FrmOrganicSearch
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(360, 522);
            this.Controls.Add(this.btnProfile);
            this.Controls.Add(this.btnChat);
            this.Controls.Add(this.treeSearch);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.panTitle);
            this.Font = new Font("나눔고딕", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmOrganicSearch";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "조직도 검색";
            this.panTitle.ResumeLayout(false);
            this.panTitle.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Panel panTitle;
        private Label lblTitle;
        private ButtonPopupBorder btnClose;
        private TextBoxPlaceHolder txtSearch;
        private ButtonPopupBorder btnSearch;
        private TreeViewOrganic treeSearch;
        private ButtonPopupBorder btnChat;
        private ButtonPopupBorder btnProfile;
    }
}
