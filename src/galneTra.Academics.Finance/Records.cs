namespace galneTra.Academics.Finance;

/// <summary>An account book reference read from an entity that has one.</summary>
public record AccountBookRef<TKey>(TKey AccountBookId);

/// <summary>An amount with the date it falls due.</summary>
public record DatedAmount<TAmount, TDate>(TAmount Amount, TDate DueOn);
