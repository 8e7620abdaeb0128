/*
 * Defines a stored document template with header, body, footer and template text plus a file
 * format. A template belongs to an organization and may link to an owner and a file entry. Its
 * Configure override sets those links, and the ModelMapper below registers mappings from file
 * entries and templates to their view models and forms.
 */
using galneTra.Platform.Models.Platform;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.FileSystems.Documents;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.ViewModels.Shared.Files;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace galneTra.Platform.Models.FileSystems;

/// <summary>
///  Template for generating a document
/// </summary>
[Display(
	 ResourceType = typeof(Lang),
	 Name = nameof(Lang.DocumentTemplate),
	 Description = nameof(Lang.A_document_template_is_a_predefined_format_or_layout_used_to_create_consistent_and_standardized_documents_across_an_organization_or_system_)
)]
public class DocumentTemplate: RootEntity<DocumentTemplate>, IHaveName, IHaveDescription, IHaveNumber, IHaveOrganization, IHaveOrganization<long>, IHaveOwner<long?>
{
    public long OrganizationId { get; set; }

    public long? OwnerId { get; set; }

    public string? Name { get; set; }

    public string? Description { get; set; }

    public string? Number { get; set; }

    public string? Header { get; set; }

    public string? Body { get; set; }

    public string? Footer { get; set; }

    public string? Template { get; set; }

    public FileFormat  Format{ get; set; }

    /// <summary>
    /// The account that is attached to this action
    /// </summary>
    public virtual Owner? Owner { get; set; }

	public virtual FileEntry? File { get; set; }

	public override void Configure([NotNull] EntityTypeBuilder<DocumentTemplate> builder)
	{
		// Many templates can share one owner, with OwnerId as the foreign key; since OwnerId is
		// nullable, the link is optional.
		builder.HasOne(e => e.Owner).WithMany().HasForeignKey(e => e.OwnerId);

		// "FileId" names a foreign key with no matching property on the class, so EF Core keeps it
		// as a shadow property on the template. IsRequired(false) allows a template with no file.
		builder.HasOne(e => e.File).WithOne().HasForeignKey<DocumentTemplate>("FileId").IsRequired(false);
	}
}


public class ModelMapper : ModelMap
{
	public ModelMapper()
	{
		Map<FileEntry, FileEntryModel>(map =>
		{
			// The model's Uri is filled by calling Uri() on the entry, because no property of that
			// name can supply it by convention.
			map.ForMember(m => m.Uri, opt => opt.MapFrom(src => src.Uri()));
		});

		Map<DocumentTemplate, DocumentTemplateCreateForm, DocumentTemplateUpdateForm>()

			.Map<DocumentTemplate, DocumentTemplateModel>(_ =>
			{
				
			});
	}
}
