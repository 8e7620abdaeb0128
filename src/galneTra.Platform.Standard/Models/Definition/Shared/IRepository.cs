using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;

namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// This generic repository covers root entities with long ids. It is itself queryable and
/// disposable, so dispose it when done.
/// </summary>
public interface IRepository<TEntity> : IQueryable<TEntity>, IDisposable, IAsyncDisposable
    where TEntity : class, IRootEntity, IHaveId
{
    /// <summary>
    /// Loads by id and returns the row mapped to TModel instead of the entity.
    /// </summary>
    Task<TModel> FirstAsync<TModel>( long? id, CancellationToken token ) where TModel : Model;

    /// <summary>
    /// The lookup goes by EntityKind rather than TEntity, so the result is typed only as
    /// IRootEntity and may be null.
    /// </summary>
    Task<IRootEntity?> FirstOrDefaultAsync( EntityKind entityKind, long? id, CancellationToken token );

    Task<TModel> FirstAsync<TModel>( Expression<Func<TEntity, bool>> expression, CancellationToken token )
        where TModel : Model;

    /// <summary>
    /// NotNullIfNotNull tells the compiler the result is non-null whenever id is non-null. A null
    /// id may still give null.
    /// </summary>
    [return: NotNullIfNotNull( nameof( id ) )]
    Task<TEntity?> FirstAsync( long? id, CancellationToken token );

    /// <summary>
    /// The result is non-null whenever the expression is non-null, by the same nullability contract
    /// as the id overload.
    /// </summary>
    [return: NotNullIfNotNull( nameof( expression ) )]
    Task<TEntity?> FirstAsync( Expression<Func<TEntity, bool>> expression, CancellationToken token );

    /// <summary>
    /// Returns no value. Presence is asserted, so a missing row is not reported through a return
    /// value.
    /// </summary>
    Task EnsureExistAsync( long? id, CancellationToken token );

    Task EnsureExistAsync( Expression<Func<TEntity, bool>> expression, CancellationToken token );

    Task<TEntity?> FirstOrDefaultAsync( CancellationToken token );

    Task<TEntity?> FirstOrDefaultAsync( Expression<Func<TEntity, bool>> expression, CancellationToken token );

    /// <summary>
    /// Both nullable and non-nullable id overloads exist. A literal null binds to this one.
    /// </summary>
    Task<TEntity?> FirstOrDefaultAsync( long? id, CancellationToken token );

    Task<TEntity?> FirstOrDefaultAsync( long id, CancellationToken token );

    Task<TModel?> FirstOrDefaultAsync<TModel>( long? id, CancellationToken token ) where TModel : Model;

    /// <summary>
    /// Returns the entity it receives with its own type, so the call can be chained.
    /// </summary>
    T Attach<T>( T entity ) where T : IHaveId;

    /// <summary>
    /// Returns an IActionResult built from TModel rather than the entity itself.
    /// </summary>
    Task<IActionResult> UpsertAsync<TModel>( TEntity entity, CancellationToken token ) where TModel : Model;

    /// <summary>
    /// callback runs with the created entity. onSucceeded and onFailed each receive the result
    /// paired with that entity. All three are optional.
    /// </summary>
    Task<IActionResult> AddAsync<TCreateForm, TModel>( TCreateForm form, CancellationToken token,
        Func<TEntity, Task<IActionResult>>? callback = null,
        Func<(IActionResult, TEntity), Task<IActionResult>>? onSucceeded = null,
        Func<(IActionResult, TEntity), Task<IActionResult>>? onFailed = null)
        where TCreateForm : Model
        where TModel : Model;

    Task<IActionResult> AddAsync<TModel>( TEntity entity, CancellationToken token ) where TModel : Model;

    //* IRootEntity // Adds a new entity to the system. Validated and persisted with an audit trail
    Task<IActionResult> AddAsync( TEntity entity, CancellationToken token );

    //* IRootEntity // Adds a new collection of entities to the system. Validated and persisted with an audit trail
    Task<IActionResult> AddAsync( IEnumerable<TEntity> entities, CancellationToken token );

    //* IRootEntity // Adds a new entity to the system. Validated and persisted with an audit trail but Not sent to the Client
    Task Add( TEntity entity, CancellationToken token );

    //* IRootEntity // Adds a new collection of entities to the system. Validated and persisted with an audit trail but Not sent to the Client
    Task Add( IEnumerable<TEntity> entities, CancellationToken token );

    //* IRootEntity // Conditional validation & add
    void Add( IEnumerable<TEntity> entities, Func<TEntity, bool> condition );

    /* It requires the method to have the Entity Id in the form */
    Task<IActionResult> UpdateAsync<TUpdate, TModel>( long? id, JsonPatchDocument<TUpdate> patchDocument,
        CancellationToken token, Func<TEntity, TUpdate, Task<IActionResult>>? onPatched = null )
        where TUpdate : Model where TModel : Model;

    /// <summary>
    /// This overload takes a whole update form, while the overload above takes a JSON Patch
    /// document.
    /// </summary>
    Task<IActionResult> UpdateAsync<TUpdate, TModel>( long? id, TUpdate updateForm, CancellationToken token,
        Func<TEntity, TUpdate, Task<IActionResult>>? callback = null ) where TUpdate : Model where TModel : Model;

    Task<IActionResult> UpdateAsync<TModel>( long? id, CancellationToken token,
        Func<TEntity, Task<IActionResult>>? callback = null,
        Func<TEntity, Task<IActionResult>>? onSucceeded = null ) where TModel : Model;

    /// <summary>
    /// The action changes the loaded entity in place and returns nothing.
    /// </summary>
    Task<IActionResult> UpdateAsync( long? id, Action<TEntity> func, CancellationToken token );

    Task<IActionResult> UpdateAsync<TModel>( TEntity entity, CancellationToken token ) where TModel : Model;

    /// <summary>
    /// Here callback and onSucceeded are required, unlike the overload above where the callback is
    /// optional.
    /// </summary>
    Task<IActionResult> UpdateAsync<TUpdate, TModel>( long? id, JsonPatchDocument<TUpdate> patchDocument,
        CancellationToken token, Func<TEntity, TUpdate, Task<IActionResult>> callback,
        Func<TEntity, Task<IActionResult>> onSucceeded ) where TUpdate : Model where TModel : Model;

    //* IRootEntity // Setting First state modified // immediately Update a list of entities in the system.
    Task<IActionResult> UpdateAsync( IEnumerable<TEntity> entities, CancellationToken token );

    //* IRootEntity // Setting First state modified // immediately Update entity in the system.
    Task<IActionResult> UpdateAsync( TEntity entity, CancellationToken token );

    //* IRootEntity // IRepository will wait for validations to be complete before changing entity state to modified
    IUpdateEntityContext<TEntity>
        Update( long? id ); // that's use for complex validations like searching state or sorting state etc.

    /// <summary>
    /// Opens an update context on another root entity type through this repository.
    /// </summary>
    IUpdateEntityContext<TEntity2>
        Of<TEntity2>( long? id ) where TEntity2 : class, IRootEntity, IHaveId; // for several context on the same service

    //* IRootEntity // IRepository will wait for validations to be complete before changing entity state to modified
    IUpdateEntityContext<TEntity>
        Update( TEntity entity ); //that's use for complex validations like searching state or sorting state etc.

    //* IRootEntity // IRepository will wait for validations to be complete before changing entity state to modified
    IUpdateEntityContext<TEntity>
        Update( IEnumerable<TEntity>
            entities ); //that's use for complex validations like searching state or sorting state etc.

    //* IRootEntity // IRepository will wait for validations to be complete before changing entity state to modified
    IUpdateEntityContext<TEntity>
        Update( Expression<Func<TEntity, bool>> predicate ); //that's use for complex validations

    //* IRootEntity // Delete a list of entities to the system.
    Task<IActionResult> DeleteAsync( IEnumerable<TEntity> entities, CancellationToken token );

    //* IRootEntity // Delete a list of entities to the system.
    Task<IActionResult> DeleteAsync( IQueryable<TEntity> entities, CancellationToken token );

    //* IRootEntity // Delete a list of entities to the system.
    Task<IActionResult> DeleteAsync( List<TEntity> entities, CancellationToken token );

    //* IRootEntity // Delete an entity from the system via id.
    Task<IActionResult> DeleteAsync( long? id, CancellationToken token,
        Func<TEntity, Task<IActionResult>>? callback = null );

    /// <summary>
    /// Here callback and onSucceeded are required, unlike the overload above.
    /// </summary>
    Task<IActionResult> DeleteAsync( long? id, CancellationToken token, Func<TEntity, Task<IActionResult>> callback,
        Func<TEntity, Task<IActionResult>> onSucceeded );

    //* IRootEntity // Delete an entity from the system.there is no evidence that it has ever existed.
    Task<IActionResult> HardDeleteAsync( TEntity entity, CancellationToken token );

    /// <summary>
    /// HardDeleteAsync overloads take a non-nullable id, unlike DeleteAsync, so an id must be
    /// known.
    /// </summary>
    Task<IActionResult> HardDeleteAsync( long id, CancellationToken token );

    Task<IActionResult> HardDeleteAsync( IQueryable<TEntity> entities, CancellationToken token );

    Task<IActionResult> HardDeleteAsync( Expression<Func<TEntity, bool>> filter, CancellationToken token );

    /// <summary>
    /// Lets callers compose their own LINQ on the repository's queryable.
    /// </summary>
    IQueryable<TEntity> AsQueryable();

    IQueryable<TEntity> Where( Expression<Func<TEntity, bool>> expression );

    Task<bool> AnyAsync( CancellationToken token );

    Task<bool> AnyAsync( Expression<Func<TEntity, bool>> expression, CancellationToken token );

    /// <summary>
    /// The token is passed as an in parameter, a read-only reference. Callers still pass it as
    /// usual.
    /// </summary>
    Task<bool> AnyAsync( long id, in CancellationToken token );

    Task<bool> AnyAsync( long? id, in CancellationToken token );

    Task<bool> AllAsync( Expression<Func<TEntity, bool>> expression, CancellationToken token );

    Task<List<TEntity>> ToListAsync( CancellationToken token );

    /// <summary>
    /// Set and Db expose EF Core directly, so work through them does not go through this
    /// repository's methods.
    /// </summary>
    DbSet<TEntity> Set();

    /// <summary>
    /// sameContext defaults to true, so the other repository shares this one's context unless told
    /// otherwise.
    /// </summary>
    IRepository<TEntity2> Of<TEntity2>( bool sameContext = true )
        where TEntity2 : class, IRootEntity, IHaveId; // for several context on the same service

    DbContext Db();

    /// <summary>
    /// WithTracking, WithoutTracking and WithLazyLoading each return a repository, so they can be
    /// chained before querying.
    /// </summary>
    IRepository<TEntity> WithTracking();

    IRepository<TEntity> WithoutTracking();

    /// <summary>
    /// lazyLoad defaults to true, so passing false is the way to switch lazy loading off.
    /// </summary>
    IRepository<TEntity> WithLazyLoading( bool lazyLoad = true );

    IIncludableQueryable<TEntity, TP> Include<TP>( Expression<Func<TEntity, TP>> navigationPropertyPath );

    /// <summary>
    /// Takes several navigation paths at once and returns a repository, while Include takes one
    /// path and returns an includable query.
    /// </summary>
    IRepository<TEntity> With<TP>( params Expression<Func<TEntity, TP>>[] navigationPropertyPaths );

    bool IsTracked( TEntity entity );

    Task<IActionResult> SaveAsync( CancellationToken token );

    void Clear();

    /// <summary>
    /// The action's result is returned to the caller. RollbackAsync and CommitAsync are the
    /// explicit counterparts for ending a transaction.
    /// </summary>
    Task<TResult> TransactionAsync<TResult>( Func<Task<TResult>> action, CancellationToken token );

    Task RollbackAsync( CancellationToken token );

    Task CommitAsync( CancellationToken token );

    Task<int> CountAsync( Expression<Func<TEntity, bool>> expression, CancellationToken token );

    Task<int> CountAsync( CancellationToken token );

    /// <summary>
    /// When ignoreQueryFilters is true, the count includes rows that global query filters would
    /// hide.
    /// </summary>
    Task<int> CountAsync( EntityKind entityKind, bool ignoreQueryFilters, CancellationToken token );

    /// <summary>
    /// Returns a filtered, ordered, pagination queryable collection.
    /// </summary>
    /// <param name="skip">defaults to 0</param>
    /// <param name="take">defaults to 10</param>
    /// <param name="filterExpression"></param>
    /// <param name="orderExpression">e2 => /* default is e2.OrderByDescending( _ => _.Id ) */ .OrderBy(e2 => e2.Id)</param>
    /// <returns></returns>
    IQueryable<TEntity> Query(
        int? skip,
        int? take,
        Expression<Func<TEntity, bool>>? filterExpression = null,
        Func<IQueryable<TEntity>, IQueryable<TEntity>>? orderExpression = null );

    /// <summary>
    /// Returns a filtered, searched, ordered, pagination queryable collection.
    /// </summary>
    /// <param name="queryFilter"></param>
    /// <param name="filterExpression"></param>
    /// <param name="orderExpression">e2 => e2.OrderByDescending(_ => _.Number)</param>
    /// <returns></returns>
    IQueryable<TEntity> Query(
        SearchFilter queryFilter,
        Expression<Func<TEntity, bool>>? filterExpression = null,
        Func<IQueryable<TEntity>, IQueryable<TEntity>>? orderExpression = null );

    /// <summary>
    /// This overload has no skip or take, so it applies no paging.
    /// </summary>
    IQueryable<TEntity> Query(
        Expression<Func<TEntity, bool>>? filterExpression = null,
        Func<IQueryable<TEntity>, IQueryable<TEntity>>? orderExpression = null );
    
    /// <summary>
    /// Streams mapped models as IAsyncEnumerable. The token applies to the enumeration.
    /// </summary>
    IAsyncEnumerable<TReturn> Query<TReturn>(
        int? skip,
        int? take,
        Expression<Func<TEntity, bool>>? filterExpression = null,
        Func<IQueryable<TEntity>, IQueryable<TEntity>>? orderExpression = null,
        CancellationToken token = default )
        where TReturn : Model;

    IAsyncEnumerable<TReturn> Query<TReturn>(
        SearchFilter queryFilter,
        Expression<Func<TEntity, bool>>? filterExpression = null,
        Func<IQueryable<TEntity>, IQueryable<TEntity>>? orderExpression = null,
        CancellationToken token = default )
        where TReturn : Model;
}

/// <summary>
/// This is a fluent builder. Each Set returns the same context, and changes are persisted only
/// through SaveAsync.
/// </summary>
public interface IUpdateEntityContext<TEntity>
{
    /// <summary>
    /// Sets a fixed value. The overloads below compute the value from a factory or from the entity
    /// itself.
    /// </summary>
    IUpdateEntityContext<TEntity> Set<TProp>( Expression<Func<TEntity, TProp>> propertyLambda, TProp value );

    IUpdateEntityContext<TEntity> Set<TProp>( Expression<Func<TEntity, TProp>> propertyLambda, Func<TProp> value );

    IUpdateEntityContext<TEntity> Set<TProp>( Expression<Func<TEntity, TProp>> propertyLambda,
        Func<TEntity, TProp> funcValue );

    /// <summary>
    /// The property is named without a value, and so are the properties in the params overload
    /// below.
    /// </summary>
    IUpdateEntityContext<TEntity> Set<TProp>( Expression<Func<TEntity, TProp>> propertyLambda );

    IUpdateEntityContext<TEntity> Set( params Expression<Func<TEntity, object>>[] propertyLambdas );

    Task<IActionResult> SaveAsync( CancellationToken token );
}
