namespace galneTra.Platform.ViewModels.Resources;

/// <summary>
/// Error messages of the form validation attributes ({0} is the field name).
/// </summary>
public static class ValidationMessages
{
    public static string Length => "The field {0} is missing, too long or not in the expected form.";
}
