/*
 * Adds no members and inherits all eight header lines.
 */
namespace galneTra.Platform.ViewModels.Organizations.Settings.Forms;

public record DocumentHeaderCreateForm : DocumentHeaderUpdateForm;
