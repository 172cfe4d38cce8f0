/*
 * Maps companies onto TB_EMPRESA in schema DBO. Each row has an identity key, a required name of
 * up to 200 characters, a required SMALLINT active indicator and an optional observation. A
 * company can have many Pessoas, linked through their id_Empresa.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class EmpresaConfigurations : IEntityTypeConfiguration<Empresa>
    {
        public void Configure(EntityTypeBuilder<Empresa> builder)
        {
            builder.ToTable("TB_EMPRESA", "DBO");

            builder.HasKey(k => new { k.id_Empresa })
                .HasName("id_Empresa");

            builder.Property(p => p.id_Empresa)
                .HasColumnName("id_Empresa")
                .HasColumnType("INT")
                .UseIdentityColumn(1);

            builder.Property(p => p.dsc_Empresa)
                .HasColumnName("dsc_Empresa")
                .HasColumnType("VARCHAR(200)")
                .HasMaxLength(200)
                .IsRequired();

            builder.Property(p => p.ind_Ativo)
                .HasColumnName("ind_Ativo")
                .HasColumnType("SMALLINT")
                .IsRequired();

            // The 200-character limit here lives only in the VARCHAR(200) column type; without
            // HasMaxLength, the model metadata records no maximum length for this property.
            builder.Property(p => p.dsc_Observacao)
                .HasColumnName("dsc_Observacao")
                .HasColumnType("VARCHAR(200)")
                .IsRequired(false);

            builder.HasMany(e => e.Pessoas)
                .WithOne(p => p.Empresa)
                .HasForeignKey(p => p.id_Empresa);
        }
    }
}
