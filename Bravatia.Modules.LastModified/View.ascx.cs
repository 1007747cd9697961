/*
 * Renders a single "last modified" line for the module. Page_Load reads the Scope, Text and
 * DateTimeFormat module settings, falling back to built-in defaults when a setting is absent. It
 * then takes either a portal-wide date from the database through ItemController or the current
 * page's own modified date. It formats that date and adds it as a literal control. In page scope,
 * superusers and Administrators get a button whose click handler updates the current page and
 * redirects to its URL.
 */
using System;
using System.Web.UI;
using Bravatia.Modules.LastModified.Components;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Entities.Users;
using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;
using DotNetNuke.UI.Skins.Controls;

// ReSharper disable once CheckNamespace
namespace Bravatia.Modules.LastModified {

    /// Summary description for View.
    public class View : DotNetNuke.Entities.Modules.PortalModuleBase {

        /// <summary>
        /// Page_Load makes this visible only in page scope for signed-in superusers or
        /// Administrators.
        /// </summary>
        protected global::System.Web.UI.WebControls.ImageButton cmdUpdate;

        /// <summary>
        /// Handles the <see cref="E:Init" /> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected override void OnInit(EventArgs e) {
            base.OnInit(e);
        }

        #region Event Handlers
        /// Summary description for Page_Load.
        protected void Page_Load(object sender, EventArgs e) {
            try {
                // Any Scope other than exactly "Portal" (case-sensitive) uses the current page's
                // date.
                string Scope = "Portal";
                if (Settings.Contains("Scope")) {
                    Scope = Settings["Scope"].ToString();
                }
                // Text is a composite format string whose {0} receives the formatted date;
                // unbalanced braces make string.Format throw.
                string Text = "Last Modified On: {0}";
                if (Settings.Contains("Text")) {
                    Text = Settings["Text"].ToString();
                }
                // hh is a 12-hour clock with no AM/PM designator, and no year is shown.
                string DateTimeFormat = "dddd dd MMMM hh:mm";
                if (Settings.Contains("DateTimeFormat")) {
                    DateTimeFormat = Settings["DateTimeFormat"].ToString();
                }

                DateTime lastModified;
                if (Scope == "Portal") {
                    lastModified = ItemController.Instance.GetLastModified(PortalId);
                }
                else {
                    lastModified = TabController.CurrentPage.LastModifiedOnDate;
                    // A UserID above zero excludes anonymous visitors before the role checks.
                    if (UserInfo.UserID > 0) {
                        //only show the update button to logged in admins
                        if (UserInfo.IsSuperUser || UserInfo.IsInRole("Administrators")) {
                            cmdUpdate.Visible = true;
                        }
                    }
                }

                // The date is formatted first, and the resulting string is then substituted into
                // Text.
                string TextNew = lastModified.ToString(DateTimeFormat);
                TextNew = string.Format(Text, TextNew);
                var objLiteral = new LiteralControl(TextNew);
                Controls.Add(objLiteral);

            } catch (Exception exc) {
                // Settings, database and format errors are all routed to DNN's module load
                // exception handling.
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        protected void CmdUpdate_Click(object sender, EventArgs e)
        {
            ServiceLocator<ITabController, TabController>.Instance.UpdateTab(TabController.CurrentPage);
            // Redirecting starts a fresh request, so Page_Load renders the page again.
            Response.Redirect(TabController.CurrentPage.FullUrl);
        }

        #endregion
    }
}
