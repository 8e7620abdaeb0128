/*
 * Stores a named counter: Name keys the row, and Seq is checked on update, so a concurrent change
 * fails the save.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Standard.Models;

public class Sequence
{
    [Key]
    [Column("name")]
    public string Name { get; set; } = null!;

    [Column("seq")]
    [ConcurrencyCheck]
    public long Seq { get; set; }
}
