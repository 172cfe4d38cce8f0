/*
 * Maps the Licenciamento entity to TB_LICENCIAMENTO, with an identity key, a required number of up
 * to 20 characters and a required licence text.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations;

public class LicenciamentoConfigurations : IEntityTypeConfiguration<Licenciamento>
{
    public void Configure(EntityTypeBuilder<Licenciamento> builder)
    {
        builder.ToTable("TB_LICENCIAMENTO", "DBO");

        builder.HasKey(k => new { k.id_Licenciamento })
            .HasName("id_Licenciamento");

        builder.Property(p => p.id_Licenciamento)
            .HasColumnName("id_Licenciamento")
            .HasColumnType("INT")
            .UseIdentityColumn();

        // The column type and HasMaxLength both give 20, so change them together to keep the model
        // metadata and the column in agreement.
        builder.Property(p => p.dsc_Numero)
            .HasColumnName("dsc_Numero")
            .HasColumnType("VARCHAR(20)")
            .HasMaxLength(20)
            .IsRequired();

        // No column type or length is set here, so the provider's default mapping for the
        // property's type applies.
        builder.Property(p => p.dsc_Licenca)
            .HasColumnName("dsc_Licenca")
            .IsRequired();
    }
}
