using System;
using System.Collections;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// Compares two ListViewItems by the text of one column, "asc" or "desc"; a row without that
    /// column sorts as empty text.
    /// </summary>
    public class ListviewItemComparer : IComparer
    {
        private int col;
        private string order;

        public ListviewItemComparer(int column, string order)
        {
            this.col = column;
            this.order = order;
        }

        public int Compare(object x, object y)
        {
            int result = string.Compare(textOf((ListViewItem)x), textOf((ListViewItem)y), StringComparison.CurrentCulture);
            return order == "desc" ? -result : result;
        }

        private string textOf(ListViewItem item)
        {
            return col < item.SubItems.Count ? item.SubItems[col].Text : "";
        }
    }
}
