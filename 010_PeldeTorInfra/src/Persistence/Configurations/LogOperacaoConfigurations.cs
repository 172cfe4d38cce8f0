/*
 * Maps operation-log rows to TB_LOGOPERACAO. Each row records which Operador performed which
 * Funcao, when it happened, and a free-text description. It links the same two parents as
 * FuncaoOperador, but through separate LogOperacoes collections.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations;

public class LogOperacaoConfigurations : IEntityTypeConfiguration<LogOperacao>
{
    public void Configure(EntityTypeBuilder<LogOperacao> builder)
    {
        builder.ToTable("TB_LOGOPERACAO", "DBO");

        builder.HasKey(k => new { k.id_LogOperacao })
            .HasName("id_LogOperacao");

        builder.Property(p => p.id_LogOperacao)
            .HasColumnName("id_LogOperacao")
            .HasColumnType("INT")
            .UseIdentityColumn();

        builder.Property(p => p.id_Operador)
            .HasColumnName("id_Operador")
            .HasColumnType("INT")
            .IsRequired();

        builder.Property(p => p.id_Funcao)
            .HasColumnName("id_Funcao")
            .HasColumnType("INT")
            .IsRequired();

         // Date and time are nullable text of 8 and 4 characters, the same layout the other log
         // tables use.
         builder.Property(p => p.dt_Operacao)
            .HasColumnName("dt_Operacao")
            .HasColumnType("VARCHAR(8)")
            .HasMaxLength(8)
            .IsRequired(false);
        
        builder.Property(p => p.hr_Operacao)
            .HasColumnName("hr_Operacao")
            .HasColumnType("VARCHAR(4)")
            .HasMaxLength(4)
            .IsRequired(false);

        // No column type is given, so the provider default for the property's type applies, and
        // the value may be null.
        builder.Property(p => p.dsc_Operacao)
            .HasColumnName("dsc_Operacao")
            .IsRequired(false);

        // Both foreign keys are required, so every row needs both id_Operador and id_Funcao set.
        builder.HasOne<Operador>(l => l.Operador)
            .WithMany(o => o.LogOperacoes)
            .HasForeignKey(l => l.id_Operador);

        builder.HasOne<Funcao>(l => l.Funcao)
            .WithMany(f => f.LogOperacoes)
            .HasForeignKey(l => l.id_Funcao);
    }
}
