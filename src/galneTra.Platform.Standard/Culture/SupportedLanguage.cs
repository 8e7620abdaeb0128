/*
 * Lists the two languages the platform supports; English is the zero value.
 */
namespace galneTra.Platform.Standard.Culture;

public enum SupportedLanguage
{
    English,
    French
}
