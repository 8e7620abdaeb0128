using Humanizer;
using System.Text.RegularExpressions;
using Match = System.Text.RegularExpressions.Match;
using Regex = System.Text.RegularExpressions.Regex;
using System.Collections.Generic;
using System.Linq;
using System;

namespace galneTra.Platform.Standard.Extensions;

public static class StringExtensions
{
    /// <summary>
    /// The format filled with the arguments, in the current culture (string.Format).
    /// </summary>
    public static string FormatWith(this string format, params object?[] args) => string.Format(format, args);

    /// <summary>
    /// Joins a collection of strings into a single string, using the specified separator between each element.
    /// </summary>
    /// <remarks>The order of the concatenated strings in the resulting string is determined by the order of
    /// the elements in the input collection.</remarks>
    /// <param name="separator">The string to use as a separator between the elements of the collection. Cannot be <see langword="null"/>.</param>
    /// <inheritdoc cref="String.Join(string?, System.Collections.Generic.IEnumerable{string?})"/>
    public static string Join(this IEnumerable<string> @this, string separator)
    {
        // string.Join treats a null separator as empty and null elements as empty strings. A null
        // collection throws ArgumentNullException.
        return string.Join(separator, @this);
    }

    /// <summary>
    /// Removes whitespace characters from the specified string.
    /// </summary>
    /// <remarks>This method iterates through the characters of the input string and constructs a new string
    /// consisting only of non-whitespace characters. Whitespace characters include spaces, tabs, newlines, and other
    /// Unicode whitespace characters.</remarks>
    /// <returns>A new string with all whitespace characters removed. If the input string contains no whitespace characters, the
    /// return value is the same as the input.</returns>
    public static string RemoveWhitespace(this string input)
    {
        // Holds the non-whitespace characters, not a count. char.IsWhiteSpace covers Unicode
        // whitespace, so " a\tb\n" becomes "ab". A null input throws.
        var length = input.ToCharArray().Where(e => !char.IsWhiteSpace(e));

        return new string(length.ToArray());
    }

    /// <summary>
    /// Removes the specified suffix from the end of the string, if it exists.
    /// </summary>
    /// <param name="string">The string from which to remove the suffix.</param>
    /// <param name="suffix">The suffix to remove.</param>
    /// <returns>A new string with the specified suffix removed, or the original
    /// string if it does not end with the suffix.</returns>
    public static string RemoveSuffix(this string @string, string suffix)
    {
        // EndsWith(string) compares using the current culture, while the slice removes exactly
        // suffix.Length characters. An empty suffix always matches and removes nothing.
        if (!@string.EndsWith(suffix))
        {
            return @string;
        }

        // For example, "UserController" with suffix "Controller" gives "User".
        return @string[..^suffix.Length];
    }

    /// <summary>
    /// Removes the specified prefix from the beginning of the string, if it exists.
    /// </summary>
    /// <param name="string">The string from which to remove the prefix.</param>
    /// <param name="prefix">The prefix to remove from the beginning of the string.</param>
    /// <returns>A new string with the specified prefix removed if the original string starts with the prefix;
    /// otherwise the original string is returned unchanged.</returns>
    public static string RemovePrefix(this string @string, string prefix)
    {
        // StartsWith(string) is culture-sensitive too. For example, "IUser" with prefix "I" gives
        // "User".
        if (!@string.StartsWith(prefix))
        {
            return @string;
        }

        return @string[prefix.Length..];
    }

