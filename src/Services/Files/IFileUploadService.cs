/*
 * Contract for uploading a form file into a given directory and reporting the outcome as an
 * UploadResult.
 */
using Lanvolio.Utility.DTO.Results;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace Lanvolio.Utility.Services.Files;

public interface IFileUploadService
{
    Task<UploadResult> Upload(IFormFile file, string uploadDirectory);
}
