using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Entities;
using System;
using System.Reflection;

namespace galneTra.Platform.Standard.Extensions;

/// <summary>
/// A missing AuditableAttribute and one with Audit set to false both give false, so callers cannot
/// tell the two apart.
/// </summary>
public static class SecurityExtensions
{
    /// <summary>
    /// Determines whether the specified type has the <see cref="AuditableAttribute"/> attribute applied.
    /// </summary>
    /// <remarks>This method checks for the presence of the <see cref="AuditableAttribute"/> on the
    /// specified type and returns its <c>Audit</c> property value. If the attribute is not present, the method returns
    /// <see langword="false"/>.</remarks>
    /// <param name="type">The type to check for the <see cref="AuditableAttribute"/> attribute. Must not be <see langword="null"/>.</param>
    /// <returns><see langword="true"/> if the specified type has the <see cref="AuditableAttribute"/> attribute and its <c>Audit</c>
    /// property is set to <see langword="true"/>; otherwise, <see langword="false"/>.</returns>
    public static bool IsAuditable(this Type type)
    {
        // The GetCustomAttribute extension searches inherited attributes by default. It throws
        // AmbiguousMatchException if more than one AuditableAttribute applies.
        var attribute = type.GetCustomAttribute<AuditableAttribute>();

        // A missing attribute gives a null Audit, which counts as not auditable.
        return attribute?.Audit ?? false;
    }

    /// <summary>
    /// Determines whether the specified property is marked as auditable.
    /// </summary>
    /// <param name="property">The <see cref="PropertyInfo"/> representing the property to check.</param>
    /// <returns><see langword="true"/> if the property has the <see cref="AuditableAttribute"/> attribute and its
    /// <c>Audit</c> property is set to <see langword="true"/>; otherwise, <see langword="false"/>.</returns>
    public static bool IsAuditable(this PropertyInfo property)
    {
        // Same rule as the Type overload. Overload resolution picks this one over the MemberInfo
        // overload for PropertyInfo arguments, so both must stay in step.
        var attribute = property.GetCustomAttribute<AuditableAttribute>();

        return attribute?.Audit ?? false;
    }

    /// <summary>
    /// Determines whether the specified member is marked as auditable.
    /// </summary>
    /// <remarks>This method checks for the presence of an attribute  of type <see
    /// cref="AuditableAttribute"/> on the specified member and evaluates  its <c>Audit</c> property to determine if the
    /// member is auditable.</remarks>
    /// <param name="member">The member to check. This can be a field, property, or type.</param>
    /// <returns><see langword="true"/> if the member has the <see cref="AuditableAttribute"/> attribute  and its <c>Audit</c>
    /// property is set to <see langword="true"/>; otherwise, <see langword="false"/>.</returns>
    public static bool IsAuditable(this MemberInfo member)
    {
        var attribute = member.GetCustomAttribute<AuditableAttribute>();

        return attribute?.Audit ?? false;
    }

    /// <summary>
    /// Determines whether the specified property on the given type is marked as auditable.
    /// </summary>
    /// <remarks>This method checks for the presence of an auditable attribute on the specified public property.</remarks>
    /// <param name="type">The type containing the property to check.</param>
    /// <param name="propertyName">The name of the property to evaluate. This must match the exact name of the property in the specified type.</param>
    /// <returns><see langword="true"/> if the specified property is marked as auditable; otherwise, <see langword="false"/>.</returns>
    public static bool IsAuditable(this Type type, string propertyName)
    {
        // GetProperty(string) matches only public properties and is case-sensitive. It throws
        // AmbiguousMatchException when a derived type hides a property with the same name, and
        // ArgumentNullException for a null name. An unknown name gives false.
        var property = type.GetProperty(propertyName);

        // Binds to the PropertyInfo overload, so only the attribute on that property counts, not
        // one on the containing type.
        return property?.IsAuditable() ?? false;
    }

    /// <summary>
    /// Determines whether the specified property of the given entity is marked as auditable.
    /// </summary>
    /// <remarks>This method evaluates the <c>Audit</c> attribute  associated with the specified property to
    /// determine if it is marked as auditable.</remarks>
    /// <param name="entity">The entity instance containing the property to check.</param>
    /// <param name="propertyName">The name of the property to evaluate. Must match the exact property name in the entity's type.</param>
    /// <returns><see langword="true"/> if the specified property exists on the entity and is marked as auditable;  otherwise, <see
    /// langword="false"/>.</returns>
    public static bool IsAuditable(this IRootEntity entity, string propertyName)
    {
        // Uses the runtime type, so attributes on the concrete entity's properties are read, not
        // those on the declared interface.
        var type = entity.GetType();

        return type.IsAuditable(propertyName);
    }
}
