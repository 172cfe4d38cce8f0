/*
 * Maps TipoEquipamentoFacial to DBO.TB_TIPOEQUIPAMENTOFACIAL as a lookup table with an identity
 * INT key and one required name column. The EquipamentoFacial navigation is excluded from the
 * model, so the relationship is configured only from the device side.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class TipoEquipamentoFacialConfigurations : IEntityTypeConfiguration<TipoEquipamentoFacial>
    {
        public void Configure(EntityTypeBuilder<TipoEquipamentoFacial> builder)
        {
            builder.ToTable("TB_TIPOEQUIPAMENTOFACIAL", "DBO");

            builder.HasKey(k => new { k.id_TipoFacial })
                .HasName("id_TipoFacial");

            builder.Property(p => p.id_TipoFacial)
                .HasColumnName("id_TipoFacial")
                .HasColumnType("INT")
                .UseIdentityColumn();

            // This column is NVARCHAR, unlike the VARCHAR text columns in the neighbouring tables,
            // so it stores Unicode text of up to 50 characters.
            builder.Property(p => p.dsc_Nome)
                .HasColumnName("dsc_Nome")
                .HasColumnType("NVARCHAR(50)")
                .HasMaxLength(50)
                .IsRequired();

            // A type serves many devices through EquipamentoFacial.id_TipoFacial
            // (EquipamentoFacialConfigurations), so the single EquipamentoFacial reference is not
            // mapped.
            builder.Ignore(t => t.EquipamentoFacial);
        }
    }
}
