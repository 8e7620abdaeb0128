/*
 * No member is 0, so an unset field matches neither language.
 */
namespace galneTra.Platform.Models.Shared.Enums
{
    public enum UiLanguage
    {
        EnUs = 1033,
        FrFr = 1036
    }
}
