/*
 * Produces random test data (names, emails, US-style addresses, enum values and items picked from
 * sequences) plus short codes drawn from RandomNumberGenerator. Integer picks go through one
 * shared Random guarded by a lock. The pickers build on the Random extension methods, and Email
 * and Address combine the name generators.
 */
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using galneTra.Platform.Standard.Culture;

namespace galneTra.Platform.Standard.Helpers;

public static class Randomizer
{
    // Lock for random number generation
    private static readonly object _randomLock = new();
    /// <summary>
    /// System.Random is not thread-safe, so every use goes through _randomLock.
    /// </summary>
    private static readonly Random random = new();

    public static int Random(int min, int max)
    {
        lock (_randomLock)
        {
            // Adding 1 makes max inclusive, since Next excludes its upper bound: Random(1, 99)
            // returns 1 to 99. When max is int.MaxValue, checked makes the call throw.
            return random.Next(min, checked(max + 1));
        }
    }

    public static string RandomCoolColorString()
    {
        string[] coolColorNames =
        [
            "Teal",
            "SkyBlue",
            "YellowGreen",
            "MediumSeaGreen",
            "MediumAquaMarine",
            "LightSeaGreen",
            "SeaGreen",
            "DarkTurquoise",
            "Turquoise"
        ];
        return coolColorNames.Random();
    }

    public static T? Random<T>(this IEnumerable<T> source)
    {
        // On an empty source this returns default.
        return source.Random(1).FirstOrDefault();
    }

    public static IEnumerable<T> Random<T>(this IEnumerable<T> source, int count)
    {
        // Take yields fewer than count items when the shuffled sequence is shorter.
        return source.Shuffle().Take(count);
    }

    public static TEnum Random<TEnum>() where TEnum : Enum
    {
        // Picks among the declared enum values. An enum with no members yields default, the zero
        // value.
        return typeof(TEnum)
            .GetEnumValues()
            .Cast<TEnum>().Random();
    }
    
    // Random Name Generators
    public static string FirstName()
    {
        string[] firstNames =
        [
            "James", "John", "Robert", "Michael", "William", 
            "David", "Richard", "Joseph", "Thomas", "Charles",
            "Christopher", "Daniel", "Matthew", "Anthony", "Donald",
            "Mark", "Paul", "Steven", "Andrew", "Kenneth",
            "George", "Joshua", "Kevin", "Brian", "Edward",
            "Ronald", "Timothy", "Jason", "Jeffrey"
        ];
        return firstNames.Random();
    }

    public static string LastName()
    {
        string[] lastNames =
        [
            "Smith", "Johnson", "Williams", "Brown", "Jones",
            "Garcia", "Miller", "Davis", "Rodriguez", "Martinez",
            "Hernandez", "Lopez", "Gonzalez", "Wilson", "Anderson",
            "Thomas", "Taylor", "Moore", "Jackson", "Martin",
            "Lee", "Perez", "Thompson", "White", "Harris",
            "Sanchez", "Clark", "Ramirez", "Lewis", "Robinson"
        ];
        return lastNames.Random();
    }

    // Random Contact Generators
    public static string Email()
    {
        string[] domains =
        [
            "gmail.com", "test.com", "demo.com", "mail.com",
            "email.com", "inbox.com", "webmail.com"
        ];
        var firstName = FirstName().ToLower();
        var lastName = LastName().ToLower();
        var number = Random(1, 99);
        return $"{firstName}.{lastName}{number}@{domains.Random()}";
    }

    // Random Address Generators
    public static (Country country, string phone, string city, string street, string houseNumber, string state, string email) Address()
    {
        string[] streets =
        [
            "Main St", "High St", "Park Ave", "Oak St", "Pine St",
            "Maple St", "Cedar St", "Elm St", "Washington St", "Lake St",
            "Hill St", "Walnut St", "Sunset Blvd", "2nd St", "3rd St",
            "4th St", "5th St", "1st Ave", "2nd Ave", "3rd Ave"
        ];

        string[] cities =
        [
            "New York", "Los Angeles", "Chicago", "Houston", "Phoenix",
            "Philadelphia", "San Antonio", "San Diego", "Dallas", "San Jose"
        ];

        string[] states =
        [
            "NY", "CA", "IL", "TX", "AZ", "PA", "OH",
            "MI", "FL", "NC"
        ];

        // Gives numbers such as "+1 345 678 9012"; the first two groups never start below 200.
        var phone = $"+1 {Random(200, 999)} {Random(200, 999)} {Random(1000, 9999)}";
        var city = cities.Random();
        var street = $"{Random(100, 9999)} {streets.Random()}";
        var state = states.Random();
        var email = Email();

        // The houseNumber slot gets a separate five-digit value from 10000 to 99999, while the
        // street string already starts with its own number from 100 to 9999.
        return (Country.USA, phone, city, street, $"{Random(10000, 99999)}", state, email);
    }

    /// <summary>generate a random code optionally hyphenated</summary>
    public static string Generate(int stringLength = 8, int hyphenate = 3)
    {
        // Generates a secure random string with uppercase letters and digits, suitable for voucher codes

        // Define the character set excluding ambiguous characters (i.e. O, 0, I, 1)
        const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        // Create a new instance of RandomNumberGenerator
        using var rng = RandomNumberGenerator.Create();
        // One random byte per output character.
        var data = new byte[stringLength];
        byte[]? tempData = default;

        // The maximum value usable without bias
        var maxValue = 255 - 256 % chars.Length;

        // Populate the buffer with random bytes
        rng.GetBytes(data);

        var result = new char[stringLength];

        for (var i = 0; i < stringLength; i++)
        {
            // With 32 characters, 256 % 32 is 0, so maxValue is 255 and no byte is ever rejected.
            // Each character is then reached by exactly 8 byte values.
            var value = data[i];

            // If the random value would introduce bias, generate a new one until it doesn't
            while (value > maxValue)
            {
                // The one-byte buffer is allocated on the first rejection and reused afterwards.
                rng.GetBytes(tempData ??= new byte[1]);
                value = tempData[0];
            }

            result[i] = chars[value % chars.Length];
        }

        // The lookbehind with \G matches after every run of hyphenate characters, but not at the
        // end. With the defaults 8 and 3, "ABCDEFGH" becomes "ABC-DEF-GH".
        return string.Join("-", Regex.Split(new string(result), $@"(?<=\G.{{{hyphenate}}})(?!$)"));
    }
}
