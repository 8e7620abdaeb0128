/*
 * A join entity that links one group to one activity and carries a Coeff for that pairing; the
 * ForeignKey attributes bind each navigation to its id column.
 */
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Groups;

public class GroupActivity : RootEntity<GroupActivity>
{
    public long ActivityId { get; set; }
    public long GroupId { get; set; }
    public int Coeff { get; set; }

    [ForeignKey(nameof(ActivityId))]
    public virtual Activity Activity { get; set; } = default!;
    [ForeignKey(nameof(GroupId))]
    public virtual Group Group { get; set; } = default!;
}
