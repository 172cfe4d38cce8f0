/*
 * Maps the Feriado entity to table TB_FERIADO in schema DBO for Entity Framework Core, giving each
 * property its column name, SQL type, length and whether it is required.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class FeriadoConfigurations : IEntityTypeConfiguration<Feriado>
    {
        public void Configure(EntityTypeBuilder<Feriado> builder)
        {
            builder.ToTable("TB_FERIADO", "DBO");
            builder.HasKey(k => new { k.id_Feriado }).HasName("id_Feriado");
            // This is an identity with seed 1 and step 1, so the database fills id_Feriado on
            // insert.
            builder.Property(p => p.id_Feriado).HasColumnName("id_Feriado").HasColumnType("INT").UseIdentityColumn(1L, 1);
            builder.Property(p => p.dsc_Feriado).HasColumnName("dsc_Feriado").HasColumnType("VARCHAR(200)")
                .HasMaxLength(200).IsRequired(true);
            // The column name is lower-case dt_feriado, unlike the property. The date is stored as
            // text of up to 20 characters, so the database orders it as a string.
            builder.Property(p => p.dt_Feriado).HasColumnName("dt_feriado").HasColumnType("VARCHAR(20)")
                .HasMaxLength(20).IsRequired(true);
            builder.Property(p => p.ind_Ativo).HasColumnName("ind_Ativo").HasColumnType("SMALLINT").IsRequired(true);

        }
    }
}
