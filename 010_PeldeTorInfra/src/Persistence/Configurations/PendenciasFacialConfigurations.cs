/*
 * Maps PendenciasFacial onto DBO.TB_PENDENCIASFACIAL, with an identity key and NVARCHAR text
 * columns. Each row is a dependent of two principals: an EquipamentoFacial through id_Facial and a
 * Pessoa through PIN. Both relationships are declared from this side, and each principal has an
 * inverse collection named PendenciasFacial.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations;

public class PendenciasFacialConfigurations : IEntityTypeConfiguration<PendenciasFacial>
{
    public void Configure(EntityTypeBuilder<PendenciasFacial> builder)
    {
        builder.ToTable("TB_PENDENCIASFACIAL", "DBO");

        builder.HasKey(k => new { k.id_Pendencia })
            .HasName("id_Pendencia");

        builder.Property(p => p.id_Pendencia)
            .HasColumnType("INT")
            .UseIdentityColumn(seed: 1)
            .HasColumnName("id_Pendencia");

        // There is no IsRequired call here, so whether id_Facial may be NULL follows the
        // property's CLR type.
        builder.Property(p => p.id_Facial)
            .HasColumnType("INT")
            .HasColumnName("id_Facial");

        builder.Property(p => p.PIN)
            .HasColumnType("NVARCHAR(20)")
            .HasMaxLength(20)
            .HasColumnName("PIN")
            .IsRequired();

        builder.Property(p => p.dsc_PessoaNome)
            .HasColumnType("NVARCHAR(50)")
            .HasMaxLength(50)
            .HasColumnName("dsc_PessoaNome")
            .IsRequired();

        builder.Property(p => p.dsc_CartaoNumInterno)
            .HasColumnType("NVARCHAR(20)")
            .HasMaxLength(20)
            .HasColumnName("dsc_CartaoNumInterno")
            .IsRequired();

        builder.Property(p => p.dsc_operacao)
            .HasColumnType("NVARCHAR(6)")
            .HasMaxLength(6)
            .HasColumnName("dsc_operacao")
            .IsRequired();

        builder.HasOne(p => p.EquipamentoFacial)
            .WithMany(e => e.PendenciasFacial)
            .HasForeignKey(p => p.id_Facial);

        // The foreign key is the string PIN, and with no HasPrincipalKey it targets Pessoa's
        // primary key, so that key must be of a compatible type.
        builder.HasOne(p => p.Pessoa)
            .WithMany(e => e.PendenciasFacial)
            .HasForeignKey(p => p.PIN);
    }
}
