/*
 * Pairs each product's lowercase number with its display name as const strings in nested structs,
 * usable in constant contexts such as switch labels.
 */
namespace galneTra.Portal.Standard;
public struct KnownProducts
{

    public struct Email
    {
        public const string Number = "email";
        public const string Name = "Email";
    }
    public struct Server
    {
        public const string Number = "server";
        public const string Name = "galneTra Server";
    }
    public struct Sms
    {
        public const string Number = "sms";
        public const string Name = "Sms";
    }
}
