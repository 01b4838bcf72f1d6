/*
 * Declares just the handler signature for a paging repeater's page-changed event, taking source
 * and arguments.
 */
namespace Veldetix.Util.Web
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    public delegate void PagingRepeaterPageChangedEventHandler(Object source, PagingRepeaterPageChangedEventArgs e);


}
