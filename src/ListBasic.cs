/*
 * Shows a borderless, header-less details list whose cells it paints itself: selected rows get a
 * tinted band, and each cell gets its text on one vertically centred line, trimmed with an
 * ellipsis, above a light grey rule. The constructor turns on double buffering and owner draw, and
 * it attaches an image list whose image height sets the row height.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// Owner-drawn <see cref="T:System.Windows.Forms.ListView" /> in details view without a header.
    /// </summary>
    public class ListBasic : ListView
    {
        private IContainer components = null;

        public ListBasic()
        {
            SetStyle(ControlStyles.DoubleBuffer, true);
            UpdateStyles();
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;

            BorderStyle = BorderStyle.None;
            FullRowSelect = true;
            OwnerDraw = true;
            View = View.Details;
            this.HeaderStyle = ColumnHeaderStyle.None;

            ImageList imgList = new ImageList();
            // Details-view rows grow to fit the small image height, so this 1-pixel-wide image
            // list makes every row 30 pixels tall without taking visible width.
            imgList.ImageSize = new Size(1, 30);
            SmallImageList = imgList;
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            Rectangle rowBounds = e.Bounds;

            if (e.Item.Selected)
            {
                // The band is inset from the cell. For a 30-pixel row with Top 0, it covers y 3 to
                // 26, a height of 24, leaving a gap above and below the tint.
                Rectangle sel = new Rectangle(rowBounds.Left + 1, rowBounds.Top + 3, rowBounds.Width - 1, rowBounds.Height - 6);
                using SolidBrush selBrush = new SolidBrush(Color.FromArgb(188, 231, 230));
                e.Graphics.FillRectangle(selBrush, sel);
            }

            // Text is drawn after the fill so that the band stays behind it.
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, this.Font, rowBounds, SystemColors.WindowText, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis);
            using Pen mypen = new Pen(Color.FromArgb(207, 207, 207), 1);
            // Bottom is exclusive, so Bottom - 1 puts the rule on the last pixel row inside the
            // cell.
            e.Graphics.DrawLine(mypen, rowBounds.Left, rowBounds.Bottom - 1, rowBounds.Right, rowBounds.Bottom - 1);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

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
