/*
 * IComparer for ListViewItem rows; SortColumn must be a valid subitem index for every row
 * compared.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace usb_cubby
{
	// Sorts a ListView by the text of column SortColumn, case-insensitively
	public class ListViewColumnSorter : IComparer
	{
		public int SortColumn = 0;
		public SortOrder Order = SortOrder.None;

		public int Compare(object x, object y)
		{
			if ( this.Order == SortOrder.None )
				return 0;
			int result = string.Compare(((ListViewItem)x).SubItems[this.SortColumn].Text,
				((ListViewItem)y).SubItems[this.SortColumn].Text, true);
			// Descending negates the case-insensitive result, which reverses the order.
			return this.Order == SortOrder.Descending ? -result : result;
		}
	}
}
