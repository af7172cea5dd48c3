/*
 * Shows the message window for PopupBox, where the mode string decides the buttons. setDescription
 * sizes the description label from the measured text, then places the buttons and sets the window
 * height below it. setTextContents lets other threads replace the text. OnLoad centres the window
 * over frm or Owner before it appears.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// PopupBox의 메시지 창: "alert"는 확인 버튼 하나, "confirm"은 확인/취소, 그 밖의 모드(진행 메시지)는 버튼 없이
    /// PopupBox.delete로 닫힌다.
    /// </summary>
    public class FrmMessage : FrmMove
    {
        /// <summary>
        /// When set, takes precedence over Owner for centring.
        /// </summary>
        public Form frm;

        private string mode;

        public FrmMessage(string title, string description, string mode) : this(title, "", description, mode, "확인", "취소")
        {
        }

        public FrmMessage(string title, string description, string mode, string okStr, string cancelStr) : this(title, "", description, mode, okStr, cancelStr)
        {
        }

        public FrmMessage(string title, string titleSub, string description, string mode, string okStr, string cancelStr)
        {
            InitializeComponent();
            this.mode = mode;
            // A null or empty title falls back to "알림".
            lblTitle.Text = title == null || title.Length == 0 ? "알림" : title;
            lblTitleSub.Text = titleSub;
            lblTitleSub.Visible = titleSub != null && titleSub.Length > 0;
            btnOk.Text = okStr;
            btnCancel.Text = cancelStr;
            if (mode == "alert")
            {
                btnCancel.Visible = false;
                // In alert mode both Enter and Esc trigger OK.
                AcceptButton = btnOk;
                CancelButton = btnOk;
            }
            else if (mode == "confirm")
            {
                AcceptButton = btnOk;
                CancelButton = btnCancel;
            }
            else
            {
                btnOk.Visible = false;
                btnCancel.Visible = false;
            }
            // Called last because it reads mode and the subtitle's visibility.
            setDescription(description);
        }

        public void setTextContents(string text)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(setTextContents), text);
                return;
            }
            setDescription(text);
        }

        /// <summary>
        /// 설명 글의 높이에 맞춰 버튼과 창의 크기를 다시 잡는다.
        /// </summary>
        private void setDescription(string text)
        {
            lblDescription.Text = text;
            // The subtitle occupies 44 to 64, so the description starts at 70 when it is shown and
            // at 50 otherwise.
            int top = lblTitleSub.Visible ? 70 : 50;
            // Text measured 18 tall gives max(40, 24) = 40; three lines of 54 give 60.
            int height = Math.Max(40, TextRenderer.MeasureText(text, lblDescription.Font, new Size(280, 0), TextFormatFlags.WordBreak).Height + 6);
            lblDescription.SetBounds(20, top, 280, height);
            // With top 50 and height 40, bottom is 106; an alert puts OK at 106 and the window
            // height becomes 152, while button-less modes stop at 106.
            int bottom = lblDescription.Bottom + 16;
            if (mode == "alert")
            {
                btnOk.SetBounds(120, bottom, 80, 30);
                bottom += 46;
            }
            else if (mode == "confirm")
            {
                // 74 + 80 + 12 + 80 = 246 leaves 74 on each side of 320.
                btnOk.SetBounds(74, bottom, 80, 30);
                btnCancel.SetBounds(166, bottom, 80, 30);
                bottom += 46;
            }
            ClientSize = new Size(320, bottom);
        }

        /// <summary>
        /// frm(없으면 Owner) 위 가운데, 없으면 화면 가운데에 띄운다.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            Form owner = frm != null ? frm : Owner;
            // A missing or hidden owner falls back to the primary screen's working area.
            Rectangle area = owner != null && owner.Visible ? owner.Bounds : Screen.PrimaryScreen.WorkingArea;
            // StartPosition is Manual in the designer code, so this Location is kept.
            Location = new Point(area.X + (area.Width - Width) / 2, area.Y + (area.Height - Height) / 2);
            base.OnLoad(e);
        }

        #region Windows Form 디자이너에서 생성한 코드

        private Label lblTitle;
        private Label lblTitleSub;
        private Label lblDescription;
        private ButtonPopupBorder btnOk;
        private ButtonPopupBorder btnCancel;

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblTitleSub = new Label();
            this.lblDescription = new Label();
            this.btnOk = new ButtonPopupBorder();
            this.btnCancel = new ButtonPopupBorder();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = Color.FromArgb(89, 131, 149);
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Font = new Font("나눔고딕", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(129)));
            this.lblTitle.Padding = new Padding(10, 0, 0, 0);
            this.lblTitle.SetBounds(0, 0, 320, 34);
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.lblTitle.MouseDown += new MouseEventHandler(this.panTitle_MouseDown);
            this.lblTitle.MouseMove += new MouseEventHandler(this.panTitle_MouseMove);
            this.lblTitle.MouseUp += new MouseEventHandler(this.panTitle_MouseUp);
            // 
            // lblTitleSub
            // 
            this.lblTitleSub.Font = new Font("나눔고딕", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(129)));
            this.lblTitleSub.SetBounds(20, 44, 280, 20);
            this.lblTitleSub.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblDescription
            // 
            this.lblDescription.ForeColor = Color.FromArgb(34, 34, 34);
            this.lblDescription.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnOk
            // 
            this.btnOk.Mode = ButtonPopupBorder.ModeString.BcakColor;
            this.btnOk.DialogResult = DialogResult.OK;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            // 
            // FrmMessage
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(320, 150);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblTitleSub);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("나눔고딕", 8.999999F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
