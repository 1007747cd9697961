/*
 * Renders a module's current slides as an HTML list and starts the Unoslider jQuery plugin on it.
 * Page_Load reads the module settings with built-in defaults and fetches the enabled, in-date
 * items. It writes a ul of li entries, each an img that may be wrapped in a link. It then
 * registers the theme stylesheet, the plugin script and a startup script built from the same
 * settings. The list id and the script's selector both carry the module id, which keeps several
 * instances on one page apart.
 */
namespace Bravatia.Modules.Unoslider
{
    using Components;
    using DotNetNuke.Common;
    using DotNetNuke.Entities.Modules;
    using DotNetNuke.Entities.Modules.Actions;
    using DotNetNuke.Security;
    using DotNetNuke.Services.Exceptions;
    using DotNetNuke.Services.Localization;
    using DotNetNuke.Web.Client.ClientResourceManagement;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Xml;

    public class View : UnosliderModuleBase, IActionable
    {

        /// <summary>
        /// "flash" and "fade" pass through alone. Any other value is read as two hyphen-joined
        /// parts, so "x-y" gives "transition: 'x', variation: 'y', ". A value with no hyphen throws
        /// at [1], and Page_Load's catch handles it. The trailing comma lets the next option
        /// follow.
        /// </summary>
        private string GetTransition(string transition)
        {

            switch (transition)
            {
                case "flash":
                    return "transition: 'flash', ";

                case "fade":
                    return "transition: 'fade', ";

                default:
                    return string.Format("transition: '{0}', variation: '{1}', ", transition.Split('-')[0], transition.Split('-')[1]);
            }
        }

        /// <summary>
        /// Follows the same rule as GetTransition: "ichess" and "random" stand alone, and "x-y"
        /// becomes pattern 'x', direction 'y'.
        /// </summary>
        private string GetPattern(string pattern)
        {

            switch (pattern)
            {
                case "ichess":
                    return "pattern: 'ichess', ";

                case "random":
                    return "pattern: 'random', ";

                default:
                    return string.Format("pattern: '{0}', direction: '{1}', ", pattern.Split('-')[0], pattern.Split('-')[1]);

            }
        }

