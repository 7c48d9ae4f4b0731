// Stands in for the strain-recommendation service ChatService posts to: a small HTTP server on loopback that answers from the strain data set.
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RaldeVex.Stubs;

/// <summary>
/// Answers JSON requests on the loopback URL from the strain rows: each strain scores one point per
/// comma-separated condition, symptom or effect that shares a word with the input's stemmed
/// non-stop words, and the top five by score, then name, come back with up to four matched terms
/// and the given or a new thread id; a failing request gets status 400.
/// </summary>
public sealed class RecommendationServer : IDisposable
{
    static readonly string[] Fields = { "conditions", "symptoms", "effects" };
    static readonly HashSet<string> StopWords = new("the and for with you your can could get need help want like some something feel feeling have has from that this what how are was not but just really more less any".Split(' '));
    readonly HttpListener listener = new();
    readonly List<JObject> strains;

    public RecommendationServer(string url, IEnumerable<JObject> strains)
    {
        this.strains = strains.ToList();
        var uri = new Uri(url);
        listener.Prefixes.Add($"{uri.Scheme}://{uri.Authority}/");
        listener.Start();
        _ = Task.Run(Serve);
    }

    // Starts the server at the service URL (RALDEVEX_CHAT_URL) when it points at this machine; else nothing.
    public static RecommendationServer StartAt(string url)
    {
        if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out var uri) || !uri.IsLoopback)
            return null;
        try { return new RecommendationServer(url, Strains()); }
        catch (HttpListenerException) { return null; } // already served, e.g. by another run
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); } catch { return; }
            try
            {
                var body = await new StreamReader(ctx.Request.InputStream).ReadToEndAsync();
                var request = JObject.Parse(string.IsNullOrWhiteSpace(body) ? "{}" : body);
                var answer = Answer((string)request["userInput"] ?? "", (string)request["conversationId"]);
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                ctx.Response.ContentType = "application/json";
                await ctx.Response.OutputStream.WriteAsync(bytes);
            }
            catch (Exception e)
            {
                ctx.Response.StatusCode = 400;
                await ctx.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(e.Message));
            }
            ctx.Response.Close();
        }
    }

    // Matches the request's words to the strains' conditions, symptoms and effects; the best matches are suggested.
    public object Answer(string userInput, string conversationId)
    {
        var words = Words(userInput).Where(w => !StopWords.Contains(w)).Select(Stem).Where(w => w.Length >= 3).Distinct().ToList();
        var matched = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
        var ranked = new List<(JObject strain, int score)>();
        foreach (var strain in strains)
        {
            int score = 0;
            foreach (var term in Fields.SelectMany(f => ((string)strain[f] ?? "").Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)))
                if (Words(term).Any(t => words.Any(w => t.StartsWith(w) || Stem(t) == w)))
                {
                    score++;
                    matched.Add(term);
                }
            if (score > 0) ranked.Add((strain, score));
        }
        var picks = ranked.OrderByDescending(r => r.score).ThenBy(r => (string)r.strain["name"]).Take(5).Select(r => r.strain).ToList();
        var text = picks.Count == 0
            ? "I couldn't find strains for that. Tell me how you feel or what you need help with, for example sleep, pain, stress, focus or creativity."
            : $"For {string.Join(", ", matched.Take(4)).ToLowerInvariant()}, you could try: {string.Join(", ", picks.Select(p => (string)p["name"]))}. Pick one to see its details.";
        return new
        {
            threadId = string.IsNullOrEmpty(conversationId) ? Guid.NewGuid().ToString("N") : conversationId,
            responseText = text,
            suggestionObjects = picks,
        };
    }

    static IEnumerable<string> Words(string s) => Regex.Matches(s.ToLowerInvariant(), "[a-z]+").Select(m => m.Value);

    /// <summary>
    /// Cuts the first matching ending only if at least four letters remain, so "sleeping" and
    /// "sleepy" both give "sleep", but "legs" stays whole.
    /// </summary>
    static string Stem(string w)
    {
        foreach (var end in new[] { "ing", "ed", "es", "s", "y" })
            if (w.EndsWith(end) && w.Length - end.Length >= 4) return w[..^end.Length];
        return w;
    }

    // The strain rows of the data set the Parse stand-in serves.
    public static IEnumerable<JObject> Strains()
    {
        using var stream = typeof(RecommendationServer).Assembly.GetManifestResourceStream("Parse.strains.json");
        using var reader = new StreamReader(stream);
        return JObject.Parse(reader.ReadToEnd())["classes"]["straindatabaseV5"].Children<JObject>().ToList();
    }

    public void Dispose() => listener.Close();
}
