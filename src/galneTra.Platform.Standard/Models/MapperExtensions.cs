/*
 * Adds AutoMapper configuration helpers that mark destination members as ignored, so a map neither
 * writes them nor reports them as unmapped. IgnoreAllNonExisting chooses members by reflection,
 * comparing the property names of the two types. IgnoreRootProperties ignores a fixed set of
 * identity and audit members, reached through the entity interfaces, and then extends the map to
 * derived type pairs. Both return the expression they were given, so more configuration can be
 * chained after them.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Standard.Models
{
	public static class MapperExtensions
	{
		/// <summary>
		/// Walks TDestination's public properties and ignores each one that has no public property
		/// of the same name on TSource, using ordinal, case-sensitive name equality. For example,
		/// destination {Id, Name, Total} against source {Name} ignores Id and Total and leaves Name
		/// to the normal map.
		/// </summary>
		internal static IMappingExpression<TSource, TDestination> IgnoreAllNonExisting<TSource, TDestination>(
			this IMappingExpression<TSource, TDestination> expression)
		{
			var sourceType = typeof(TDestination);
			var destinationProperties = sourceType.GetProperties();
			var destinationType = typeof(TSource);
			var sourceProperties = destinationType.GetProperties();

			foreach (var destinationProperty in destinationProperties)
			{
				if (sourceProperties.FirstOrDefault(e => e.Name == destinationProperty.Name) == null)
				{
					expression.ForMember(destinationProperty.Name, e => e.Ignore());
				}
			}

			return expression;
		}
		/// <summary>
		/// Ignores Id, CreatedBy, CreatedOn, EditedBy, EditedOn, DeletedBy and DeletedOn, so
		/// mapping onto an existing entity leaves those members untouched.
		/// </summary>
		internal static IMappingExpression<TSource, TDestination> IgnoreRootProperties<TSource, TDestination>(
			this IMappingExpression<TSource, TDestination> expression)
			where TDestination : IRootEntity
		{
			{
				// Builds e => ((IHaveId)e).Id by hand, reading the member through the interface
				// getter. The lambda's result type must equal the property type, or
				// Expression.Lambda throws. A null from GetMethod makes Expression.Property throw.
				ParameterExpression parameter = Expression.Parameter(typeof(TDestination), "e");

				// Id is looked up on IHaveId itself because GetMethod on an interface type does
				// not search the interfaces it extends.
				MemberExpression memberExpression = Expression.Property(
					Expression.Convert(parameter, typeof(IHaveId)),
					typeof(IHaveId).GetMethod("get_Id")
				);

				Expression<Func<TDestination, long>> expr =
					Expression.Lambda<Func<TDestination, long>>(memberExpression, parameter);

				expression.ForMember(expr, e => e.Ignore());
			}

			{
				ParameterExpression parameter = Expression.Parameter(typeof(TDestination), "e");
				MemberExpression memberExpression = Expression.Property(
					Expression.Convert(parameter, typeof(IRootEntity)),
					typeof(IRootEntity).GetMethod("get_CreatedBy")
				);
				Expression<Func<TDestination, long>> expr =
					Expression.Lambda<Func<TDestination, long>>(memberExpression, parameter);

				expression.ForMember(expr, e => e.Ignore());
			}
			{
				ParameterExpression parameter = Expression.Parameter(typeof(TDestination), "e");
				MemberExpression memberExpression = Expression.Property(
					Expression.Convert(parameter, typeof(IRootEntity)),
					typeof(IRootEntity).GetMethod("get_CreatedOn")
				);
				Expression<Func<TDestination, System.DateTimeOffset>> expr =
					Expression.Lambda<Func<TDestination, System.DateTimeOffset>>(memberExpression, parameter);

				expression.ForMember(expr, e => e.Ignore());
			}
			{
				ParameterExpression parameter = Expression.Parameter(typeof(TDestination), "e");
				MemberExpression memberExpression = Expression.Property(
					Expression.Convert(parameter, typeof(IRootEntity)),
					typeof(IRootEntity).GetMethod("get_EditedBy")
				);
				Expression<Func<TDestination, long>> expr =
					Expression.Lambda<Func<TDestination, long>>(memberExpression, parameter);

				expression.ForMember(expr, e => e.Ignore());
			}
			{
				ParameterExpression parameter = Expression.Parameter(typeof(TDestination), "e");
				MemberExpression memberExpression = Expression.Property(
					Expression.Convert(parameter, typeof(IRootEntity)),
					typeof(IRootEntity).GetMethod("get_EditedOn")
				);
				Expression<Func<TDestination, System.DateTimeOffset>> expr =
					Expression.Lambda<Func<TDestination, System.DateTimeOffset>>(memberExpression, parameter);

				expression.ForMember(expr, e => e.Ignore());
			}
			{
				ParameterExpression parameter = Expression.Parameter(typeof(TDestination), "e");
				MemberExpression memberExpression = Expression.Property(
					Expression.Convert(parameter, typeof(IRootEntity)),
					typeof(IRootEntity).GetMethod("get_DeletedBy")
				);
				// DeletedBy and DeletedOn are nullable, so their lambdas use long? and
				// DateTimeOffset?.
				Expression<Func<TDestination, long?>> expr =
					Expression.Lambda<Func<TDestination, long?>>(memberExpression, parameter);

				expression.ForMember(expr, e => e.Ignore());
			}
			{
				ParameterExpression parameter = Expression.Parameter(typeof(TDestination), "e");
				MemberExpression memberExpression = Expression.Property(
					Expression.Convert(parameter, typeof(IRootEntity)),
					typeof(IRootEntity).GetMethod("get_DeletedOn")
				);
				Expression<Func<TDestination, System.DateTimeOffset?>> expr =
					Expression.Lambda<Func<TDestination, System.DateTimeOffset?>>(memberExpression, parameter);

				expression.ForMember(expr, e => e.Ignore());
			}
			// IncludeAllDerived makes these ignores also apply to maps between types derived from
			// TSource and TDestination.
			return expression.IncludeAllDerived();
		}
	}
}
