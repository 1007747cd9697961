using System;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Exceptions;

namespace Bravatia.Modules.LastModified {
    /// Summary description for Settings.
    public class Settings : ModuleSettingsBase {

        #region Web Form Designer Generated Code
        /// <summary>
        /// The label control lblScope.
        /// </summary>
        protected global::System.Web.UI.UserControl lblScope;
        ///<summary>
        /// The DropDownList control ddlScope.
        ///</summary>
        ///<remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        ///</remarks>
        protected global::System.Web.UI.WebControls.DropDownList ddlScope;
        /// <summary>
        /// The label control lblText.
        /// </summary>
        protected global::System.Web.UI.UserControl lblText;
        /// <summary>
        /// The TextBox control txtText.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox txtText;
        /// <summary>
        /// The label control lblDateTimeFormat.
        /// </summary>
        protected global::System.Web.UI.UserControl lblDateTimeFormat;
        /// <summary>
        /// The TextBox control txtDateTimeFormat.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox txtDateTimeFormat;
        #endregion
        #region Base Method Implementations

        /// <summary>
        /// LoadSettings loads the settings from the Database and displays them
        /// </summary>
        public override void LoadSettings() {
            try {
                // Only on first load, so a postback keeps what the user typed instead of
                // overwriting it with stored values.
                if (!Page.IsPostBack) {
                    // A missing key leaves the control at its markup default; View applies its own
                    // fallbacks for missing keys.
                    if (Settings.Contains("Scope")) {
                        // The stored value must match an item in ddlScope, otherwise setting
                        // SelectedValue throws and ends up in the catch below.
                        ddlScope.SelectedValue = Settings["Scope"].ToString();
                    }
                    if (Settings.Contains("Text")) {
                        txtText.Text = Settings["Text"].ToString();
                    }
                    if (Settings.Contains("DateTimeFormat")) {
                        txtDateTimeFormat.Text = Settings["DateTimeFormat"].ToString();
                    }
                }
            } catch (Exception ex) {
                Exceptions.ProcessModuleLoadException(this, ex);
            }
        }

        /// <summary>
        /// UpdateSettings saves the modified settings to the Database
        /// </summary>
        public override void UpdateSettings() {
            try {
                // Each setting is saved separately, so a failure part way leaves the earlier ones
                // already stored.
                var controller = new ModuleController();
                //Update dropdown setting
                controller.UpdateModuleSetting(ModuleId, "Scope", ddlScope.SelectedValue);
                // Empty text is stored as is, and View then shows an empty string rather than its
                // default, because it only checks that the key exists.
                controller.UpdateModuleSetting(ModuleId, "Text", txtText.Text);
                // The format is saved without checking; View applies it to the date when the page
                // renders.
                controller.UpdateModuleSetting(ModuleId, "DateTimeFormat", txtDateTimeFormat.Text);
            } catch (Exception ex) {
                Exceptions.ProcessModuleLoadException(this, ex);
            }
        }
        #endregion
    }
}
