/*
 * Defines the Item entity, the context interface the rest of the code depends on, and the EF Core
 * context that implements it with two save methods and seed data. Save reports whether any row was
 * written, and SeedData fills the Items table so the list endpoint has one item in each of three
 * statuses.
 */
using Lanvolio.Utility.Enums;
using Lanvolio.Utility.Extensions;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Example;

public class Item
{
    public int Id { get; set; }
    public string Name { get; set; }
    public RecordStatus Status { get; set; }
}

public interface IExampleContext : IDbContext
{
    DbSet<Item> Items { get; }
}

public class ExampleContext : DbContext, IExampleContext, ISeedableContext
{
    public ExampleContext(DbContextOptions<ExampleContext> options) : base(options) { }

    public DbSet<Item> Items { get; set; }

    public Task<(bool, int)> SaveAsync(CancellationToken cancellationToken = default)
    {
        return CustomDbContextExtension.SaveAsync(this, cancellationToken);
    }

    public bool Save()
    {
        // SaveChanges returns the number of entries written, so with nothing pending this gives
        // false rather than an error.
        return SaveChanges() > 0;
    }

    /// <summary>
    /// Adds three items only into an empty table, since it runs at every start.
    /// </summary>
    public void SeedData()
    {
        if (Items.Any())
            return;

        Items.AddRange(
            new Item { Name = "First", Status = RecordStatus.Active },
            new Item { Name = "Second", Status = RecordStatus.Disabled },
            new Item { Name = "Third", Status = RecordStatus.Deleted });
        SaveChanges();
    }
}