        public string ResolveURL(string url)
        {
            if (url.ToLower().StartsWith("fileid="))
            {
                return Globals.LinkClick(url, TabId, ModuleId, false);
            }
            else if (url.Length < 7)
            {
                return Globals.LinkClick(url, TabId, ModuleId, false);
            }
            else
            {
                return url;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Settings are pasted unquoted into the script, so each one must be a valid
                // JavaScript literal: numbers for sizes, speeds and counts, and true or false for
                // flags. A default applies only when the key is absent.
                string width = "1200";
                if (Settings.Contains("Width"))
                {
                    width = Settings["Width"].ToString();
                }
                string height = "450";
                if (Settings.Contains("Height"))
                {
                    height = Settings["Height"].ToString();
                }
                string theme = "basic";
                if (Settings.Contains("Theme"))
                {
                    theme = Settings["Theme"].ToString();
                }
                string scale = "true";
                if (Settings.Contains("Scale"))
                {
                    scale = Settings["Scale"].ToString();
                }
                string tooltip = "true";
                if (Settings.Contains("Tooltip"))
                {
                    tooltip = Settings["Tooltip"].ToString();
                }
                string shownavigation = "true";
                if (Settings.Contains("ShowNavigation"))
                {
                    shownavigation = Settings["ShowNavigation"].ToString();
                }
                string navigationAutoHide = "true";
                if (Settings.Contains("NavigationAutoHide"))
                {
                    navigationAutoHide = Settings["NavigationAutoHide"].ToString();
                }
                string autostart = "true";
                if (Settings.Contains("Autostart"))
                {
                    autostart = Settings["Autostart"].ToString();
                }
                string verticalBlocks = "9";
                if (Settings.Contains("VerticalBlocks"))
                {
                    verticalBlocks = Settings["VerticalBlocks"].ToString();
                }
                string horizontalBlocks = "3";
                if (Settings.Contains("HorizontalBlocks"))
                {
                    horizontalBlocks = Settings["HorizontalBlocks"].ToString();
                }
                string slideShowSpeed = "4";
                if (Settings.Contains("SlideShowSpeed"))
                {
                    slideShowSpeed = Settings["SlideShowSpeed"].ToString();
                }
                string animationSpeed = "500";
                if (Settings.Contains("AnimationSpeed"))
                {
                    animationSpeed = Settings["AnimationSpeed"].ToString();
                }
                string animationDelay = "50";
                if (Settings.Contains("AnimationDelay"))
                {
                    animationDelay = Settings["AnimationDelay"].ToString();
                }
                string transition = "fade";
                if (Settings.Contains("Transition"))
                {
                    transition = Settings["Transition"].ToString();
                }
                string patterns = "random";
                if (Settings.Contains("Patterns"))
                {
                    patterns = Settings["Patterns"].ToString();
                }

                List<Components.Item> Items = ItemController.Instance.GetItemsByFilter(ModuleId).ToList();
                // With no items, nothing is rendered and no stylesheet or script is registered.
                if (Items.Count < 1)
                {
                    // do not add the LiteralControl if there are no items to show
                    return;
                }

                StringBuilder sb = new StringBuilder();
                // The wrapper writes the markup into sb, which becomes the LiteralControl text
                // below.
                XmlTextWriter xmlTextWriter = new XmlTextWriter(new StringWriterWithEncoding(sb, Encoding.UTF8));

                // Opt for a more legible code by choosing "XmlFormatting.Indented"
                xmlTextWriter.Formatting = Formatting.Indented;

                // Initialize content
                xmlTextWriter.WriteStartElement("ul");
                // The script's selector must match this id.
                xmlTextWriter.WriteAttributeString("id", "unoslider" + ModuleId.ToString());
                // The theme name is also used as the stylesheet's folder under Resources/themes,
                // so it must match that folder.
                xmlTextWriter.WriteAttributeString("class", "unoslider " + theme);

                foreach (Components.Item Item in Items)
                {
                    xmlTextWriter.WriteStartElement("li");
                    // content
                    if (!string.IsNullOrEmpty(Item.Url))
                    {
                        // create a href element
                        xmlTextWriter.WriteStartElement("a");
                        xmlTextWriter.WriteAttributeString("href", ResolveURL(Item.Url));
                        // This tests only that the setting is non-empty, so "false" still adds the
                        // caption attributes here and on the img.
                        if (!string.IsNullOrEmpty(tooltip))
                        {
                            xmlTextWriter.WriteAttributeString("title", Item.Caption);
                        }
                        if (Item.UrlNewWindow)
                        {
                            xmlTextWriter.WriteAttributeString("target", "_blank");
                        }
                    }

                    xmlTextWriter.WriteStartElement("img");
                    xmlTextWriter.WriteAttributeString("src", Item.Image);
                    if (!string.IsNullOrEmpty(tooltip))
                    {
                        xmlTextWriter.WriteAttributeString("title", Item.Caption);
                        xmlTextWriter.WriteAttributeString("alt", Item.Caption);
                    }
                    xmlTextWriter.WriteEndElement();

                    // Closes the link opened under the same condition, so the a and li elements
                    // stay balanced.
                    if (!string.IsNullOrEmpty(Item.Url))
                    {
                        xmlTextWriter.WriteEndElement();
                    }
                    xmlTextWriter.WriteEndElement();
                }
                xmlTextWriter.WriteEndElement();

                Controls.Add(new LiteralControl(sb.ToString()));

                // attach default style-sheet
                ClientResourceManager.RegisterStyleSheet(Page, ResolveUrl("Resources/themes/" + theme + "/theme.css"));

                // attach main Unoslider script
                ClientResourceManager.RegisterScript(Page, ResolveUrl("Resources/js/unoslider.js"));

                // With the defaults, this begins "width: 1200,height: 450,scale: true,tooltip:
                // true,".
                string script = "";
                script += "$( document ).ready(function() {";
                script += "$('#unoslider" + ModuleId.ToString() + "').unoslider({";

                script += string.Format("width: {0},", width);
                script += string.Format("height: {0},", height);
                script += string.Format("scale: {0},", scale);
                script += string.Format("tooltip: {0},", tooltip);

                // Only the exact text "true" turns navigation on, and any other value switches it
                // off.
                if (shownavigation == "true")
                {
                    script += "navigation: { autohide: " + navigationAutoHide + "},";
                }
                else
                {
                    script += "navigation: false,";
                }

                script += "slideshow: {";
                script += string.Format("speed: {0},", slideShowSpeed);
                script += string.Format("autostart: {0},", autostart);
                script += "},";

                script += "block: {";
                script += string.Format("vertical: {0},", verticalBlocks);
                script += string.Format("horizontal: {0}", horizontalBlocks);
                script += "},";

                script += "animation: {";
                // Both fragments end with ", ", so the speed and delay options follow them
                // directly.
                script += this.GetTransition(transition);
                script += this.GetPattern(patterns);
                script += string.Format("speed: {0},", animationSpeed);
                script += string.Format("delay: {0}", animationDelay);
                script += "}";

                script += "});";
                script += "});";
                // The key includes the module id, so each instance registers its own script.
                // Passing true makes ASP.NET add the script tags.
                Page.ClientScript.RegisterStartupScript(Page.GetType(), "Unoslider-" + ModuleId.ToString(), script, true);

            }
            catch (Exception exc)
            {
                // Passes any exception thrown above, including one from a malformed Transition or
                // Patterns value, to DNN's module-load exception handling.
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        #region IActionable Members
        public ModuleActionCollection ModuleActions
        {
            get
            {
                ModuleActionCollection Actions = new ModuleActionCollection();

                // Adds one visible menu entry titled by the localized "EditModule" text. It opens
                // the "Manage" control in the same window for users with Edit access.
                Actions.Add(GetNextActionID(), Localization.GetString("EditModule", LocalResourceFile), ModuleActionType.AddContent, "", "", EditUrl("Manage"), false, SecurityAccessLevel.Edit, true, false);

                return Actions;
            }
        }

        #endregion
    }
}
