/*
 * Result objects carry a success flag, a message, a payload and a ResultCode, and are action
 * results themselves; the non-generic form fixes the payload type to object.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Lanvolio.Utility.DTO.Results;

public interface IResult<T> : IActionResult
{
    bool Successful { get; set; }
    string Message { get; set; }
    T Data { get; set; }
    ResultCode Code { get; set; }
}

public enum ResultCode
{
    Successful,
    Failed,
    NotFound,
    UnAuthorized,
    NoPermission,
    NotAllowed,
    InvalidLicense
}

public interface IResult : IResult<object>
{
}
