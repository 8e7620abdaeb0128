/*
 * Extends the rename form into the full input for creating a document definition: it adds the
 * owning school, optional staff, student and owner links, header, body and footer text, a template
 * and a file format. Name comes from the inherited form.
 */
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Platform.ViewModels.FileSystems.Documents.Forms;

public record CreateDocumentDefinitionForm : UpdateDocumentDefinitionForm
{
    public long SchoolId { get; set; }
    public long? StaffId { get; set; }
    public long? StudentId { get; set; }
    public long? OwnerId { get; set; }
    public string? Description { get; set; }
    public string? Header { get; set; }
    public string? Body { get; set; }
    public string? Footer { get; set; }
    public DocumentTemplate Template { get; set; }
    public FileFormat Format { get; set; }
}
