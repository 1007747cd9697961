// Stand-in for DNN's pages, portal, users and service locator (DotNetNuke.Entities.Tabs, .Portals,
// .Users, DotNetNuke.Framework). Sign-in is not rebuilt: a cookie set by the host page's
// "Log in as administrator" link makes the administrator, else the visitor is anonymous.
using System;
using System.Linq;
using System.Web;
using DotNetNuke.Common;
using DotNetNuke.Data;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Framework;

namespace DotNetNuke.Framework
{
    public abstract class ServiceLocator<TContract, TSelf> where TSelf : ServiceLocator<TContract, TSelf>, new()
    {
        public static TContract Instance
        {
            get { return (TContract)(object)new TSelf(); }
        }
    }
}

namespace DotNetNuke.Entities.Tabs
{
    public class TabInfo
    {
        public int TabID { get; set; }
        public int PortalID { get; set; }
        public string TabName { get; set; }
        public DateTime LastModifiedOnDate { get; set; }

        public string FullUrl
        {
            get { return Globals.NavigateURL(TabID, ""); }
        }
    }

    public interface ITabController
    {
        void UpdateTab(TabInfo updatedTab);
    }

    public class TabController : ServiceLocator<ITabController, TabController>, ITabController
    {
        /// <summary>The page being shown, as the host page found it.</summary>
        public static TabInfo CurrentPage
        {
            get { return (TabInfo)HttpContext.Current.Items["ActiveTab"]; }
        }

        /// <summary>Records the page as modified now.</summary>
        public void UpdateTab(TabInfo updatedTab)
        {
            DataContext.Execute("UPDATE Tabs SET LastModifiedOnDate = getdate() WHERE TabID = @TabID", updatedTab);
        }

        internal static TabInfo GetTab(int tabId)
        {
            return DataContext.Query<TabInfo>("SELECT * FROM Tabs WHERE TabID = @tabId", new { tabId }).SingleOrDefault();
        }
    }
}

namespace DotNetNuke.Entities.Portals
{
    /// <summary>Portal 0, the only one the host site has.</summary>
    public class PortalSettings
    {
        internal static readonly PortalSettings Current = new PortalSettings();

        public int PortalId
        {
            get { return 0; }
        }

        public string HomeDirectory
        {
            get { return "/Portals/0/"; }
        }

        public Guid GUID
        {
            get { return new Guid("6bd4b9a0-4b54-4f43-9d1a-8f1c2b7f0e11"); }
        }

        public string AdministratorRoleName
        {
            get { return "Administrators"; }
        }
    }
}

namespace DotNetNuke.Entities.Users
{
    public class UserInfo
    {
        internal const string SignInCookie = "StandInAdmin";
        internal const int AdministratorId = 1;

        public int UserID { get; private set; }

        public bool IsSuperUser
        {
            get { return false; }
        }

        public bool IsInRole(string role)
        {
            return UserID == AdministratorId && role == PortalSettings.Current.AdministratorRoleName;
        }

        internal static UserInfo Current
        {
            get
            {
                var signedIn = HttpContext.Current.Request.Cookies[SignInCookie] != null;
                return new UserInfo { UserID = signedIn ? AdministratorId : -1 };
            }
        }
    }
}
