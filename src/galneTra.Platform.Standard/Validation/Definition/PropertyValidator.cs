/*
 * Checks one model property against a predicate that is set after construction. Validate compiles
 * the getter expression and applies it to the model, then compiles and runs the predicate on the
 * value it read. A failure names the member only when the getter is a plain member access.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Validation.Validators;

namespace galneTra.Platform.Standard.Validation.Definition;

/// <summary>
/// A property validator that checks if a property value satisfies a given predicate.
/// </summary>
public record PropertyValidator<TModel, TProperty>(ModelValidator<TModel> ModelValidator,
    Expression<Func<TModel, TProperty>> PropertyGetter, string Message) : IPropertyValidator<TModel, TProperty>
    where TModel : Model
{
    internal readonly ModelValidator<TModel> ModelValidator = ModelValidator;

    public Expression<Func<TProperty, bool>> Predicate { get; set; }

    /// <summary>
    /// Both expressions are compiled again on every call.
    /// </summary>
    public ValidationResult Validate(TModel model)
    {
        var value = PropertyGetter.Compile()(model);
        if (Predicate.Compile()(value))
        {
            return ValidationResult.Success;
        }
        // For m => m.Name the result lists "Name". For m => m.Name.Trim() the body is a method
        // call, so the result has the message but no member names.
        return PropertyGetter.Body is MemberExpression member
            ? new ValidationResult(Message, [member.Member.Name])
            : new ValidationResult(Message);
    }
}
