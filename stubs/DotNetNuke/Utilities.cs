// Stand-in for DNN's utilities (DotNetNuke.Common, .Common.Utilities, .Services.Localization,
// .Services.Exceptions, .UI.Skins, .UI.UserControls, .Web.Client.ClientResourceManagement): links,
// encoding, local resources, module messages and the page head, as the host site serves them.
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Xml.Linq;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Services.FileSystem;
using DotNetNuke.Services.Localization;
using DotNetNuke.UI.Skins;
using DotNetNuke.UI.Skins.Controls;

namespace DotNetNuke.Common
{
    public static class Globals
    {
        public static string NavigateURL()
        {
            return NavigateURL(TabController.CurrentPage.TabID, "");
        }

        public static string NavigateURL(string controlKey, params string[] additionalParameters)
        {
            return NavigateURL(TabController.CurrentPage.TabID, controlKey, additionalParameters);
        }

        /// <summary>"Default.aspx?tabid=N", then "&amp;ctl=KEY" when a control is named, then the parameters.</summary>
        public static string NavigateURL(int tabID, string controlKey, params string[] additionalParameters)
        {
            // Unlike DNN, no friendly URL provider is asked here: the result is always the
            // Default.aspx query form, e.g. /Default.aspx?tabid=5&ctl=Edit for tab 5 and control
            // Edit.
            var url = VirtualPathUtility.ToAbsolute("~/Default.aspx") + "?tabid=" + tabID;
            if (!string.IsNullOrEmpty(controlKey))
            {
                url += "&ctl=" + controlKey;
            }
            return additionalParameters.Aggregate(url, (current, parameter) => current + "&" + parameter);
        }

        /// <summary>A page id links to that page, "fileid=N" to that file; anything else is a URL.</summary>
        public static string LinkClick(string link, int tabId, int moduleId, bool trackClicks)
        {
            // tabId, moduleId and trackClicks are ignored, so no link goes through DNN's
            // LinkClick.aspx tracking; page ids and fileid= links become direct URLs.
            int pageId;
            if (link.StartsWith("fileid=", StringComparison.OrdinalIgnoreCase))
            {
                var fileManager = FileManager.Instance;
                return fileManager.GetUrl(fileManager.GetFile(int.Parse(link.Substring("fileid=".Length))));
            }
            return int.TryParse(link, out pageId) ? NavigateURL(pageId, "") : link;
        }

        public static XmlNode GetContent(string content, string contentType)
        {
            var document = new XmlDocument();
            document.LoadXml(content);
            return document.SelectSingleNode(contentType);
        }

        public static string AddHTTP(string strURL)
        {
            return strURL.Contains("://") ? strURL : "http://" + strURL;
        }

        public static string GetDomainName(HttpRequest request)
        {
            return request.Url.Authority + request.ApplicationPath.TrimEnd('/');
        }
    }
}

namespace DotNetNuke.Common.Utilities
{
    public static class XmlUtils
    {
        public static string XMLEncode(string value)
        {
            return SecurityElement.Escape(value);
        }
    }

    public static class Null
    {
        public static bool IsNull(DateTime value)
        {
            return value == DateTime.MinValue;
        }
    }

    public static class UrlUtils
    {
        /// <summary>Reverses a URL-safe base64 TripleDES encryption of the value under the key.</summary>
        public static string DecryptParameter(string value, string encryptionKey)
        {
            var data = Convert.FromBase64String(value.Replace('-', '+').Replace('_', '/').PadRight((value.Length + 3) / 4 * 4, '='));
            using (var des = TripleDES.Create())
            using (var md5 = MD5.Create())
            {
                des.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(encryptionKey));
                des.IV = new byte[8];
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }
    }

    public static class Calendar
    {
        /// <summary>A link that asks for a date and puts it into the field.</summary>
        public static string InvokePopupCal(TextBox Field)
        {
            // DNN opens its popup calendar here; this stub only prompts for yyyy/MM/dd text and
            // copies it into the field unless the prompt is cancelled.
            return "javascript:(function(f){var v=prompt('yyyy/MM/dd',f.value);if(v!==null)f.value=v;})(document.getElementById('" + Field.ClientID + "'));";
        }
    }
}

namespace DotNetNuke.Services.Localization
{
    public static class Localization
    {
        /// <summary>Reads the key from the resource file's .resx; a key without a dot means "key.Text".</summary>
        public static string GetString(string key, string resourceFileRoot)
        {
            var name = key.Contains('.') ? key : key + ".Text";
            var path = HttpContext.Current.Server.MapPath(resourceFileRoot + ".resx");
            var data = File.Exists(path) ? XDocument.Load(path).Root.Elements("data").FirstOrDefault(d => (string)d.Attribute("name") == name) : null;
            return data == null ? null : data.Element("value").Value;
        }
    }
}

namespace DotNetNuke.Services.Exceptions
{
    public static class Exceptions
    {
        /// <summary>Shows the error in the module instead of breaking the page.</summary>
        public static void ProcessModuleLoadException(Control ctrl, Exception exc)
        {
            // DNN also logs the exception to its event log; this stub only writes it to standard
            // error.
            Console.Error.WriteLine(exc);
            Skin.AddModuleMessage(ctrl, "Error: the module could not be shown. " + exc.Message, ModuleMessage.ModuleMessageType.RedError);
        }
    }
}

namespace DotNetNuke.UI.Skins.Controls
{
    public class ModuleMessage
    {
        public enum ModuleMessageType
        {
            RedError
        }
    }
}

namespace DotNetNuke.UI.Skins
{
    public class Skin
    {
        public static void AddModuleMessage(Control control, string message, ModuleMessage.ModuleMessageType moduleMessageType)
        {
            control.Controls.AddAt(0, new LiteralControl("<div class=\"dnnModuleMessage " + moduleMessageType + "\">" + HttpUtility.HtmlEncode(message) + "</div>"));
        }
    }
}

namespace DotNetNuke.UI.UserControls
{
    /// <summary>dnn:Label: the text of its ResourceKey from the module's resource file.</summary>
    public class LabelControl : UserControl
    {
        public string ResourceKey { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            Control parent = this;
            while (!(parent is PortalModuleBase))
            {
                parent = parent.Parent;
            }
            writer.Write("<label>" + HttpUtility.HtmlEncode(Localization.GetString(ResourceKey, ((PortalModuleBase)parent).LocalResourceFile)) + "</label>");
        }
    }
}

namespace DotNetNuke.Web.Client.ClientResourceManagement
{
    /// <summary>Adds the file to the page head.</summary>
    public static class ClientResourceManager
    {
        public static void RegisterScript(Page page, string filePath)
        {
            page.Header.Controls.Add(new LiteralControl("<script src=\"" + filePath + "\"></script>"));
        }

        public static void RegisterStyleSheet(Page page, string filePath)
        {
            page.Header.Controls.Add(new LiteralControl("<link rel=\"stylesheet\" href=\"" + filePath + "\" />"));
        }
    }
}
