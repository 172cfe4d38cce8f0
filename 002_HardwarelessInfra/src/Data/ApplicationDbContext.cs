/*
 * Entity Framework Core context that exposes the four Hardwareless-related tables. It takes its
 * options through the constructor. When the model is built, it applies every entity configuration
 * class found in its own assembly.
 */
using Microsoft.EntityFrameworkCore;
using Hardwareless.Domain.Entities;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Hardwareless.Infra.Data;

public class ApplicationDbContext : DbContext
{
    public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options)
        : base(options)
    {
    }

    public DbSet<Domain.Entities.Hardwareless> Hardwareless { get; set; }
    public DbSet<HardwarelessLicenciamento> HardwarelessLicenciamento { get; set; }
    public DbSet<HardwarelessLinkPinIdFacial> HardwarelessLinkPinIdFacial { get; set; }
    public DbSet<HardwarelessLinkPortalAmbiente> HardwarelessLinkPortalAmbiente { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);

        // This scan covers the assembly that holds this context, so a new IEntityTypeConfiguration
        // placed there takes effect without being registered here. Calling base first keeps the
        // default model setup in place before those configurations run.
        modelBuilder.ApplyConfigurationsFromAssembly(typeof(ApplicationDbContext).Assembly);
    }

    public override Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
    {
        ChangeTracker.Entries<Domain.Entities.Hardwareless>()
            .Where(e => e.State == EntityState.Modified);
        return base.SaveChangesAsync(cancellationToken);
    }
}
