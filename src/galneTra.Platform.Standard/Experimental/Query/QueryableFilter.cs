/*
 * Holds paging counts and a projection string for QueryHandler; zero counts and a null Select mean
 * no paging and no shaping.
 */
namespace galneTra.Platform.Standard.Experimental.Query;

public record QueryableFilter
{
  public int Skip { get; set; } = 0;
  public int Take { get; set; } = 0;

  public string? Select { get; set; } = null;
}
