/*
 * Maps departments onto TB_DEPARTAMENTO in schema DBO. Each row has an identity key, a required
 * name of up to 200 characters and a required SMALLINT active indicator. A department can have
 * many Pessoas, each pointing back through id_Departamento.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class DepartamentoConfigurations : IEntityTypeConfiguration<Departamento>
    {
        public void Configure(EntityTypeBuilder<Departamento> builder)
        {
            builder.ToTable("TB_DEPARTAMENTO", "DBO");

            builder.HasKey(k => new { k.id_Departamento })
                .HasName("id_Departamento");

            builder.Property(p => p.id_Departamento)
                .HasColumnName("id_Departamento")
                .HasColumnType("INT")
                .UseIdentityColumn(1);

            builder.Property(p => p.dsc_Departamento)
                .HasColumnName("dsc_Departamento")
                .HasColumnType("VARCHAR(200)")
                .HasMaxLength(200)
                .IsRequired();

            builder.Property(p => p.ind_Ativo)
                .HasColumnName("ind_Ativo")
                .HasColumnType("SMALLINT")
                .IsRequired();

            // No OnDelete is set, so the delete behaviour follows EF Core's convention for whether
            // id_Departamento on the person is required or optional.
            builder.HasMany(d => d.Pessoas)
                .WithOne(p => p.Departamento)
                .HasForeignKey(p => p.id_Departamento);
        }
    }
}
