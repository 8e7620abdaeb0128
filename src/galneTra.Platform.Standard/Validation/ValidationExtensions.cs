/*
 * Provides a fluent way to attach validation rules to a model. For lazily creates a ModelValidator
 * on the model and returns a property builder. Each rule method casts that builder back to
 * PropertyValidator, appends one validator to the shared Rules list, and returns the same builder
 * for chaining. Rules only accumulate, so calling For again on the same model adds to the existing
 * list. For example, model.For(m => m.Name).NotEmpty().Must(n => n.Length < 10) leaves two rules
 * that later run in that order.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Validation.Definition;
using galneTra.Platform.Standard.Validation.Validators;
using System;
using System.Linq.Expressions;

namespace galneTra.Platform.Standard.Validation;

public static class ValidationExtensions
{
    public static IPropertyValidator<TModel, TProperty> For<TModel, TProperty>(this TModel model, Expression<Func<TModel, TProperty>> propertyExpression) where TModel : Model
    {
        // The null-coalescing assignment keeps one validator per model; if Validator already holds
        // a different type, the cast below throws InvalidCastException.
        model.Validator ??= new ModelValidator<TModel>();
        var validator = (ModelValidator<TModel>)model.Validator;
        return validator.For(model, propertyExpression);
    }

    public static IPropertyValidator<TModel, TProperty> NotEmpty<TModel, TProperty>(this IPropertyValidator<TModel, TProperty> propertyValidator, string? message = null) where TModel : Model
    {
        // Only builders created by For pass this cast, since the rule needs the ModelValidator and
        // PropertyGetter they carry.
        PropertyValidator<TModel, TProperty> propVal = (PropertyValidator<TModel, TProperty>)propertyValidator;
        propVal.ModelValidator.Rules.Add(new NotEmptyValidator<TModel, TProperty>(propVal.PropertyGetter, message));
        return propertyValidator;
    }

    public static IPropertyValidator<TModel, TProperty> NotNull<TModel, TProperty>(this IPropertyValidator<TModel, TProperty> propertyValidator, string? message = null) where TModel : Model
    {
        PropertyValidator<TModel, TProperty> propVal = (PropertyValidator<TModel, TProperty>)propertyValidator;
        propVal.ModelValidator.Rules.Add(new NotNullValidator<TModel, TProperty>(propVal.PropertyGetter, message));
        return propertyValidator;
    }

    public static IPropertyValidator<TModel, TProperty> Equal<TModel, TProperty>(this IPropertyValidator<TModel, TProperty> propertyValidator, TProperty value, string? message = null) where TModel : Model
    {
        PropertyValidator<TModel, TProperty> propVal = (PropertyValidator<TModel, TProperty>)propertyValidator;
        propVal.ModelValidator.Rules.Add(new EqualValidator<TModel, TProperty>(propVal.PropertyGetter, value, message));
        return propertyValidator;
    }

    public static IPropertyValidator<TModel, TProperty> Must<TModel, TProperty>(this IPropertyValidator<TModel, TProperty> propertyValidator, Expression<Func<TProperty, bool>> predicate, string? message = null) where TModel : Model
    {
        PropertyValidator<TModel, TProperty> propVal = (PropertyValidator<TModel, TProperty>)propertyValidator;
        propVal.ModelValidator.Rules.Add(new MustValidator<TModel, TProperty>(propVal.PropertyGetter, predicate, message));
        return propertyValidator;
    }
}
