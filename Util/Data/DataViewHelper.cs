/*
 * Computes the next sort string for a list of clicked columns, in the style of a grid header:
 * clicking the same columns again flips each one's direction, and clicking any other columns sorts
 * them ascending.
 */
namespace Util.Data
{
    using System;
    using System.Web;
    using System.Text;

    /// <summary>
    /// Provide functionality to sort Outlook-style (first click ASC; second DESC)
    /// </summary>
    public sealed class DataViewHelper
    {
        public DataViewHelper()
        {
        }
        /// <summary>
        /// For example, current "Name ASC,Date" with requested "Name,Date" gives "Name DESC,Date
        /// DESC", while current "Name DESC" with requested "Date" gives "Date ASC".
        /// </summary>
        public static string SortExpression(string currentSort_, string sortExpression_)
        {
            // An empty current sort splits into one empty entry, which matches no column name, so
            // the requested columns come back ascending.
            if (currentSort_ == null) currentSort_ = string.Empty;
            if (sortExpression_ == null)
            {
                throw new ApplicationException(
                    "Cannot sort on using null sort expression"
                    );
            }
            char[] delimiter = new char[] { ',' };
            string[] sortExpressions = sortExpression_.Split(delimiter);
            string[] currentSorts = currentSort_.Split(delimiter);
            string[] currentSortValues = new string[currentSorts.Length];
            bool directionMatch = true;
            // The columns match only when both lists have the same count and each current column
            // name equals, ordinally and case-sensitively, the requested name at the same
            // position.
            if (sortExpressions.Length != currentSorts.Length)
            {
                directionMatch = false;
            }
            else
            {
                for (int i = 0; i < currentSorts.Length; i++)
                {
                    delimiter = new char[] { ' ' };
                    // Entries are not trimmed: the first piece is the column, and the second, if
                    // present, is its direction.
                    string[] values = currentSorts[i].Split(delimiter);
                    currentSorts[i] = values[0];
                    if (values.Length > 1)
                    {
                        currentSortValues[i] = values[1];
                    }
                    else
                    {
                        currentSortValues[i] = "ASC";
                    }
                    if (!currentSorts[i].Equals(sortExpressions[i]))
                    {
                        directionMatch = false;
                    }
                }
            }
            if (directionMatch)
            {
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < sortExpressions.Length; i++)
                {
                    builder.Append(currentSorts[i]);
                    // Only the exact text "ASC", which is also the default for an entry with no
                    // direction, flips to DESC; any other direction text becomes ASC.
                    if (currentSortValues[i].Equals("ASC"))
                    {
                        builder.Append(" DESC");
                    }
                    else
                    {
                        builder.Append(" ASC");
                    }
                    if (i < (currentSorts.Length - 1))
                    {
                        builder.Append(",");
                    }
                }
                return builder.ToString();
            }
            StringBuilder ascBuilder = new StringBuilder();
            for (int i = 0; i < sortExpressions.Length; i++)
            {
                ascBuilder.Append(sortExpressions[i]).Append(" ASC");
                if (i < (sortExpressions.Length - 1))
                {
                    ascBuilder.Append(",");
                }
            }
            return ascBuilder.ToString();
        }
    }
}
