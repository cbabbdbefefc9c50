/*
 * Saves an uploaded file into a given directory, creating the directory if needed, and reports the
 * outcome as an UploadResult instead of throwing for a missing or empty file.
 */
using Lanvolio.Utility.DTO.Results;
using Microsoft.AspNetCore.Http;
using System.IO;
using System.Threading.Tasks;

namespace Lanvolio.Utility.Services.Files;

public class FileUploadService : IFileUploadService
{
    /// <summary>
    /// Keeps only the file's own name, so a client cannot choose another folder.
    /// </summary>
    public async Task<UploadResult> Upload(IFormFile file, string uploadDirectory)
    {
        if (file == null || file.Length == 0)
            return new UploadResult { Message = "No file or an empty file was sent" };

        Directory.CreateDirectory(uploadDirectory);
        // A name of ../a.txt is stored as a.txt; an existing file with the same name is
        // overwritten, since File.Create truncates it.
        var path = Path.Combine(uploadDirectory, Path.GetFileName(file.FileName));
        using (var stream = File.Create(path))
            await file.CopyToAsync(stream);

        return new UploadResult { Successful = true, Message = "File uploaded", FilePath = path };
    }
}
