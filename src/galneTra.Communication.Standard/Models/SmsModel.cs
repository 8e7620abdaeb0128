/*
 * Declares a record type for text messages that declares no properties.
 */
namespace galneTra.Communication.Standard.Models;

public record SmsModel
{

}
