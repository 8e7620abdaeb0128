/*
 * Form models for document templates: the update form's text parts and file format are read and
 * written through Model's Get and Set, and the create form inherits them and adds owner links. A
 * create form can be passed wherever an update form is expected.
 */
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.FileSystems.Documents;


public record DocumentTemplateUpdateForm : Model
{
    protected override Type EqualityContract => typeof(DocumentTemplateUpdateForm);


    public string? Name { get => Get<string>(); set => Set(value); }

    public string? Description { get => Get<string>(); set => Set(value); }

    public string? Header { get => Get<string>(); set => Set(value); }

    public string? Body { get => Get<string>(); set => Set(value); }

    public string? Footer { get => Get<string>(); set => Set(value); }

    public string? Template { get => Get<string>(); set => Set(value); }

    /// <summary>
    /// An unset format reads back as the enum's default value.
    /// </summary>
    public FileFormat Format { get => Get<FileFormat>(); set => Set(value); }

}

public record DocumentTemplateCreateForm : DocumentTemplateUpdateForm
{
    protected override Type EqualityContract => typeof(DocumentTemplateCreateForm);


    /// <summary>
    /// Organization is required; staff, student and owner are optional links.
    /// </summary>
    public long OrganizationId { get; set; }

    /// <summary>
    /// Unlike the inherited fields, these links are plain auto-properties and do not go through Get
    /// and Set.
    /// </summary>
    public long? StaffId { get; set; }

    public long? StudentId { get; set; }

    public long? OwnerId { get; set; }

}
