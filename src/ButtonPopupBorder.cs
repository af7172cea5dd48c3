/*
 * Draws a flat button in one of two looks chosen by Mode: a white face with a thin frame, or a
 * solid colored face with white text and no frame. The constructor and the Mode setter set up the
 * colors. The mouse and visibility overrides swap colors as the pointer rests, presses, releases
 * or leaves, and OnPaint turns the current colors into pixels. Every override reads the shared
 * _mode field, so the frame look only ever changes its border color and the filled look only its
 * back color.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 버튼 컨트롤
    /// </summary>
    public class ButtonPopupBorder : System.Windows.Forms.Button
    {
        /// <summary>
        /// Selects the look: BoderColor keeps a white face and varies only the frame color, while
        /// BcakColor has no frame and varies only the face color.
        /// </summary>
        public enum ModeString
        {
            BoderColor,
            BcakColor
        }

        /// <summary>
        /// Starts as BoderColor to match the colors the constructor sets, because the Mode setter
        /// does not run at construction.
        /// </summary>
        private ModeString _mode = ModeString.BoderColor;

        /// <summary>
        /// Setting Mode re-applies the whole color set of the chosen look, so switching looks
        /// leaves no color from the other look behind. The BoderColor branch repeats the
        /// constructor's values.
        /// </summary>
        [DisplayName("Mode"), Description("Sets Mode")]
        public ModeString Mode
        {
            get { return _mode; }
            set
            {
                _mode = value;

                if(_mode == ModeString.BoderColor)
                {
                    this.BackColor = Color.White;
                    this.FlatStyle = FlatStyle.Flat;
                    this.FlatAppearance.BorderSize = 1;
                    this.FlatAppearance.MouseDownBackColor = this.BackColor;
                    this.FlatAppearance.MouseOverBackColor = this.BackColor;
                    this.ForeColor = Color.FromArgb(34, 34, 34);
                    this.FlatAppearance.BorderColor = Color.FromArgb(207, 210, 211);
                }
                else
                {
                    this.BackColor = Color.FromArgb(89, 131, 149);
                    this.FlatStyle = FlatStyle.Flat;
                    // No frame in this look, and OnPaint draws none here either.
                    this.FlatAppearance.BorderSize = 0;
                    this.FlatAppearance.CheckedBackColor = this.BackColor;
                    this.FlatAppearance.MouseDownBackColor = this.BackColor;
                    this.FlatAppearance.MouseOverBackColor = this.BackColor;
                    this.ForeColor = Color.FromArgb(255, 255, 255);
                }               
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// UserPaint with AllPaintingInWmPaint and double buffering sends all drawing through
        /// OnPaint into an off-screen buffer, and UpdateStyles applies these flags to the live
        /// control. ResizeRedraw repaints the whole face when the size changes, and TabStop false
        /// keeps the button out of Tab navigation.
        /// </summary>
        public ButtonPopupBorder()
        {
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            UpdateStyles();

            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            this.TabStop = false;

            // These are the same starting colors that Mode = BoderColor sets.
            this.BackColor = Color.White;
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 1;
            this.FlatAppearance.MouseDownBackColor = this.BackColor;
            this.FlatAppearance.MouseOverBackColor = this.BackColor;
            this.ForeColor = Color.FromArgb(34, 34, 34);
            this.FlatAppearance.BorderColor = Color.FromArgb(207, 210, 211);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Width and height are cut by one because DrawRectangle covers one pixel more than the
            // given size, so the right and bottom edges of the frame would otherwise fall outside
            // the client area. For example, a 100 by 30 button gets a 99 by 29 rectangle whose
            // frame spans pixels 0 to 99 across.
            Rectangle drawRect = new Rectangle(0, 0, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);

            // The frame look fills white whatever BackColor is, and draws the frame in
            // FlatAppearance.BorderColor, which the mouse handlers change.
            if (_mode == ModeString.BoderColor)
            {
                using SolidBrush backFill = new SolidBrush(Color.White);
                pevent.Graphics.FillRectangle(backFill, drawRect);

                using Pen penBorder = new Pen(this.FlatAppearance.BorderColor);
                pevent.Graphics.DrawRectangle(penBorder, drawRect);
            }
            else
            {
                using SolidBrush backFill = new SolidBrush(this.BackColor);
                pevent.Graphics.FillRectangle(backFill, drawRect);
            }

            // The text is centered over the full client area in ForeColor. base.OnPaint is never
            // called, so the fill, frame and text drawn here are all that appears.
            TextRenderer.DrawText(pevent.Graphics, this.Text, this.Font, this.ClientRectangle, this.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Hover fires only after the pointer has rested on the control, and the color set here
        /// stays until MouseDown, MouseUp or MouseLeave replaces it. CheckedBackColor is kept equal
        /// to the face color.
        /// </summary>
        protected override void OnMouseHover(System.EventArgs e)
        {
            if (_mode == ModeString.BoderColor)
                this.FlatAppearance.BorderColor = Color.FromArgb(132, 140, 144);
            else
            {
                this.BackColor = Color.FromArgb(86, 143, 167);
                this.FlatAppearance.CheckedBackColor = this.BackColor;
            }
           
            base.OnMouseHover(e);
        }

        /// <summary>
        /// Pressing sets the darker press color. Calling base afterwards keeps Button's own press
        /// handling and MouseDown subscribers.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (_mode == ModeString.BoderColor)
                this.FlatAppearance.BorderColor = Color.FromArgb(79, 84, 86);
            else
            {
                this.BackColor = Color.FromArgb(55, 97, 115);
                this.FlatAppearance.CheckedBackColor = this.BackColor;
            }           
            base.OnMouseDown(e);
        }
        /// <summary>
        /// Releasing restores the resting colors rather than the hover colors, even when the
        /// pointer is still over the button.
        /// </summary>
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs mevent)
        {
            if (_mode == ModeString.BoderColor)
                this.FlatAppearance.BorderColor = Color.FromArgb(207, 210, 211);
            else
            {
                this.BackColor = Color.FromArgb(89, 131, 149);
                this.FlatAppearance.CheckedBackColor = this.BackColor;
            }
          
            base.OnMouseUp(mevent);
        }

        /// <summary>
        /// Leaving restores the same resting colors as MouseUp.
        /// </summary>
        protected override void OnMouseLeave(System.EventArgs e)
        {
            if (_mode == ModeString.BoderColor)
                this.FlatAppearance.BorderColor = Color.FromArgb(207, 210, 211);
            else
            {
                this.BackColor = Color.FromArgb(89, 131, 149);
                this.FlatAppearance.CheckedBackColor = this.BackColor;
            }
           
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Both branches give the frame look its resting border color. Only the filled look
        /// differs: it takes a separate face color while hidden and its resting face color when
        /// shown. A button hidden mid-press or mid-hover therefore comes back in resting colors.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e) 
        {
            if (!this.Visible)
            {
                if (_mode == ModeString.BoderColor)
                    this.FlatAppearance.BorderColor = Color.FromArgb(207, 210, 211);
                else
                {
                    this.BackColor = Color.FromArgb(150, 191, 208);
                    this.FlatAppearance.CheckedBackColor = this.BackColor;
                }               
            }
            else
            {
                if (_mode == ModeString.BoderColor)
                    this.FlatAppearance.BorderColor = Color.FromArgb(207, 210, 211);
                else
                {
                    this.BackColor = Color.FromArgb(89, 131, 149);
                    this.FlatAppearance.CheckedBackColor = this.BackColor;
                }
            }                                   
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// The container is disposed only on an explicit dispose and only when one exists.
        /// base.Dispose runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

    }
}
