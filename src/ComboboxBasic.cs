/*
 * A ComboBox that paints its own closed face (flat border, chevron arrow, selected text) and
 * owner-draws each dropdown row. OnMouseHover and OnMouseLeave set isOver, which picks the border
 * pen, and a selection change clears it. OnSelectedIndexChanged stores the chosen text in
 * selString so OnDrawItem can highlight the matching row. Each state change calls Invalidate so
 * OnPaint redraws. The pens and brushes are created once in the constructor and released in
 * Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    //콤보박스
    public class ComboboxBasic : ComboBox
    {
        private Pen penBorder;
        private Pen penOver;
        private Pen penDown;

        private SolidBrush brushSelected;
        private SolidBrush brushFocus;
        private SolidBrush brushBack;

        private bool isOver = false;

        private string selString;

        public ComboboxBasic()
        {
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // UserPaint sends painting of the closed box to OnPaint instead of the native control.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.UpdateStyles();

            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            this.TabStop = false;

            // DropDownList removes the editable text area, so OnPaint draws the whole face.
            // OwnerDrawFixed sends every dropdown row through OnDrawItem.
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DrawMode = DrawMode.OwnerDrawFixed;

            isOver = false;
            this.BackColor = Color.White;

            this.FlatStyle = FlatStyle.Flat;

            penBorder = new Pen(Color.FromArgb(214, 214, 214));
            penOver = new Pen(Color.FromArgb(89, 131, 149));
            penDown = new Pen(Color.FromArgb(215, 241, 240));
            brushSelected = new SolidBrush(Color.FromArgb(89, 131, 149));
            brushFocus = new SolidBrush(Color.FromArgb(212, 239, 244));
            brushBack = new SolidBrush(Color.FromArgb(255, 255, 255));
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);

            // Inset border: for a 100x24 client area it runs from (2,2) to (99,23).
            Rectangle rect = new Rectangle(2, 2, ClientRectangle.Width - 3, ClientRectangle.Height - 3);

            if (isOver)
                e.Graphics.DrawRectangle(penOver, rect);
            else
                e.Graphics.DrawRectangle(penBorder, rect);

            // V-shaped arrow; for a 100x24 control the points are (87,9), (92,17) and (97,9).
            Point[] arrowPoints = { new Point(ClientRectangle.Width - 13, 9), new Point(ClientRectangle.Width - 8, ClientRectangle.Height - 7), new Point(ClientRectangle.Width - 3, 9) };
            e.Graphics.DrawLines(penBorder, arrowPoints);

            // With nothing selected only the border and arrow are drawn.
            if (SelectedIndex != -1)
            {
                using SolidBrush textBrush = new SolidBrush(this.ForeColor);
                e.Graphics.DrawString(this.Text, this.Font, textBrush, 3, 7);
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // An index of -1 has no item behind it, so there is nothing to draw.
            if (e.Index < 0)
                return;

            string itemText = GetItemText(this.Items[e.Index]);
            Rectangle rect = e.Bounds;

            // Rows are matched by text, so every row whose text equals the selection gets the
            // selected fill. The selected fill takes precedence over the focus fill.
            if (itemText == selString)
                e.Graphics.FillRectangle(brushSelected, rect);
            else if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                e.Graphics.FillRectangle(brushFocus, rect);
            else
                e.Graphics.FillRectangle(brushBack, rect);

            Rectangle textRect = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + 3, e.Bounds.Width - 1, e.Bounds.Height - 3);
            using SolidBrush textBrush = new SolidBrush(this.ForeColor);
            e.Graphics.DrawString(itemText, Font, textBrush, textRect);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // A null SelectedItem leaves selString null, so no row gets the selected fill.
            selString = this.SelectedItem != null ? this.SelectedItem.ToString() : null;
            // Resets the hover border once a choice is made.
            isOver = false;
            Invalidate();
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnMouseHover(EventArgs e)
        {
            // MouseHover fires only after the pointer rests on the control, so the highlight
            // appears after a short delay rather than on entry.
            isOver = true;
            Invalidate();
            base.OnMouseHover(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            isOver = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The pens and brushes belong to this control and are released only on explicit
            // disposal.
            if (disposing)
            {
                penBorder.Dispose();
                penOver.Dispose();
                penDown.Dispose();
                brushSelected.Dispose();
                brushFocus.Dispose();
                brushBack.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
