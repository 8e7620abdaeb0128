/*
 * Checks that one model property equals a fixed value, and on mismatch reports the message against
 * that property's name.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Validation.Definition;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace galneTra.Platform.Standard.Validation.Validators;

public record EqualValidator<TModel, TProperty> : IPropertyValidator<TModel, TProperty> where TModel : Model
{
    private readonly TProperty _value;
    private readonly Expression<Func<TModel, TProperty>> _propertyGetter;
    private readonly string _message;

    public EqualValidator(Expression<Func<TModel, TProperty>> propertyGetter, TProperty value, string message)
    {
        _propertyGetter = propertyGetter;
        _value = value;
        _message = message;
    }

    public TProperty Value => _value;

    public Expression<Func<TModel, TProperty>> PropertyGetter => _propertyGetter;

    public string Message => _message;

    public ValidationResult Validate(TModel model)
    {
        try
        {
            var propName = _propertyGetter.GetPropertyName();
            // The property is read back by the name taken from the expression rather than by
            // compiling the expression.
            var value = model.GetPropertyValue<TProperty>(propName);

            // Static object.Equals treats two nulls as equal, returns false when only one side is
            // null, and otherwise defers to the read value's Equals.
            if (!Equals(value, Value))
            {
                return new ValidationResult(Message, [_propertyGetter.PropertyName()]);
            }

            return ValidationResult.Success;
        }
        catch (Exception ex)
        {
            // Any failure while resolving or reading the property becomes a failed result carrying
            // the exception text, so lookup errors surface as a result rather than an exception.
            return new ValidationResult(ex.Message, [_propertyGetter.PropertyName()]);
        }
    }
}
