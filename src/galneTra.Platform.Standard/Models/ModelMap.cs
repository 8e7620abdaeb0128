/*
 * An AutoMapper profile base whose protected helpers each register a fixed bundle of maps between
 * an entity type and its model and form types, and return the profile so calls can be chained. The
 * generic constraints make a model a create form and a create form an update form, all of them
 * Model. The variants differ in whether the entity's identity and audit members are ignored when
 * writing into an entity.
 */
using System;
using System.Linq.Expressions;
using AutoMapper;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.Standard.Models
{
	public abstract class ModelMap : Profile
	{
		protected ModelMap Map<TEntityMap, TModelMap, TCreateForm, TUpdateForm>()
			where TEntityMap : class, IRootEntity
			where TModelMap : TCreateForm
			where TCreateForm : TUpdateForm
			where TUpdateForm : Model
		{
			// An entity-to-entity copy keeps the target's Id and audit fields. MemberList.Source
			// makes configuration validation require every form member to be mapped, instead of
			// every entity member.
			CreateMap<TEntityMap, TEntityMap>()
				.IgnoreRootProperties();
			CreateMap<TCreateForm, TEntityMap>(MemberList.Source)
				.IgnoreRootProperties();
			CreateMap<TUpdateForm, TEntityMap>(MemberList.Source)
				.IgnoreRootProperties();
			CreateMap<TEntityMap, TUpdateForm>()
				.IncludeAllDerived();
			CreateMap<TEntityMap, TModelMap>()
				.IncludeAllDerived();
			CreateMap<TModelMap, TEntityMap>()
				.IgnoreRootProperties();
			// Lets a form be mapped straight to an Id built from its own Id member.
			CreateMap<TCreateForm, Id>()
				.ConstructUsing(e => e.Id);
			CreateMap<TUpdateForm, Id>()
				.ConstructUsing(e => e.Id);
			return this;
		}
		protected ModelMap Mapped<TEntityMap, TModelMap, TCreateForm, TUpdateForm>()
			where TEntityMap : class
			where TModelMap : TCreateForm
			where TCreateForm : TUpdateForm
			where TUpdateForm : Model
		{
			// The same bundle as Map but without IgnoreRootProperties, so TEntityMap need not be
			// an IRootEntity and every matching member, Id included, is copied.
			CreateMap<TEntityMap, TEntityMap>();
			CreateMap<TCreateForm, TEntityMap>(MemberList.Source);
			CreateMap<TUpdateForm, TEntityMap>(MemberList.Source);
			CreateMap<TEntityMap, TUpdateForm>()
				.IncludeAllDerived();
			CreateMap<TEntityMap, TModelMap>()
				.IncludeAllDerived();
			CreateMap<TModelMap, TEntityMap>();
			CreateMap<TCreateForm, Id>()
				.ConstructUsing(e => e.Id);
			CreateMap<TUpdateForm, Id>()
				.ConstructUsing(e => e.Id);
			return this;
		}
		/// <summary>
		/// A variant with no create form, in which TModelMap carries no constraint.
		/// </summary>
		protected ModelMap MapUpdate<TEntityMap, TModelMap, TUpdateForm>()
			where TEntityMap : class, IRootEntity
			where TUpdateForm : Model
		{
			CreateMap<TEntityMap, TEntityMap>()
				.IgnoreRootProperties();
			CreateMap<TUpdateForm, TEntityMap>(MemberList.Source)
				.IgnoreRootProperties();
			CreateMap<TEntityMap, TUpdateForm>()
				.IncludeAllDerived();
			CreateMap<TEntityMap, TModelMap>()
				.IncludeAllDerived();
			CreateMap<TModelMap, TEntityMap>()
				.IgnoreRootProperties();
			CreateMap<TUpdateForm, Id>()
				.ConstructUsing(e => e.Id);
			return this;
		}
		protected ModelMap Map<TEntityMap, TCreateForm, TUpdateForm>()
			where TEntityMap : class, IRootEntity
			where TCreateForm : TUpdateForm
			where TUpdateForm : Model
		{
			CreateMap<TEntityMap, TEntityMap>()
				.IgnoreRootProperties();
			CreateMap<TCreateForm, TEntityMap>(MemberList.Source)
				.IgnoreRootProperties();
			CreateMap<TUpdateForm, TEntityMap>(MemberList.Source)
				.IgnoreRootProperties();
			CreateMap<TEntityMap, TUpdateForm>()
				.IncludeAllDerived();

			CreateMap<TCreateForm, Id>()
				.ConstructUsing(e => e.Id);
			CreateMap<TUpdateForm, Id>()
				.ConstructUsing(e => e.Id);
			return this;
		}

		/// <summary>
		/// Registers a map that includes derived types, then passes it to the optional callback for
		/// extra member rules.
		/// </summary>
		public ModelMap Map<TSource, TDestination>(Action<IMappingExpression<TSource, TDestination>>? map = null)
		{
			IMappingExpression<TSource, TDestination> m = CreateMap<TSource, TDestination>().IncludeAllDerived();
			if (map != null)
			{
				map(m);
			}
			return this;
		}
		/// <summary>
		/// With no argument, a call Map&lt;A, B&gt;() binds here when A is a Model and B an
		/// IRootEntity class, because C# prefers the candidate that needs no default argument.
		/// Otherwise this candidate drops out and the overload above binds. MemberList.None turns
		/// off unmapped-member validation for this map.
		/// </summary>
		public IMappingExpression<TSource, TDestination> Map<TSource, TDestination>()
			where TSource : Model
			where TDestination : class, IRootEntity
		{
			return CreateMap<TSource, TDestination>(MemberList.None).IgnoreRootProperties();
		}
	}
}
