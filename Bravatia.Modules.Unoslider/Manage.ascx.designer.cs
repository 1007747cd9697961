namespace Bravatia.Modules.Unoslider
{
    public partial class Manage
    {
        protected global::System.Web.UI.WebControls.Repeater grdItems;

        protected global::System.Web.UI.WebControls.HyperLink addItemButton;

        protected global::System.Web.UI.WebControls.HyperLink CancelButton;
    }
}
