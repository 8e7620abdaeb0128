/*
 * Base for rules that require a selected member of an entity to be filled in, with subclasses
 * supplying the validation itself. The selector expression is the single source for the member's
 * message, description and rule number. The message uses the member's DisplayAttribute name when
 * present, and the rule number uses the member's own name, so the number does not change with the
 * display text.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reflection;
using galneTra.Platform.Standard.Extensions;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Platform.Standard.Models.Entities.Rules;

public abstract class NotEmptyRule<T, TProp>(Expression<Func<T, TProp>> fieldSelector) : BaseRule<T>
where T : IRootEntity
{
    /// <summary>
    /// Holds the member selector from which Name, Description and the rule number are all derived.
    /// </summary>
    private Expression<Func<T, TProp>> fieldSelector = fieldSelector;

    /// <summary>
    /// Returns the formatted Lang.Field_must_not_be_empty message. The inserted name is the
    /// property's DisplayAttribute Name as written, not resolved through a resource type; without
    /// the attribute it is the member name, and "Field" when the selector body is not a member
    /// access.
    /// </summary>
    public string Name
    {
        get
        {
            string name = fieldSelector.Body is MemberExpression me
                ? me.Member.Name
                : "Field";

            if(fieldSelector.Body is MemberExpression mex && mex.Member is PropertyInfo prop)
            {
                if(prop.GetCustomAttributes(typeof(DisplayAttribute), false).FirstOrDefault() is DisplayAttribute display)
                {
                    name = display.Name;
                }
            }

            return string.Format(Lang.Field_must_not_be_empty, name);
        }
    }

    /// <summary>
    /// Null unless the selected member is a property carrying a DisplayAttribute, in which case
    /// that attribute's Description is returned as written.
    /// </summary>
    public string Description
    {
        get
        {
            if (fieldSelector.Body is MemberExpression me)
            {
                if(me.Member is PropertyInfo prop)
                {
                    if (prop.GetCustomAttributes(typeof(DisplayAttribute), false).FirstOrDefault() is DisplayAttribute display)
                    {
                        return display.Description;
                    }
                }
            }

            return null;
        }
    }

    /// <summary>
    /// For a selector e =&gt; e.Email this gives "Email"; a selector whose body is not a member
    /// access gives "Field".
    /// </summary>
    private string FieldName => fieldSelector.Body is MemberExpression me ? me.Member.Name : "Field";

    /// <summary>
    /// Built from the selected member name, so the number stays the same for every display name
    /// and language.
    /// </summary>
    public override string Number => $"{typeof(T).GetName()}-NotEmpty-{FieldName}".ToUpperInvariant();
}
