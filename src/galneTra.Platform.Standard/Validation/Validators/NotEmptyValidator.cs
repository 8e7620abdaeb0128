/*
 * Reports a property as invalid when its value is null, an empty string, or a collection with no
 * items. The property's name comes from the getter expression, and its value is read from the
 * model by that name. Any exception raised along the way becomes a failed result. That result
 * carries the exception's message and the property name.
 */
using System;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Validation.Definition;

namespace galneTra.Platform.Standard.Validation.Validators;

public record NotEmptyValidator<TModel, TProperty>(Expression<Func<TModel, TProperty>> PropertyGetter,
    string Message) : IPropertyValidator<TModel, TProperty> where TModel : Model
{
    public ValidationResult Validate(TModel model)
    {
        // With no Message given, a getter for Title produces "Title must not be empty."
        var message = Message ?? PropertyGetter.GetPropertyName() + " must not be empty.";
        try
        {
            var name = PropertyGetter.GetPropertyName();
            var value = model.GetPropertyValue<TProperty>(name);
            // The string case must come before IEnumerable, because a string is also enumerable.
            // As traced, "" and an empty list are invalid, while an int 0 is valid because it is
            // not null.
            var isValid = value switch
            {
                string s => !s.IsEmpty(),
                IEnumerable collection => collection.Cast<object>().Any(),
                _ => value != null
            };

            return !isValid
                ? new ValidationResult(message, [name])
                : ValidationResult.Success;
        }
        catch (Exception ex)
        {
            // Failures in reading the name or the value are returned as a result here, not thrown.
            return new ValidationResult(ex.Message, [PropertyGetter.GetPropertyName()]);
        }
    }
}
