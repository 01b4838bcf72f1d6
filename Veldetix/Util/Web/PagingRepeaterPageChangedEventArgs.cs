namespace Veldetix.Util.Web
{
    using System;

    /// <summary>
    /// The page a paged web list changes to.
    /// </summary>
    public class PagingRepeaterPageChangedEventArgs : EventArgs
    {
        private int _newPageIndex;

        public PagingRepeaterPageChangedEventArgs(int newPageIndex)
        {
            _newPageIndex = newPageIndex;
        }

        public int NewPageIndex
        {
            get { return _newPageIndex; }
        }
    }
}
