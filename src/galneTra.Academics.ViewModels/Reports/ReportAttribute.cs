/*
 * A marker attribute for classes that subclasses do not inherit and that holds no data.
 */
namespace galneTra.Academics.ViewModels.Reports
{
	using System;

	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class ReportAttribute : Attribute;
}
