/*
 * Lets services save through an interface rather than a concrete context, as registered by AddDb.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lanvolio.Utility.Extensions;

public interface IDbContext
{
    Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
    Task<(bool, int)> SaveAsync(CancellationToken cancellationToken = default);
    bool Save();
}
