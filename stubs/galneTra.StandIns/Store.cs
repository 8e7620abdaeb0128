// What the stand-in servers were sent, kept in memory by kind, and the small request helpers they share.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace galneTra.StandIns;

public sealed class Store
{
    long _last;
    readonly ConcurrentDictionary<string, ConcurrentQueue<JsonObject>> _kinds = new();

    /// <summary>Keeps the item under kind with a new id (Base36, as the code shows its Id) and the time it came.</summary>
    public (long Number, string Id) Keep(string kind, JsonObject item)
    {
        var number = Interlocked.Increment(ref _last);
        var kept = new JsonObject { ["id"] = Base36(number), ["received_on"] = DateTimeOffset.UtcNow };
        foreach (var (name, value) in item.ToArray())
        {
            item.Remove(name);
            kept[name] = value;
        }
        _kinds.GetOrAdd(kind, _ => new()).Enqueue(kept);
        return (number, Base36(number));
    }

    public JsonObject[] All(string kind) => _kinds.TryGetValue(kind, out var items) ? items.ToArray() : [];

    public JsonArray Read(string kind) => new(All(kind).Select(e => e.DeepClone()).ToArray());

    static string Base36(long value)
    {
        const string digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        var text = "";
        do
        {
            text = digits[(int)(value % 36)] + text;
            value /= 36;
        } while (value > 0);
        return text;
    }
}

static class Ask
{
    public static string Header(this HttpRequest request, string name) => request.Headers[name].ToString().Trim();

    /// <summary>The credentials of the Authorization header under scheme ("Bearer", "App", "Basic"), or "".</summary>
    public static string Credential(this HttpRequest request, string scheme)
    {
        var authorization = request.Header("Authorization");
        return authorization.StartsWith(scheme + " ", StringComparison.OrdinalIgnoreCase) ? authorization[(scheme.Length + 1)..].Trim() : "";
    }

    public static async Task<JsonObject> JsonBody(this HttpRequest request)
    {
        try { return await JsonNode.ParseAsync(request.Body) as JsonObject; }
        catch (JsonException) { return null; }
    }

    /// <summary>The first of names that holds a plain value, as text.</summary>
    public static string Text(this JsonNode node, params string[] names) =>
        names.Select(name => (node as JsonObject)?[name]).OfType<JsonValue>().FirstOrDefault()?.ToString();

    public static JsonArray Array(this JsonNode node, string name) => (node as JsonObject)?[name] as JsonArray ?? new JsonArray();

    public static IResult Unauthorized(string detail) => Results.Problem(statusCode: 401, title: "Unauthorized", detail: detail);

    public static IResult BadRequest(string detail) => Results.Problem(statusCode: 400, title: "Bad Request", detail: detail);
}
