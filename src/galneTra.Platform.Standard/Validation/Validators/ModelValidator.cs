/*
 * Holds an ordered list of rules for one model type and runs them on demand, yielding only the
 * failures.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Validation.Definition;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace galneTra.Platform.Standard.Validation.Validators;

public record ModelValidator<TModel> : IModelValidator where TModel : Model
{
    public List<IPropertyValidator<TModel>> Rules { get; set; } = [];

    public IEnumerable<ValidationResult> Validate(Model model)
    {
        // Because this is an iterator, the null check and the cast below run only when the results
        // are first enumerated, not when Validate is called.
        ArgumentNullException.ThrowIfNull(model, nameof(model));

        foreach (var rule in Rules)
        {
            var result = rule.Validate((TModel)model);
            // ValidationResult.Success is null, so every non-null result is yielded.
            if (result != ValidationResult.Success)
            {
                yield return result;
            }
        }
    }

    public IPropertyValidator<TModel, TProperty> For<TProperty>(TModel model, Expression<Func<TModel, TProperty>> property)
    {
        return new PropertyValidator<TModel, TProperty>(this, property, null);
    }
}
