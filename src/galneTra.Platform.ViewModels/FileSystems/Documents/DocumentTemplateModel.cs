/*
 * Record for document templates. It reuses the template create form's members under its own
 * equality contract.
 */
namespace galneTra.Platform.ViewModels.FileSystems.Documents;


public record DocumentTemplateModel : DocumentTemplateCreateForm
{
    protected override Type EqualityContract => typeof(DocumentTemplateModel);
}
