namespace galneTra.Academics.Models.Hr.Definition;

public interface IHaveTrack<TKey>
{
	TKey TrackId { get; }
}
