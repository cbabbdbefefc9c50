/*
 * Maps the Code of a result object to an HTTP status, so API controllers that derive from this
 * base return the same result body with a status chosen for each outcome.
 */
using Lanvolio.Utility.DTO.Results;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Lanvolio.Utility.Controllers;

[ApiController]
public abstract class BaseApiController : ControllerBase
{
    protected ActionResult Result<T>(IResult<T> result)
    {
        // NoPermission and NotAllowed both give 403, and any code not listed here falls back to
        // 200 OK.
        return result.Code switch
        {
            ResultCode.Successful => Ok(result),
            ResultCode.NotFound => NotFound(result),
            ResultCode.InvalidLicense => StatusCode(StatusCodes.Status402PaymentRequired, result),
            ResultCode.NotAllowed => StatusCode(StatusCodes.Status403Forbidden, result),
            ResultCode.UnAuthorized => Unauthorized(result),
            ResultCode.Failed => BadRequest(result),
            ResultCode.NoPermission => StatusCode(StatusCodes.Status403Forbidden, result),
            _ => Ok(result)
        };
    }    
}
