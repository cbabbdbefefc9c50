/*
 * Static factories build results with the success flag and ResultCode already set, so callers pass
 * only a message and optional data; failure, not-found and no-permission results carry no data
 * (null or default of T).
 */
using Lanvolio.Utility.Extensions;

namespace Lanvolio.Utility.DTO.Results;

public class Result : Result<object>, IResult
{
    public static Result Failure(string message, ResultCode code = ResultCode.Failed)
    {
        return new Result<object>(false, message, null, code);
    }

    public static Result<T> Failure<T>(string message, ResultCode code = ResultCode.Failed)
    {
        return new Result<T>(false, message, default, code);
    }

    /// <summary>
    /// Code defaults to Successful but can be overridden, and BaseApiController then picks the
    /// status from that code, not from the success flag.
    /// </summary>
    public static Result<T> Success<T>(string message = "", T data = default, ResultCode code = ResultCode.Successful)
    {
        return new Result<T>(true, message, data, code);
    }

    public static Result Success(string message = "", object data = null, ResultCode code = ResultCode.Successful)
    {
        return new Result<object>(true, message, data, code);
    }

    public static Result<T> NotFound<T>(string message = "")
    {
        return new Result<T>(false, message, default, ResultCode.NotFound);
    }

    public static Result NotFound(string message)
    {
        return new Result<object>(false, message, null, ResultCode.NotFound);
    }

    /// <summary>
    /// BaseApiController turns this code into 403.
    /// </summary>
    public static Result NoPermission(string message = "")
    {
        return new Result<object>(false, message, null, ResultCode.NoPermission);
    }
}
