/*
 * Carries a single name, which stays null until it is set.
 */
namespace galneTra.Platform.Search
{
    public class SearchEntry
    {
        public string Name { get; set; } = default;
    }
}
