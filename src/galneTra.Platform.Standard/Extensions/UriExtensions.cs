/*
 * Gathers helpers for file access through Uri and FileInfo, directory creation and deletion,
 * relative and absolute URL path building, query string parsing and editing, and reading ASP.NET
 * Core query collections. File and directory helpers go through System.IO directly, and the
 * deletion helpers report failure through their bool result instead of throwing. The path builders
 * work on OriginalString text, trimming slashes so that exactly one separator joins each part.
 */
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;

namespace galneTra.Platform.Standard.Extensions;

[Localizable(false)]
public static class UriExtensions
{
  #region Methods
  public static Stream Write(this Uri uri)
  {
    // FileMode.Create truncates an existing file or creates a new one, and FileShare.Delete lets
    // other handles delete the file while this stream is open.
    return File.Open(uri.LocalPath, FileMode.Create, FileAccess.Write, FileShare.Delete);
  }

  public static Stream Write(this FileInfo fileInfo)
  {
    return File.Open(fileInfo.FullName, FileMode.Create, FileAccess.Write, FileShare.Delete);
  }

  public static Stream Read(this Uri uri)
  {
    // Opening fails if the file does not exist; other readers and deleters may share the file
    // meanwhile.
    return File.Open(uri.LocalPath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);
  }

  public static Stream Read(this FileInfo fileInfo)
  {
    return File.Open(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);
  }

  public static Uri? DirectoryName(this Uri uri)
  {
    return new Uri(uri, uri.Segments.Take(uri.Segments.Length - 1).Aggregate(string.Empty, (a, b) => a + b));
  }

  /// <summary>
  /// True means a file was removed. A directory is deleted recursively but still returns false, as
  /// do a missing path and any exception.
  /// </summary>
  public static bool Delete(this Uri path)
  {
    try
    {
      if (File.Exists(path.LocalPath))
      {
        File.Delete(path.LocalPath);
        return true;
      }

      if (Directory.Exists(path.LocalPath))
      {
        Directory.Delete(path.LocalPath, recursive: true);
      }
    }
    catch
    {
      // Intentionally swallow, checking the returned false is more important than a generic exception handling
    }

    return false;
  }

  /// <summary>
  /// True when the directory is gone afterwards, including when it never existed; false only when
  /// deletion threw.
  /// </summary>
  public static bool EnsureDelete(this DirectoryInfo directory)
  {
    try
    {
      if (directory.Exists)
      {
        directory.Delete(true);
      }

      return true;
    }
    catch
    {
      // Intentionally swallow, checking the returned false is more important than a generic exception handling
    }

    return false;
  }

  /// <summary>
  /// An existing directory comes back unchanged with its attributes untouched; only a newly created
  /// one gets the attributes, hidden by default.
  /// </summary>
  public static DirectoryInfo EnsureExist(this DirectoryInfo directoryInfo, FileAttributes attributes = FileAttributes.Directory | FileAttributes.Hidden)
  {
    try
    {
      ArgumentNullException.ThrowIfNull(directoryInfo);

      if (Directory.Exists(directoryInfo.FullName))
      {
        return directoryInfo;
      }

      directoryInfo = Directory.CreateDirectory(directoryInfo.FullName);

      directoryInfo.Attributes = attributes;

      return !Directory.Exists(directoryInfo.FullName) ? throw new IOException("Failed to create " + directoryInfo.FullName) : directoryInfo;
    }
    catch (Exception e)
    {
      // Every failure, including a null argument and the IOException raised just above, reaches
      // the caller wrapped in an IOException.
      throw new IOException("Failed to create file directory " + directoryInfo?.FullName, e);
    }
  }

  /// <summary>
  /// True when the file is absent afterwards; false only when deletion threw.
  /// </summary>
  public static bool Delete(this FileInfo file)
  {
    try
    {
      if (file.Exists)
      {
        file.Delete();
      }

      return true;
    }
    catch
    {
      // Intentionally swallow, checking the returned false is more important than a generic exception handling
    }

    return false;
  }

  /// <summary>
  /// Returns the parent path of a relative URL, or null at the root. Example: "a/b/c" becomes
  /// "/a/b/c/", splits into "", "a", "b", "c", "", and dropping the last two tokens and joining
  /// gives "//a/b", which is trimmed to "/a/b".
  /// </summary>
  public static string? BackUrl(this Uri uri)
  {
    var value = uri.ToString();

    if (!value.StartsWith("/"))
    {
      value = "/" + value;
    }

    // if the url end without delimiter
    if (!value.EndsWith("/"))
    {
      // dummy addition for deleting last iteration
      value += "/";
    }

    // The forced trailing slash guarantees an empty final token, so removing two tokens always
    // drops exactly one path segment.
    var tokens = value.Split('/').ToList();

    // replace root
    tokens[0] = "/";

    // remove the last two tokens
    tokens.RemoveAt(tokens.Count - 1);
    tokens.RemoveAt(tokens.Count - 1);

    // join the tokens
    var result = string.Join("/", tokens.ToArray());

    // edge case for root
    if (result.StartsWith("//"))
    {
      result = result[1..];
    }

    // we can't go above root
    if (value.Equals("/"))
    {
      result = null;
    }

    // A single-segment path such as "/a" reduces to "/", which is also reported as null.
    if (result?.Equals("/") == true)
    {
      result = null;
    }

    return result;
  }

