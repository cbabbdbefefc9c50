/*
 * Carries a success flag, message, data and result code, converts implicitly to the non-generic
 * Result by copying those four values, and acts as an MVC action result by writing itself as the
 * response body.
 */
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace Lanvolio.Utility.DTO.Results;

public class Result<T> : IResult<T>
{
    public bool Successful { get; set; }
    public string Message { get; set; }
    public T Data { get; set; }
    public ResultCode Code { get; set; }

    /// <summary>
    /// The parameterless constructor lets JSON deserialization, as used by the tests, create a
    /// Result&lt;T&gt;.
    /// </summary>
    public Result() { }

    public Result(bool successful, string message, T data, ResultCode code)
    {
        Successful = successful;
        Message = message;
        Data = data;
        Code = code;
    }

    public static implicit operator Result(Result<T> result)
    {
        return new Result { Successful = result.Successful, Message = result.Message, Data = result.Data, Code = result.Code };
    }

    /// <summary>
    /// Writes the result itself as JSON; the status follows ObjectResult's default.
    /// </summary>
    public Task ExecuteResultAsync(ActionContext context)
    {
        return new ObjectResult(this).ExecuteResultAsync(context);
    }
}
