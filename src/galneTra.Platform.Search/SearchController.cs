using System.Collections.Generic;
using galneTra.Platform.API;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Shared.Files;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using NinjaNye.SearchExtensions;

namespace galneTra.Platform.Search
{
    public class SearchController : ApiController<SearchController>
    {
        public SearchController(Factory factory) : base(factory) { }

        /// <summary>
        /// Only POST requests reach this action, with the query bound from the request.
        /// </summary>
        [HttpPost]
        public async Task<IEnumerable<object>> Files(SearchQuery searchQuery)
        {
            var token = _httpContext.RequestAborted;
            // The files whose name holds the term, under the Context conditions, most hits first.
            var ranked = await _factory.New<IRepository<FileEntry>>().Where(Condition(searchQuery.Context))
                .Search(e => e.Name).Containing(searchQuery.Term ?? "").ToRanked()
                .OrderByDescending(e => e.Hits).ToListAsync(token);
            // The query names no organization, so each file is kept when its reader may read it, as Get checks.
            var files = new List<object>();
            foreach (var entry in ranked)
                if (await _authz.Has(entry.Item, EntityAction.Read, token)) files.Add(Map<FileEntryModel>(entry.Item));
            return files;
        }

        // A condition on the FileEntry field it names (snake_case or not): Match is equality, Contains a text match, and
        // Range, whose writing the types leave open, is read as "low..high" with both ends included.
        static Expression<Func<FileEntry, bool>> Condition(ISearchOperand operand)
        {
            var e = Expression.Parameter(typeof(FileEntry), "e");
            return Expression.Lambda<Func<FileEntry, bool>>(Condition(e, operand), e);
        }

        static Expression Condition(ParameterExpression e, ISearchOperand operand) => operand switch
        {
            SearchContext { Operator: SearchOperator.Or } c => Expression.OrElse(Condition(e, c.Left), Condition(e, c.Right)),
            SearchContext c => Expression.AndAlso(Condition(e, c.Left), Condition(e, c.Right)),
            FieldContext f => Compare(Expression.Property(e, f.Field.Replace("_", "")), f),
            _ => Expression.Constant(true)
        };

        static Expression Compare(MemberExpression field, FieldContext f)
        {
            Expression Value(string text) => Expression.Constant(TypeDescriptor.GetConverter(field.Type).ConvertFromInvariantString(text), field.Type);
            var range = f.Value.Split("..");
            return f.Comparator switch
            {
                SearchComparator.Contains => Expression.Call(field, nameof(string.Contains), null, Expression.Constant(f.Value)),
                SearchComparator.Range => Expression.AndAlso(Expression.GreaterThanOrEqual(field, Value(range[0])), Expression.LessThanOrEqual(field, Value(range[^1]))),
                _ => Expression.Equal(field, Value(f.Value))
            };
        }
    }
}
