/*
 * Marker attribute, limited to classes, that carries no data.
 */
namespace galneTra.Platform.Standard.Models.Definition.Security;

using System;

[AttributeUsage(AttributeTargets.Class)]
public class ApprovableAttribute : Attribute;
