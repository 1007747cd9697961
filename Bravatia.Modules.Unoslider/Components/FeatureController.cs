namespace Bravatia.Modules.Unoslider.Components
{
    #region Using directives
    using DotNetNuke.Common.Utilities;
    using DotNetNuke.Entities.Modules;
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Xml;
    #endregion

    public class FeatureController : IPortable
    {
        #region Methods

        /// <summary>
        /// This method exports all Unoslider items to be imported into another installation.
        /// </summary>
        /// <param name="ModuleID">The module ID of the module the content is being exported from.</param>
        /// <returns>XML containing the exported information.</returns>
        public string ExportModule(int ModuleID)
        {
            // create the string to hold the content
            string Content = "";

            CultureInfo CurrentCulture;

            // create a CultureInfo
            CurrentCulture = new CultureInfo("en-US");
            // create a DateTimeFormat
            DateTimeFormatInfo dtfi = CurrentCulture.DateTimeFormat;
            // Export and import both force this en-US culture with an MM/dd/yyyy short date, so
            // the "g" dates written here are read back by DateTime.Parse in the same layout
            // whatever the server's own culture.
            dtfi.AMDesignator = "AM";
            dtfi.PMDesignator = "PM";
            dtfi.ShortDatePattern = "MM/dd/yyyy";
            // Assign the dtfi as CurrenUICulture and CurrentCulture for the current thread; the
            // thread's own cultures are put back once the items are written.
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture, previousUICulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CurrentCulture;
            CultureInfo.CurrentUICulture.DateTimeFormat = dtfi;

            // get the Unoslider items for the module
            var unosliderItems = ItemController.Instance.GetItems(ModuleID).ToList();
            // A module with no items exports an empty string, with no Unosliders root element at
            // all.
            if (unosliderItems.Count != 0)
            {
                // The XML is built by string concatenation, so every value must go through
                // XMLEncode or a caption holding "<" or "&" would break the document on import.
                Content += "<Unosliders>";
                // iterate through the Unoslider items
                foreach (Item unosliderItem in unosliderItems)
                {
                    Content += "<Unoslider>";
                    Content += "<IsEnabled>" + XmlUtils.XMLEncode(unosliderItem.IsEnabled.ToString()) + "</IsEnabled>";
                    Content += "<SortOrder>" + XmlUtils.XMLEncode(unosliderItem.SortOrder.ToString()) + "</SortOrder>";
                    // The "g" format is short date plus short time, for example "03/15/2024 2:30
                    // PM". Seconds are dropped, so a round trip through export and import loses
                    // them.
                    Content += "<StartDate>" + XmlUtils.XMLEncode(unosliderItem.StartDate.ToString("g")) + "</StartDate>";
                    Content += "<EndDate>" + XmlUtils.XMLEncode(unosliderItem.EndDate.ToString("g")) + "</EndDate>";
                    // Caption, Image and Url are called with ToString, so a null value in any of
                    // them throws here and stops the whole export.
                    Content += "<Caption>" + XmlUtils.XMLEncode(unosliderItem.Caption.ToString()) + "</Caption>";
                    Content += "<Image>" + XmlUtils.XMLEncode(unosliderItem.Image.ToString()) + "</Image>";
                    Content += "<Url>" + XmlUtils.XMLEncode(unosliderItem.Url.ToString()) + "</Url>";
                    Content += "<UrlNewWindow>" + XmlUtils.XMLEncode(unosliderItem.UrlNewWindow.ToString()) + "</UrlNewWindow>";
                    // The audit fields are exported, but on import only CreatedOnDate is read
                    // back. The user ids and the last-modified date are replaced by the importing
                    // user and the time of import.
                    Content += "<CreatedOnDate>" + XmlUtils.XMLEncode(unosliderItem.CreatedOnDate.ToString("g")) + "</CreatedOnDate>";
                    Content += "<CreatedByUserId>" + XmlUtils.XMLEncode(unosliderItem.CreatedByUserId.ToString()) + "</CreatedByUserId>";
                    Content += "<LastModifiedOnDate>" + XmlUtils.XMLEncode(unosliderItem.LastModifiedOnDate.ToString("g")) + "</LastModifiedOnDate>";
                    Content += "<LastModifiedByUserId>" + XmlUtils.XMLEncode(unosliderItem.LastModifiedByUserId.ToString()) + "</LastModifiedByUserId>";
                    Content += "</Unoslider>";
                }
                Content += "</Unosliders>";
            }
            Thread.CurrentThread.CurrentCulture = previousCulture;
            Thread.CurrentThread.CurrentUICulture = previousUICulture;

            return Content;
        }

        /// <summary>
        /// This method takes the exported XML and imports it into another Unoslider instance.
        /// </summary>
        /// <param name="ModuleID">The module ID of the module the content is being imported into.</param>
        /// <param name="Content">Content being imported in XML.</param>
        /// <param name="Version">Version of the module the content was exported from.</param>
        /// <param name="UserID">UserID of the user performing the import.</param>
        public void ImportModule(int ModuleID, string Content, string Version, int UserID)
        {
            CultureInfo CurrentCulture;

            // create a CultureInfo
            CurrentCulture = new CultureInfo("en-US");
            // create a DateTimeFormat
            DateTimeFormatInfo dtfi = CurrentCulture.DateTimeFormat;
            // Import parses dates with this same culture, and that has to match the export
            // settings for StartDate and EndDate to round-trip correctly.
            dtfi.AMDesignator = "AM";
            dtfi.PMDesignator = "PM";
            dtfi.ShortDatePattern = "MM/dd/yyyy";
            // Assign the dtfi as CurrenUICulture and CurrentCulture for the current thread; the
            // thread's own cultures are put back once the items are read.
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture, previousUICulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CurrentCulture;
            CultureInfo.CurrentUICulture.DateTimeFormat = dtfi;

            // If the content has no Unosliders element, as with an empty export, unosliders is
            // null and SelectNodes throws.
            XmlNode unosliders = DotNetNuke.Common.Globals.GetContent(Content, "Unosliders");
            // Each element is added as a new row with a new auto-increment id, so importing the
            // same content twice duplicates the slides.
            foreach (XmlNode unoslider in unosliders.SelectNodes("Unoslider"))
            {
                Item unosliderItem = new Item();
                unosliderItem.ModuleId = ModuleID;
                // Every child element is required. A missing one makes SelectSingleNode return
                // null and the import fails partway, leaving the items created before it in place.
                unosliderItem.IsEnabled = Convert.ToBoolean(unoslider.SelectSingleNode("IsEnabled").InnerText);
                unosliderItem.SortOrder = Convert.ToInt32(unoslider.SelectSingleNode("SortOrder").InnerText);
                unosliderItem.StartDate = DateTime.Parse(unoslider.SelectSingleNode("StartDate").InnerText);
                unosliderItem.EndDate = DateTime.Parse(unoslider.SelectSingleNode("EndDate").InnerText);
                unosliderItem.Caption = unoslider.SelectSingleNode("Caption").InnerText;
                unosliderItem.Image = unoslider.SelectSingleNode("Image").InnerText;
                unosliderItem.Url = unoslider.SelectSingleNode("Url").InnerText;
                unosliderItem.UrlNewWindow = Convert.ToBoolean(unoslider.SelectSingleNode("UrlNewWindow").InnerText);
                unosliderItem.CreatedOnDate = DateTime.Parse(unoslider.SelectSingleNode("CreatedOnDate").InnerText);
                // Ownership goes to the importing user, not to the exported user id, because user
                // ids need not match across installations.
                unosliderItem.CreatedByUserId = UserID;
                unosliderItem.LastModifiedOnDate = DateTime.Now;
                unosliderItem.LastModifiedByUserId = UserID;

                ItemController.Instance.CreateItem(unosliderItem);
            }
            Thread.CurrentThread.CurrentCulture = previousCulture;
            Thread.CurrentThread.CurrentUICulture = previousUICulture;
        }
        #endregion

    }
}
