/*
 * A borderless dialog that creates a group when groupId is 0 and renames that group otherwise. On
 * OK it checks the name locally (not empty, not already used according to CoreManager) and sends
 * an add or rename request, then stays open. The answer arrives through groupResult or
 * groupNameUpdateResult, possibly off the UI thread, and the shared result step either shows an
 * error and keeps the dialog open, or refreshes the list tab and closes it.
 */
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 마이리스트 그룹 추가(groupId 0) / 이름 변경 대화상자
    /// </summary>
    public class FrmMylistGroupAdd : FrmMove
    {
        private CoreManager core;
        private long groupId;

        public FrmMylistGroupAdd(CoreManager core, long groupId, string groupName)
        {
            this.core = core;
            this.groupId = groupId;
            InitializeComponent();
            if (groupId != 0)
            {
                Text = lblTitle.Text = "그룹 이름 변경";
                // 첫 포커스에서 안내 문구가 지워진 뒤 지금 이름을 넣는다.
                EventHandler fill = null;
                // The handler unsubscribes itself, so later focus changes do not overwrite the
                // user's edits.
                fill = (s, e) => { txtName.GotFocus -= fill; txtName.Text = groupName; txtName.SelectAll(); };
                txtName.GotFocus += fill;
            }
            core.mFrmMylistGroupAdd = this;
            FormClosed += (s, e) => { if (core.mFrmMylistGroupAdd == this) core.mFrmMylistGroupAdd = null; };
        }

        /// <summary>
        /// 그룹 추가 응답
        /// </summary>
        public void groupResult(long gid, int rst)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<long, int>(groupResult), gid, rst);
                return;
            }
            result(rst, "그룹을 추가하지 못했습니다.");
        }

        /// <summary>
        /// 그룹 이름 변경 응답
        /// </summary>
        public void groupNameUpdateResult(int rst)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(groupNameUpdateResult), rst);
                return;
            }
            result(rst, "그룹 이름을 변경하지 못했습니다.");
        }

        private void result(int rst, string error)
        {
            // Any rst other than 0 counts as failure; the dialog stays open so the user can retry.
            if (rst != 0)
            {
                PopupBox.Show(error, this);
                return;
            }
            if (core.mTargetMyList != null)
            {
                ((FrmMylist)core.mTargetMyList).addMyList();
            }
            // Setting DialogResult closes the modal dialog, which fires FormClosed and clears the
            // CoreManager slot.
            DialogResult = DialogResult.OK;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Gray text is the placeholder, so it counts as an empty name.
            string name = txtName.ForeColor == Color.Gray ? "" : txtName.Text.Trim();
            if (name.Length == 0)
            {
                PopupBox.Show("그룹명을 입력하세요.", this);
                return;
            }
            // This check runs for renames as well as for new groups.
            if (core.duplicationGroup(name))
            {
                PopupBox.Show("이미 사용중인 그룹명입니다.", this);
                return;
            }
            if (groupId == 0)
            {
                core.groupAddRequest(name);
            }
            else
            {
                core.groupUpdateRequest(groupId.ToString(), name);
            }
        }

        #region Windows Form 디자이너에서 생성한 코드

        private void InitializeComponent()
        {
            this.panTitle = new Panel();
            this.lblTitle = new Label();
            this.btnClose = new ButtonPopupBorder();
            this.txtName = new TextBoxPlaceHolder();
            this.btnOk = new ButtonPopupBorder();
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
            this.panTitle.Size = new Size(300, 40);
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
            this.lblTitle.Text = "그룹 추가";
            // 
            // btnClose
            // 
            this.btnClose.Location = new Point(266, 8);
            this.btnClose.Mode = ButtonPopupBorder.ModeString.BcakColor;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(24, 24);
            this.btnClose.Text = "X";
            this.btnClose.Click += (s, e) => Close();
            // 
            // txtName
            // 
            this.txtName.Location = new Point(20, 62);
            this.txtName.MaxLength = 50;
            this.txtName.Name = "txtName";
            this.txtName.PlaceHolderText = "그룹명을 입력하세요";
            this.txtName.Size = new Size(260, 23);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(60, 106);
            this.btnOk.Mode = ButtonPopupBorder.ModeString.BcakColor;
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(86, 32);
            this.btnOk.Text = "확인";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(154, 106);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(86, 32);
            this.btnCancel.Text = "취소";
            this.btnCancel.Click += (s, e) => Close();
            // 
            // FrmMylistGroupAdd
            // 
            this.AcceptButton = this.btnOk;
            this.BackColor = Color.White;
            this.ClientSize = new Size(300, 156);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.panTitle);
            this.Font = new Font("나눔고딕", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmMylistGroupAdd";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "그룹 추가";
            this.panTitle.ResumeLayout(false);
            this.panTitle.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Panel panTitle;
        private Label lblTitle;
        private ButtonPopupBorder btnClose;
        private TextBoxPlaceHolder txtName;
        private ButtonPopupBorder btnOk;
        private ButtonPopupBorder btnCancel;
    }
}
