/*
 * Maps VisitanteVisitado to DBO.TB_VISITANTEVISITADO. Each row holds an identity key and two
 * required VARCHAR(20) columns, dsc_PINVisitante and dsc_PINVisitado. No relationship is
 * configured here, so in this mapping the two PIN columns are plain values with no foreign keys.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class VisitanteVisitadoConfigurations : IEntityTypeConfiguration<VisitanteVisitado>
    {
        public void Configure(EntityTypeBuilder<VisitanteVisitado> builder)
        {
            builder.ToTable("TB_VISITANTEVISITADO", "DBO");

            builder.HasKey(k => new { k.id_VisitanteVisitado })
                .HasName("id_VisitanteVisitado");

            builder.Property(p => p.id_VisitanteVisitado)
                .HasColumnName("id_VisitanteVisitado")
                .HasColumnType("INT")
                .UseIdentityColumn();

            // A length of 20 matches the PIN column in TB_PESSOAVEICULO.
            builder.Property(p => p.dsc_PINVisitante)
                .HasColumnName("dsc_PINVisitante")
                .HasColumnType("VARCHAR(20)")
                .HasMaxLength(20)
                .IsRequired();

            builder.Property(p => p.dsc_PINVisitado)
                .HasColumnName("dsc_PINVisitado")
                .HasColumnType("VARCHAR(20)")
                .HasMaxLength(20)
                .IsRequired();
        }
    }
}
