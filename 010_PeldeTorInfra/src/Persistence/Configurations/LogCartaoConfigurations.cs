/*
 * Maps card-log rows to TB_LOGCARTAO. Each row ties a Cartao to a Funcionario through PIN and to a
 * Visitante through PINVisitado, with an optional SMALLINT type and optional start and end values.
 * The three relationships at the end bind each foreign-key column to its parent's primary key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Pessoas;

namespace PeldeTor.Infra.Persistence.Configurations;

public class LogCartaoConfigurations : IEntityTypeConfiguration<LogCartao>
{
    public void Configure(EntityTypeBuilder<LogCartao> builder)
    {
        builder.ToTable("TB_LOGCARTAO", "DBO");

        builder.HasKey(k => new { k.id_LogCartao })
            .HasName("id_LogCartao");

        builder.Property(p => p.id_LogCartao)
            .HasColumnName("id_LogCartao")
            .HasColumnType("INT")
            .UseIdentityColumn();

        builder.Property(p => p.id_Cartao)
            .HasColumnName("id_Cartao")
            .HasColumnType("INT")
            .IsRequired();    

        builder.Property(p => p.PIN)
            .HasColumnName("PIN")
            .HasColumnType("VARCHAR(20)")
            .HasMaxLength(20)
            .IsRequired();

        // PINVisitado is required, just like PIN, so the column is NOT NULL and every row must
        // have both keys set.
        builder.Property(p => p.PINVisitado)
            .HasColumnName("PINVisitado")
            .HasColumnType("VARCHAR(20)")
            .HasMaxLength(20)
            .IsRequired();                                 

        builder.Property(p => p.ind_Tipo)
            .HasColumnName("ind_Tipo")
            .HasColumnType("SMALLINT")
            .IsRequired(false);

        // Start and end are each split into an 8-character date and a 4-character time. All four
        // columns are nullable, so any half of either pair may be missing.
        builder.Property(p => p.dt_Inicial)
            .HasColumnName("dt_Inicial")
            .HasColumnType("VARCHAR(8)")
            .HasMaxLength(8)
            .IsRequired(false);

        builder.Property(p => p.hr_Inicial)
            .HasColumnName("hr_Inicial")
            .HasColumnType("VARCHAR(4)")
            .HasMaxLength(4)
            .IsRequired(false);
        
        builder.Property(p => p.dt_Final)
            .HasColumnName("dt_Final")
            .HasColumnType("VARCHAR(8)")
            .HasMaxLength(8)
            .IsRequired(false);

        builder.Property(p => p.hr_Final)
            .HasColumnName("hr_Final")
            .HasColumnType("VARCHAR(4)")
            .HasMaxLength(4)
            .IsRequired(false);

        // The navigation named Pessoa is typed as Funcionario here, so PIN points at Funcionario's
        // primary key. In the access log, the same name points at Pessoa.
        builder.HasOne<Funcionario>(l => l.Pessoa)
            .WithMany(p => p.LogsCartao)
            .HasForeignKey(l => l.PIN);

        builder.HasOne<Cartao>(l => l.Cartao)
            .WithMany(c => c.LogsCartao)
            .HasForeignKey(l => l.id_Cartao);

        builder.HasOne<Visitante>(l => l.Visitante)
            .WithMany(p => p.LogsCartao)
            .HasForeignKey(l => l.PINVisitado);
    }
}
