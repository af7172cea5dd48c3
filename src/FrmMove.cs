/*
 * Base form that draws a one-pixel gray border inside its client area, closes on a bare Escape
 * key, and moves its window while a mouse button is held on whatever control the three panTitle
 * handlers are attached to. The drag handlers share _dragging and _start_point, so MouseDown must
 * run before MouseMove has any effect.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 프로그램의 타이틀 바가 포함된 폼 클래스
    /// </summary>
    public class FrmMove : Form
    {
        public bool _dragging = false;
        public Point _start_point = new Point(0, 0);

        /// <summary>
        /// 생성자
        /// </summary>
        public FrmMove()
        {
        }

        #region UI 처리

        /// <summary>
        /// 폼의 UI 생성
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The pen is created on every paint and disposed after it.
            using Pen penBorder = new Pen(Color.FromArgb(207, 210, 211), 1);

            // One is taken off width and height because DrawRectangle covers width+1 by height+1
            // pixels, so otherwise the right and bottom edges would fall outside the client area.
            e.Graphics.DrawRectangle(penBorder,
                0,
                0,
                this.ClientSize.Width - 1,
                this.ClientSize.Height - 1);

            base.OnPaint(e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Escape with Shift, Ctrl or Alt held falls through to the base handling; returning
            // true marks the key as consumed.
            if (Control.ModifierKeys == Keys.None && keyData == Keys.Escape)
            {
                this.Close();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        public void panTitle_MouseDown(object sender, MouseEventArgs e)
        {
            _dragging = true;
            _start_point = new Point(e.X, e.Y);
        }

        public void panTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragging)
            {
                Point p = PointToScreen(e.Location);
                // The start point is subtracted so the grabbed spot stays under the cursor:
                // pressing at (10,5) and moving to (30,5) puts Location 20 pixels right of the
                // client origin.
                Location = new Point(p.X - this._start_point.X, p.Y - this._start_point.Y);
            }
        }

        public void panTitle_MouseUp(object sender, MouseEventArgs e)
        {
            _dragging = false;
        }

        #endregion

        #region Windows Form 디자이너에서 생성한 코드

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMove));
            this.SuspendLayout();
            // 
            // FrmMove
            // 
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Font = new System.Drawing.Font("나눔고딕", 8.999999F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMove";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
