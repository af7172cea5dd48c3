using GALSATOR.ET.UM.UM001.Callback;
using GALSATOR.ET.UM.UM001.Data;
using GALSATOR.ET.UM.UM001.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 조직도 탭: 부서 트리(하위 부서와 사용자는 펼칠 때 읽음), 대화, 프로필, 마이리스트 추가
    /// </summary>
    public class FrmOrganic : Form
    {
        private CoreManager core;
        public UpdateUserListCallback updateUserList;
        private int lastRequestedType = 0;
        private bool expandedMine = false;
        private TreeNodeOrganic menuNode;

        public FrmOrganic(CoreManager core)
        {
            this.core = core;
            InitializeComponent();
            updateUserList = new UpdateUserListCallback(setUserListStatus);
            core.mTargetOrganic = this;
            Disposed += (s, e) => { if (core.mTargetOrganic == this) core.mTargetOrganic = null; };
        }

        // 탭이 보일 때마다 다시 읽는다: 전체 상태(32)와 한 사람의 상태 알림(48)은 트리를 다시 그리지 않는다.
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                initOrgData();
            }
        }

        /// <summary>
        /// 최상위 부서로 트리를 다시 만든다. 처음 채울 때는 내 부서를, 그 뒤에는 펼쳐 있던 부서를 펼친다.
        /// </summary>
        public void initOrgData()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(initOrgData));
                return;
            }
            if (!IsHandleCreated)
            {
                return;// OnLoad 에서 채운다.
            }
            HashSet<string> opened = new HashSet<string>();
            collectExpanded(treeOrg.Nodes, opened);
            treeOrg.BeginUpdate();
            treeOrg.Nodes.Clear();
            foreach (OrganizationData data in new List<OrganizationData>(core.getOrganizationData(0, null)))
            {
                treeOrg.Nodes.Add(makeNode(data));
            }
            if (!expandedMine && treeOrg.Nodes.Count > 0)
            {
                expandedMine = true;
                expandDepts(treeOrg.Nodes, null);
            }
            else
            {
                expandDepts(treeOrg.Nodes, opened);
            }
            treeOrg.EndUpdate();
        }

        public void resultCreateChatRoom(string ci)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(resultCreateChatRoom), ci);
                return;
            }
            core.resultCreateChatRoom(ci, lastRequestedType);
        }

        private TreeNodeOrganic makeNode(OrganizationData data)
        {
            TreeNodeOrganic node = new TreeNodeOrganic();
            node.data = data;
            if (data.departmentYN == 1)
            {
                node.nodeType = 0;
                node.Text = data.deptName + " (" + core.departmentIncludedUserCount(data.deptCd) + ")";
                node.Nodes.Add(new TreeNodeOrganic());// 펼침 표시용 빈 노드
            }
            else
            {
                node.nodeType = 1;
                node.Text = data.nickName + " " + data.rank + (string.IsNullOrEmpty(data.rooName) || data.rooName == data.rank ? "" : " " + data.rooName);
                node.status = data.getPresence();
            }
            return node;
        }

        /// <summary>
        /// 부서를 펼친다: opened 가 null 이면 내가 속한 부서(isIncludeDepartment)와 내 부서를 품은 상위 부서,
        /// 아니면 전에 펼쳐 있던 부서.
        /// </summary>
        private void expandDepts(TreeNodeCollection nodes, HashSet<string> opened)
        {
            foreach (TreeNodeOrganic node in nodes)
            {
                if (node.nodeType != 1 && node.data != null
                    && (opened == null ? core.isIncludeDepartment(core.userName, node.data.deptCd)
                        || core.getAllOrganizationData(node.data.deptCd).Exists(d => d.userName == core.userName) : opened.Contains(node.data.deptCd)))
                {
                    node.Expand();
                    expandDepts(node.Nodes, opened);
                }
            }
        }

        private static void collectExpanded(TreeNodeCollection nodes, HashSet<string> opened)
        {
            foreach (TreeNodeOrganic node in nodes)
            {
                if (node.IsExpanded && node.data != null)
                {
                    opened.Add(node.data.deptCd);
                    collectExpanded(node.Nodes, opened);
                }
            }
        }

        private void treeOrg_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TreeNodeOrganic node = (TreeNodeOrganic)e.Node;
            if (node.isContents || node.data == null)
            {
                return;
            }
            node.isContents = true;
            node.Nodes.Clear();
            List<TreeNodeOrganic> users = new List<TreeNodeOrganic>();
            foreach (OrganizationData data in new List<OrganizationData>(core.getOrganizationData(node.Level + 1, node.data.deptCd)))
            {
                TreeNodeOrganic child = makeNode(data);
                node.Nodes.Add(child);
                if (child.nodeType == 1)
                {
                    users.Add(child);
                }
            }
            loadPhotos(treeOrg, users);
        }

        private void treeOrg_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNodeOrganic node = (TreeNodeOrganic)e.Node;
            if (node.nodeType == 1 && e.Button == MouseButtons.Left)
            {
                lastRequestedType = 0;
                core.createChatRoomRequest(node.data.userName, 0, 1);
            }
        }

        private void setUserListStatus(List<MyListData> list)
        {
            setPresence(treeOrg, list);
        }

        #region 메뉴

        private void menuOrg_Opening(object sender, CancelEventArgs e)
        {
            menuNode = treeOrg.GetNodeAt(treeOrg.PointToClient(Cursor.Position)) as TreeNodeOrganic;
            if (menuNode == null || menuNode.data == null)
            {
                e.Cancel = true;
                return;
            }
            bool user = menuNode.nodeType == 1;
            mnuChat.Visible = user;
            mnuProfile.Visible = user;
            mnuAddMyList.Visible = user;
            mnuChatAll.Visible = !user;
            if (user)
            {
                mnuAddMyList.DropDownItems.Clear();
                foreach (MyListData group in new List<MyListData>(core.getMyList(0)))
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(group.group_Name);
                    item.Tag = group.group_Id;
                    item.Click += new EventHandler(mnuGroup_Click);
                    mnuAddMyList.DropDownItems.Add(item);
                }
                mnuAddMyList.Enabled = mnuAddMyList.DropDownItems.Count > 0;
            }
        }

        private void mnuChat_Click(object sender, EventArgs e)
        {
            lastRequestedType = 0;
            core.createChatRoomRequest(menuNode.data.userName, 0, 1);
        }

        private void mnuProfile_Click(object sender, EventArgs e)
        {
            showProfile(core, menuNode.data.userName);
        }

        /// <summary>
        /// 프로필: 로그인한 사용자는 내 정보, 다른 사용자는 동료 프로필을 연다.
        /// </summary>
        internal static void showProfile(CoreManager core, string userName)
        {
            if (userName == core.userName)
            {
                new FrmMyInfo(core).Show();
            }
            else
            {
                new FrmUserInfo(core, userName).Show();
            }
        }

        private void mnuGroup_Click(object sender, EventArgs e)
        {
            core.groupUserUpdateRequest(((ToolStripItem)sender).Tag.ToString(), menuNode.data.userName, "", "", 0);
        }

        // 부서 전체(하위 부서 포함, 나 제외)와 대화
        private void mnuChatAll_Click(object sender, EventArgs e)
        {
            List<string> ids = new List<string>();
            foreach (OrganizationData data in core.getAllOrganizationId(menuNode.data.deptCd))
            {
                ids.Add(data.userName);
            }
            if (ids.Count == 0)
            {
                PopupBox.Show("대화할 사용자가 없습니다.");
                return;
            }
            lastRequestedType = ids.Count == 1 ? 0 : 2;
            core.createChatRoomRequest(string.Join(",", ids), lastRequestedType, 1);
        }

        #endregion

        #region 트리 공용 (FrmOrganicSearch, FrmMylist)

        /// <summary>
        /// 사용자 노드의 상태를 바뀐 presence 로 고치고 다시 그린다.
        /// </summary>
        internal static void setPresence(TreeViewOrganic tree, List<MyListData> list)
        {
            Dictionary<string, MyListData> map = new Dictionary<string, MyListData>();
            foreach (MyListData data in list)
            {
                map[data.userName] = data;
            }
            setPresence(tree.Nodes, map);
            tree.Invalidate();
        }

        private static void setPresence(TreeNodeCollection nodes, Dictionary<string, MyListData> map)
        {
            MyListData changed;
            foreach (TreeNodeOrganic node in nodes)
            {
                if (node.nodeType == 1 && node.data != null && map.TryGetValue(node.data.userName, out changed))
                {
                    node.data.presence = changed.presence;
                    node.data.online = changed.online;
                    node.status = node.data.getPresence();
                }
                setPresence(node.Nodes, map);
            }
        }

        /// <summary>
        /// 사진 주소가 있는 사용자 노드의 사진을 작업 스레드에서 받아 넣는다.
        /// </summary>
        internal static void loadPhotos(TreeViewOrganic tree, List<TreeNodeOrganic> nodes)
        {
            nodes = nodes.FindAll(n => !string.IsNullOrEmpty(n.data.picturlUrl));
            if (nodes.Count == 0)
            {
                return;
            }
            Thread thread = new Thread(() =>
            {
                try
                {
                    foreach (TreeNodeOrganic node in nodes)
                    {
                        Image img = UtilCore.loadPicture(node.data.picturlUrl);
                        if (img != null)
                        {
                            tree.BeginInvoke(new MethodInvoker(() => { node.imgPhoto = img; tree.Invalidate(); }));
                        }
                    }
                }
                catch (Exception)
                {
                    // 창이 닫혔다.
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        #endregion

        #region Windows Form 디자이너에서 생성한 코드

        private void InitializeComponent()
        {
            this.treeOrg = new TreeViewOrganic();
            this.menuOrg = new ContextMenuStrip();
            this.mnuChat = new ToolStripMenuItem();
            this.mnuProfile = new ToolStripMenuItem();
            this.mnuAddMyList = new ToolStripMenuItem();
            this.mnuChatAll = new ToolStripMenuItem();
            this.menuOrg.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeOrg
            // 
            this.treeOrg.BackColor = Color.White;
            this.treeOrg.ContextMenuStrip = this.menuOrg;
            this.treeOrg.Dock = DockStyle.Fill;
            this.treeOrg.ItemHeight = 60;
            this.treeOrg.Name = "treeOrg";
            this.treeOrg.BeforeExpand += new TreeViewCancelEventHandler(this.treeOrg_BeforeExpand);
            this.treeOrg.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeOrg_NodeMouseDoubleClick);
            // 
            // menuOrg
            // 
            this.menuOrg.Font = new Font("나눔고딕", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.menuOrg.Items.AddRange(new ToolStripItem[] { this.mnuChat, this.mnuProfile, this.mnuAddMyList, this.mnuChatAll });
            this.menuOrg.Name = "menuOrg";
            this.menuOrg.Opening += new CancelEventHandler(this.menuOrg_Opening);
            this.mnuChat.Text = "대화하기";
            this.mnuChat.Click += new EventHandler(this.mnuChat_Click);
            this.mnuProfile.Text = "프로필";
            this.mnuProfile.Click += new EventHandler(this.mnuProfile_Click);
            this.mnuAddMyList.Text = "마이리스트에 추가";
            this.mnuChatAll.Text = "전체 대화";
            this.mnuChatAll.Click += new EventHandler(this.mnuChatAll_Click);
            // 
            // FrmOrganic
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(300, 500);
            this.Controls.Add(this.treeOrg);
            this.Dock = DockStyle.Fill;
            this.Font = new Font("나눔고딕", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmOrganic";
            this.Text = "조직도";
            this.TopLevel = false;
            this.menuOrg.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private TreeViewOrganic treeOrg;
        private ContextMenuStrip menuOrg;
        private ToolStripMenuItem mnuChat;
        private ToolStripMenuItem mnuProfile;
        private ToolStripMenuItem mnuAddMyList;
        private ToolStripMenuItem mnuChatAll;
    }
}
