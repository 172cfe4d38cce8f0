/*
 * Renames every entity type's table to its display name, replacing EF Core's default of using the
 * DbSet property name.
 */
using Microsoft.EntityFrameworkCore;

namespace PeldeTor.Infra
{
    public static class ModelBuilderExtensions
    {
        public static void RemovePluralizingTableNameConvention(this ModelBuilder modelBuilder)
        {
            foreach (var entityType in modelBuilder.Model.GetEntityTypes())
                entityType.SetTableName(entityType.DisplayName());
        }
    }
}
