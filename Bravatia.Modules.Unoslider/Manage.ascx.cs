/*
 * Lists the module's slides in a repeater and handles its edit and delete commands. OnInit points
 * the add link at the Edit control and the cancel link at the page. Data is bound on first load
 * and again after each delete. FormatImageURL, FormatCaption and FormatDate are public so the
 * repeater markup can call them per row. Each of them sends exceptions to the module-load handler
 * and returns a fallback value instead.
 */
using System;

using DotNetNuke.Services.Exceptions;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Common;

using Bravatia.Modules.Unoslider.Components;
using DotNetNuke.Common.Utilities;

namespace Bravatia.Modules.Unoslider
{
    public partial class Manage : UnosliderModuleBase
    {
        private void BindData()
        {
            var items = ItemController.Instance.GetItems(ModuleId);
            grdItems.DataSource = items;
            grdItems.DataBind();
        }

        #region Event Management

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            addItemButton.NavigateUrl = EditUrl("Edit");
            CancelButton.NavigateUrl = Globals.NavigateURL();
        }

        protected void Page_Load(System.Object sender, EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack) BindData();
            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }

        /// <summary>
        /// Builds a 160x120 thumbnail URL through the DNN image handler on the current domain. The
        /// cdv value is the current time to the second, so each render yields a fresh URL. An empty
        /// url, or an exception, yields the module's no-image picture.
        /// </summary>
        public string FormatImageURL(string url)
        {
            try
            {
                if (!String.IsNullOrEmpty(url))
                {
                    var homeUrl = Globals.AddHTTP(Globals.GetDomainName(Request));
                    const string handler = "/DnnImageHandler.ashx?mode=file&file={0}&h=120&w=160&cdv={1}";
                    var cachebuster = DateTime.Now.ToString("yyyyMMddHHmmss");

                    return homeUrl + string.Format(handler, url, cachebuster);
                }
            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
            return ResolveUrl("Resources/Images/no-image.png");
        }
        
        /// <summary>
        /// Decodes HTML entities, then strips tags, then cuts the text to 100 characters via
        /// Utils.Substring. If nothing is left after stripping, it returns an empty string.
        /// </summary>
        public string FormatCaption(string Caption)
        {
            try
            {
                Caption = Server.HtmlDecode(Caption);
                Caption = Utils.StripHtml(Caption);
                if (!String.IsNullOrEmpty(Caption))
                {
                    return Utils.Substring(Caption, 100);
                }
            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }

            return "";
        }

        /// <summary>
        /// Formats the date as yyyy/MM/dd HH:mm; the framework's null date gives an empty string.
        /// </summary>
        public string FormatDate(DateTime dateTime)
        {
            string result = string.Empty;
            try
            {
                if (Null.IsNull(dateTime) == false)
                {
                    result = dateTime.ToString("yyyy/MM/dd HH:mm");
                }
            }
            catch (Exception exc) //Module failed to load
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
            return result;
        }

        #endregion

        /// <summary>
        /// CommandName is compared lower-cased, and CommandArgument carries the slide's ItemId.
        /// Edit redirects to the Edit control with ItemId in the query string. Delete removes the
        /// slide only if it still exists for this module, then rebinds the list. Other command
        /// names are ignored.
        /// </summary>
        protected void grdItems_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e)
        {
            switch (e.CommandName.ToLower())
            {
                case "edit":
                    //redirect to the Edit page to update the record.
                    Response.Redirect(EditUrl("ItemId", e.CommandArgument.ToString(), "Edit"));
                    break;
                case "delete":
                    try
                    {
                        var itemId = Convert.ToInt32(e.CommandArgument.ToString());

                        if (ItemController.Instance.GetItem(itemId, ModuleId) != null)
                        {
                            ItemController.Instance.DeleteItem(itemId, ModuleId);
                        }

                        BindData();
                    }
                    catch (Exception exc) //Module failed to load
                    {
                        Exceptions.ProcessModuleLoadException(this, exc);
                    }

                    break;
            }
        }
    }
}
