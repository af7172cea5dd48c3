/*
 * A tab page embedded in another window (TopLevel false) that shows the user's personal list as a
 * tree: top-level group nodes whose members load from CoreManager only on expansion, or, while
 * searching, flat user and group results. addMyList rebuilds the tree from local data whenever the
 * tab becomes visible, the search text changes or a group change is reported, and it reopens
 * groups that were expanded. When the context menu opens, it records the node under the cursor in
 * menuNode, and each menu action works on that node to chat, rename or delete a group, or remove a
 * member. Chat requests store lastRequestedType so the later room result goes back to CoreManager
 * with the matching type.
 */
using GALSATOR.ET.UM.UM001.Callback;
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 마이리스트 탭: 그룹(멤버는 펼칠 때 읽음), 검색, 그룹 추가/이름 변경/삭제, 멤버 삭제, 대화
    /// </summary>
    public class FrmMylist : Form
    {
        private CoreManager core;
        /// <summary>
        /// Wraps setUserListStatus so callers can push presence changes for list entries into the
        /// tree.
        /// </summary>
        public UpdateUserListCallback updateUserList;
        /// <summary>
        /// 0 for a one-to-one chat, 2 when a group chat has more than one other member;
        /// resultCreateChatRoom reads it.
        /// </summary>
        private int lastRequestedType = 0;
        /// <summary>
        /// Set in menuMyList_Opening; null when the cursor is over empty space or a placeholder
        /// child, and the Enabled flags set there keep the menu actions from running without a
        /// usable node.
        /// </summary>
        private TreeNodeOrganic menuNode;

        public FrmMylist(CoreManager core)
        {
            this.core = core;
            InitializeComponent();
            updateUserList = new UpdateUserListCallback(setUserListStatus);
            core.mTargetMyList = this;
            // Clears the CoreManager slot on dispose, but only when it still refers to this
            // instance.
            Disposed += (s, e) => { if (core.mTargetMyList == this) core.mTargetMyList = null; };
        }

        // 탭이 보일 때마다 다시 읽는다: 로그인 때 멤버 목록(HTTP)은 메인 창이 열린 뒤에 저장되기도 한다.
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                addMyList();
            }
        }

        /// <summary>
        /// 트리를 다시 읽는다: 검색어가 있으면 검색 결과(사용자, 그룹 순), 없으면 그룹 목록(펼친 그룹 유지).
        /// </summary>
        public void addMyList()
        {
            if (InvokeRequired)
            {
                // Marshals to the UI thread, so any thread can call this, including through
                // deleteGroup.
                BeginInvoke(new MethodInvoker(addMyList));
                return;
            }
            if (!IsHandleCreated)
            {
                return;// OnLoad 에서 채운다.
            }
            // Text shown in gray counts as no search, so placeholder text is never searched for.
            string text = txtSearch.ForeColor == Color.Gray ? "" : txtSearch.Text.Trim();
            List<long> opened = new List<long>();
            // Records the keys of expanded top-level groups before the tree is cleared, so the
            // rebuilt nodes can be reopened.
            foreach (TreeNodeOrganic node in treeMyList.Nodes)
            {
                if (node.nodeType != 1 && node.IsExpanded)
                {
                    opened.Add(node.key);
                }
            }
            // getMyList(0) gives the top-level list; BeforeExpand and chatGroup pass a group key
            // instead. The result is copied into a new list, so the loop runs over a snapshot.
            List<MyListData> list = new List<MyListData>(text.Length == 0 ? core.getMyList(0) : core.getMyListSearchData(text));
            List<TreeNodeOrganic> users = new List<TreeNodeOrganic>();
            // BeginUpdate/EndUpdate suspend repainting while every node is replaced.
            treeMyList.BeginUpdate();
            treeMyList.Nodes.Clear();
            foreach (MyListData data in list)
            {
                TreeNodeOrganic node = data.isGroup == 1 ? makeGroupNode(data) : makeUserNode(data);
                treeMyList.Nodes.Add(node);
                if (node.nodeType == 1)
                {
                    users.Add(node);
                }
                else if (opened.Contains(node.key))
                {
                    // Expanding raises BeforeExpand on the fresh node, which reloads that group's
                    // members from core.
                    node.Expand();
                }
            }
            treeMyList.EndUpdate();
            // Only top-level user nodes (search results) get photos here; group members get theirs
            // when their group expands.
            FrmOrganic.loadPhotos(treeMyList, users);
        }

        /// <summary>
        /// 그룹 삭제 응답과 다른 세션의 삭제 알림(rst 1)에서 불린다. 로컬 DB 가 기준이므로 다시 읽는다.
        /// </summary>
        public void deleteGroup(long gid, int rst)
        {
            // Both arguments are ignored; the full rebuild shows whatever the local store now
            // holds.
            addMyList();
        }

        public void resultCreateChatRoom(string ci)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(resultCreateChatRoom), ci);
                return;
            }
            // Uses the type of the most recent chat request made from this tab.
            core.resultCreateChatRoom(ci, lastRequestedType);
        }

        /// <summary>
        /// Group node (nodeType 0): text keeps the bare name for the rename and delete prompts,
        /// while Text adds the member count, e.g. a name with count 3 shows as the name followed by
        /// " (3)".
        /// </summary>
        private TreeNodeOrganic makeGroupNode(MyListData data)
        {
            TreeNodeOrganic node = new TreeNodeOrganic();
            node.nodeType = 0;
            node.key = data.group_Id;
            node.text = data.group_Name;
            node.Text = data.group_Name + " (" + data.count + ")";
            // The empty child makes the tree draw an expand button; BeforeExpand removes it when
            // it loads the real members.
            node.Nodes.Add(new TreeNodeOrganic());// 펼침 표시용 빈 노드
            return node;
        }

        /// <summary>
        /// User node (nodeType 1) carrying a copy of the entry's profile and presence fields; Text
        /// is nickName, rank, " - " and deptName.
        /// </summary>
        private TreeNodeOrganic makeUserNode(MyListData data)
        {
            TreeNodeOrganic node = new TreeNodeOrganic();
            node.nodeType = 1;
            node.key = data.group_Id;
            node.data = new OrganizationData();
            node.data.userName = data.userName;
            node.data.nickName = data.nickName;
            node.data.rank = data.rank;
            node.data.deptName = data.deptName;
            node.data.presence = data.presence;
            node.data.online = data.online;
            node.data.picturlUrl = data.picturlUrl;
            node.status = data.getPresence();
            node.Text = data.nickName + " " + data.rank + " - " + data.deptName;
            return node;
        }

        private void treeMyList_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TreeNodeOrganic node = (TreeNodeOrganic)e.Node;
            // isContents makes members load only once per node; later expansions reuse the
            // children until addMyList rebuilds the tree. User nodes have nothing to load.
            if (node.isContents || node.nodeType == 1)
            {
                return;
            }
            node.isContents = true;
            node.Nodes.Clear();
            List<TreeNodeOrganic> users = new List<TreeNodeOrganic>();
            foreach (MyListData data in new List<MyListData>(core.getMyList(node.key)))
            {
                TreeNodeOrganic child = makeUserNode(data);
                node.Nodes.Add(child);
                users.Add(child);
            }
            FrmOrganic.loadPhotos(treeMyList, users);
        }

        private void treeMyList_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNodeOrganic node = (TreeNodeOrganic)e.Node;
            // Only a left double-click on a user opens a one-to-one chat; group nodes keep the
            // tree's default double-click behaviour.
            if (node.nodeType == 1 && e.Button == MouseButtons.Left)
            {
                chatUser(node.data.userName);
            }
        }

        private void setUserListStatus(List<MyListData> list)
        {
            FrmOrganic.setPresence(treeMyList, list);
        }

        private void chatUser(string userName)
        {
            lastRequestedType = 0;
            core.createChatRoomRequest(userName, 0, 2);
        }

        // 그룹 멤버(나 제외) 전체와 대화
        private void chatGroup(long gid)
        {
            // Collects every member except the current user, e.g. a group of the user plus two
            // others sends both names joined by a comma with type 2, and a group with one other
            // sends that one name with type 0.
            List<string> ids = new List<string>();
            foreach (MyListData data in new List<MyListData>(core.getMyList(gid)))
            {
                if (data.userName != core.userName)
                {
                    ids.Add(data.userName);
                }
            }
            if (ids.Count == 0)
            {
                PopupBox.Show("대화할 사용자가 없습니다.");
                return;
            }
            lastRequestedType = ids.Count > 1 ? 2 : 0;
            core.createChatRoomRequest(string.Join(",", ids), lastRequestedType, 2);
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            addMyList();
        }

        private void btnAddGroup_Click(object sender, EventArgs e)
        {
            new FrmMylistGroupAdd(core, 0, "").ShowDialog();
        }

        #region 메뉴

        private void menuMyList_Opening(object sender, CancelEventArgs e)
        {
            // Finds the node under the mouse; a non-user node below the top level can only be the
            // placeholder child, so it is dropped.
            menuNode = treeMyList.GetNodeAt(treeMyList.PointToClient(Cursor.Position)) as TreeNodeOrganic;
            if (menuNode != null && menuNode.nodeType != 1 && menuNode.Level > 0)
            {
                menuNode = null;// 펼침 표시용 빈 노드
            }
            bool group = menuNode != null && menuNode.nodeType != 1;
            bool user = menuNode != null && menuNode.nodeType == 1;
            mnuChat.Enabled = group || user;
            mnuRename.Enabled = group;
            mnuDelete.Enabled = group;
            // Member removal needs a parent group, so it is off for users shown at the top level
            // as search results.
            mnuDeleteUser.Enabled = user && menuNode.Parent != null;

            // The group chat submenu is rebuilt on every opening from getMyHaveUserList and is
            // disabled when that list is empty.
            mnuGroupChat.DropDownItems.Clear();
            foreach (MyListData data in new List<MyListData>(core.getMyHaveUserList()))
            {
                ToolStripMenuItem item = new ToolStripMenuItem(data.group_Name + " (" + data.count + ")");
                item.Tag = data.group_Id;
                // The handler reads the group id back from the clicked item's Tag, where it was
                // stored as a boxed long.
                item.Click += (s, a) => chatGroup((long)((ToolStripItem)s).Tag);
                mnuGroupChat.DropDownItems.Add(item);
            }
            mnuGroupChat.Enabled = mnuGroupChat.DropDownItems.Count > 0;
        }

        private void mnuChat_Click(object sender, EventArgs e)
        {
            // mnuChat is enabled only when menuNode holds a group or user node.
            if (menuNode.nodeType == 1)
            {
                chatUser(menuNode.data.userName);
            }
            else
            {
                chatGroup(menuNode.key);
            }
        }

        private void mnuRename_Click(object sender, EventArgs e)
        {
            new FrmMylistGroupAdd(core, menuNode.key, menuNode.text).ShowDialog();
        }

        private void mnuDelete_Click(object sender, EventArgs e)
        {
            // Only a confirmed dialog sends the request; the tree refreshes later, when
            // deleteGroup is called.
            if (PopupBox.ShowConfirm("'" + menuNode.text + "' 그룹을 삭제하시겠습니까?") == DialogResult.OK)
            {
                core.groupDeleteRequest(menuNode.key.ToString());
            }
        }

        private void mnuDeleteUser_Click(object sender, EventArgs e)
        {
            // Removes the user from the group named by the parent node's key; this method does not
            // refresh the tree.
            core.groupUserUpdateRequest(((TreeNodeOrganic)menuNode.Parent).key.ToString(), "", menuNode.data.userName, "", 0);
        }

        #endregion

        #region Windows Form 디자이너에서 생성한 코드

        private void InitializeComponent()
        {
            this.panTop = new Panel();
            this.txtSearch = new TextBoxPlaceHolder();
            this.btnAddGroup = new ButtonPopupBorder();
            this.treeMyList = new TreeViewOrganic();
            this.menuMyList = new ContextMenuStrip();
            this.mnuChat = new ToolStripMenuItem();
            this.mnuGroupChat = new ToolStripMenuItem();
            this.mnuAddGroup = new ToolStripMenuItem();
            this.mnuRename = new ToolStripMenuItem();
            this.mnuDelete = new ToolStripMenuItem();
            this.mnuDeleteUser = new ToolStripMenuItem();
            this.panTop.SuspendLayout();
            this.menuMyList.SuspendLayout();
            this.SuspendLayout();
            // 
            // panTop
            // 
            this.panTop.Controls.Add(this.btnAddGroup);
            this.panTop.Controls.Add(this.txtSearch);
            this.panTop.Dock = DockStyle.Top;
            this.panTop.Name = "panTop";
            this.panTop.Size = new Size(300, 40);
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSearch.Location = new Point(8, 9);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.PlaceHolderText = "이름 또는 그룹 검색";
            this.txtSearch.Size = new Size(196, 23);
            this.txtSearch.TextChanged += new EventHandler(this.txtSearch_TextChanged);
            // 
            // btnAddGroup
            // 
            this.btnAddGroup.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnAddGroup.Location = new Point(212, 7);
            this.btnAddGroup.Name = "btnAddGroup";
            this.btnAddGroup.Size = new Size(80, 27);
            this.btnAddGroup.Text = "그룹 추가";
            this.btnAddGroup.Click += new EventHandler(this.btnAddGroup_Click);
            // 
            // treeMyList
            // 
            this.treeMyList.BackColor = Color.White;
            this.treeMyList.ContextMenuStrip = this.menuMyList;
            this.treeMyList.Dock = DockStyle.Fill;
            this.treeMyList.ItemHeight = 60;
            this.treeMyList.Name = "treeMyList";
            this.treeMyList.BeforeExpand += new TreeViewCancelEventHandler(this.treeMyList_BeforeExpand);
            this.treeMyList.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeMyList_NodeMouseDoubleClick);
            // 
            // menuMyList
            // 
            this.menuMyList.Font = new Font("나눔고딕", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.menuMyList.Items.AddRange(new ToolStripItem[] { this.mnuChat, this.mnuGroupChat, new ToolStripSeparator(), this.mnuAddGroup, this.mnuRename, this.mnuDelete, this.mnuDeleteUser });
            this.menuMyList.Name = "menuMyList";
            this.menuMyList.Opening += new CancelEventHandler(this.menuMyList_Opening);
            this.mnuChat.Text = "대화";
            this.mnuChat.Click += new EventHandler(this.mnuChat_Click);
            this.mnuGroupChat.Text = "그룹 전체 대화";
            this.mnuAddGroup.Text = "그룹 추가";
            this.mnuAddGroup.Click += new EventHandler(this.btnAddGroup_Click);
            this.mnuRename.Text = "그룹 이름 변경";
            this.mnuRename.Click += new EventHandler(this.mnuRename_Click);
            this.mnuDelete.Text = "그룹 삭제";
            this.mnuDelete.Click += new EventHandler(this.mnuDelete_Click);
            this.mnuDeleteUser.Text = "멤버 삭제";
            this.mnuDeleteUser.Click += new EventHandler(this.mnuDeleteUser_Click);
            // 
            // FrmMylist
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(300, 500);
            this.Controls.Add(this.treeMyList);
            this.Controls.Add(this.panTop);
            this.Dock = DockStyle.Fill;
            this.Font = new Font("나눔고딕", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmMylist";
            this.Text = "마이리스트";
            this.TopLevel = false;
            this.panTop.ResumeLayout(false);
            this.panTop.PerformLayout();
            this.menuMyList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Panel panTop;
        private TextBoxPlaceHolder txtSearch;
        private ButtonPopupBorder btnAddGroup;
        private TreeViewOrganic treeMyList;
        private ContextMenuStrip menuMyList;
        private ToolStripMenuItem mnuChat;
        private ToolStripMenuItem mnuGroupChat;
        private ToolStripMenuItem mnuAddGroup;
        private ToolStripMenuItem mnuRename;
        private ToolStripMenuItem mnuDelete;
        private ToolStripMenuItem mnuDeleteUser;
    }
}
