/*
 * Turns a queryable source into a sequence of plain or reshaped objects driven by a
 * QueryableFilter. ApplyFilter first narrows the query with Skip and Take, then hands it to
 * ApplySelect. ApplySelect parses the Select string into top-level tokens and builds one
 * ExpandoObject per item. Each token is either a property name or a name followed by parenthesised
 * sub-properties, and property lookups ignore case. Results are produced lazily, so nothing runs
 * until the caller enumerates.
 */
using System.Dynamic;
using System.Reflection;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.Platform.Standard.Experimental.Query;

public class QueryHandler
{
  public IEnumerable<object> ApplyFilter<T>(IQueryable<T> query, QueryableFilter filter)
  {
    if (filter == null)
    {
      return (IQueryable<object>)query;
    }

    // Paging is applied before projection, so Skip and Take count source items, not shaped
    // results.
    query = ApplyPaging(query, filter);
    return ApplySelect(query, filter);
  }

  private IQueryable<T> ApplyPaging<T>(IQueryable<T> query, QueryableFilter filter)
  {
    // Skip runs before Take so the two form a window: Skip=2, Take=1 returns only the third item.
    // A zero or negative value leaves that step out.
    if (filter.Skip > 0)
    {
      query = query.Skip(filter.Skip);
    }

    if (filter.Take > 0)
    {
      query = query.Take(filter.Take);
    }

    return query;
  }

  private IEnumerable<object> ApplySelect<T>(IQueryable<T> query, QueryableFilter filter)
  {
    // With no Select string each source item is yielded as it is, unshaped.
    if (filter.Select == null)
    {
      foreach (var item in query)
      {
        yield return item!;
      }

      yield break;
    }

    // The filter's own Select property is overwritten with the RemoveAll result, and this happens
    // only once the returned sequence is first enumerated.
    filter.Select = filter.Select.RemoveAll(" ");

    // Tokens without '(' are read straight from the item, and tokens with '(' are read from a
    // nested object.
    var topTokens = SplitTopLevel(filter.Select).ToArray();
    var simpleTokens = topTokens.Where(t => !t.Contains('(')).ToArray();
    var complexTokens = topTokens.Where(t => t.Contains('(')).ToArray();

    foreach (var item in query)
    {
      var expando = new ExpandoObject();
      IDictionary<string, object?> expandoDict = expando;
      foreach (var token in simpleTokens)
      {
        var property = item!.GetType().GetProperty(token, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
        if (property != null)
        {
          // The dictionary key is the token as the caller wrote it, not the property's declared
          // name: "number" stays "number".
          expandoDict[token] = property.GetValue(item);
        }
      }

      foreach (var token in complexTokens)
      {
        var name = ExtractComplexTokens<T>(token).First();
        var property = item!.GetType().GetProperty(name, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
        var value = property?.GetValue(item);
        // A null nested value leaves its key out of the result entirely instead of storing null.
        if (value == null)
        {
          continue;
        }

        var dynamic = new ExpandoObject();
        IDictionary<string, object?> dict = dynamic;
        // For "account(id,firstName)" this copies Id and FirstName from the Account object into a
        // sub-object stored under "account".
        foreach (var subToken in ExtractSimpleTokens<T>(token))
        {
          var subProperty = value.GetType().GetProperty(subToken, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
          if (subProperty != null)
          {
            dict[subToken] = subProperty.GetValue(value);
          }
        }

        expandoDict[name] = dynamic;
      }

      yield return expando;
    }
  }

  /// <summary>
  /// Returns the comma-separated names between the first '(' and the first ')', or the whole token
  /// when it has no '('.
  /// </summary>
  internal static IEnumerable<string> ExtractSimpleTokens<T>(string token)
  {
    var braceIndex = token.IndexOf('(');
    if (braceIndex == -1)
    {
      return [token];
    }

    var braceEndIndex = token.IndexOf(')');
    var subTokens = token.Substring(braceIndex + 1, braceEndIndex - braceIndex - 1).Split(',')
      .Select(x => x.Trim())
      .ToArray();

    return subTokens;
  }

  /// <summary>
  /// Returns the text before the first '(': "account(id)" gives "account".
  /// </summary>
  internal static IEnumerable<string> ExtractComplexTokens<T>(string token)
  {
    var braceIndex = token.IndexOf('(');
    if (braceIndex == -1)
    {
      return [token];
    }

    return [token[..braceIndex]];
  }

  /// <summary>
  /// Splits on commas only at parenthesis depth zero, so "number,account(id,firstName)" yields
  /// "number" and "account(id,firstName)".
  /// </summary>
  private static IEnumerable<string> SplitTopLevel(string select)
  {
    var depth = 0;
    var start = 0;
    for (var i = 0; i < select.Length; i++)
    {
      if (select[i] == '(')
      {
        depth++;
      }
      else if (select[i] == ')')
      {
        depth--;
      }
      else if (select[i] == ',' && depth == 0)
      {
        yield return select[start..i];
        start = i + 1;
      }
    }

    yield return select[start..];
  }
}
