/*
 * Maps access-log rows to TB_LOGACESSO. Each row records a PIN, a card, an area, a facial device
 * and a message, with an optional date and time kept as short text. The closing block declares
 * five one-to-many relationships, one for each foreign-key column. The Mensagem link is also
 * declared from the other end in MensagensConfigurations.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations;

public class LogAcessoConfigurations : IEntityTypeConfiguration<LogAcesso>
{
    public void Configure(EntityTypeBuilder<LogAcesso> builder)
    {
        builder.ToTable("TB_LOGACESSO", "DBO");

        builder.HasKey(k => new { k.id_LogAcesso })
            .HasName("id_LogAcesso");

        builder.Property(p => p.id_LogAcesso)
            .HasColumnName("id_LogAcesso")
            .HasColumnType("INT")
            .UseIdentityColumn();

        // PIN is required and is the foreign key to Pessoa. No principal key is named, so it
        // refers to Pessoa's primary key, which must therefore be a compatible string.
        builder.Property(p => p.PIN)
            .HasColumnName("PIN")
            .HasColumnType("VARCHAR(20)")
            .HasMaxLength(20)
            .IsRequired();

        builder.Property(p => p.id_Cartao)
            .HasColumnName("id_Cartao")
            .HasColumnType("INT")
            .IsRequired();

        builder.Property(p => p.id_Area)
            .HasColumnName("id_Area")
            .HasColumnType("INT")
            .IsRequired();

        // Date and time are stored as VARCHAR(8) and VARCHAR(4) text rather than date types, and
        // either one may be null.
        builder.Property(p => p.dt_Acesso)
            .HasColumnName("dt_Acesso")
            .HasColumnType("VARCHAR(8)")
            .HasMaxLength(8)
            .IsRequired(false);

            builder.Property(p => p.hr_Acesso)
            .HasColumnName("hr_Acesso")
            .HasColumnType("VARCHAR(4)")
            .HasMaxLength(4)
            .IsRequired(false);
        
        builder.Property(p => p.id_Mensagem)
            .HasColumnName("id_Mensagem")
            .HasColumnType("INT")
            .IsRequired();

        builder.Property(p => p.id_Facial)
            .HasColumnName("id_Facial")
            .HasColumnType("INT")
            .IsRequired();               

        builder.HasOne<Pessoa>(l => l.Pessoa)
            .WithMany(p => p.LogAcessos)
            .HasForeignKey(l => l.PIN);

        builder.HasOne<Cartao>(l => l.Cartao)
            .WithMany(c => c.LogAcessos)
            .HasForeignKey(l => l.id_Cartao);

        builder.HasOne<Area>(l => l.Area)
            .WithMany(a => a.LogAcessos)
            .HasForeignKey(l => l.id_Area);

        // Every foreign key in this table is required, so EF treats each of the five relationships
        // as required.
        builder.HasOne<EquipamentoFacial>(l => l.EquipamentoFacial)
            .WithMany(e => e.LogAcessos)
            .HasForeignKey(l => l.id_Facial);

        builder.HasOne<Mensagem>(l => l.Mensagem)
            .WithMany(m => m.LogsAcesso)
            .HasForeignKey(l => l.id_Mensagem);
     }
}
