/*
 * Checks one property of a model against a caller-supplied predicate. Validate finds the property
 * name from the getter expression, fetches the value by that name, then compiles and runs the
 * predicate. A true result gives ValidationResult.Success, and a false one gives a result carrying
 * Message.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Validation.Definition;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace galneTra.Platform.Standard.Validation.Validators;

/// <summary>
/// Fails unless the predicate holds for the property value.
/// </summary>
public record MustValidator<TModel, TProperty> : IPropertyValidator<TModel, TProperty> where TModel : Model
{
    private readonly Expression<Func<TProperty, bool>> _mustCondition;
    private readonly Expression<Func<TModel, TProperty>> _propertyGetter;
    private readonly string _message;

    public MustValidator(Expression<Func<TModel, TProperty>> propertyGetter, Expression<Func<TProperty, bool>> mustCondition, string message)
    {
        // Assigning through the init accessor stores the getter in _propertyGetter, which Validate
        // reads directly.
        PropertyGetter = propertyGetter;
        _mustCondition = mustCondition;
        _message = message;
    }

    public Expression<Func<TProperty, bool>> MustCondition => _mustCondition;

    public Expression<Func<TModel, TProperty>> PropertyGetter { get => _propertyGetter; init => _propertyGetter = value; }

    public string Message => _message;

    public ValidationResult Validate(TModel model)
    {
        // Starts as null so the catch block can still build a result when the name lookup itself
        // throws. That result then lists a null member name.
        string propName = null;
        try
        {
            propName = _propertyGetter.GetPropertyName();
            var value = model.GetPropertyValue<TProperty>(propName);
            // The predicate is compiled again on every call. An exception here becomes a failed
            // result.
            var isValid = MustCondition.Compile()(value);

            if (isValid)
            {
                return ValidationResult.Success;
            }

            // The member name comes from the property getter.
            return new ValidationResult(Message, [propName]);
        }
        catch (Exception ex)
        {
            return new ValidationResult(ex.Message, [propName]);
        }
    }
}
