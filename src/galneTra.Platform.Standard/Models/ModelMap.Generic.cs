/*
 * Registers the standard AutoMapper maps between a root entity and its model, create and update
 * types, in both directions. The four-type form also adds entity-to-entity and entity/model maps.
 * Map lets a subclass chain further entity-to-destination maps onto the same profile.
 */
using System;
using AutoMapper;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Standard.Models;

public abstract class ModelMap<TEntity, TModel, TCreate, TUpdate> : ModelMap
	where TEntity : class, IRootEntity where TModel : TCreate where TCreate : TUpdate where TUpdate : Model
{
	protected ModelMap() : base()
	{
		CreateMap<TEntity, TEntity>().IgnoreRootProperties();
		// MemberList.Source makes configuration validation require that every member of the create
		// type is mapped, not that every entity member is filled.
		CreateMap<TCreate, TEntity>(MemberList.Source).IgnoreRootProperties();
		CreateMap<TUpdate, TEntity>(MemberList.Source).IgnoreRootProperties();
		// IncludeAllDerived lets maps whose destination derives from TUpdate, such as the TModel
		// map, share this map's configuration.
		CreateMap<TEntity, TUpdate>().IncludeAllDerived();
		CreateMap<TEntity, TModel>().IncludeAllDerived();
		CreateMap<TModel, TEntity>().IgnoreRootProperties();
	}

	public ModelMap Map<TDestination>(Action<IMappingExpression<TEntity, TDestination>> map)
	{
		// The caller's action receives the new expression to configure it, and returning this
		// allows several Map calls in a row.
		map(CreateMap<TEntity, TDestination>().IncludeAllDerived());
		return this;
	}
}

public abstract class ModelMap<TEntity, TCreate, TUpdate> : ModelMap
	where TEntity : class, IRootEntity where TCreate : TUpdate where TUpdate : Model
{
	protected ModelMap() : base()
	{
		CreateMap<TCreate, TEntity>(MemberList.Source).IgnoreRootProperties();
		CreateMap<TUpdate, TEntity>(MemberList.Source).IgnoreRootProperties();
		CreateMap<TEntity, TUpdate>().IncludeAllDerived();
	}

	public ModelMap Map<TDestination>(Action<IMappingExpression<TEntity, TDestination>> map)
	{
		map(CreateMap<TEntity, TDestination>().IncludeAllDerived());
		return this;
	}
}
