/*
 * Constant number and name strings for the email, SMS and server products, nested by product. The
 * structs hold only constants and carry no instance data.
 */
namespace galneTra.Cms.Models.Shared
{
 public struct KnownProducts
 {
  public struct Email
  {
   public const string Number = "email";
   public const string Name = "Email";
  }

  public struct Sms
  {
   public const string Number = "sms";

   public const string Name = "Sms";
  }

  public struct Server
  {
   public const string Number = "server";
   public const string Name = "galneTra Server";
  }
 }
}
