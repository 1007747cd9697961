/*
 * Runs the Unoslider module through the site from end to end. It covers the public slide list and
 * script, the administrator-only Manage list, the Edit form with upload and file picking, the
 * settings that feed the slider script, and export from one module into import on the other.
 * Slides are inserted straight into Bravatia_Unoslider with times relative to the database clock,
 * and results are checked both in the HTML and with SQL. The constructor empties the slides and
 * settings of modules 2 and 4, so each test starts with no slides and default settings.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Bravatia.Modules.Tests
{
    /// <summary>Unoslider: module 2 on page 1 and module 4 on page 2.</summary>
    public class UnosliderTests
    {
        /// <summary>
        /// Start and end are hours from the database's NOW(), so -1 and 1 make a slide live from an
        /// hour ago to an hour ahead; creator and last modifier are user 1.
        /// </summary>
        private static void AddSlide(int moduleId, bool enabled, int sortOrder, int startHours, int endHours, string caption, string image, string url, bool newWindow)
        {
            Site.Sql("INSERT INTO Bravatia_Unoslider (IsEnabled, SortOrder, StartDate, EndDate, Caption, Image, Url, UrlNewWindow, ModuleId, CreatedByUserId, LastModifiedByUserId, CreatedOnDate, LastModifiedOnDate)"
                + " VALUES (@0, @1, NOW() + INTERVAL @2 HOUR, NOW() + INTERVAL @3 HOUR, @4, @5, @6, @7, @8, 1, 1, NOW(), NOW())", enabled, sortOrder, startHours, endHours, caption, image, url, newWindow, moduleId);
        }

        private static long Count(int moduleId, string caption = "%")
        {
            // Caption is a LIKE pattern, so the default % counts every slide of the module;
            // COUNT(*) comes back as a long.
            return (long)Site.Sql("SELECT COUNT(*) FROM Bravatia_Unoslider WHERE ModuleId = @0 AND Caption LIKE @1", moduleId, caption);
        }

        public UnosliderTests()
        {
            Site.Sql("DELETE FROM Bravatia_Unoslider WHERE ModuleId IN (2, 4)");
            Site.Sql("DELETE FROM ModuleSettings WHERE ModuleID IN (2, 4)");
        }

        [Fact]
        public void ViewShowsTheActiveSlidesInOrderWithTheScripts()
        {
            // With no slides the page carries no unoslider markup at all.
            Assert.DoesNotContain("unoslider", new Site().Get("tabid=2"));
            AddSlide(4, true, 2, -1, 1, "Second", "/Portals/0/b.png", "http://example.com/page", false);
            AddSlide(4, true, 1, -1, 1, "First", "/Portals/0/a.png", "1", true);
            AddSlide(4, true, 3, -1, 1, "Third", "/Portals/0/c.png", "", false);
            // The disabled, expired (two to one hours ago) and future (one to two hours ahead)
            // slides must stay hidden despite having the lowest sort order.
            AddSlide(4, false, 0, -1, 1, "Disabled", "/Portals/0/d.png", "", false);
            AddSlide(4, true, 0, -2, -1, "Expired", "/Portals/0/d.png", "", false);
            AddSlide(4, true, 0, 1, 2, "Future", "/Portals/0/d.png", "", false);
            var page = new Site().Get("tabid=2");
            var list = Regex.Match(page, "<ul id=\"unoslider4\" class=\"unoslider basic\">.*?</ul>", RegexOptions.Singleline).Value;
            // Slides appear by SortOrder 1, 2, 3: First's Url 1 is a page id and becomes the tab 1
            // link opening in a new window, Second keeps its external Url with no target, and
            // Third, with no Url, is a bare image.
            Assert.Matches("<li>\\s*<a href=\"/Default.aspx\\?tabid=1\" title=\"First\" target=\"_blank\">\\s*<img src=\"/Portals/0/a.png\" title=\"First\" alt=\"First\" />\\s*</a>\\s*</li>"
                + "\\s*<li>\\s*<a href=\"http://example.com/page\" title=\"Second\">\\s*<img src=\"/Portals/0/b.png\" title=\"Second\" alt=\"Second\" />\\s*</a>\\s*</li>"
                + "\\s*<li>\\s*<img src=\"/Portals/0/c.png\" title=\"Third\" alt=\"Third\" />\\s*</li>\\s*</ul>", list);
            Assert.Contains("href=\"/DesktopModules/Unoslider/Resources/themes/basic/theme.css\"", page);
            Assert.Contains("src=\"/DesktopModules/Unoslider/Resources/js/unoslider.js\"", page);
            // With no settings rows the script carries the defaults: 1200 by 450, slideshow speed
            // 4, 9 by 3 blocks, and a fade at speed 500 with delay 50.
            Assert.Contains("$('#unoslider4').unoslider({width: 1200,height: 450,scale: true,tooltip: true,navigation: { autohide: true},slideshow: {speed: 4,autostart: true,},"
                + "block: {vertical: 9,horizontal: 3},animation: {transition: 'fade', pattern: 'random', speed: 500,delay: 50}});", page);
        }

        [Fact]
        public void EditModuleActionIsTheAdministratorsAndOpensManage()
        {
            // Anonymous visitors get neither the action link nor the Manage control, which answers
            // Access denied.
            Assert.DoesNotContain("Edit Module", new Site().Get("tabid=1"));
            Assert.Contains("Access denied", new Site().Get("tabid=1&ctl=Manage&mid=2"));
            var admin = new Site(true);
            var url = Regex.Match(admin.Get("tabid=1"), "<a href=\"/Default.aspx\\?([^\"]+)\">Edit Module</a>").Groups[1].Value;
            // The link's query is HTML-encoded in the page, so it is decoded before comparing.
            Assert.Equal("tabid=1&ctl=Manage&mid=2", WebUtility.HtmlDecode(url));
            Assert.Contains("id=\"ctr2_addItemButton\"", admin.Get("tabid=1&ctl=Manage&mid=2"));
        }

        [Fact]
        public void ManageListsEditsAndDeletesSlides()
        {
            AddSlide(2, true, 1, -1, 1, "<b>Bold</b> " + new string('x', 120), "/Portals/0/Images/thumb.png", "", false);
            var admin = new Site(true);
            var page = admin.Get("tabid=1&ctl=Manage&mid=2");
            Assert.Contains(Site.Url + "/DnnImageHandler.ashx?mode=file&file=/Portals/0/Images/thumb.png&h=120&w=160&cdv=", page);
            // The list strips the markup and shortens the caption: Bold, a space and 120 x's make
            // 125 characters, shown as the first 100 (Bold, a space, 95 x's) followed by three
            // dots.
            Assert.Contains("<td>Bold " + new string('x', 95) + "...</td>", page);
            Assert.Contains("href=\"/Default.aspx?tabid=1&amp;ctl=Edit&amp;mid=2\">Add</a>", page);
            Assert.Contains("href=\"/Default.aspx?tabid=1\">Cancel</a>", page);
            // Posting the row's edit command opens the form with the caption's markup intact, so
            // the response is decoded before checking.
            var edit = admin.Post("tabid=1&ctl=Manage&mid=2", page, "ctr2$grdItems$ctl01$cmdEdit", new Dictionary<string, string>());
            Assert.Contains("Bold</b> xxx", WebUtility.HtmlDecode(edit));
            // The delete reposts the same Manage page, not the edit form, and must leave module 2
            // with no slides.
            page = admin.Post("tabid=1&ctl=Manage&mid=2", page, "ctr2$grdItems$ctl01$cmdDelete", new Dictionary<string, string>());
            Assert.DoesNotContain("Bold", page);
            Assert.Equal(0, Count(2));
        }

        [Fact]
        public void EditUploadsPicksAndUpdatesSlides()
        {
            var admin = new Site(true);
            const string query = "tabid=1&ctl=Edit&mid=2";
            var page = admin.Get(query);
            // The folder list starts on Root, with Images indented below it.
            Assert.Contains("<option selected=\"selected\" value=\"1\">Root</option>\r\n\t<option value=\"2\">...Images</option>", page);
            // Posting the folder list as the target triggers its postback after Images is chosen.
            page = admin.Post(query, page, "ctr2$ctlfolders", new Dictionary<string, string> { { "ctr2$ctlfolders", "2" } });
            // Submitting with an upload name saves the image bytes as one.png in the chosen folder
            // and returns to the Manage list.
            page = admin.Post(query, page, "ctr2$btnSubmit", new Dictionary<string, string> { { "ctr2$txtCaption", "Uploaded" } }, "one.png");
            Assert.Contains("id=\"ctr2_addItemButton\"", page);
            Assert.Equal("/Portals/0/Images/one.png", Site.Sql("SELECT Image FROM Bravatia_Unoslider WHERE Caption = 'Uploaded'"));
            // A new slide defaults to starting now and ending five years later, each checked to
            // within 60 seconds of the database clock.
            Assert.Equal(1L, Site.Sql("SELECT COUNT(*) FROM Bravatia_Unoslider WHERE Caption = 'Uploaded' AND ABS(TIMESTAMPDIFF(SECOND, StartDate, NOW())) < 60"
                + " AND ABS(TIMESTAMPDIFF(SECOND, EndDate, NOW() + INTERVAL 5 YEAR)) < 60"));
            page = admin.Post(query, admin.Get(query), "ctr2$ctlfolders", new Dictionary<string, string> { { "ctr2$ctlfolders", "2" } });
            // This second upload keeps an empty caption; it is one of the three rows the final
            // count expects.
            page = admin.Post(query, page, "ctr2$btnSubmit", new Dictionary<string, string>(), "two.png");
            page = admin.Post(query, admin.Get(query), "ctr2$ctlfolders", new Dictionary<string, string> { { "ctr2$ctlfolders", "2" } });
            // After the folder is chosen again, the file list offers both uploads by name.
            Assert.Contains("<option value=\"/Portals/0/Images/one.png\">one.png</option>\r\n\t<option value=\"/Portals/0/Images/two.png\">two.png</option>", page);
            page = admin.Post(query, page, "ctr2$ctlfiles", new Dictionary<string, string> { { "ctr2$ctlfiles", "/Portals/0/Images/two.png" } });
            Assert.Contains("src=\"/Portals/0/Images/two.png\"", page);
            // Submitting without an upload keeps the picked file as the image; the start date is
            // typed in the yyyy/MM/dd form.
            admin.Post(query, page, "ctr2$btnSubmit", new Dictionary<string, string> { { "ctr2$txtCaption", "Picked" }, { "ctr2$diStartDate", "2026/01/02" } });
            Assert.Equal("/Portals/0/Images/two.png", Site.Sql("SELECT Image FROM Bravatia_Unoslider WHERE Caption = 'Picked'"));

            var itemId = Site.Sql("SELECT ItemId FROM Bravatia_Unoslider WHERE Caption = 'Picked'");
            // Opening the form with ItemId edits that slide, and its folder, file and start date
            // come back as saved.
            var existing = query + "&ItemId=" + itemId;
            page = admin.Get(existing);
            Assert.Contains("<option selected=\"selected\" value=\"2\">...Images</option>", page);
            Assert.Contains("<option selected=\"selected\" value=\"/Portals/0/Images/two.png\">", page);
            Assert.Contains("value=\"2026/01/02\"", page);
            // Saving again updates the row in place: the caption changes and module 2 still has 3
            // slides (one.png, two.png and this one).
            page = admin.Post(existing, page, "ctr2$btnSubmit", new Dictionary<string, string> { { "ctr2$txtCaption", "Renamed" } });
            Assert.Equal(0, Count(2, "Picked"));
            Assert.Equal(1, Count(2, "Renamed"));
            Assert.Equal(3, Count(2));
            Assert.Contains("id=\"ctr2_addItemButton\"", admin.Post(existing, admin.Get(existing), "ctr2$btnCancel", new Dictionary<string, string>()));
        }

        [Fact]
        public void SettingsAreShownSavedAndCarriedByTheScript()
        {
            AddSlide(4, true, 1, -1, 1, "Slide", "/Portals/0/a.png", "", false);
            var admin = new Site(true);
            const string query = "tabid=2&ctl=Settings&mid=4";
            var page = admin.Get(query);
            Assert.Contains("<option value=\"basic\">basic</option>", page);
            var values = new Dictionary<string, string>
            {
                { "Width", "800" }, { "Height", "300" }, { "SlideShowSpeed", "7" }, { "Theme", "basic" }, { "Scale", "false" }, { "Tooltip", "false" },
                { "ShowNavigation", "false" }, { "NavigationAutoHide", "false" }, { "Autostart", "false" }, { "Transition", "slide-vertical" },
                { "Patterns", "horizontal-left" }, { "VerticalBlocks", "4" }, { "HorizontalBlocks", "2" }, { "AnimationSpeed", "900" }, { "AnimationDelay", "20" }
            };
            var fields = new Dictionary<string, string>();
            foreach (var value in values)
            {
                // Each setting goes through its textbox when the page has one named ctr4$txt plus
                // the key, and otherwise through the dropdown named ctr4$ddl plus the key.
                fields[(page.Contains("ctr4$txt" + value.Key) ? "ctr4$txt" : "ctr4$ddl") + value.Key] = value.Value;
            }
            page = admin.Post(query, page, "cmdUpdate", fields);
            // With ShowNavigation off, navigation becomes false instead of an object;
            // slide-vertical splits into transition and variation, and horizontal-left splits into
            // pattern and direction.
            Assert.Contains("$('#unoslider4').unoslider({width: 800,height: 300,scale: false,tooltip: false,navigation: false,slideshow: {speed: 7,autostart: false,},"
                + "block: {vertical: 4,horizontal: 2},animation: {transition: 'slide', variation: 'vertical', pattern: 'horizontal', direction: 'left', speed: 900,delay: 20}});", page);
            page = admin.Get(query);
            foreach (var value in values)
            {
                // After reopening the page, each value must be the selected option or a textbox
                // value; the pattern expects value before name in the textbox tag.
                Assert.Matches("(<option selected=\"selected\" value=\"" + value.Value + "\">|value=\"" + value.Value + "\" name=\"ctr4\\$txt)", page);
            }
        }

        [Fact]
        public void ExportedSlidesImportIntoTheOtherModule()
        {
            AddSlide(4, true, 1, -1, 1, "Exported & <one>", "/Portals/0/a.png", "1", true);
            AddSlide(4, false, 2, -1, 1, "Exported two", "/Portals/0/b.png", "", false);
            // The creator is set to 7 so the check can show that the import records user 1 instead
            // of the exported creator.
            Site.Sql("UPDATE Bravatia_Unoslider SET CreatedByUserId = 7 WHERE ModuleId = 4");
            var admin = new Site(true);
            // The export is HTML-encoded inside the textarea; one decode leaves the XML, which
            // keeps its own escaping of the ampersand and angle brackets.
            var xml = WebUtility.HtmlDecode(Regex.Match(admin.Get("tabid=2&ctl=ExportModule&mid=4"), "<textarea id=\"txtExport\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline).Groups[1].Value);
            // Booleans are exported as True or False, and the slide with sort order 1 comes first.
            Assert.StartsWith("<Unosliders><Unoslider><IsEnabled>True</IsEnabled><SortOrder>1</SortOrder>", xml);
            Assert.Contains("<Caption>Exported &amp; &lt;one&gt;</Caption>", xml);
            admin.Post("tabid=1&ctl=ImportModule&mid=2", admin.Get("tabid=1&ctl=ImportModule&mid=2"), "cmdImport", new Dictionary<string, string> { { "txtContent", xml } });
            // The import keeps the caption, enabled flag, sort order, page-id Url and new-window
            // flag, but records user 1 as the creator.
            Assert.Equal(1L, Site.Sql("SELECT COUNT(*) FROM Bravatia_Unoslider WHERE ModuleId = 2 AND Caption = 'Exported & <one>' AND IsEnabled AND SortOrder = 1 AND Url = '1' AND UrlNewWindow AND CreatedByUserId = 1"));
            // The second slide's disabled state and image path carry over as well.
            Assert.Equal(1L, Site.Sql("SELECT COUNT(*) FROM Bravatia_Unoslider WHERE ModuleId = 2 AND Caption = 'Exported two' AND NOT IsEnabled AND Image = '/Portals/0/b.png'"));
        }
    }
}
