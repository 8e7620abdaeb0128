/*
 * Checks the file routes, file search, the local file storage and the per-organization data counts
 * against a running server. Root signs up one account and adds a school whose organization holds
 * the uploads, caching both in a static field behind a semaphore and rebuilding them when the
 * server's base address changes. File wraps bytes in a multipart form with a single "file" part.
 * Uploaded stores files whose names carry a fresh tag and whose sizes differ, and Search posts a
 * query and returns the names of the hits in the server's order. Outsiders are separate signed-in
 * accounts with no rights on that organization.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using galneTra.Platform.Files.StorageProviders;
using galneTra.Platform.Standard.Constructs.Types;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// Files (049) and data counts (053 DataController) need rights on an organization: the root organization's account
/// of a server of the class's own runs them.
/// </summary>
[Collection("server")]
public class FilesTests(OwnServer own) : IClassFixture<OwnServer>
{
    readonly ServerFixture server = own.Server;
    /// <summary>
    /// Static, so every test instance shares it; one permit lets only one caller build the root at
    /// a time.
    /// </summary>
    static readonly SemaphoreSlim Gate = new(1, 1);
    /// <summary>
    /// Holds the signed-in client and the id of the organization its school was added under.
    /// </summary>
    static (HttpClient Client, string OrganizationId)? _root;

    async Task<(HttpClient Client, string OrganizationId)> Root()
    {
        await Gate.WaitAsync();
        try
        {
            // A cached root made for another server instance has a different base address and is
            // rebuilt.
            if (_root is { } root && root.Client.BaseAddress == server.BaseAddress) return root;
            var client = await server.SignedInClient($"{Guid.NewGuid():N}@files.invalid");
            var school = await client.PostAsJsonAsync("api/school", new { academy = "Academy", organization = new { name = "Files School", description = "d" } });
            // Asserts 201 Created directly, since this helper reads the body without Json-style
            // checks.
            Assert.Equal(HttpStatusCode.Created, school.StatusCode);
            _root = (client, (await school.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("organization_id").GetString()!);
            return _root.Value;
        }
        finally { Gate.Release(); }
    }

    /// <summary>
    /// The form part is named "file" and carries the given file name.
    /// </summary>
    static MultipartFormDataContent File(byte[] bytes, string name) => new() { { new ByteArrayContent(bytes), "file", name } };

    [Fact]
    public async Task A_file_is_uploaded_into_the_organizations_folder_read_back_and_deleted()
    {
        var (client, organizationId) = await Root();
        // The content holds a new GUID, so the read-back comparison matches only this upload.
        var bytes = System.Text.Encoding.UTF8.GetBytes($"Term report {Guid.NewGuid()}");

        var upload = await client.PostAsync($"api/file?entity=Organization&entity_id={organizationId}", File(bytes, "report.txt"));

        Assert.Equal(HttpStatusCode.Created, upload.StatusCode);
        // The new file's id comes from the Location header.
        var id = upload.Headers.Location!.OriginalString;
        Assert.Equal(bytes, await client.GetByteArrayAsync($"api/file?id={id}"));
        // A file behind a read check is kept by the reader's own cache only, never by a shared one.
        Assert.True((await client.GetAsync($"api/file?id={id}")).Headers.CacheControl!.Private);
        // The list, as the desktop asks for it: the entity's folder under its organization.
        Assert.Contains($"\"id\":\"{id}\"", await client.GetStringAsync($"api/files?entity=Organization&entity_id={organizationId}&organization_id={organizationId}"));
        // Deleting returns 200, and the file then reads as 404.
        Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/file?id={id}")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/file?id={id}")).StatusCode);
    }

    [Fact]
    public async Task The_local_storage_reads_and_makes_a_file_in_its_partition_folder()
    {
        // A new temporary folder, deleted with everything in it in the finally block.
        var root = Directory.CreateTempSubdirectory().FullName;
        try
        {
            // root/a and sub/a hold different text, and b exists only at the root, so reads in sub
            // show whether the partition folder is used.
            await System.IO.File.WriteAllTextAsync(Path.Combine(root, "a"), "root");
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            await System.IO.File.WriteAllTextAsync(Path.Combine(root, "sub", "a"), "sub");
            await System.IO.File.WriteAllTextAsync(Path.Combine(root, "b"), "root");
            // A provider with logging, a memory cache and a Factory built from the provider
            // itself, disposed when the test ends.
            using var services = new ServiceCollection().AddLogging().AddMemoryCache().AddTransient(e => new Factory(e)).BuildServiceProvider();
            var storage = new LocalFilesStorage(new PhysicalFileProvider(root), services.GetRequiredService<Factory>());
            var sub = Path.Combine(root, "sub");

            // Get returns a stream or null; the "!" assumes the file is found, and the reader
            // disposes the stream.
            using (var reader = new StreamReader((await storage.Get(sub, "a"))!))
                Assert.Equal("sub", await reader.ReadToEndAsync());
            // b lies only in the root folder, so it does not exist in sub.
            Assert.False(await storage.Exists(sub, "b"));
            // A partition folder that is not there yet is made, and the file goes into it.
            storage.Create(Path.Combine(root, "new"), "x").Dispose();
            Assert.True(System.IO.File.Exists(Path.Combine(root, "new", "x")));
        }
        finally { Directory.Delete(root, true); }
    }

    [Fact]
    public async Task A_second_schools_file_is_listed_by_its_organization_and_a_students_by_the_school()
    {
        var (client, _) = await Root();
        // A second school under the same root account, with its own organization.
        var school = await (await client.PostAsJsonAsync("api/school", new { academy = "Academy", organization = new { name = $"Files {Guid.NewGuid():N}", description = "d" } })).Content.ReadFromJsonAsync<JsonElement>();
        var (schoolId, organizationId) = (school.GetProperty("id").GetString(), school.GetProperty("organization_id").GetString());
        var student = await (await client.PostAsJsonAsync("api/student", new { school_id = schoolId, status = "Candidate", account = new { first_name = "Ada", last_name = "Doc", email = $"{Guid.NewGuid():N}@student.invalid" } })).Content.ReadFromJsonAsync<JsonElement>();

        // Both uploads are listed under the second school's organization id, the student's one
        // included.
        foreach (var (entity, entityId) in new[] { ("Organization", organizationId), ("Student", student.GetProperty("id").GetString()) })
        {
            var upload = await client.PostAsync($"api/file?entity={entity}&entity_id={entityId}", File("x"u8.ToArray(), "report.txt"));
            Assert.Equal(HttpStatusCode.Created, upload.StatusCode);
            Assert.Contains($"\"id\":\"{upload.Headers.Location!.OriginalString}\"", await client.GetStringAsync($"api/files?entity={entity}&entity_id={entityId}&organization_id={organizationId}"));
        }
        // An entity of kind Staff with an unknown id is refused with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync($"api/files?entity=Staff&entity_id=999999&organization_id={organizationId}")).StatusCode);
    }

    [Fact]
    public async Task An_upload_is_refused_without_write_rights_past_10_MB_or_of_an_unknown_kind()
    {
        var (client, organizationId) = await Root();
        var url = $"api/file?entity=Organization&entity_id={organizationId}";
        using var outsider = await server.SignedInClient($"{Guid.NewGuid():N}@files.invalid");

        Assert.Equal(HttpStatusCode.Forbidden, (await outsider.PostAsync(url, File("x"u8.ToArray(), "report.txt"))).StatusCode);
        // The list route is the upload address with "file?" turned into "files?".
        Assert.Equal(HttpStatusCode.Forbidden, (await outsider.GetAsync(url.Replace("file?", "files?") + $"&organization_id={organizationId}")).StatusCode);
        // The root account has rights, so the unknown extension alone causes the 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync(url, File("x"u8.ToArray(), "report.unknown"))).StatusCode);
        // Sent once the server asks for the body: it refuses the size from the headers and closes the connection.
        var big = await client.SendAsync(new HttpRequestMessage(HttpMethod.Post, url) { Content = File(new byte[10_100_000], "big.txt"), Headers = { ExpectContinue = true } });
        Assert.Equal(HttpStatusCode.BadRequest, big.StatusCode);
        Assert.Contains("too large", await big.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task A_jfif_picture_is_served_as_a_jpeg_image()
    {
        var (client, organizationId) = await Root();
        // The upload is named with the .jfif extension.
        var upload = await client.PostAsync($"api/file?entity=Organization&entity_id={organizationId}", File([0xFF, 0xD8, 0xFF, 0xE0], "photo.jfif"));
        Assert.Equal(HttpStatusCode.Created, upload.StatusCode);
        Assert.Equal("image/jpeg", (await client.GetAsync($"api/file?id={upload.Headers.Location!.OriginalString}")).Content.Headers.ContentType!.MediaType);
    }

    /// <summary>
    /// Returns only the name of each hit, in the order of the server's array.
    /// </summary>
    static async Task<string[]> Search(HttpClient client, object query) =>
        (await (await client.PostAsJsonAsync("api/search/files", query)).Content.ReadFromJsonAsync<JsonElement>()).EnumerateArray().Select(e => e.GetProperty("name").GetString()!).ToArray();

    /// <summary>
    /// File i gets 4*i+1 bytes, so the third file is 4*2+1 = 9 bytes long; each name has "tag"
    /// replaced by the fresh tag.
    /// </summary>
    async Task<string> Uploaded(params string[] names)
    {
        var (client, organizationId) = await Root();
        // "t" plus 32 hex digits, so no other test's file name holds it.
        var tag = $"t{Guid.NewGuid():N}";
        foreach (var (name, i) in names.Select((e, i) => (e.Replace("tag", tag), i)))
            Assert.Equal(HttpStatusCode.Created, (await client.PostAsync($"api/file?entity=Organization&entity_id={organizationId}", File(new byte[4 * i + 1], name))).StatusCode);
        return tag;
    }

    [Fact]
    public async Task A_search_finds_the_files_whose_name_holds_the_term_most_hits_first_for_their_readers_only()
    {
        // The second name holds the tag twice; "other.txt" does not hold it at all.
        var tag = await Uploaded("tag.txt", "tag-tag.txt", "other.txt");
        using var outsider = await server.SignedInClient($"{Guid.NewGuid():N}@files.invalid");

        // The name with two hits comes first.
        Assert.Equal([$"{tag}-{tag}.txt", $"{tag}.txt"], await Search((await Root()).Client, new { term = tag }));
        // The outsider gets an empty result rather than a refusal.
        Assert.Empty(await Search(outsider, new { term = tag }));
    }

    [Fact]
    public async Task A_searchs_context_conditions_chain_on_the_named_file_fields()
    {
        // Sizes 1, 5 and 9 bytes; a Range value reads "low..high".
        var tag = await Uploaded("tag-a.txt", "tag-b.txt", "tag-c.txt");
        var client = (await Root()).Client;
        // Sizes 5 and 9 fall in 2..9; the first file's single byte does not.
        var range = new { type = "field", field = "size", value = "2..9", comparator = "Range" };

        // Order() sorts the names, since only the set of hits is checked here.
        Assert.Equal([$"{tag}-b.txt", $"{tag}-c.txt"], (await Search(client, new { term = tag, context = range })).Order());
        // Name contains "-a" OR (size 5 AND size in 2..9): file a by name, file b by its 5 bytes;
        // file c's 9 bytes fail the size 5 condition.
        var chain = new { type = "context", left = new { type = "field", field = "name", value = "-a", comparator = "Contains" }, @operator = "Or",
            right = new { type = "context", left = new { type = "field", field = "size", value = "5" }, @operator = "And", right = range } };
        Assert.Equal([$"{tag}-a.txt", $"{tag}-b.txt"], (await Search(client, new { term = tag, context = chain })).Order());
    }

    [Fact]
    public async Task The_data_counts_list_created_and_deleted_entities_for_an_organizations_readers_only()
    {
        var (client, organizationId) = await Root();

        // The counts come back as JSON lines, one entity kind per line.
        var counts = (await client.GetStringAsync($"api/datas?organization_id={organizationId}"))
            .Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(e => JsonDocument.Parse(e).RootElement).ToList();

        var organizations = counts.Single(e => e.GetProperty("name").GetString() == "Organizations");
        // created_count is a string; only its leading "1 " is checked.
        Assert.StartsWith("1 ", organizations.GetProperty("created_count").GetString());
        Assert.Contains(counts, e => e.GetProperty("name").GetString() == "Staff");
        using var outsider = await server.SignedInClient($"{Guid.NewGuid():N}@files.invalid");
        // An outsider is refused with 403 here too.
        Assert.Equal(HttpStatusCode.Forbidden, (await outsider.GetAsync($"api/datas?organization_id={organizationId}")).StatusCode);
    }
}
