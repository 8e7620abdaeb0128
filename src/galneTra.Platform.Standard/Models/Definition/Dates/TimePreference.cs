/*
 * Lists preferred times of day, each with a display description read by name from the Lang
 * resource class; Default is zero, the unset value.
 */
namespace galneTra.Platform.Standard.Models.Definition.Dates;

using System.ComponentModel.DataAnnotations;

public enum TimePreference
{
    [Display(Description = nameof(Lang.Default), ResourceType = typeof(Lang))]
    Default,

    [Display(Description = nameof(Lang.Morning), ResourceType = typeof(Lang))]
    Morning,

    [Display(Description = nameof(Lang.Afternoon), ResourceType = typeof(Lang))]
    Afternoon,

    [Display(Description = nameof(Lang.Evening), ResourceType = typeof(Lang))]
    Evening,

    [Display(Description = nameof(Lang.Night), ResourceType = typeof(Lang))]
    Night,
}
