/*
 * Serves the items endpoints: listing goes through MediatR to ItemsQueryHandler, while fetching
 * one item and adding one use the injected context directly. Every action wraps its outcome in a
 * Result and passes it to the base controller's Result method, which turns the result code into
 * the HTTP status. Query-string values bind onto ItemsQuery, whose defaults give page 1 of 10
 * items when page or pageSize is left out.
 */
using Lanvolio.Utility.Controllers;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Enums;
using Lanvolio.Utility.Extensions;
using Lanvolio.Utility.Requests;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Results = Lanvolio.Utility.DTO.Results.Result;

namespace Example;

public class ItemsQuery : IPaginatedQuery<PaginatedList<Item>>
{
    public RecordStatus? Status { get; set; }
    public int Page { get; set; } = 1;
    public int PageSize { get; set; } = 10;
}

public class ItemsQueryHandler : IRequestHandler<ItemsQuery, IResult<PaginatedList<Item>>>
{
    private readonly IExampleContext context;

    public ItemsQueryHandler(IExampleContext context)
    {
        this.context = context;
    }

    public async Task<IResult<PaginatedList<Item>>> Handle(ItemsQuery query, CancellationToken cancellationToken)
    {
        // Ordering by Id before paging keeps pages stable between requests; the Status filter is
        // added only when a status was given, so an unfiltered list also returns Disabled and
        // Deleted items.
        var items = await context.Items.OrderBy(item => item.Id)
            .If(query.Status.HasValue, item => item.Status == query.Status)
            .AsPaginatedList(query.Page, query.PageSize, cancellationToken);
        return Results.Success(data: items);
    }
}

[Route("items")]
public class ItemsController : BaseApiController
{
    private readonly IMediator mediator;
    private readonly IExampleContext context;

    public ItemsController(IMediator mediator, IExampleContext context)
    {
        this.mediator = mediator;
        this.context = context;
    }

    [HttpGet]
    public async Task<ActionResult> List([FromQuery] ItemsQuery query)
    {
        return Result(await mediator.Send(query));
    }

    [HttpGet("{id}")]
    public async Task<ActionResult> Get(int id)
    {
        var item = await context.Items.FindAsync(id);
        return Result(item == null ? Results.NotFound<Item>($"Item {id} not found") : Results.Success(data: item));
    }

    [HttpPost]
    public async Task<ActionResult> Add(Item item)
    {
        // Any Status sent by the client is overwritten, so a new item always starts Active.
        item.Status = RecordStatus.Active;
        context.Items.Add(item);
        var (saved, _) = await context.SaveAsync();
        return Result(saved ? Results.Success(data: item) : Results.Failure<Item>("The item was not saved"));
    }
}
