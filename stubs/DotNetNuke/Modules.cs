// Stand-in for DNN's module framework (DotNetNuke.Entities.Modules and its Actions, DotNetNuke.Security):
// the base classes that the host site loads module controls through, and their stored settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Web.UI;
using DotNetNuke.Common;
using DotNetNuke.Data;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Users;
using DotNetNuke.Security;
using DotNetNuke.Services.Localization;

namespace DotNetNuke.Entities.Modules
{
    public class PortalModuleBase : UserControl
    {
        private Hashtable _settings;
        private int _nextActionId;

        /// <summary>Set by the host page when it places the control.</summary>
        public int ModuleId { get; set; }

        public int TabId { get; set; }

        public PortalSettings PortalSettings
        {
            get { return PortalSettings.Current; }
        }

        public int PortalId
        {
            get { return PortalSettings.PortalId; }
        }

        public UserInfo UserInfo
        {
            get { return UserInfo.Current; }
        }

        public int UserId
        {
            get { return UserInfo.UserID; }
        }

        /// <summary>The module's settings as stored by ModuleController.UpdateModuleSetting.</summary>
        public Hashtable Settings
        {
            // Only the rows of ModuleSettings for this module are read, and once per control
            // instance; DNN's Settings also merges in the settings stored for the module on its
            // page.
            get { return _settings ?? (_settings = ModuleController.GetSettings(ModuleId)); }
        }

        public string ControlPath
        {
            get { return TemplateSourceDirectory + "/"; }
        }

        public string LocalResourceFile
        {
            get { return ControlPath + "App_LocalResources/" + Path.GetFileName(AppRelativeVirtualPath); }
        }

        public string LocalizeString(string key)
        {
            return Localization.GetString(key, LocalResourceFile);
        }

        public string EditUrl(string controlKey)
        {
            return Globals.NavigateURL(TabId, controlKey, "mid=" + ModuleId);
        }

        public string EditUrl(string keyName, string keyValue, string controlKey)
        {
            return Globals.NavigateURL(TabId, controlKey, "mid=" + ModuleId, keyName + "=" + keyValue);
        }

        public int GetNextActionID()
        {
            return ++_nextActionId;
        }
    }

    public class ModuleSettingsBase : PortalModuleBase
    {
        public virtual void LoadSettings() { }

        public virtual void UpdateSettings() { }
    }

    public class ModuleController
    {
        internal static Hashtable GetSettings(int moduleId)
        {
            var settings = new Hashtable();
            foreach (var row in DataContext.Query<ModuleSetting>("SELECT SettingName, SettingValue FROM ModuleSettings WHERE ModuleID = @moduleId", new { moduleId }))
            {
                settings[row.SettingName] = row.SettingValue;
            }
            return settings;
        }

        public void UpdateModuleSetting(int moduleId, string settingName, string settingValue)
        {
            DataContext.Execute("REPLACE INTO ModuleSettings (ModuleID, SettingName, SettingValue) VALUES (@moduleId, @settingName, @settingValue)",
                new { moduleId, settingName, settingValue });
        }

        private class ModuleSetting
        {
            public string SettingName { get; set; }
            public string SettingValue { get; set; }
        }
    }

    public interface IActionable
    {
        ModuleActionCollection ModuleActions { get; }
    }

    public interface IPortable
    {
        string ExportModule(int ModuleID);
        void ImportModule(int ModuleID, string Content, string Version, int UserID);
    }
}

namespace DotNetNuke.Entities.Modules.Actions
{
    public class ModuleActionType
    {
        public const string AddContent = "AddContent.Action";
    }

    public class ModuleAction
    {
        public string Title { get; set; }
        public string Url { get; set; }
        public bool Visible { get; set; }
    }

    public class ModuleActionCollection : List<ModuleAction>
    {
        public ModuleAction Add(int ID, string Title, string CmdName, string CmdArg, string Icon, string Url, bool UseActionEvent, SecurityAccessLevel Secure, bool Visible, bool NewWindow)
        {
            // The host shows the actions to the administrator only, who has every access level.
            var action = new ModuleAction { Title = Title, Url = Url, Visible = Visible };
            Add(action);
            return action;
        }
    }
}

namespace DotNetNuke.Security
{
    /// <summary>Who may use a control or action: View is everyone, Edit the administrator.</summary>
    public enum SecurityAccessLevel
    {
        /// <summary>
        /// Only these two levels exist here, while DNN's enum also has Admin, Host and other
        /// levels.
        /// </summary>
        View = 0,
        Edit = 1
    }
}

namespace DotNetNuke.Entities.Content
{
    /// <summary>Named only in a using directive by the modules.</summary>
    public class ContentItem { }
}

namespace DotNetNuke.ComponentModel
{
    /// <summary>Named only in a using directive by the modules.</summary>
    public class ComponentFactory { }
}
