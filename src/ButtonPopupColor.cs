/*
 * Draws a flat, frameless button with a solid face and white text, and changes the face color with
 * the pointer. The constructor sets the resting colors, and the mouse overrides switch the face to
 * a hover or pressed color and back again. OnPaint fills the client area with the current
 * BackColor and centers the text on it, so BackColor is the only state the handlers and painting
 * share.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace GALSATOR.ET.UM.UM001
{
    public class ButtonPopupColor : System.Windows.Forms.Button
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Custom painting with double buffering sends all drawing through OnPaint. The flat
        /// checked, press and hover colors are tied to the resting BackColor here.
        /// </summary>
        public ButtonPopupColor()
        {
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            UpdateStyles();

            this.DoubleBuffered = true;
            this.ResizeRedraw = true;

            this.BackColor = Color.FromArgb(108, 116, 120);
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.CheckedBackColor = this.BackColor;
            this.FlatAppearance.MouseDownBackColor = this.BackColor;
            this.FlatAppearance.MouseOverBackColor = this.BackColor;
            this.ForeColor = Color.FromArgb(255, 255, 255);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // The full client rectangle is filled. No pixel is held back, because this button has
            // no frame.
            Rectangle drawRect = this.ClientRectangle;
            using SolidBrush backFill = new SolidBrush(this.BackColor);
            pevent.Graphics.FillRectangle(backFill, drawRect);
     
            // Text is centered in ForeColor. base.OnPaint is never called, so the fill and this
            // text are all that appears.
            TextRenderer.DrawText(pevent.Graphics, this.Text, this.Font, this.ClientRectangle, this.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Fires after the pointer rests on the button. The hover face lasts until a press, release
        /// or leave replaces it, and CheckedBackColor follows the face each time.
        /// </summary>
        protected override void OnMouseHover(System.EventArgs e)
        {
            this.BackColor = Color.FromArgb(132, 140, 144);
            this.FlatAppearance.CheckedBackColor = this.BackColor;
            base.OnMouseHover(e);
        }

        /// <summary>
        /// The pressed color replaces any hover color that is showing.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.BackColor = Color.FromArgb(79, 84, 86);
            this.FlatAppearance.CheckedBackColor = this.BackColor;
            base.OnMouseDown(e);
        }
        /// <summary>
        /// Release and leave both return the face to the constructor's resting color. A release
        /// with the pointer still inside therefore shows the resting color, not the hover one.
        /// </summary>
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs mevent)
        {
            this.BackColor = Color.FromArgb(108, 116, 120);
            this.FlatAppearance.CheckedBackColor = this.BackColor;
            base.OnMouseUp(mevent);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            this.BackColor = Color.FromArgb(108, 116, 120);
            this.FlatAppearance.CheckedBackColor = this.BackColor;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Any change of visibility, showing or hiding, resets the face, so the button never
        /// reappears in a hover or pressed color.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            this.BackColor = Color.FromArgb(108, 116, 120);
            this.FlatAppearance.CheckedBackColor = this.BackColor;
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Disposes the container only on an explicit dispose when one exists, then always lets
        /// Button release its own resources.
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
