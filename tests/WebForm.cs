/*
 * Plays one browser session against the running site. Get and Post both end in Read, which stores
 * the response's final Url and Html, and each later call works from those. Post rebuilds the form
 * from the current Html and sends it to that page's form action, and Name resolves IDs against the
 * same Html, so a page has to be loaded before posting. Many packs several values into one field,
 * and Post splits them again into repeated pairs.
 */
using System.Net;
using System.Text.RegularExpressions;

// Drives the running site the way a browser posts a Web Forms page: keeps cookies, sends back every
// field of the form (hidden ones included), fills inputs by their rendered names and presses an
// ImageButton (name.x/name.y) or a LinkButton (__EVENTTARGET).
public sealed class WebForm
{
    public static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";
    readonly HttpClient http;

    public string Html { get; private set; } = "";
    public Uri Url { get; private set; }

    public WebForm()
    {
        // Each instance has its own cookie container, which is why separate instances log in as
        // different users.
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(3) };
    }

    public async Task<string> Get(string path)
    {
        http.DefaultRequestHeaders.Referrer = Url;
        // Absolute paths replace the path of the current Url. The first request resolves against
        // the SITE_URL base.
        return await Read(await http.GetAsync(new Uri(Url ?? new Uri(Site), path)));
    }

    /// <summary>
    /// Unlike Get, this leaves Html and Url untouched, so a later Post still uses the last page.
    /// </summary>
    public async Task<byte[]> Bytes(string path) => await http.GetByteArrayAsync(new Uri(Url ?? new Uri(Site), path));

    /// <summary>
    /// Post splits every value on this control character, so a single value containing it would be
    /// sent as several pairs.
    /// </summary>
    const char ManySeparator = '\u001f';

    // Several values for one field, as a multi-select list posts them.
    public static string Many(params string[] values) => string.Join(ManySeparator, values);

    public async Task<string> Post(Dictionary<string, string> fields = null, string imageButton = null, string eventTarget = null,
        params (string Name, string FileName, byte[] Data)[] files)
    {
        // The form starts from the fields of the page now held, including ViewState and the other
        // hidden inputs.
        var form = FormFields();
        if (eventTarget != null) form["__EVENTTARGET"] = Name(eventTarget);
        // A null value removes the field, so it isn't posted at all.
        foreach (var f in fields ?? new()) { if (f.Value == null) form.Remove(Name(f.Key)); else form[Name(f.Key)] = f.Value; }
        // Sending both coordinates is how an image button click arrives, and it is what the server
        // reads as the click.
        if (imageButton != null) { form[Name(imageButton) + ".x"] = "1"; form[Name(imageButton) + ".y"] = "1"; }
        // Takes the action of the first form tag and decodes entities such as &amp;. The action is
        // resolved against the current Url.
        string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
        http.DefaultRequestHeaders.Referrer = Url;
        var pairs = form.SelectMany(f => f.Value.Split(ManySeparator).Select(v => new KeyValuePair<string, string>(f.Key, v)));
        // Without files the body is URL-encoded. With files, every pair and every file becomes its
        // own multipart part.
        if (files.Length == 0) return await Read(await http.PostAsync(new Uri(Url, action), new FormUrlEncodedContent(pairs)));
        var multipart = new MultipartFormDataContent();
        foreach (var p in pairs) multipart.Add(new StringContent(p.Value), p.Key);
        foreach (var f in files) multipart.Add(new ByteArrayContent(f.Data), f.Name, f.FileName);
        return await Read(await http.PostAsync(new Uri(Url, action), multipart));
    }

    // Follows the page's script redirect: location.href="...".
    public async Task<string> FollowScript()
    {
        // The pattern allows backslash escapes inside the quotes, and Regex.Unescape turns a
        // sequence like \/ back into /.
        var m = Regex.Match(Html, "location.href=\"((?:[^\"\\\\]|\\\\.)*)\"");
        Assert.True(m.Success, "no script redirect at " + Url + "\n" + Html);
        return await Get(Regex.Unescape(m.Groups[1].Value));
    }

    // The rendered name of a control: its ID, or the name that ends in $ID inside a user control.
    public string Name(string id)
    {
        // An exact rendered name, or an id that already holds '$', is used as given.
        if (Html.Contains($"name=\"{id}\"") || id.Contains('$')) return id;
        // For example, WNTxtLoginId becomes NBUC$WNTxtLoginId when the control sits in the NBUC
        // user control.
        var m = Regex.Match(Html, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"");
        if (m.Success) return m.Groups[1].Value;
        // LinkButtons render no name attribute, only a __doPostBack target with HTML-encoded
        // quotes.
        m = Regex.Match(Html, "__doPostBack\\(&#39;([^&]*\\$" + Regex.Escape(id) + ")&#39;");
        return m.Success ? m.Groups[1].Value : id;
    }

    // The text of the page's alert("...") script, or null.
    public string Alert()
    {
        // Only the first alert is returned, and only in the form with a space before the
        // parenthesis.
        var m = Regex.Match(Html, "alert \\(\"((?:[^\"\\\\]|\\\\.)*)\"\\)");
        return m.Success ? Regex.Unescape(m.Groups[1].Value) : null;
    }

    async Task<string> Read(HttpResponseMessage response)
    {
        // The request URI on the response is the one after redirects were followed.
        Url = response.RequestMessage.RequestUri;
        Html = await response.Content.ReadAsStringAsync();
        // Html and Url are stored before the status check, so the failure message shows the error
        // page.
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} at {Url}\n{Html}");
        return Html;
    }

    Dictionary<string, string> FormFields()
    {
        var form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input\\b[^>]*>", RegexOptions.IgnoreCase))
        {
            string type = Attr(m.Value, "type") ?? "text", name = Attr(m.Value, "name");
            // Buttons and file inputs are skipped, so only the button that Post presses is sent,
            // as in a browser.
            if (name == null || type is "image" or "submit" or "button" or "file") continue;
            // Unchecked boxes are left out. A checked box without a value sends "on".
            if (type is "checkbox" or "radio" && !m.Value.Contains("checked")) continue;
            form[name] = Attr(m.Value, "value") ?? (type is "checkbox" or "radio" ? "on" : "");
        }
        foreach (Match m in Regex.Matches(Html, "<textarea\\b([^>]*)>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            form[Attr(m.Groups[1].Value, "name")] = WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
        foreach (Match m in Regex.Matches(Html, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            var options = Regex.Matches(m.Groups[2].Value, "<option\\b[^>]*>");
            // Prefers a selected option. Otherwise a dropdown sends its first option, while a list
            // box sends nothing: size="5" matches [2-9] and size="10" matches \d\d.
            var chosen = options.FirstOrDefault(o => o.Value.Contains("selected"))
                ?? (Regex.IsMatch(m.Groups[1].Value, "size=\"([2-9]|\\d\\d)|multiple") ? null : options.FirstOrDefault());
            if (chosen != null) form[Attr(m.Groups[1].Value, "name")] = Attr(chosen.Value, "value");
        }
        return form;
    }

    static string Attr(string tag, string name)
    {
        // Matches only double-quoted attributes and decodes entities in the value.
        var m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    // The checkout's site/ folder, to prepare or read the files the pages keep.
    public static string SitePath(params string[] parts)
    {
        // Walks up from the test binaries until it finds a folder holding site/web.config.
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "site", "web.config"))) dir = dir.Parent;
        return Path.Combine(new[] { dir.FullName, "site" }.Concat(parts).ToArray());
    }
}
