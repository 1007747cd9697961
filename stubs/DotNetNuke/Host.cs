// Stand-in for DNN's page (Default.aspx) and module installer: installs the modules from their .dnn
// manifests under DesktopModules, then shows a page's modules in containers, or one module's control
// by its key, with the administrator's actions, settings, export and import.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using DotNetNuke.Common;
using DotNetNuke.Data;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Tabs;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security;

namespace DotNetNuke.Framework
{
    /// <summary>A module package as its .dnn manifest registers it.</summary>
    internal class ModulePackage
    {
        private static List<ModulePackage> _installed;

        public string Name { get; private set; }
        public string Version { get; private set; }
        public string BusinessControllerClass { get; private set; }
        public XElement Manifest { get; private set; }

        public static ModulePackage Get(string name)
        {
            return Installed().Single(p => p.Name == name);
        }

        /// <summary>Reads every manifest once and runs the install scripts of each package not installed yet.</summary>
        private static List<ModulePackage> Installed()
        {
            lock (typeof(ModulePackage))
            {
                if (_installed != null)
                {
                    return _installed;
                }
                var packages = new List<ModulePackage>();
                foreach (var file in Directory.GetFiles(HttpContext.Current.Server.MapPath("~/DesktopModules"), "*.dnn", SearchOption.AllDirectories))
                {
                    // Each manifest must hold exactly one package element, or Single throws; DNN
                    // installs every package a manifest lists.
                    var manifest = XElement.Load(file).Descendants("package").Single();
                    var package = new ModulePackage
                    {
                        Name = (string)manifest.Attribute("name"),
                        Version = (string)manifest.Attribute("version"),
                        BusinessControllerClass = (string)manifest.Descendants("businessControllerClass").SingleOrDefault(),
                        Manifest = manifest
                    };
                    // A package counts as installed once its name is in Packages, whatever its
                    // version, so a raised version in the manifest runs no further scripts; DNN
                    // upgrades the package instead.
                    if (DataContext.Query<int>("SELECT COUNT(*) FROM Packages WHERE Name = @Name", package).Single() == 0)
                    {
                        foreach (var script in manifest.Descendants("script").Where(s => (string)s.Attribute("type") == "Install"))
                        {
                            var sql = File.ReadAllText(Path.Combine(Path.GetDirectoryName(file), (string)script.Element("name")));
                            foreach (var batch in Regex.Split(DataContext.ReplaceTokens(sql), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase).Where(b => b.Trim().Length > 0))
                            {
                                DataContext.Execute(batch);
                            }
                        }
                        DataContext.Execute("INSERT INTO Packages (Name, Version) VALUES (@Name, @Version)", package);
                    }
                    packages.Add(package);
                }
                return _installed = packages;
            }
        }

        /// <summary>The moduleControl with that key; the empty key is the view.</summary>
        public XElement Control(string key)
        {
            return Manifest.Descendants("moduleControl").SingleOrDefault(c => ((string)c.Element("controlKey") ?? "") == key);
        }

        public IPortable BusinessController()
        {
            return string.IsNullOrEmpty(BusinessControllerClass) ? null : Activator.CreateInstance(Type.GetType(BusinessControllerClass, true)) as IPortable;
        }
    }

    internal class ModuleInfo
    {
        public int ModuleID { get; set; }
        public int TabID { get; set; }
        public string ModuleTitle { get; set; }
        public string PackageName { get; set; }
    }

    public class DefaultPage : Page
    {
        protected PlaceHolder ContentPane;

        private ModuleSettingsBase _settingsControl;

