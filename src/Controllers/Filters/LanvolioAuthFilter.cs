/*
 * Rejects a request with 401 and a failure result body when it carries an Authorization header
 * that did not produce an authenticated user.
 */
using Lanvolio.Utility.DTO.Results;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System.Net;
using System.Threading.Tasks;

namespace Lanvolio.Utility.Controllers.Filters;

public class LanvolioAuthFilter : IAsyncAuthorizationFilter
{
    public Task OnAuthorizationAsync(AuthorizationFilterContext context)
    {
        // Requests with no Authorization header pass through untouched; setting context.Result
        // stops the request before the action runs.
        if (!string.IsNullOrEmpty(context.HttpContext.Request.Headers.Authorization) && !context.HttpContext.User.Identity.IsAuthenticated)
        {
            var result = Result.Failure("You do not have permission");
            context.Result = new ObjectResult(result) { StatusCode = StatusCodes.Status401Unauthorized };
        }

        return Task.CompletedTask;
    }

}
