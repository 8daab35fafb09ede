/*
 * Acts as a small browser for the integration tests. Each Site has one HttpClient that keeps the
 * session cookie, signs in through SignIn.axd and loads the Transfer-In Book. Post rebuilds the
 * WebForms form, including hidden view-state fields, from the last HTML received, so each post
 * depends on the page returned by the previous call. Sql runs a query through psql and returns its
 * trimmed output.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A browser on one site: signs in, reads the page, posts it back with its fields.</summary>
public class Site
{
    public const string Client = "http://localhost:8080/", Admin = "http://localhost:8081/";
    public static readonly string Today = DateTime.Today.ToString("dd/MM/yyyy");
    /// <summary>
    /// Redirects are not followed, so tests can read the Location header. The handler's default
    /// cookie container carries the session from one request to the next.
    /// </summary>
    readonly HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
    readonly string url;
    public HttpResponseMessage Response;
    public string Html;

    public Site(string site, string userId)
    {
        http.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 Chrome/120.0");
        url = site + "MF/frmTransferInBook.aspx";
        Send(new HttpRequestMessage(HttpMethod.Get, site + "SignIn.axd?UserId=" + userId));
        Send(new HttpRequestMessage(HttpMethod.Get, url));
    }

    /// <summary>Posts the page back: its hidden, text and select fields, changed by the name/value pairs.</summary>
    public string Post(params string[] pairs)
    {
        var form = new Dictionary<string, string> { ["__EVENTTARGET"] = "", ["__EVENTARGUMENT"] = "" };
        // Only hidden and text inputs are copied, so a post must name its button and any checkbox
        // in the pairs.
        foreach (Match input in Regex.Matches(Html, "<input [^>]*type=\"(hidden|text)\"[^>]*>"))
            form[Attr(input.Value, "name")] = Attr(input.Value, "value");
        foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]+)\".*?</select>", RegexOptions.Singleline))
            form[select.Groups[1].Value] = Regex.Match(select.Value, "selected=\"selected\" value=\"([^\"]*)\"").Groups[1].Value;
        for (int i = 0; i < pairs.Length; i += 2)
            form[pairs[i]] = pairs[i + 1];
        return Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form) });
    }

    string Send(HttpRequestMessage request)
    {
        Response = http.Send(request);
        return Html = Response.Content.ReadAsStringAsync().Result;
    }

    static string Attr(string tag, string name) =>
        WebUtility.HtmlDecode(Regex.Match(tag, " " + name + "=\"([^\"]*)\"").Groups[1].Value);

    /// <summary>The form numbers of the grid's rows, in order.</summary>
    public string[] FormNos => Regex.Matches(Html, "lnkView_\\d+\"[^>]*>(\\w+)</a>").Select(m => m.Groups[1].Value).ToArray();

    /// <summary>The grid row that holds a form number.</summary>
    public string Row(string formNo) => Regex.Match(Html, "<tr>((?!</tr>).)*>" + formNo + "</a>.*?</tr>", RegexOptions.Singleline).Value;

    /// <summary>
    /// Returns an empty string when no tag has that id, which tests use to check that a control is
    /// not rendered.
    /// </summary>
    public string Tag(string id) => Regex.Match(Html, "<[^>]* id=\"" + id + "\"[^>]*>").Value;

    public static string Sql(string query)
    {
        // The -tA flags print tuples only, unaligned, so a single value comes back bare, for
        // example 5|U-A001.
        var psql = new ProcessStartInfo("psql", new[] { "-h", "localhost", "-U", "mfbook", "-tAc", query, "mfbook" })
            { RedirectStandardOutput = true, Environment = { ["PGPASSWORD"] = "mfbook" } };
        using var process = Process.Start(psql)!;
        return process.StandardOutput.ReadToEnd().Trim();
    }
}
