using System.Collections.Generic;

namespace Lanvolio.Utility.DTO.Results;

/// <summary>
/// One page of a query; Count is the total over all pages.
/// </summary>
public class PaginatedList<T>
{
    public IReadOnlyList<T> Items { get; }
    public int Count { get; }
    public int PageNo { get; }
    public int PageSize { get; }

    public PaginatedList(IReadOnlyList<T> items, int count, int pageNo, int pageSize)
    {
        Items = items;
        Count = count;
        PageNo = pageNo;
        PageSize = pageSize;
    }
}
