// Stand-in for package ReactiveUI.Fody: the [Reactive] marker. The real package weaves change notification into
// the marked auto-properties at build time; this stand-in does not, so marked properties do not raise PropertyChanged.
namespace ReactiveUI.Fody.Helpers;

[AttributeUsage(AttributeTargets.Property)]
public sealed class ReactiveAttribute : Attribute;
