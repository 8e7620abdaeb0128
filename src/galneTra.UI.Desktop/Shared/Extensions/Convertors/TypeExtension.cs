/*
 * Subclasses WPF's TypeExtension so that Type can be written as element content. ProvideValue
 * returns that Type directly and throws a localized error when it is unset, so a TypeName given
 * alone is never resolved.
 */
using System.Windows.Markup;
using galneTra.Platform.Standard;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

[ContentProperty(nameof(Type))]
public class TypeExtension : System.Windows.Markup.TypeExtension
{
    public TypeExtension()
    {
    }
    public TypeExtension(Type type) : base(type)
    {
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        if (Type == null)
            throw new InvalidOperationException(Lang.Must_specify_the_Type);
        return Type;
    }
}
