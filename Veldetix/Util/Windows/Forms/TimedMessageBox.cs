namespace Veldetix.Util.Windows.Forms
{
    using System.Windows.Forms;

}