  public static Uri? Combine(this Uri? uri, string uri2)
  {
    if (uri == null)
    {
      return null;
    }

    if (uri2 == null || uri2.IsEmpty())
    {
      return uri;
    }

    return new Uri((uri?.OriginalString.TrimStart('/', '\\').TrimEnd('/', '\\') + "/" + uri2?.TrimStart('/', '\\')).TrimStart('/', '\\'));
  }

  public static Uri Combine(this Uri? uri, string path1, string path2)
  {
    return new Uri($"{uri?.OriginalString.TrimStart('/', '\\').TrimEnd('/', '\\')}/{path1?.TrimStart('/', '\\').TrimEnd('/', '\\')}/{path2?.TrimStart('/', '\\')}".TrimStart('/', '\\').TrimEnd('/', '\\') + "/");
  }

  public static Uri Append(this Uri? uri, params string[] paths)
  {
    // Each path is appended with exactly one "/" between parts, and RelativeOrAbsolute allows
    // relative results such as "api/v1/x" from "api/", "v1", "/x".
    return new Uri(paths.Aggregate(uri?.OriginalString, (current, path) => current.TrimEnd('/') + "/" + path.TrimStart('/')).TrimStart('/', '\\'), UriKind.RelativeOrAbsolute);
  }

  /// <summary>
  /// A null uri does nothing; otherwise path is resolved against uri and handed to the operating
  /// system shell to open.
  /// </summary>
  public static void Open(this Uri? uri, string? path = null)
  {
    if (uri == null)
    {
      return;
    }

    // if url is on the file we open the file in a folder
    // if not we open it in a web browser
    if (uri.IsFile)
    {
      System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(new Uri(uri, path ?? string.Empty).LocalPath) { UseShellExecute = true });
    }
    else
    {
      System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Uri.EscapeUriString(new Uri(uri, path ?? string.Empty).ToString())) { UseShellExecute = true });
    }
  }

  public static Uri? Origin(this Uri? uri)
  {
    if (uri == null)
    {
      return null;
    }

    return new Uri(uri.Scheme + Uri.SchemeDelimiter + uri.Host);
  }

  public static Uri? With(this Uri? uri, string path)
  {
    if (uri == null)
    {
      return null;
    }

    if (path.IsEmpty())
    {
      return uri;
    }

    // An absolute path is ignored and the original uri is returned; only a relative path is
    // resolved against uri.
    if (Uri.TryCreate(path, UriKind.Absolute, out _))
    {
      return uri;
    }

    return new Uri(uri, path);
  }
  #endregion
  #region Fields
  /// <summary>
  /// Group 1 captures a parameter name and group 2 its value, each found after a '?' or '&amp;'.
  /// </summary>
  private static readonly Regex _queryStringRegex = new("[?|&]([%23\\w\\.-]+)=([^?|^&]+)", RegexOptions.Compiled);
  #endregion

  public static IEnumerable<KeyValuePair<string, string>> ParseQueryString(this Uri uri)
  {
    // Scans the whole OriginalString, so repeated keys produce one pair each; names and values are
    // URL-decoded.
    var match = _queryStringRegex.Match(uri.OriginalString);

    while (match.Success)
    {
      yield return new KeyValuePair<string, string>(WebUtility.UrlDecode(match.Groups[1].Value), WebUtility.UrlDecode(match.Groups[2].Value));
      match = match.NextMatch();
    }
  }

  public static Uri AddParametersToQueryString(this Uri uri, string parameter, string value)
  {
    // Both the name and the value are URL-encoded before being added.
    var query = $"{WebUtility.UrlEncode(parameter)}={WebUtility.UrlEncode(value)}";
    return AddOrAppendToQueryString(uri, query);
  }

  public static Uri AddParametersToQueryString(this Uri uri, IDictionary<string, string> pairs)
  {
    if (!pairs.Any())
    {
      return uri;
    }

    var parametersStrings = pairs.Select(kv => $"{WebUtility.UrlEncode(kv.Key)}={WebUtility.UrlEncode(kv.Value)}");
    return AddOrAppendToQueryString(uri, string.Join("&", parametersStrings));
  }

  private static Uri AddOrAppendToQueryString(Uri uri, string query)
  {
    var builder = new UriBuilder(uri);
    builder.Query = builder.Query.Length > 1 ? uri.Query.Substring(1) + "&" + query : query;
    return builder.Uri;
  }
  /// <summary>
  /// Null gives null, and any scheme other than file throws ArgumentException.
  /// </summary>
  public static string? GetFilePathFromUrl(this Uri uri)
  {
    if (uri == null)
    {
      return null;
    }

    if (uri.Scheme != Uri.UriSchemeFile)
    {
      throw new ArgumentException("URI scheme is not 'file': " + uri.Scheme, nameof(uri));
    }

    return uri.LocalPath;
  }

  public static bool Has(this IQueryCollection query, string key)
  {
    if (query == null)
    {
      return false;
    }

    // True only if some value parses as boolean true: "true" and "True" match, but "1" does not.
    if (query.TryGetValue(key, out var values))
    {
      return values.Any(value => bool.TryParse(value, out var parsedBool) && parsedBool);
    }

    return false;
  }

  public static bool Has(this IQueryCollection query, string key, string value)
  {
    if (query == null)
    {
      return false;
    }

    // Matches the given value against each value for the key with an ordinal, case-insensitive
    // comparison; a null collection or a missing key gives false.
    return query.TryGetValue(key, out var values) && values.Any(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase));
  }
}
