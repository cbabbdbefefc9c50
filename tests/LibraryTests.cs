/*
 * Unit-tests the shared library pieces without starting the app: how the base controller maps
 * result codes to HTTP statuses, the auth filter, Result conversion and JSON output, configuration
 * precedence, the paging and If query helpers, the lifetime of UserIdentity, file uploads and the
 * notification service. Each test builds only the HTTP context, service collection or files it
 * needs, and the notification test swaps in a recording handler so no request leaves the process.
 */
using Lanvolio.Utility.Controllers;
using Lanvolio.Utility.Controllers.Filters;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Extensions;
using Lanvolio.Utility.Services.Files;
using Lanvolio.Utility.Services.Notifications;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting.Internal;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Tests;

public class LibraryTests
{
    /// <summary>
    /// Subclass that lets the tests call the base controller's Result method with any code.
    /// </summary>
    private class Controller : BaseApiController
    {
        public ActionResult Map(ResultCode code) => Result(new Result<object>(false, "", null, code));
    }

    /// <summary>
    /// Records the last request and its body and answers with whatever Status is set, so the
    /// notification test sees exactly what would be sent.
    /// </summary>
    private class RecordingHandler : HttpMessageHandler
    {
        public HttpStatusCode Status = HttpStatusCode.OK;
        public HttpRequestMessage Request;
        public string Body;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Request = request;
            Body = await request.Content.ReadAsStringAsync(cancellationToken);
            return new HttpResponseMessage(Status);
        }
    }

    /// <summary>
    /// Empty route data and an empty descriptor are enough for the filter and ObjectResult used
    /// here.
    /// </summary>
    private static ActionContext ActionContext(HttpContext http) => new(http, new RouteData(), new ActionDescriptor());

    /// <summary>
    /// Each row pairs a code with its status; NoPermission and NotAllowed share 403, and
    /// InvalidLicense gives 402.
    /// </summary>
    [Theory]
    [InlineData(ResultCode.Successful, 200)]
    [InlineData(ResultCode.Failed, 400)]
    [InlineData(ResultCode.NotFound, 404)]
    [InlineData(ResultCode.UnAuthorized, 401)]
    [InlineData(ResultCode.NoPermission, 403)]
    [InlineData(ResultCode.NotAllowed, 403)]
    [InlineData(ResultCode.InvalidLicense, 402)]
    public void ControllerMapsCodeToStatus(ResultCode code, int status)
    {
        Assert.Equal(status, ((ObjectResult)new Controller().Map(code)).StatusCode);
    }

    [Fact]
    public async Task AuthFilterRejectsOnlyAnUnauthenticatedAuthorizationHeader()
    {
        var http = new DefaultHttpContext();
        var context = new AuthorizationFilterContext(ActionContext(http), new List<IFilterMetadata>());
        await new LanvolioAuthFilter().OnAuthorizationAsync(context);
        // With no Authorization header the filter leaves Result null, so the request goes on.
        Assert.Null(context.Result);

        // The same context is reused; a bearer header on a context with no authenticated user is
        // rejected with 401.
        http.Request.Headers.Authorization = "Bearer token";
        await new LanvolioAuthFilter().OnAuthorizationAsync(context);
        var rejected = Assert.IsType<ObjectResult>(context.Result);
        Assert.Equal(401, rejected.StatusCode);
        Assert.Equal("You do not have permission", Assert.IsType<Result>(rejected.Value).Message);
    }

    [Fact]
    public async Task ResultConvertsAndWritesItselfAsJson()
    {
        Result failure = Result.Failure("refused", ResultCode.NotAllowed);
        Assert.Equal((false, "refused", ResultCode.NotAllowed), (failure.Successful, failure.Message, failure.Code));

        // ObjectResult looks up its executor and output formatters in RequestServices, so
        // controllers and logging must be registered; the MemoryStream body lets the written bytes
        // be read back.
        var http = new DefaultHttpContext { RequestServices = new ServiceCollection().AddLogging().AddControllers().Services.BuildServiceProvider() };
        http.Response.Body = new MemoryStream();
        await Result.Success("done", 5).ExecuteResultAsync(ActionContext(http));
        // Properties are written in camelCase and the Successful code serializes as 0.
        Assert.Equal("{\"successful\":true,\"message\":\"done\",\"data\":5,\"code\":0}", System.Text.Encoding.UTF8.GetString(((MemoryStream)http.Response.Body).ToArray()));
    }

    [Fact]
    public void EnvironmentJsonWinsOverAppsettings()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "appsettings.json"), "{\"Key\":\"base\"}");
        File.WriteAllText(Path.Combine(dir, "appsettings.Staging.json"), "{\"Key\":\"staging\"}");
        var manager = new ConfigurationManager();
        manager.SetBasePath(dir);
        // With Staging as the environment, appsettings.Staging.json loads after appsettings.json,
        // so its value of staging wins.
        manager.AddJsonConfig<LibraryTests>(new HostingEnvironment { EnvironmentName = "Staging" });
        Assert.Equal("staging", manager["Key"]);
    }

    [Fact]
    public void PaginateAndIfShapeTheQuery()
    {
        var numbers = Enumerable.Range(1, 100).AsQueryable();
        // Page 3 of size 20 skips 40 items, giving 41 through 60.
        Assert.Equal(Enumerable.Range(41, 20), numbers.Paginate(3, 20));
        // Page 0 and size -5 fall back to page 1 of 10 items, giving 1 through 10.
        Assert.Equal(Enumerable.Range(1, 10), numbers.Paginate(0, -5));
        // A null page or a null size turns paging off, so all 100 come back.
        Assert.Equal(100, numbers.Paginate(null, 20).Count());
        Assert.Equal(100, numbers.Paginate(2, null).Count());
        // When the condition is false, If applies the second predicate, leaving 1 and 2.
        Assert.Equal(new[] { 1, 2 }, numbers.If(false, n => n > 50, n => n < 3));
    }

    [Fact]
    public void UserIdentityIsSharedAcrossScopes()
    {
        var provider = new ServiceCollection().AddUserIdentity().BuildServiceProvider();
        using var first = provider.CreateScope();
        using var second = provider.CreateScope();
        // Two scopes get the same instance, so one UserIdentity is shared by the whole service
        // provider.
        Assert.Same(first.ServiceProvider.GetRequiredService<UserIdentity>(), second.ServiceProvider.GetRequiredService<UserIdentity>());
    }

    [Fact]
    public async Task UploadStoresTheFileAndRefusesAnEmptyOne()
    {
        var dir = Path.Combine(Directory.CreateTempSubdirectory().FullName, "uploads");
        var content = new MemoryStream("hello"u8.ToArray());
        // The name ../a.txt is stored as a.txt inside dir, which Upload creates since it does not
        // exist yet.
        Assert.True((await new FileUploadService().Upload(new FormFile(content, 0, 5, "file", "../a.txt"), dir)).Successful);
        Assert.Equal("hello", File.ReadAllText(Path.Combine(dir, "a.txt")));
        // A length of 0 is refused before the stream is read.
        Assert.False((await new FileUploadService().Upload(new FormFile(content, 0, 0, "file", "b.txt"), dir)).Successful);
    }

    [Fact]
    public async Task NotificationServicePostsTheFilledTemplate()
    {
        var handler = new RecordingHandler();
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["Services:Notifications:BaseUrl"] = "http://127.0.0.1:5090/",
            ["Services:Notifications:ApiKey"] = "secret"
        }).Build();
        // AddNotificationService reads the BaseUrl and ApiKey settings; the second AddHttpClient
        // call replaces only the primary handler, so those settings still apply.
        var services = new ServiceCollection().AddNotificationService(configuration);
        services.AddHttpClient<NotificationService>().ConfigurePrimaryHttpMessageHandler(() => handler);
        var notifications = services.BuildServiceProvider().GetRequiredService<NotificationService>();
        var values = new Dictionary<string, string> { ["name"] = "Ann", ["link"] = "http://127.0.0.1/confirm" };

        Assert.True((await notifications.SendEmail("ann@example.com", "Welcome", EmailTemplateConstants.RegistrationConfirmation, values)).Successful);
        // The relative path email is appended to the base URL, which ends in a slash.
        Assert.Equal("http://127.0.0.1:5090/email", handler.Request.RequestUri.ToString());
        Assert.Equal("secret", handler.Request.Headers.GetValues("x-api-key").Single());
        var body = JsonDocument.Parse(handler.Body).RootElement.GetProperty("body").GetString();
        Assert.Contains("Hello Ann", body);
        Assert.Contains("href=\"http://127.0.0.1/confirm\"", body);

        // Switching the handler to 401 turns the same call into a failure whose message carries
        // the status number.
        handler.Status = HttpStatusCode.Unauthorized;
        var failed = await notifications.SendEmail("ann@example.com", "Welcome", EmailTemplateConstants.RegistrationConfirmation, values);
        Assert.False(failed.Successful);
        Assert.Contains("401", failed.Message);
    }
}
