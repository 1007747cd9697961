/*
 * Uses the running site the way a browser would for the integration tests, and reaches its MySQL
 * database directly to set up and check data. Each Site instance keeps its own cookies, so an
 * administrator client and an anonymous one can be used side by side. Get returns a page's HTML,
 * and Post replays that HTML's form with chosen fields changed, so a postback follows a Get or an
 * earlier Post on the same client. Both fail the test unless the response has a success status.
 * Test parallelization is turned off for the assembly because all tests share one site and one
 * database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bravatia.Modules.Tests
{
    /// <summary>The started site as a browser uses it, and its database for setting up a case.</summary>
    public class Site
    {
        /// <summary>
        /// SITE_URL overrides the address; without it the site is expected on local port 8080.
        /// </summary>
        public static readonly string Url = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";
        /// <summary>
        /// Image bytes sent as the file content whenever Post is given an upload name.
        /// </summary>
        private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");
        private readonly HttpClient _client;

        public Site(bool administrator = false)
        {
            var cookies = new CookieContainer();
            if (administrator)
            {
                // The administrator client starts with this extra cookie for the site's address,
                // and the tests rely on the site treating its requests as an administrator's.
                cookies.Add(new Uri(Url), new Cookie("StandInAdmin", "1"));
            }
            _client = new HttpClient(new HttpClientHandler { CookieContainer = cookies });
        }

        /// <summary>The page as it is rendered; it must not be ASP.NET's error page.</summary>
        public string Get(string query)
        {
            // Blocks on the request through .Result; cookies the site sets carry over to later
            // calls on this client.
            return Read(_client.GetAsync(Url + "/Default.aspx?" + query).Result);
        }

        /// <summary>Posts the page's form back as a browser does, with the fields changed and the postback target set.</summary>
        public string Post(string query, string page, string target, Dictionary<string, string> fields, string upload = null)
        {
            var form = new MultipartFormDataContent();
            // Starts from every field the page would post, replaces those named in fields and adds
            // new ones; an entry whose value is null removes that field from the post.
            foreach (var field in Fields(page).Where(f => !fields.ContainsKey(f.Key)).Concat(fields).Where(f => f.Value != null))
            {
                form.Add(new StringContent(field.Value), field.Key);
            }
            // Fields drops any __EVENTTARGET taken from the page, so this is the only one sent; an
            // empty target leaves ASP.NET to find the control from the other posted fields.
            form.Add(new StringContent(target), "__EVENTTARGET");
            foreach (Match input in Regex.Matches(page, "<input type=\"file\" name=\"([^\"]+)\""))
            {
                // Each file input on the page gets a part: with no upload it is empty and named ""
                // as its file name, otherwise it carries the image bytes under the upload name,
                // e.g. one.png.
                form.Add(new ByteArrayContent(upload == null ? new byte[0] : Png), input.Groups[1].Value, upload ?? "\"\"");
            }
            return Read(_client.PostAsync(Url + "/Default.aspx?" + query, form).Result);
        }

        private static string Read(HttpResponseMessage response)
        {
            var html = response.Content.ReadAsStringAsync().Result;
            // The body is the assertion message, so a failing status puts the server's error page
            // in the test output.
            Assert.True(response.IsSuccessStatusCode, html);
            return html;
        }

        private static Dictionary<string, string> Fields(string page)
        {
            var fields = new Dictionary<string, string>();
            // Checkboxes post on only when checked, file inputs are left to Post, and an input
            // without a value posts an empty string; a later input with the same name overwrites
            // an earlier one.
            foreach (Match input in Regex.Matches(page, "<input [^>]*>"))
            {
                var type = Attribute(input.Value, "type");
                if (type != "file" && (type != "checkbox" || input.Value.Contains("checked=\"checked\"")))
                {
                    fields[Attribute(input.Value, "name")] = type == "checkbox" ? "on" : Attribute(input.Value, "value") ?? "";
                }
            }
            foreach (Match select in Regex.Matches(page, "<select name=\"([^\"]+)\".*?</select>", RegexOptions.Singleline))
            {
                // As in a browser, a select posts its selected option, or its first option when
                // none is selected; the pattern only finds selects whose name is the first
                // attribute.
                var option = Regex.Match(select.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                option = option.Success ? option : Regex.Match(select.Value, "<option value=\"([^\"]*)\"");
                fields[select.Groups[1].Value] = WebUtility.HtmlDecode(option.Groups[1].Value);
            }
            foreach (Match area in Regex.Matches(page, "<textarea[^>]* name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            {
                // The line break right after the opening textarea tag is dropped, as HTML parsing
                // drops it.
                fields[area.Groups[1].Value] = WebUtility.HtmlDecode(area.Groups[2].Value.TrimStart('\r', '\n'));
            }
            fields.Remove("__EVENTTARGET");
            return fields;
        }

        private static string Attribute(string tag, string name)
        {
            // The leading space stops, e.g., name from matching the end of another attribute's
            // name; the value is HTML-decoded, and a missing attribute gives null.
            var match = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
            return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
        }

        /// <summary>Runs SQL on the site's database, with @0..@n as the arguments; gives the first column of the first row.</summary>
        public static object Sql(string sql, params object[] args)
        {
            // Opens a new connection for each call, as root, to the dnn database on local port
            // 3307.
            using (var connection = new MySqlConnection("Server=127.0.0.1;Port=3307;Database=dnn;User ID=root"))
            using (var command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                for (var i = 0; i < args.Length; i++)
                {
                    // Argument i binds to @i, e.g. the second argument fills @1.
                    command.Parameters.AddWithValue("@" + i, args[i]);
                }
                // ExecuteScalar gives null when no row comes back and DBNull when the first column
                // is null, so callers get an object to cast themselves.
                return command.ExecuteScalar();
            }
        }
    }
}