        /// <summary>A writable en-US culture for each request, as DNN sets the page culture.</summary>
        protected override void InitializeCulture()
        {
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            var tabId = Convert.ToInt32(Request.QueryString["tabid"] ?? "1");
            if (Request.QueryString["signin"] != null)
            {
                var cookie = new HttpCookie(UserInfo.SignInCookie, "1");
                if (Request.QueryString["signin"] == "out")
                {
                    cookie.Expires = DateTime.Now.AddDays(-1);
                }
                Response.Cookies.Add(cookie);
                Response.Redirect(Globals.NavigateURL(tabId, ""));
            }
            var tab = TabController.GetTab(tabId);
            Context.Items["ActiveTab"] = tab;
            Title = tab.TabName;
            var isAdmin = UserInfo.Current.IsInRole(PortalSettings.Current.AdministratorRoleName);
            var pages = DataContext.Query<TabInfo>("SELECT * FROM Tabs WHERE PortalID = @PortalID ORDER BY TabID", tab);
            Add(string.Join(" | ", pages.Select(p => Link(p.FullUrl, p.TabName)))
                + " | " + Link(Request.Path + "?tabid=" + tab.TabID + "&signin=" + (isAdmin ? "out" : "in"), isAdmin ? "Log out" : "Log in as administrator"));

            var ctl = Request.QueryString["ctl"];
            if (string.IsNullOrEmpty(ctl))
            {
                foreach (var module in DataContext.Query<ModuleInfo>("SELECT * FROM Modules WHERE TabID = @TabID ORDER BY ModuleID", tab))
                {
                    AddContainer(module, LoadModule(module, ""), isAdmin);
                }
                return;
            }
            var mid = Convert.ToInt32(Request.QueryString["mid"]);
            var current = DataContext.Query<ModuleInfo>("SELECT * FROM Modules WHERE ModuleID = @mid", new { mid }).Single();
            var package = ModulePackage.Get(current.PackageName);
            var control = package.Control(ctl);
            // Only the administrator passes beyond View controls here; DNN weighs the module's
            // permissions for the current user instead.
            if (!isAdmin && (control == null || (string)control.Element("controlType") != SecurityAccessLevel.View.ToString()))
            {
                Add("<div class=\"dnnModuleMessage\">Access denied: log in as administrator.</div>");
                return;
            }
            switch (ctl)
            {
                case "Settings":
                    _settingsControl = (ModuleSettingsBase)LoadModule(current, ctl);
                    AddContainer(current, _settingsControl, false);
                    AddButton("Update", delegate
                    {
                        if (IsValid)
                        {
                            _settingsControl.UpdateSettings();
                            Response.Redirect(tab.FullUrl);
                        }
                    });
                    break;
                case "ExportModule":
                    Add("<h2>Export Content: " + HttpUtility.HtmlEncode(current.ModuleTitle) + "</h2><textarea id=\"txtExport\" rows=\"20\" cols=\"100\" readonly=\"readonly\">"
                        + HttpUtility.HtmlEncode(package.BusinessController().ExportModule(mid)) + "</textarea>");
                    break;
                case "ImportModule":
                    var content = new TextBox { ID = "txtContent", TextMode = TextBoxMode.MultiLine, Rows = 20, Columns = 100 };
                    Add("<h2>Import Content: " + HttpUtility.HtmlEncode(current.ModuleTitle) + "</h2>");
                    ContentPane.Controls.Add(content);
                    AddButton("Import", delegate
                    {
                        package.BusinessController().ImportModule(mid, content.Text, package.Version, UserInfo.Current.UserID);
                        Response.Redirect(tab.FullUrl);
                    });
                    break;
                default:
                    AddContainer(current, LoadModule(current, ctl), false);
                    return;
            }
            Add(" " + Link(tab.FullUrl, "Cancel"));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_settingsControl != null && !IsPostBack)
            {
                _settingsControl.LoadSettings();
            }
        }

        private PortalModuleBase LoadModule(ModuleInfo module, string key)
        {
            var control = (PortalModuleBase)LoadControl("~/" + (string)ModulePackage.Get(module.PackageName).Control(key).Element("controlSrc"));
            control.ID = "ctr" + module.ModuleID;
            control.ModuleId = module.ModuleID;
            control.TabId = module.TabID;
            return control;
        }

        /// <summary>The module in a plain container with its title; for the administrator, its actions.</summary>
        private void AddContainer(ModuleInfo module, PortalModuleBase control, bool withActions)
        {
            var html = "<div class=\"DnnModule\" id=\"dnn_ctr" + module.ModuleID + "\"><h2>" + HttpUtility.HtmlEncode(module.ModuleTitle) + "</h2>";
            if (withActions)
            {
                Func<string, string, string> builtIn = (key, title) => Link(Globals.NavigateURL(module.TabID, key, "mid=" + module.ModuleID), title);
                var actionable = control as IActionable;
                var links = actionable == null ? new List<string>() : actionable.ModuleActions.Where(a => a.Visible).Select(a => Link(a.Url, a.Title)).ToList();
                links.Add(builtIn("Settings", "Settings"));
                if (ModulePackage.Get(module.PackageName).BusinessController() != null)
                {
                    links.Add(builtIn("ExportModule", "Export Content"));
                    links.Add(builtIn("ImportModule", "Import Content"));
                }
                html += "<div class=\"actions\">" + string.Join(" | ", links) + "</div>";
            }
            Add(html);
            ContentPane.Controls.Add(control);
            Add("</div>");
        }

        private void AddButton(string text, EventHandler click)
        {
            var button = new LinkButton { ID = "cmd" + text, Text = text };
            button.Click += click;
            ContentPane.Controls.Add(button);
        }

        private void Add(string html)
        {
            ContentPane.Controls.Add(new LiteralControl(html));
        }

        private static string Link(string url, string text)
        {
            return "<a href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\">" + HttpUtility.HtmlEncode(text) + "</a>";
        }
    }
}
