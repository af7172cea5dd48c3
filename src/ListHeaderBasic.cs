/*
 * Shows a details list with painted column headers and multi-select, where each cell's text is
 * centred and outlined. Each header gets a grey fill, a border, centred text and a small icon near
 * its right edge. Clicking a header flips the control's Sorting value between ascending and
 * descending, installs a comparer for that column and direction, and re-sorts the items. The
 * current direction lives in Sorting, so each click reads the value the previous click left. When
 * autoColumnWidth is set, every resize splits the client width evenly across the columns.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using System.ComponentModel;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// Owner-drawn <see cref="T:System.Windows.Forms.ListView" /> in details view with drawn, sortable column headers.
    /// </summary>
    public class ListHeaderBasic : ListView
    {
        private Image imageFilter;

        /// <summary>
        /// This flag is read on each resize, so setting it takes effect at the next size change
        /// rather than at once.
        /// </summary>
        public bool autoColumnWidth = false;

        private IContainer components = null;

        public ListHeaderBasic()
        {
            SetStyle(ControlStyles.DoubleBuffer, true);
            UpdateStyles();
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;

            BorderStyle = BorderStyle.None;
            FullRowSelect = true;
            OwnerDraw = true;
            MultiSelect = true;
            View = View.Details;

            ImageList imgList = new ImageList();
            // The row height comes from the image height, so rows here are 25 pixels tall.
            imgList.ImageSize = new Size(1, 25);
            SmallImageList = imgList;

            // The image is loaded once here and reused for every header paint.
            imageFilter = GALSATOR.ET.UM.UM001.Properties.Resources.ico_cubby_filter;
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            Rectangle rowBounds = e.Bounds;

            if (e.Item.Selected)
            {
                Rectangle sel = new Rectangle(rowBounds.Left + 1, rowBounds.Top + 3, rowBounds.Width - 1, rowBounds.Height - 6);
                using SolidBrush selBrush = new SolidBrush(Color.FromArgb(188, 231, 230));
                e.Graphics.FillRectangle(selBrush, sel);
            }

            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, this.Font, rowBounds, SystemColors.WindowText, TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis);

            using Pen mypen = new Pen(Color.FromArgb(236, 236, 236), 1);
            // Every cell, selected or not, gets a pale outline, which gives the grid look.
            e.Graphics.DrawRectangle(mypen, e.Bounds);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // The rectangle is shrunk by one pixel because DrawRectangle covers Width + 1 by
            // Height + 1 pixels, so the border stays inside the header.
            Rectangle headerBounds = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
            using Pen pen = new Pen(Color.FromArgb(207, 207, 207), 1);
            using SolidBrush headerBrush = new SolidBrush(Color.FromArgb(242, 242, 242));
            e.Graphics.FillRectangle(headerBrush, headerBounds);
            e.Graphics.DrawRectangle(pen, headerBounds);
            
            Rectangle bounds = e.Bounds;

            TextRenderer.DrawText(e.Graphics, e.Header.Text, this.Font, bounds, SystemColors.WindowText, TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis);

            // The icon is 6 by 6 and sits 10 pixels in from the right edge. Its top is Height -
            // 10, so a 25-pixel header starting at Y 0 places it at y 15.
            Rectangle rectImage = new Rectangle(bounds.Left + bounds.Width - 10, bounds.Height - 10, 6, 6);
            e.Graphics.DrawImage(imageFilter, rectImage);
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            // Any state other than Ascending, including the initial None, leads to an ascending
            // sort, so the first click on a column always sorts ascending.
            if (this.Sorting == SortOrder.Ascending)
            {
                this.ListViewItemSorter = new GALSATOR.ET.UM.UM001.ListviewItemComparer(e.Column, "desc");
                this.Sorting = SortOrder.Descending;
            }
            else
            {
                this.ListViewItemSorter = new GALSATOR.ET.UM.UM001.ListviewItemComparer(e.Column, "asc");
                this.Sorting = SortOrder.Ascending;
            }

            // Sort runs with the newly assigned comparer before base.OnColumnClick raises
            // ColumnClick. Handlers of that event therefore see the items already reordered.
            this.Sort();
            base.OnColumnClick(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // The base call comes first so Resize subscribers are notified even when auto width is
            // off.
            base.OnResize(e);

            if (autoColumnWidth == false) return;
            int cols = this.Columns.Count;
            // Returning here when there are no columns prevents a division by zero below.
            if (cols <= 0) return;

            int totalWidth = this.ClientRectangle.Width;
            // A zero or negative width, as when the control is collapsed or minimised, would
            // produce useless column widths, so the method stops here.
            if (totalWidth <= 0) return;
            // Integer division drops the remainder. With a width of 500 and 3 columns, each column
            // gets 166 pixels and 2 pixels stay unused.
            int itemWidth = totalWidth /cols;
            for (int i = 0; i < cols; i++)
            {
                this.Columns[i].Width = itemWidth;
            }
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
