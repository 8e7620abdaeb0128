/*
 * Checks a DocumentTemplate before it is accepted, rejecting any whose Name is null, empty or
 * whitespace. On failure it returns an Error built from localized text that names the "Name"
 * field. Otherwise, including when no entity is given, it returns Error.Ok.
 */
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Entities.Rules;
using galneTra.Platform.Models.FileSystems;
using Microsoft.AspNetCore.Mvc;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Data.Templates.Rules
{
    [Display(Name = "DocumentTemplateNameNotEmptyRule", Description = "Document_template_name_must_not_be_empty", ResourceType = typeof(Lang))]
    public class DocumentTemplateNameNotEmptyRule : BaseRule<DocumentTemplate>
    {
        public override string Number => "DocumentTemplateNameNotEmptyRule";

        public override async Task<IActionResult> ValidateAsync(DocumentTemplate entity, long? entryId, CancellationToken token = default)
        {
            // A null entity is let through here, so this rule judges only the name of a template
            // that exists.
            if (entity is null)
                return Error.Ok;

            // A name of only spaces, such as "   ", fails the same way as null or "".
            if (string.IsNullOrWhiteSpace(entity.Name))
            {
                return new Error(Lang.Validation_errors_occurred, string.Format(Lang.Field_cannot_be_empty, "Name"));
            }

            return Error.Ok;
        }
    }
}
