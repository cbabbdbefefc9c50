/*
 * Runs the example app in memory through WebApplicationFactory, shared by all tests in the class,
 * and checks the items endpoints against the database the app is configured with. Expected counts
 * are read straight from ExampleContext rather than hard-coded, because other tests add items to
 * the same table.
 */
using Example;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Enums;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Xunit;

namespace Tests;

public class ExampleTests : IClassFixture<WebApplicationFactory<Program>>
{
    private readonly WebApplicationFactory<Program> factory;

    public ExampleTests(WebApplicationFactory<Program> factory)
    {
        this.factory = factory;
    }

    private static Task<Result<PaginatedList<Item>>> List(HttpClient client, string query)
    {
        return client.GetFromJsonAsync<Result<PaginatedList<Item>>>("items" + query);
    }

    [Fact]
    public async Task ListFiltersByStatusAndPages()
    {
        var client = factory.CreateClient();
        using var scope = factory.Services.CreateScope();
        var items = scope.ServiceProvider.GetRequiredService<ExampleContext>().Items;

        // A page size of one million lets every Disabled item fit on one page, so Count and the
        // page contents can be compared with the database.
        var disabled = (await List(client, "?status=Disabled&pageSize=1000000")).Data;
        Assert.All(disabled.Items, item => Assert.Equal(RecordStatus.Disabled, item.Status));
        Assert.Equal(items.Count(item => item.Status == RecordStatus.Disabled), disabled.Count);

        // With only the three seeded items, page 2 of size 1 skips one row: Count stays the total
        // of 3 and the single item is the one with the second-lowest Id.
        var page = (await List(client, "?page=2&pageSize=1")).Data;
        Assert.Equal(items.Count(), page.Count);
        Assert.Equal(items.OrderBy(item => item.Id).Skip(1).First().Id, Assert.Single(page.Items).Id);
    }

    [Fact]
    public async Task MissingItemGives404()
    {
        var response = await factory.CreateClient().GetAsync("items/0");
        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
        Assert.False((await response.Content.ReadFromJsonAsync<Result<Item>>()).Successful);
    }

    [Fact]
    public async Task PostedItemIsSavedAndListed()
    {
        var client = factory.CreateClient();
        // A fresh Guid makes the name unique, so the match below can only find this request's
        // item.
        var name = "Added " + Guid.NewGuid();
        var added = (await (await client.PostAsJsonAsync("items", new { name })).Content.ReadFromJsonAsync<Result<Item>>()).Data;
        Assert.Equal(RecordStatus.Active, added.Status);
        Assert.Contains((await List(client, "?status=Active&pageSize=1000000")).Data.Items, item => item.Id == added.Id && item.Name == name);
    }

    [Fact]
    public async Task ProductionReadsTheDatabaseFromEnvironmentVariables()
    {
        var configuration = factory.Services.GetRequiredService<IConfiguration>();
        // Copies the database settings from the test configuration into process environment
        // variables, which then stay set for the rest of the test run.
        foreach (var key in new[] { "dbserver", "dbuser", "dbpassword", "dbname" })
            Environment.SetEnvironmentVariable(key, configuration[key]);

        using var production = factory.WithWebHostBuilder(builder => builder.UseEnvironment("Production"));
        Assert.True((await List(production.CreateClient(), "")).Successful);
    }
}
