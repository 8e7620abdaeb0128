/*
 * Declares validator contracts for Model types: a whole-model validator that yields any number of
 * results, and property validators that return one result. Their message and getter expression are
 * protected internal, so they can be reached only inside this assembly or from derived types.
 */
using galneTra.Platform.Standard.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace galneTra.Platform.Standard.Validation.Definition
{
  public interface IModelValidator
  {
    IEnumerable<ValidationResult> Validate(Model model);
  }

  public interface IPropertyValidator<TModel> where TModel : Model
  {
    protected internal string Message { get; }

    ValidationResult Validate(TModel model);
  }

  public interface IPropertyValidator<TModel, TProperty> : IPropertyValidator<TModel> where TModel : Model
  {
    protected internal Expression<Func<TModel, TProperty>> PropertyGetter { get; }
  }
}
