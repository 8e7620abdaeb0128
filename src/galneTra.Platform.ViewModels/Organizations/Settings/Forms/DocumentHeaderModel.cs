/*
 * Adds no members, but as a distinct record type it never equals a create form with the same
 * lines.
 */
namespace galneTra.Platform.ViewModels.Organizations.Settings.Forms;

public record DocumentHeaderModel : DocumentHeaderCreateForm;
