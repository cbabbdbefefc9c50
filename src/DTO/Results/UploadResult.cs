/*
 * FileUploadService sets FilePath only on success.
 */
namespace Lanvolio.Utility.DTO.Results;

public class UploadResult
{
    public bool Successful { get; set; }
    public string Message { get; set; }
    public string FilePath { get; set; }
}
