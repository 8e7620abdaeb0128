/*
 * Runs QueryHandler over a small in-memory list to show paging combined with nested projection,
 * using the Human, Person and Address records as sample data.
 */
namespace galneTra.Platform.Standard.Experimental.Query;

public static class Runner
{
  public static void Run()
  {
    var data = new List<Human>
    {
      new Human
      {
        Number = 1, Account = new Person { Id = 1, FirstName = "John", LastName = "Doe" }
      },
      new Human
      {
        Number = 2, Account = new Person { Id = 2, FirstName = "Jane", LastName = "Doe" }
      },
      new Human
      {
        Number = 3, Account = new Person { Id = 3, FirstName = "Jack", LastName = "Doe" }
      },
    }.AsQueryable();

    QueryHandler handler = new QueryHandler();
    // Take=1 keeps only the first Human, so the single result has number=1 and an "account"
    // sub-object with id=1 and firstName "John"; LastName and Address are not copied.
    var results = handler.ApplyFilter(data, new QueryableFilter { Skip = 0, Take = 1, Select = "number, account(id, firstName)" }).ToList();
    Console.WriteLine(results);
  }
}

public record Human
{
  public int Number { get; set; }
  public Person? Account { get; set; } = null;
  public Address? Address { get; set; } = null;
}

public record Person
{
  public int Id { get; set; }
  public string FirstName { get; set; }
  public string LastName { get; set; }
}

public record Address
{
  public string Street { get; set; }
  public string City { get; set; }
}