    /// <summary>
    /// Replaces all occurrences of a specified substring in the string with another substring,  repeating the
    /// replacement until no occurrences of the original substring remain.
    /// </summary>
    /// <remarks>This method replaces <paramref name="oldValue"/> using ordinal rules. The replacement
    /// process is repeated until no further occurrences of <paramref name="oldValue"/> are found in the string. When
    /// <paramref name="newValue"/> itself contains <paramref name="oldValue"/>, a single replacement is made.</remarks>
    /// <param name="string">The string to be modified.</param>
    /// <param name="oldValue">The substring to search for within the string. Cannot be <see langword="null"/>.</param>
    /// <param name="newValue">The substring to replace <paramref name="oldValue"/> with.</param>
    /// <returns>A new string with all occurrences of <paramref name="oldValue"/> replaced by <paramref name="newValue"/>.</returns>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="oldValue"/> is <see langword="null"/>.</exception>
    public static string ReplaceAll(this string @string, string oldValue, string newValue)
    {
        // If newValue contains oldValue, every pass would create new matches and the loop below
        // would never end, so one pass is made. For example, "a" with "aa" gives one doubling.
        if (!string.IsNullOrEmpty(newValue) && newValue.Contains(oldValue))
        {
            return @string.Replace(
                    oldValue,
                    newValue,
                    StringComparison.InvariantCulture
                );
        }

        // Repeats because a replacement can form new matches. For example, "aaab" with "ab"
        // replaced by "b" goes to "aab", then "ab", then "b". An empty oldValue makes Replace
        // throw ArgumentException.
        while (@string.Contains(oldValue))
        {
            @string = @string.Replace(
                    oldValue,
                    newValue,
                    StringComparison.Ordinal
                );
        }

        return @string;
    }

    /// <summary>
    /// Replaces all occurrences of a specified character in the string with another character.
    /// </summary>
    /// <param name="string">The string in which to replace characters.</param>
    /// <param name="oldValue">The character to be replaced.</param>
    /// <param name="newValue">The character to replace the old character with.</param>
    /// <returns>A new string with all occurrences of <paramref name="oldValue"/> replaced by <paramref name="newValue"/>.</returns>
    public static string ReplaceAll(this string @string, char oldValue, char newValue)
    {
        // Single-character strings only contain each other when equal, so equal characters take
        // the single-pass branch and leave the string unchanged.
        return @string.ReplaceAll(oldValue.ToString(), newValue.ToString());
    }

    /// <summary>
    /// Removes all occurrences of the specified substring from the string.
    /// </summary>
    /// <param name="string">The string from which to remove the specified substring.</param>
    /// <param name="value">The substring to remove from the string.</param>
    /// <returns>A new string with all occurrences of the specified substring removed.</returns>
    public static string RemoveAll(this string @string, string value)
    {
        // Removal can join pieces into a new match, so "aabb" without "ab" becomes "ab" and then
        // "". An empty value makes Replace throw ArgumentException.
        while (@string.Contains(value))
        {
            @string = @string.Replace(
                    value,
                    string.Empty,
                    StringComparison.Ordinal
                );
        }

        return @string;
    }

    /// <summary>
    /// Removes all occurrences of the specified substrings from the given string.
    /// </summary>
    /// <param name="string">The source string from which substrings will be removed. Cannot be <see langword="null"/>.</param>
    /// <param name="values">An array of substrings to be removed from the source string. Cannot be <see langword="null"/>.</param>
    /// <returns>A new string with all occurrences of the specified substrings removed.</returns>
    public static string RemoveAll(this string @string, params string[] values)
    {
        // Values are removed in array order and earlier values are not rechecked. "abc" with ("b",
        // "ac") gives "", but with ("ac", "b") it gives "ac".
        foreach (string item in values)
        {
            @string = @string.RemoveAll(item);
        }

        return @string;
    }


    /// <summary>
    /// Removes all occurrences of the specified character from the given string.
    /// </summary>
    /// <param name="string">The input string from which occurrences of the character will be removed. Cannot be <see langword="null"/>.</param>
    /// <param name="char">The character to remove from the string.</param>
    /// <returns>A new string with all occurrences of the specified character removed.</returns>
    public static string RemoveAll(this string @string, char @char)
    {
        while (@string.Contains(@char))
        {
            @string = @string.Replace(@char.ToString(), string.Empty, StringComparison.Ordinal);
        }

        return @string;
    }

