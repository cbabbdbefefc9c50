/*
 * Helpers for conditional filtering and paging on IQueryable; AsPaginatedList counts the whole
 * query, pages it with Paginate, and wraps the page together with the total and the paging
 * arguments.
 */
using Lanvolio.Utility.DTO.Results;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System.Threading;

namespace Lanvolio.Utility.Extensions;

public static class EnumerableExtension
{
    public static IQueryable<T> If<T>(this IQueryable<T> query, bool isTrue, Expression<Func<T, bool>> predicate, Expression<Func<T, bool>> elsePredicate = null)
    {
        // When isTrue is false and no elsePredicate is given, the query comes back unfiltered.
        if (isTrue)
            return query.Where(predicate);
        else if (!isTrue && elsePredicate != null)
            return query.Where(elsePredicate);

        return query;
    }

    public static IQueryable<T> Paginate<T>(this IQueryable<T> query, int? pageIndex, int? pageSize)
    {
        // Values of zero or less are reset, so page 0 becomes 1 and size -5 becomes 10; if either
        // value is null, no paging is applied. For example, page 3 with size 20 skips 40 rows and
        // takes 20.
        if (pageIndex.HasValue && pageIndex.Value <= 0)
            pageIndex = 1;
        if (pageSize.HasValue && pageSize.Value <= 0)
            pageSize = 10;

        return !pageIndex.HasValue || !pageSize.HasValue ? query : query.Skip(pageSize.Value * (pageIndex.Value - 1)).Take(pageSize.Value);
    }

    public static async Task<PaginatedList<T>> AsPaginatedList<T>(this IQueryable<T> query, int pageNo = 1, int pageSize = 50, CancellationToken cancellationToken = default)
    {
        var count = await query.CountAsync(cancellationToken);
        // A zero count skips the second query and returns an empty page.
        return count > 0 ? new PaginatedList<T>(await query.Paginate(pageNo, pageSize).ToListAsync(cancellationToken), count, pageNo, pageSize) : new PaginatedList<T>(Array.Empty<T>(), 0, pageNo, pageSize);
    }
}
