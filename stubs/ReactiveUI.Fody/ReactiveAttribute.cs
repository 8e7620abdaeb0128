// Stand-in for package ReactiveUI.Fody: the [Reactive] marker. The weaver in Weaver/ (run by Fody in the project that
// uses the marker) rewrites each marked auto-property's setter to raise change notification through ReactiveUI.
namespace ReactiveUI.Fody.Helpers;

[AttributeUsage(AttributeTargets.Property)]
public sealed class ReactiveAttribute : Attribute;
