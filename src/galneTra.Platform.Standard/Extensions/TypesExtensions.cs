/*
 * Tests whether an object or type can be assigned to a given type, after peeling off a proxy
 * subclass and a Nullable wrapper.
 */
namespace galneTra.Platform.Standard.Extensions;

public static class TypesExtensions
{
  #region Methods
  public static bool Is<T>(this object? obj)
  {
    // Uses the runtime type of the instance, and a null object always gives false.
    return obj != null && obj.GetType().Is<T>();
  }

  public static bool Is<T>(this Type? type)
  {
    return type != null && type.Unwrap().IsAssignableTo(typeof(T));
  }

  public static Type? Unwrap(this Type? type)
  {
    if (type is null)
    {
      return null;
    }

    // A type whose name contains "Proxy" is replaced by its base type, so a generated subclass is
    // checked as the type it derives from.
    var unProxyType = type.BaseType != null && type.Name.Contains("Proxy") ? type.BaseType : type;

    // A Nullable type becomes its underlying type: typeof(int?) yields int, so it counts as
    // Is<int>.
    return Nullable.GetUnderlyingType(unProxyType) ?? unProxyType;
  }
  #endregion
}
