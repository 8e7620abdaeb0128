namespace galneTra.Academics.Models.Hr.Definition;

public interface IHaveTrack<TKey>
{
	TKey TrackId { get; }
}

/// <summary>The track key as a long.</summary>
public interface IHaveTrack : IHaveTrack<long>;
