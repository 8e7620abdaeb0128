/*
 * Identifier contracts: a generic one for any key type, and one whose long key EF Core treats as a
 * database-generated primary key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Standard.Models.Definition.Entities
{
    public interface IHaveId<TId>
    {
        TId Id { get; set; }
    }

    public interface IHaveId
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        long Id { get; set; }
    }
}