    /// <summary>
    /// Removes all occurrences of the specified characters from the given string.
    /// </summary>
    /// <param name="string">The string from which characters will be removed. Cannot be <see langword="null"/>.</param>
    /// <param name="chars">An array of characters to be removed from the string. Cannot be <see langword="null"/>.</param>
    /// <returns>A new string with all occurrences of the specified characters removed.</returns>
    public static string RemoveAll(this string @string, params char[] chars)
    {
        // Removing characters cannot form a new character, so the order of chars does not change
        // the result.
        foreach (char item in chars)
        {
            @string = @string.RemoveAll(item);
        }

        return @string;
    }

    /// <summary>
    /// Converts the specified string to snake_case format.
    /// </summary>
    /// <remarks>The method processes the input string by identifying word boundaries at capital letters and
    /// inserting underscores before them. Leading underscores in the input are preserved in the
    /// output. If the input is empty, the method returns the input unchanged.</remarks>
    /// <returns>A string in snake_case format, where words are separated by underscores and all letters are lowercase. Returns
    /// the original string if <paramref name="input"/> is empty.</returns>
    public static string FirstCharToUpperInvariant(this string input)
        => string.IsNullOrEmpty(input) ? input : char.ToUpperInvariant(input[0]) + input[1..];

    public static string ToSnakeCase(this string input)
    {
        if (input.IsEmpty())
        {
            return input;
        }

        // Leading underscores are split off so the (?<!^) lookbehind applies to the first letter
        // of the rest. They are then put back unchanged, so "_FooBar" gives "_foo_bar".
        Match leadingUnderscores = Regex.Match(input, "^_+");

        string rest = input[leadingUnderscores.Length..];

        // An underscore goes before an uppercase letter followed by a lowercase one, or after a
        // lowercase letter. So "userId" gives "user_Id" and "HTTPServer" gives "HTTP_Server".
        // Existing underscores stay, so "Foo_Bar" ends as "foo__bar".
        string snakeCase = Regex.Replace(rest, @"(?<!^)([A-Z][a-z]|(?<=[a-z])[A-Z])", "_$1");

        return leadingUnderscores.Value + snakeCase.ToLower();
    }

    /// <summary>
    /// Converts the specified value from PascalCase or camelCase to kebab-case.
    /// </summary>
    /// <remarks>If the input string is already in kebab-case or contains no uppercase letters, it is returned
    /// unchanged.</remarks>
    /// <param name="value">The input string in PascalCase or camelCase. Cannot be null.</param>
    /// <returns>A string representing the input value converted to kebab-case, where words are separated by hyphens and all
    /// letters are lowercase.</returns>

    public static string ToKebabCase(this string value)
    {
        if (value.IsEmpty())
        {
            return value;
        }
        // Uses the same boundary rule as ToSnakeCase with a hyphen, so "OrderItem" gives
        // "order-item" and "APIKey" gives "api-key". Trim only strips whitespace at the ends.
        return Regex.Replace(value, @"(?<!^)([A-Z][a-z]|(?<=[a-z])[A-Z])", "-$1", RegexOptions.Compiled)
                    .Trim()
                    .ToLower();
    }

    /// <summary>
    /// Converts the input string to PascalCase, where each word is capitalized and spaces are removed.
    /// </summary>
    /// <param name="input">The string to convert to PascalCase. Cannot be <c>null</c>.</param>
    /// <returns>A new string in PascalCase format, where the first letter of each word is capitalized and all spaces are removed.</returns>

    public static string ToPascalCase(this string input)
    {
        if (input.IsEmpty())
        {
            return input;
        }
        // Humanize splits on casing, underscores and hyphens before title casing, and only spaces
        // are then removed. For example, "order_item" goes to "Order Item" and then "OrderItem".
        return input.Humanize(LetterCasing.Title)
                .Replace(" ", "");
    }

    /// <summary>
    /// Converts a string to sentence case by applying the appropriate capitalization.
    /// </summary>
    /// <remarks>Empty strings are returned unchanged.</remarks>
    /// <param name="input">The string to be converted to sentence case.</param>
    /// <returns>The input string humanized with sentence casing applied: the first letter is capitalized.</returns>
    public static string Sentencize(this string input)
    {
        if (input.IsEmpty())
        {
            return input;
        }

        // For example, "OrderItem" gives "Order item".
        return input.Humanize(LetterCasing.Sentence);
    }
}
