using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using System.Collections.ObjectModel;

namespace galneTra.Platform.Standard.Models.Dashboards;

/// <summary>
/// Represents a tree of statistic values e.g. number of employees, participants, members, etc.
/// </summary>
public record TreeNode : IHaveName
{
	public Id Id { get; set; }

	public string Name { get; set; }

    public int Value { get; set; }

	/// <summary>
	/// Starts as an empty collection, so a leaf node has no children rather than null, and changes
	/// to it raise collection-change notifications.
	/// </summary>
	public ObservableCollection<TreeNode> Children { get; set; } = [];

	public object Key { get; set; }

	public string Title { get; set; }

	public string SubTitle { get; set; }

	public TOwner Type { get; set; }

	/// <summary>
	/// What a node of a breakdown stands for.
	/// </summary>
	public enum TOwner { Semester, Track }
}
