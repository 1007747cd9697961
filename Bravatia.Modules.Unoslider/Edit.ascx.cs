/*
 * Edits one slide of the module. On first load it fills a folder drop-down with the portal folders
 * the user may use and a file drop-down with that folder's image files. When the query string
 * carries an ItemId, it also fills the form from the stored slide. Changing the folder rebinds the
 * file list, and choosing a file shows it in the preview image. On submit the slide takes either a
 * newly uploaded file, saved into the selected folder, or the URL picked in the file list, and is
 * then created or updated before redirecting to the Manage view. BindFiles reads the preview's
 * visibility, so whether the preview is shown before binding decides whether the first file gets
 * auto-selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using DotNetNuke.Common;
using DotNetNuke.Common.Utilities;
using DotNetNuke.ComponentModel;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.FileSystem;
using DotNetNuke.Services.Localization;
using DotNetNuke.UI.Skins;
using DotNetNuke.UI.Skins.Controls;
using Item = Bravatia.Modules.Unoslider.Components.Item;
using ItemController = Bravatia.Modules.Unoslider.Components.ItemController;
using Calendar = DotNetNuke.Common.Utilities.Calendar;
using DotNetNuke.Security;

namespace Bravatia.Modules.Unoslider
{
    public partial class Edit : UnosliderModuleBase
    {
        #region Private Methods
        /// <summary>
        /// Appends to ctlfolders, depth first, the folder at path root and each subfolder the user
        /// may see, prefixing each name with level to show nesting. A folder is listed when the
        /// user is a superuser, is in the portal administrator role or holds WRITE on it. Its
        /// children are walked only when it is listed, so an unlisted folder hides its whole
        /// subtree. Example: a root holding Images, which holds Slides, yields Root, ...Images,
        /// ......Slides.
        /// </summary>
        private void BindFolders(string root = "", string level = "")
        {
            // List Top Level Folder
            var folder = FolderManager.Instance.GetFolder(PortalSettings.PortalId, root);

            // List SubFolder
            var subFolders = FolderManager.Instance.GetFolders(folder);
            var subFoldersList = subFolders.ToList();

            // Get the User Folder
            var userFolders = FolderManager.Instance.GetFolders(PortalSettings.PortalId, "WRITE", UserInfo.UserID);

            // Add Root Folder so user can upload directly to the top level
            if (string.IsNullOrEmpty(root))
            {
                // Only the outermost call adds the portal root; it shows "Root" when the folder
                // has no display name.
                ctlfolders.Items.Add(new ListItem()
                {
                    Text = (!String.IsNullOrEmpty(folder.DisplayName)) ? folder.DisplayName : "Root",
                    Value = folder.FolderID.ToString()
                });
                level += "...";
            }

            foreach (IFolderInfo folderInfo in subFoldersList)
            {
                if (UserInfo.IsSuperUser ||
                    UserInfo.IsInRole(PortalSettings.AdministratorRoleName) ||
                    (userFolders.Where(F => F.FolderID == folderInfo.FolderID).Count() > 0))
                {
                    ctlfolders.Items.Add(new ListItem()
                    {
                        Text = level + folderInfo.DisplayName,
                        Value = folderInfo.FolderID.ToString()
                    });
                    
                    if (folderInfo.HasChildren)
                    {
                        // Recurses with the child's path as the new root and one more "..." of
                        // indent.
                        BindFolders(folderInfo.FolderPath, level + "...");
                    }
                }
            }
        }

        /// <summary>
        /// Replaces ctlfiles with the image files of the folder with id folderId. Each entry shows
        /// the file name and carries the file's URL as its value, which is what a slide stores as
        /// its Image.
        /// </summary>
        private void BindFiles(int folderId)
        {
            ctlfiles.Items.Clear();
            string[] validExtensions = { "jpeg", "jpg", "bmp", "gif", "png" };

            IFolderInfo folder = FolderManager.Instance.GetFolder(folderId);
            // The extension is lower-cased and stripped of dots before matching, so ".JPG" and
            // "jpg" both pass; other file types are dropped.
            var files = FolderManager.Instance.GetFiles(folder).Where(F => validExtensions.Contains(F.Extension.ToLower().Replace(".", ""))).ToList();

            foreach (var file in files)
            {
                ctlfiles.Items.Add(new ListItem()
                {
                    Text = file.FileName,
                    Value = FileManager.Instance.GetUrl(file)
                });
            }

            // The first file is selected automatically only once the preview has been made
            // visible; a folder with no image files leaves nothing selected.
            if (filepreview.Visible == true)
            {
                ctlfiles.SelectedIndex = (ctlfiles.Items.Count > 0) ? 0 : -1;
                filepreview.ImageUrl = ctlfiles.SelectedValue;
            }
        }
        #endregion
        #region Event Management

        /// <summary>
        /// The popup calendar links are set on every request, postbacks included. Binding and
        /// loading the slide run only on the first request, and any exception goes to the
        /// module-load error handler.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
		{
            hyp_StartDate.NavigateUrl = Calendar.InvokePopupCal(diStartDate);
            hyp_EndDate.NavigateUrl = Calendar.InvokePopupCal(diEndDate);
            try
            {
                if (!Page.IsPostBack)
                {
                    BindFolders();
                    // Selects the first entry, which is the root folder added by BindFolders.
                    ctlfolders.SelectedIndex = 0;

                    // ItemId is -1 when the query string has none, so this branch only runs when
                    // an existing slide is being edited.
                    if (ItemId > 0)
                    {
						var item = ItemController.Instance.GetItem(ItemId, ModuleId);

                        if (item != null)
                        {
                            txtSortOrder.Text = item.SortOrder.ToString();
                            cbIsEnabled.Checked = item.IsEnabled;
                            // Dates at the framework's null value leave the text box blank; the
                            // others show as yyyy/MM/dd.
                            if (!Null.IsNull(item.StartDate))
                            {
                                diStartDate.Text = item.StartDate.ToString("yyyy/MM/dd");
                            }
                            if (!Null.IsNull(item.EndDate))
                            {
                                diEndDate.Text = item.EndDate.ToString("yyyy/MM/dd");
                            }
                            txtCaption.Text = item.Caption;

                            ctlURL.Text = item.Url;

                            if (item.Url != null)
                            {
                                if (item.UrlNewWindow)
                                {
                                    UrlNewWindow.Checked = true;
                                }
                            }
                            
                            // The stored Image is a URL, so its folder has to be recovered from
                            // the URL before the drop-downs can be reselected; there are two URL
                            // shapes.
                            var imageBasePath = "/" + PortalSettings.PortalId.ToString() + "/";
                            var itemImageUrl = item.Image;
                            if (itemImageUrl.Contains("fileticket="))
                            {
                                // For a fileticket URL, the text between "fileticket=" and the
                                // next "&" is decrypted with the portal GUID into a file id, and
                                // that file's folder and file list are selected. If parsing fails,
                                // fileId stays 0.
                                itemImageUrl = itemImageUrl.Substring(itemImageUrl.IndexOf("fileticket=") + ("fileticket=").Length);
                                itemImageUrl = itemImageUrl.Substring(0, itemImageUrl.IndexOf("&"));

                                int fileId;
                                int.TryParse(UrlUtils.DecryptParameter(itemImageUrl, PortalSettings.GUID.ToString()), out fileId);
                                var file = FileManager.Instance.GetFile(fileId);

                                ctlfolders.SelectedValue = file.FolderId.ToString();
                                BindFiles(file.FolderId);
                                ctlfiles.SelectedValue = item.Image;
                            }
                            else
                            {
                                // Otherwise the URL is cut after its last "/" and everything up to
                                // and including the "/{portalId}/" segment is dropped, leaving a
                                // folder path relative to the portal. Example for portal 0:
                                // "/Portals/0/Images/a.jpg" becomes "/Portals/0/Images/" and then
                                // "Images/".
                                itemImageUrl = itemImageUrl.Substring(0, itemImageUrl.LastIndexOf("/") + 1);
                                itemImageUrl = itemImageUrl.Substring(itemImageUrl.IndexOf(imageBasePath) + imageBasePath.Length);
                                var folder = FolderManager.Instance.GetFolder(PortalId, itemImageUrl);
                                ctlfolders.SelectedValue = folder.FolderID.ToString();
                                BindFiles(folder.FolderID);
                                ctlfiles.SelectedValue = item.Image;
                            }

                            // The preview is shown only after BindFiles has run, so the stored
                            // image, not the list's first file, ends up selected and previewed.
                            filepreview.Visible = true;
                            filepreview.ImageUrl = item.Image;
                        }
                    }
                    else
                    {
                       // For a new slide, list the image files of the root folder selected above.
                       BindFiles(Convert.ToInt32(ctlfolders.SelectedValue));
                    }
                }
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
		}

		/// <summary>
		/// Loads the slide being edited, or starts a new one, then fills it from the form, saves it
		/// and returns to Manage. A new slide posted with no file input is refused with a localized
		/// error message.
		/// </summary>
		protected void btnSubmit_Click(object sender, EventArgs e)
		{
			var item = new Item();
			var itemController = new ItemController();

            if (ItemId > 0)
            {
                // A slide deleted meanwhile is saved as a new one.
                item = itemController.GetItem(ItemId, ModuleId) ?? item;
            }
            else if (ctlImage.PostedFile == null)
            {
                //if this is a new image
                Skin.AddModuleMessage(this, LocalizeString("ImageError"), ModuleMessage.ModuleMessageType.RedError);
                return;
            }

			// An upload with a file name takes precedence over the file list: it is added to the
			// selected folder and its URL is stored. If AddFile returns null, Image keeps its
			// earlier value.
			if (ctlImage.PostedFile != null && !string.IsNullOrEmpty(ctlImage.PostedFile.FileName))
			{
                var folder = FolderManager.Instance.GetFolder(Convert.ToInt32(ctlfolders.SelectedValue));
				var savedFile = FileManager.Instance.AddFile(folder, ctlImage.PostedFile.FileName, ctlImage.PostedFile.InputStream);
                
				if (savedFile != null)
				{
					item.Image = FileManager.Instance.GetUrl(savedFile);
                }
            }
            else
            {
                // With no upload, the URL chosen in ctlfiles becomes the image.
                item.Image = ctlfiles.SelectedValue;
            }
            
			item.IsEnabled = cbIsEnabled.Checked;
			item.SortOrder = Convert.ToInt32(txtSortOrder.Text);
            // A blank start date defaults to now, and a blank end date to five years from now.
            item.StartDate = (!string.IsNullOrEmpty(diStartDate.Text)) ? Convert.ToDateTime(diStartDate.Text) : DateTime.Now;
            item.EndDate = (!string.IsNullOrEmpty(diEndDate.Text)) ? Convert.ToDateTime(diEndDate.Text) : DateTime.Now.AddYears(5);
			item.Caption = txtCaption.Text;
			item.Url = ctlURL.Text;
            item.UrlNewWindow = UrlNewWindow.Checked;
			item.LastModifiedOnDate = DateTime.Now;
			item.LastModifiedByUserId = UserId;
			item.ModuleId = ModuleId;

			// Only a slide loaded from storage has an id above zero. A new Item, including the
			// fallback for a slide that was not found, is created instead, and only then are the
			// creator fields set.
			if(item.ItemId > 0)
			{
				itemController.UpdateItem(item);
			}
			else
			{
				item.CreatedByUserId = UserId;
                item.CreatedOnDate = DateTime.Now;
				itemController.CreateItem(item);
			}

			Response.Redirect(Globals.NavigateURL("Manage", "mid=" + ModuleId.ToString()));
		}

		protected void btnCancel_Click(object sender, EventArgs e)
		{
            Response.Redirect(Globals.NavigateURL("Manage", "mid=" + ModuleId.ToString()));
		}

        /// <summary>
        /// Rebuilds the file list whenever a different folder is chosen.
        /// </summary>
        protected void ctlfolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindFiles(Convert.ToInt32(ctlfolders.SelectedValue));
        }

        /// <summary>
        /// Shows the chosen file's URL in the preview.
        /// </summary>
        protected void ctlfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            filepreview.Visible = true;
            filepreview.ImageUrl = ctlfiles.SelectedValue;
        }
        #endregion
    }
}
