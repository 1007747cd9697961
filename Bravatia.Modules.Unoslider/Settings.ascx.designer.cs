namespace Bravatia.Modules.Unoslider
{
    public partial class Settings
    {
        protected global::DotNetNuke.UI.UserControls.LabelControl lblWidth;

        protected global::System.Web.UI.WebControls.TextBox txtWidth;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator valWidth;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator valWidthNumber;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblHeight;

        protected global::System.Web.UI.WebControls.TextBox txtHeight;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator valHeight;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator valHeightNumber;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblSlideShowSpeed;

        protected global::System.Web.UI.WebControls.TextBox txtSlideShowSpeed;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator valSlideShowSpeed;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator valSlideShowSpeedNumber;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblTheme;

        protected global::System.Web.UI.WebControls.DropDownList ddlTheme;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblScale;

        protected global::System.Web.UI.WebControls.DropDownList ddlScale;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblTooltip;

        protected global::System.Web.UI.WebControls.DropDownList ddlTooltip;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblShowNavigation;

        protected global::System.Web.UI.WebControls.DropDownList ddlShowNavigation;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblNavigationAutoHide;

        protected global::System.Web.UI.WebControls.DropDownList ddlNavigationAutoHide;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblAutostart;

        protected global::System.Web.UI.WebControls.DropDownList ddlAutostart;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblTransition;

        protected global::System.Web.UI.WebControls.DropDownList ddlTransition;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblPatterns;

        protected global::System.Web.UI.WebControls.DropDownList ddlPatterns;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblVerticalBlocks;

        protected global::System.Web.UI.WebControls.DropDownList ddlVerticalBlocks;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblHorizontalBlocks;

        protected global::System.Web.UI.WebControls.DropDownList ddlHorizontalBlocks;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblAnimationSpeed;

        protected global::System.Web.UI.WebControls.TextBox txtAnimationSpeed;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator valAnimationSpeed;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator valAnimationSpeedNumber;

        protected global::DotNetNuke.UI.UserControls.LabelControl lblAnimationDelay;

        protected global::System.Web.UI.WebControls.TextBox txtAnimationDelay;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator valAnimationDelay;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator valAnimationDelayNumber;
    }
}
