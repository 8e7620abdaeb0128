using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Validation.Definition;

namespace galneTra.Platform.Standard.Validation.Validators;
/// <summary>
/// Validates that the property value is not null.
/// </summary>
/// <typeparam name="TModel">The type of the model.</typeparam>
/// <typeparam name="TProperty">The type of the property.</typeparam>
/// <param name="PropertyGetter">The expression to get the property value.</param>
/// <param name="Message">The validation message.</param>
public record NotNullValidator<TModel, TProperty>(Expression<Func<TModel, TProperty>> PropertyGetter, string Message) : IPropertyValidator<TModel, TProperty> where TModel:Model
{
    /// <summary>
    /// Fails with the given message when the property value is null.
    /// </summary>
    public ValidationResult Validate(TModel model)
    {
        try
        {
            var property = PropertyGetter.GetPropertyName();
            var value = model.GetPropertyValue<TProperty>(property);
            if (value == null)
            {
                // The member name is read through PropertyName here, while the lookup above uses
                // GetPropertyName.
                return new ValidationResult(Message, [PropertyGetter.PropertyName()]);
            }
            return ValidationResult.Success;
        }
        catch(Exception ex)
        {
            // A failed property read is reported as a validation error instead of propagating.
            return new ValidationResult(ex.Message, [PropertyGetter.PropertyName()]);
        }
    }
}
