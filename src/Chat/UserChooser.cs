/*
 * Lets the user gather a set of people from three sources and returns their ids. Org search and a
 * group of the user's own list only refill the candidate list through showCandidates. The
 * department button adds everyone straight to the chosen list. Every path into the chosen list
 * goes through addChosen, which drops excluded ids and ids already present. getSelectedList reads
 * back only entries still checked, so unchecking a row removes it from the result without removing
 * the row.
 */
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001.Chat
{
    /// <summary>
    /// 사람 고르기(초대, 전달): 조직도 검색, 내 목록 그룹, 부서 전체로 후보를 찾아 선택 목록에 더한다.
    /// </summary>
    public class UserChooser : UserControl
    {
        /// <summary>
        /// 후보 한 명: 아이디, 이름, 부서(부서 전체에 쓰는 deptCd)
        /// </summary>
        private class Person
        {
            /// <summary>
            /// deptCd stays null for people taken from the user's own list, so btnDept_Click
            /// refuses them; only org data fills it.
            /// </summary>
            public string userName, nickName, deptCd, deptName;

            public override string ToString()
            {
                // Example: nickName "N" with deptName "D" shows as "N (D)"; a null or empty
                // department shows just "N".
                return deptName != null && deptName.Length > 0 ? nickName + " (" + deptName + ")" : nickName;
            }
        }

        private CoreManager core;
        /// <summary>
        /// Ids that are never shown as candidates and never accepted as chosen; Contains uses
        /// exact, case-sensitive string equality.
        /// </summary>
        private List<string> exclude;
        /// <summary>
        /// Kept in the same order as the cbGroup items, so a combo index picks the group whose
        /// group_Id is fetched.
        /// </summary>
        private List<MyListData> groups = new List<MyListData>();

        public UserChooser(CoreManager core, List<string> exclude)
        {
            this.core = core;
            this.exclude = exclude;
            InitializeComponent();
            // 내 목록 그룹 (목록은 공유되므로 복사)
            groups = new List<MyListData>(core.getMyList(0));
            foreach (MyListData group in groups)
            {
                cbGroup.Items.Add(group.group_Name + " (" + group.count + ")");
            }
        }

        /// <summary>
        /// 체크된 사람들의 아이디를 쉼표로 이어 돌려준다.
        /// </summary>
        public string getSelectedList()
        {
            List<string> ids = new List<string>();
            // Uses CheckedItems, not Items, so an entry the user unchecked is left out.
            foreach (object item in chkChosen.CheckedItems)
            {
                ids.Add(((Person)item).userName);
            }
            // Example: checked ids a and b give "a,b"; none checked gives an empty string.
            return string.Join(",", ids);
        }

        private void showCandidates(List<Person> list)
        {
            lstCand.BeginUpdate();
            lstCand.Items.Clear();
            foreach (Person p in list)
            {
                // Excluded ids are filtered here so they never appear; addChosen checks again
                // because the department path skips this list.
                if (!exclude.Contains(p.userName))
                {
                    lstCand.Items.Add(p);
                }
            }
            lstCand.EndUpdate();
        }

        private void addChosen(Person p)
        {
            if (exclude.Contains(p.userName))
            {
                return;
            }
            // Duplicates are matched by userName rather than by object, since every search builds
            // new Person instances for the same person.
            foreach (Person chosen in chkChosen.Items)
            {
                if (chosen.userName == p.userName)
                {
                    return;
                }
            }
            chkChosen.SetItemChecked(chkChosen.Items.Add(p), true);  // Mono: Add(p, true) leaves the new box drawn unchecked
        }

        private static Person fromOrg(OrganizationData data)
        {
            // Prefers fullDeptName and falls back to deptName when it is null.
            return new Person { userName = data.userName, nickName = data.nickName, deptCd = data.deptCd, deptName = data.fullDeptName ?? data.deptName };
        }

        private void search()
        {
            // Placeholder text counts as an empty query, which is passed on as is.
            string text = txSearch.Text == txSearch.PlaceHolderText ? "" : txSearch.Text.Trim();
            List<Person> list = new List<Person>();
            foreach (OrganizationData data in new List<OrganizationData>(core.getOrgSearchData(text)))
            {
                list.Add(fromOrg(data));
            }
            showCandidates(list);
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            search();
        }

        private void txSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Keeps the Enter key from also being handled by the text box itself.
                e.SuppressKeyPress = true;
                search();
            }
        }

        private void cbGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 comes when the selection is cleared; there is nothing to load.
            if (cbGroup.SelectedIndex < 0)
            {
                return;
            }
            List<Person> list = new List<Person>();
            // The chosen group's group_Id selects which members getMyList returns; these entries
            // carry no deptCd.
            foreach (MyListData data in new List<MyListData>(core.getMyList(groups[cbGroup.SelectedIndex].group_Id)))
            {
                list.Add(new Person { userName = data.userName, nickName = data.nickName, deptName = data.deptName });
            }
            showCandidates(list);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            foreach (object item in lstCand.SelectedItems)
            {
                addChosen((Person)item);
            }
        }

        private void lstCand_DoubleClick(object sender, EventArgs e)
        {
            if (lstCand.SelectedItem != null)
            {
                addChosen((Person)lstCand.SelectedItem);
            }
        }

        private void btnDept_Click(object sender, EventArgs e)
        {
            Person p = (Person)lstCand.SelectedItem;
            // Only a candidate from org search carries a deptCd; a group member or no selection
            // gets the prompt instead.
            if (p == null || p.deptCd == null || p.deptCd.Length == 0)
            {
                PopupBox.Show("검색 결과에서 부서의 사람을 고르세요.");
                return;
            }
            // Everyone in the department is added and checked at once; addChosen still drops
            // excluded and duplicate ids.
            foreach (OrganizationData data in new List<OrganizationData>(core.getAllOrganizationData(p.deptCd)))
            {
                addChosen(fromOrg(data));
            }
        }

        #region Windows Form 디자이너에서 생성한 코드

        private TextBoxPlaceHolder txSearch;
        private ButtonPopupBorder btnSearch;
        private Label lblGroup;
        private ComboboxBasic cbGroup;
        private ListBox lstCand;
        private ButtonPopupBorder btnAdd;
        private ButtonPopupBorder btnDept;
        private Label lblChosen;
        private CheckedListBox chkChosen;

        private void InitializeComponent()
        {
            this.txSearch = new TextBoxPlaceHolder();
            this.btnSearch = new ButtonPopupBorder();
            this.lblGroup = new Label();
            this.cbGroup = new ComboboxBasic();
            this.lstCand = new ListBox();
            this.btnAdd = new ButtonPopupBorder();
            this.btnDept = new ButtonPopupBorder();
            this.lblChosen = new Label();
            this.chkChosen = new CheckedListBox();
            this.SuspendLayout();
            // 
            // txSearch
            // 
            this.txSearch.Location = new Point(0, 0);
            this.txSearch.Size = new Size(170, 23);
            this.txSearch.PlaceHolderText = "이름 또는 부서 검색";
            this.txSearch.KeyDown += new KeyEventHandler(this.txSearch_KeyDown);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new Point(175, 0);
            this.btnSearch.Size = new Size(55, 23);
            this.btnSearch.Text = "검색";
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // lblGroup
            // 
            this.lblGroup.Location = new Point(0, 33);
            this.lblGroup.Size = new Size(55, 20);
            this.lblGroup.Text = "내 목록";
            // 
            // cbGroup
            // 
            this.cbGroup.Location = new Point(55, 29);
            this.cbGroup.Size = new Size(175, 23);
            this.cbGroup.SelectedIndexChanged += new EventHandler(this.cbGroup_SelectedIndexChanged);
            // 
            // lstCand
            // 
            this.lstCand.Location = new Point(0, 58);
            this.lstCand.Size = new Size(230, 232);
            this.lstCand.IntegralHeight = false;
            this.lstCand.SelectionMode = SelectionMode.MultiExtended;
            this.lstCand.DoubleClick += new EventHandler(this.lstCand_DoubleClick);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(0, 296);
            this.btnAdd.Size = new Size(112, 26);
            this.btnAdd.Text = "추가 >";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnDept
            // 
            this.btnDept.Location = new Point(118, 296);
            this.btnDept.Size = new Size(112, 26);
            this.btnDept.Text = "부서 전체";
            this.btnDept.Click += new EventHandler(this.btnDept_Click);
            // 
            // lblChosen
            // 
            this.lblChosen.Location = new Point(240, 4);
            this.lblChosen.Size = new Size(200, 20);
            this.lblChosen.Text = "선택한 사람";
            // 
            // chkChosen
            // 
            this.chkChosen.Location = new Point(240, 29);
            this.chkChosen.Size = new Size(200, 293);
            this.chkChosen.IntegralHeight = false;
            this.chkChosen.CheckOnClick = true;
            // 
            // UserChooser
            // 
            this.Controls.Add(this.txSearch);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.lblGroup);
            this.Controls.Add(this.cbGroup);
            this.Controls.Add(this.lstCand);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDept);
            this.Controls.Add(this.lblChosen);
            this.Controls.Add(this.chkChosen);
            this.Font = new Font("나눔고딕", 8.999999F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.Size = new Size(440, 322);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
