/*
 * Maps EquipamentoFacialAcesso rows onto TB_EQUIPAMENTOFACIALACESSO in schema DBO, each pairing an
 * id_Acesso with an id_Facial under its own identity key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class EquipamentoFacialAcessoConfigurations : IEntityTypeConfiguration<EquipamentoFacialAcesso>
    {
        public void Configure(EntityTypeBuilder<EquipamentoFacialAcesso> builder)
        {
            builder.ToTable("TB_EQUIPAMENTOFACIALACESSO", "DBO");

            builder.HasKey(k => new { k.id_EquipamentoFacialAcesso })
                .HasName("id_EquipamentoFacialAcesso");

            builder.Property(p => p.id_EquipamentoFacialAcesso)
                .HasColumnName("id_EquipamentoFacialAcesso")
                .HasColumnType("INT")
                .UseIdentityColumn(1);

            // Both ids are required INT columns, but this class declares no relationship for
            // either, so no navigation or foreign-key constraint is configured here.
            builder.Property(p => p.id_Acesso)
                .HasColumnName("id_Acesso")
                .HasColumnType("INT")
                .IsRequired();

            builder.Property(p => p.id_Facial)
                .HasColumnName("id_Facial")
                .HasColumnType("INT")
                .IsRequired();
        }
    }
} 
