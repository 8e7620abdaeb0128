/*
 * Stores a legal party's name, contact details, tax and registration numbers and postal address,
 * with optional links to an approval and a folder entry. It declares no Configure override, so its
 * columns and relationships follow EF conventions plus whatever RootEntity supplies.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Humanizer;
using galneTra.Platform.Models.Security.Approvals;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;

namespace galneTra.Platform.Models.Organizations;






public class LegalProfile : RootEntity<LegalProfile>,  IHaveFolder, IHaveName, IHaveApproval
{
    /// <summary>
    /// Nullable, so a profile can be saved before any approval exists, and Approval then stays
    /// null.
    /// </summary>
    public long? ApprovalId { get; set; }

    public long? FolderId { get; set; }
    public string? Name { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? TaxId { get; set; }
    public string? RegistrationNumber { get; set; }
    public Country? Country { get; set; }
    public string? State { get; set; }
    public string? City { get; set; }
    public string? Street { get; set; }
    public string? PostalCode { get; set; }
    
    public virtual Approval? Approval { get; set; }
    public virtual FileEntry? Folder { get; set; }
}
