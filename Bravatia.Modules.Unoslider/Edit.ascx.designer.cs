namespace Bravatia.Modules.Unoslider
{
    public partial class Edit
    {
        protected global::System.Web.UI.UserControl lblIsEnabled;

        protected global::System.Web.UI.WebControls.CheckBox cbIsEnabled;

        protected global::System.Web.UI.UserControl lblfolders;

        protected global::System.Web.UI.WebControls.DropDownList ctlfolders;

        protected global::System.Web.UI.UserControl lblfiles;

        protected global::System.Web.UI.WebControls.DropDownList ctlfiles;

        protected global::System.Web.UI.UserControl lblImage;

        protected global::System.Web.UI.WebControls.FileUpload ctlImage;

        protected global::System.Web.UI.UserControl lblPreview;

        protected global::System.Web.UI.WebControls.Image filepreview;

        protected global::System.Web.UI.UserControl lblCaption;

        protected global::System.Web.UI.WebControls.TextBox txtCaption;

        protected global::System.Web.UI.UserControl lblSortOrder;

        protected global::System.Web.UI.WebControls.TextBox txtSortOrder;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator valSortOrder;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator valSortOrderNumber;

        protected global::System.Web.UI.UserControl lblStartDate;

        protected global::System.Web.UI.WebControls.TextBox diStartDate;

        protected global::System.Web.UI.WebControls.HyperLink hyp_StartDate;

        protected global::System.Web.UI.WebControls.Image img_StartDate;

        protected global::System.Web.UI.UserControl lblEndDate;

        protected global::System.Web.UI.WebControls.TextBox diEndDate;

        protected global::System.Web.UI.WebControls.HyperLink hyp_EndDate;

        protected global::System.Web.UI.WebControls.Image img_EndDate;

        protected global::System.Web.UI.UserControl lblURL;

        protected global::System.Web.UI.WebControls.TextBox ctlURL;

        protected global::System.Web.UI.UserControl lblUrlNewWindow;

        protected global::System.Web.UI.WebControls.CheckBox UrlNewWindow;

        protected global::System.Web.UI.WebControls.LinkButton btnSubmit;

        protected global::System.Web.UI.WebControls.LinkButton btnCancel;
    }
}
