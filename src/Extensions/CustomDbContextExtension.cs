/*
 * Wraps SaveChangesAsync to return whether any entry was written along with the raw count, so 0
 * gives (false, 0) and 3 gives (true, 3).
 */
using Microsoft.EntityFrameworkCore;
using System.Threading;
using System.Threading.Tasks;

namespace Lanvolio.Utility.Extensions;

public static class CustomDbContextExtension
{
    public static async Task<(bool, int)> SaveAsync(this DbContext context, CancellationToken cancellationToken = default)
    {
        var val = await context.SaveChangesAsync(cancellationToken);
        return (val >= 1, val);
    }
}
