namespace Lanvolio.Utility.Requests;

/// <summary>
/// Marks a request that only reads.
/// </summary>
public interface IQuery
{
}
