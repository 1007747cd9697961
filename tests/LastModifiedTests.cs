/*
 * Drives the site over HTTP to check what the LastModified module shows: by default the latest
 * change of any page in the portal, with the Scope setting at Page only its own page's change,
 * and, once the settings page is saved, its own text and date format. The constructor puts every
 * test in the same state, with no settings rows for the two modules and fixed modification dates
 * on every tab, so the expected strings can be exact. Tests add settings rows straight into the
 * database or through the site's forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Xunit;

namespace Bravatia.Modules.Tests
{
    /// <summary>LastModified: module 1 on page 1 and module 3 on page 2.</summary>
    public class LastModifiedTests
    {
        public LastModifiedTests()
        {
            // Removing the settings rows puts both modules back on their defaults before each
            // test; tests insert the rows they need.
            Site.Sql("DELETE FROM ModuleSettings WHERE ModuleID IN (1, 3)");
            // Tab 1 gets 14:05 on 2 March and every other tab 21:15 on 7 May, so tab 2 holds the
            // portal's latest change.
            Site.Sql("UPDATE Tabs SET LastModifiedOnDate = CASE TabID WHEN 1 THEN '2026-03-02 14:05:00' ELSE '2026-05-07 21:15:00' END");
        }

        [Fact]
        public void PortalScopeShowsTheLatestPageChangeOfThePortal()
        {
            // The default format uses a 12-hour clock without AM or PM, so 21:15 on tab 2 shows as
            // 09:15.
            Assert.Contains("Last Modified On: Thursday 07 May 09:15", new Site().Get("tabid=1"));
        }

        [Fact]
        public void PageScopeShowsThePageDateAndTheButtonToTheAdministratorOnly()
        {
            // With Scope set to Page, module 1 shows tab 1's own date, 14:05 shown as 02:05, and
            // only the administrator client gets the update button.
            Site.Sql("INSERT INTO ModuleSettings VALUES (1, 'Scope', 'Page')");
            var anonymous = new Site().Get("tabid=1");
            Assert.Contains("Last Modified On: Monday 02 March 02:05", anonymous);
            Assert.DoesNotContain("cmdUpdate", anonymous);
            Assert.Contains("name=\"ctr1$cmdUpdate\"", new Site(true).Get("tabid=1"));
        }

        [Fact]
        public void UpdateRecordsThePageAsModifiedNow()
        {
            Site.Sql("INSERT INTO ModuleSettings VALUES (1, 'Scope', 'Page')");
            var admin = new Site(true);
            // The update button is posted by its click coordinates, as an image button is, with an
            // empty __EVENTTARGET.
            var page = admin.Post("tabid=1", admin.Get("tabid=1"), "", new Dictionary<string, string> { { "ctr1$cmdUpdate.x", "4" }, { "ctr1$cmdUpdate.y", "4" } });
            var now = DateTime.Now;
            // Both the current and the previous minute are accepted, since the clock may pass a
            // minute boundary between the save and DateTime.Now here.
            Func<string, bool> showsNow = html => new[] { now, now.AddMinutes(-1) }.Any(d => html.Contains("Last Modified On: " + d.ToString("dddd dd MMMM hh:mm", new CultureInfo("en-US"))));
            Assert.True(showsNow(page), page);
            Assert.True(showsNow(admin.Get("tabid=2")), "the portal scope on the other page shows it too");
        }

        [Fact]
        public void SettingsAreShownSavedAndUsed()
        {
            var admin = new Site(true);
            // Saving page scope, a text with {0} and a date-only format on module 3 re-renders
            // page 2 with tab 2's date, giving Updated 2026-05-07.
            var page = admin.Post("tabid=2&ctl=Settings&mid=3", admin.Get("tabid=2&ctl=Settings&mid=3"), "cmdUpdate", new Dictionary<string, string>
            {
                { "ctr3$ddlScope", "Page" }, { "ctr3$txtText", "Updated {0}" }, { "ctr3$txtDateTimeFormat", "yyyy-MM-dd" }
            });
            Assert.Contains("Updated 2026-05-07", page);
            var settings = admin.Get("tabid=2&ctl=Settings&mid=3");
            Assert.Contains("<option selected=\"selected\" value=\"Page\">", settings);
            Assert.Contains("value=\"Updated {0}\"", settings);
            Assert.Contains("value=\"yyyy-MM-dd\"", settings);
        }

        [Fact]
        public void TextWithStrayBracesShowsTheModuleError()
        {
            // An unclosed placeholder makes the text an invalid format string; the module must
            // show the red error message while the rest of the page, including the Slider heading,
            // still renders.
            Site.Sql("INSERT INTO ModuleSettings VALUES (3, 'Text', 'Updated {0')");
            var page = new Site().Get("tabid=2");
            Assert.Contains("class=\"dnnModuleMessage RedError\"", page);
            Assert.Contains("<h2>Slider</h2>", page);
        }
    }
}
