/*
 * Compares two ListView items by the text of one column, ignoring case under fixed en-US rules.
 */
using System;
using System.Collections;
using System.Windows.Forms ;
using System.Globalization;
	
namespace Util.Windows
{
	public sealed class ListViewMultiSort : IComparer
	{
		public int CurrentColumn = 0 ;

		public ListViewMultiSort ()
		{	
		}

		public int Compare (Object x, Object y)
		{
			ListViewItem aItem = (ListViewItem) x ;
			ListViewItem yItem = (ListViewItem) y ;

			// Items that lack the column compare as equal; for example, CurrentColumn 2 needs
			// three subitems in both items.
			if (CurrentColumn + 1 > Math.Min(aItem.SubItems.Count, yItem.SubItems.Count)) {
				return 0 ;
			}

			int result = 0 ;

			try {
				// Want to ignore case, do string culture comparison not compareordinal
				result = string.Compare(aItem.SubItems[CurrentColumn].Text, yItem.SubItems[CurrentColumn].Text, true, new CultureInfo("en-US", false)) ;
			}
			catch (Exception ex) {
				// A failed comparison is logged and treated as equal.
				Console.Error.WriteLine("ListViewMultiSort::{0}", ex.Message) ;
			}

			return result ;
		}
	}
}
