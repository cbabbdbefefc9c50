/*
 * InitializeDb seeds contexts that implement this, after any migration.
 */
namespace Lanvolio.Utility.Extensions;

public interface ISeedableContext
{
    void SeedData();
}
