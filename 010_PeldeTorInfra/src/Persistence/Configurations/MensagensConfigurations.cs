/*
 * Maps the Mensagem table TB_MENSAGEM: an INT key plus dsc_Mensagem and dsc_MensagemDisplay, which
 * are both optional and up to 200 characters. Access-log rows reference these messages through
 * id_Mensagem.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations;

public class MensagensConfigurations : IEntityTypeConfiguration<Mensagem>
{
    public void Configure(EntityTypeBuilder<Mensagem> builder)
    {
        builder.ToTable("TB_MENSAGEM", "DBO");

        builder.HasKey(k => new { k.id_Mensagem })
            .HasName("id_Mensagem");

        // By EF's convention this INT key is generated on insert (AUTOINCREMENT in the script); the
        // messages are seeded by SQL with their ids.
        builder.Property(p => p.id_Mensagem)
            .HasColumnName("id_Mensagem")
            .HasColumnType("INT")
            .IsRequired();

        builder.Property(p => p.dsc_Mensagem)
            .HasColumnName("dsc_Mensagem")
            .HasColumnType("VARCHAR(200)")
            .HasMaxLength(200)
            .IsRequired(false);

        builder.Property(p => p.dsc_MensagemDisplay)
            .HasColumnName("dsc_MensagemDisplay")
            .HasColumnType("VARCHAR(200)")
            .HasMaxLength(200)
            .IsRequired(false);

        // This describes the same relationship that LogAcessoConfigurations declares from the log
        // side. EF merges the two declarations into one, so the navigation names and the foreign
        // key must stay the same in both files.
        builder.HasMany<LogAcesso>(m => m.LogsAcesso)
            .WithOne(l => l.Mensagem)
            .HasForeignKey(l => l.id_Mensagem);
    }
}
