/*
 * MediatR request contracts carrying page number and size; the non-generic form answers with
 * IResult, and the generic one with IResult of TResult.
 */
using Lanvolio.Utility.DTO.Results;
using MediatR;

namespace Lanvolio.Utility.Requests;

public interface IPaginatedQuery : IQuery, IRequest<IResult>
{
    int Page { get; set; }

    int PageSize { get; set; }
}

public interface IPaginatedQuery<TResult> : IRequest<IResult<TResult>>
{
    int Page { get; set; }

    int PageSize { get; set; }
}
