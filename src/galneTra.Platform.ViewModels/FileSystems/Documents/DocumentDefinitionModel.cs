/*
 * Document definition view holding exactly the creation form's fields; it is mapped from
 * DocumentDefinition.
 */
using galneTra.Platform.ViewModels.FileSystems.Documents.Forms;

namespace galneTra.Platform.ViewModels.FileSystems.Documents;

public record DocumentDefinitionModel : CreateDocumentDefinitionForm;
