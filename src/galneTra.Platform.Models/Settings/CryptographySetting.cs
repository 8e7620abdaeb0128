/*
 * Pairs a public key compiled in as a constant with a private key and its password, which are set
 * through the properties.
 */
using galneTra.Platform.Models.Settings.Definition;

namespace galneTra.Platform.Models.Settings;

[Setting]
public record CryptographySetting
{
    /// <summary>
    /// A const belongs to the type, so binding settings never changes it; only the two properties
    /// below can vary.
    /// </summary>
    public const String PublicKey =
        "MIIBCgKCAQEA38w6hVBO0XlBSzVsV1Ycp26IEmSj3x2JkfwN/Em1drUskHXkGeXSY8oo21J76ogjrb/djjadoGTnykY3LIV/qjQFx+0kZHlzXOI727JtvLxK/66VJE2NQt0HQwC/UjjBaGUt0lq259i621bFCx6oz/MGBWaC0NcxFZqut+xWzpJbt1pRpRBRqHyxIiGfWnTXV6CqqD/k+6xJw79pzyM3nu9vfdPyOlQ+ioqcFzUlmv8yRla60LKX3F2mQH1PiuUJ3IeidfwJMrGlhv5t5IEvUuKiohpj2I8ZqafYhGZUKkzbWa60l0BTOF/rJslWt0qiRMo9z1T2O0JrcaC2Q1MB1QIDAQAB";

    public String PrivateKey { get; set; }
    public String PrivateKeyPassword { get; set; }
}
