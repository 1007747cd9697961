/*
 * Settings page for the slider. LoadSettings fills the form from the stored module settings on
 * first load, and UpdateSettings writes each field back as a module setting under the same key.
 * The theme list is built from the names of the subdirectories of Resources/themes under the
 * control's path. "inline" is preselected when present, before any stored Theme overrides it. Keys
 * missing from Settings leave the markup defaults in place. Errors in either direction go to the
 * module-load exception handler.
 */
using System;
using System.IO;
using System.Web.UI.WebControls;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;

namespace Bravatia.Modules.Unoslider
{
    public partial class Settings : UnosliderModuleSettingsBase
    {
        #region Event Management
        public override void LoadSettings()
        {
            try
            {
                // Binds only on the first request, so postbacks keep the user's edits.
                if (!Page.IsPostBack)
                {
                    BindThemes();

                    // The themes must be bound first, because selecting a value needs the list to
                    // be filled.
                    if (ddlTheme.Items.FindByText("inline") != null)
                    {
                        ddlTheme.SelectedValue = "inline";
                    }

                    if (Settings.Contains("Width"))
                        txtWidth.Text = Settings["Width"].ToString();

                    if (Settings.Contains("Height"))
                        txtHeight.Text = Settings["Height"].ToString();

                    if (Settings.Contains("Theme"))
                        ddlTheme.SelectedValue = Settings["Theme"].ToString();

                    if (Settings.Contains("Scale"))
                        ddlScale.SelectedValue = Settings["Scale"].ToString();

                    if (Settings.Contains("Tooltip"))
                        ddlTooltip.SelectedValue = Settings["Tooltip"].ToString();

                    if (Settings.Contains("ShowNavigation"))
                        ddlShowNavigation.SelectedValue = Settings["ShowNavigation"].ToString();

                    if (Settings.Contains("NavigationAutoHide"))
                        ddlNavigationAutoHide.SelectedValue = Settings["NavigationAutoHide"].ToString();

                    if (Settings.Contains("Autostart"))
                        ddlAutostart.SelectedValue = Settings["Autostart"].ToString();

                    if (Settings.Contains("VerticalBlocks"))
                        ddlVerticalBlocks.SelectedValue = Settings["VerticalBlocks"].ToString();

                    if (Settings.Contains("HorizontalBlocks"))
                        ddlHorizontalBlocks.SelectedValue = Settings["HorizontalBlocks"].ToString();

                    if (Settings.Contains("SlideShowSpeed"))
                        txtSlideShowSpeed.Text = Settings["SlideShowSpeed"].ToString();

                    if (Settings.Contains("AnimationSpeed"))
                        txtAnimationSpeed.Text = Settings["AnimationSpeed"].ToString();

                    if (Settings.Contains("AnimationDelay"))
                        txtAnimationDelay.Text = Settings["AnimationDelay"].ToString();

                    // Transition and Patterns are set through Text, which on a drop-down selects
                    // the item with that value, the same as SelectedValue.
                    if (Settings.Contains("Transition"))
                        ddlTransition.Text = Settings["Transition"].ToString();

                    if (Settings.Contains("Patterns"))
                        ddlPatterns.Text = Settings["Patterns"].ToString();
                }
            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        /// <summary>
        /// Saves every field as text under the key LoadSettings reads back, so the two methods must
        /// keep the same key names.
        /// </summary>
        public override void UpdateSettings()
        {
            try
            {
                var controller = new ModuleController();

                controller.UpdateModuleSetting(ModuleId, "Width", txtWidth.Text);
                controller.UpdateModuleSetting(ModuleId, "Height", txtHeight.Text);
                controller.UpdateModuleSetting(ModuleId, "Theme", ddlTheme.SelectedValue);
                controller.UpdateModuleSetting(ModuleId, "Scale", ddlScale.SelectedValue);
                controller.UpdateModuleSetting(ModuleId, "Tooltip", ddlTooltip.SelectedValue);
                controller.UpdateModuleSetting(ModuleId, "ShowNavigation", ddlShowNavigation.SelectedValue);
                controller.UpdateModuleSetting(ModuleId, "NavigationAutoHide", ddlNavigationAutoHide.SelectedValue);
                controller.UpdateModuleSetting(ModuleId, "Autostart", ddlAutostart.SelectedValue);
                controller.UpdateModuleSetting(ModuleId, "VerticalBlocks", ddlVerticalBlocks.SelectedValue);
                controller.UpdateModuleSetting(ModuleId, "HorizontalBlocks", ddlHorizontalBlocks.SelectedValue);
                controller.UpdateModuleSetting(ModuleId, "SlideShowSpeed", txtSlideShowSpeed.Text);
                controller.UpdateModuleSetting(ModuleId, "AnimationSpeed", txtAnimationSpeed.Text);
                controller.UpdateModuleSetting(ModuleId, "AnimationDelay", txtAnimationDelay.Text);
                controller.UpdateModuleSetting(ModuleId, "Transition", ddlTransition.SelectedValue);
                controller.UpdateModuleSetting(ModuleId, "Patterns", ddlPatterns.SelectedValue);
            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Adds one drop-down entry per theme folder, with the directory name as both text and
        /// value.
        /// </summary>
        private void BindThemes()
        {
            var template = Server.MapPath(ControlPath + "\\Resources\\themes\\");

            var themeNames = DirectoryList(template);
            for (int i = 0; i < themeNames.Count; i++)
            {
                ddlTheme.Items.Add(themeNames[i].ToString());
            }
        }

        /// <summary>
        /// Returns the names of the immediate subdirectories of TemplateFolders, in the order
        /// GetDirectories gives them; files are ignored.
        /// </summary>
        private System.Collections.ArrayList DirectoryList(string TemplateFolders)
        {
            var arrPath = new System.Collections.ArrayList();
            var di = new DirectoryInfo(TemplateFolders);
            DirectoryInfo[] dirs = di.GetDirectories();

            foreach (var dir in dirs)
            {
                arrPath.Add(dir.Name);
            }

            return arrPath;
        }
        #endregion

    }
}
