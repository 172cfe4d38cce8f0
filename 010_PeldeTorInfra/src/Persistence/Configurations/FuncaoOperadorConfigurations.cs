/*
 * Maps the FuncaoOperador entity to TB_FUNCAOOPERADOR. This is a link table that joins an Operador
 * to a Funcao and adds four indicator columns for read, change, insert and delete. EF Core calls
 * Configure while it builds the model, and the two relationships at the end tie id_Operador and
 * id_Funcao to the primary keys of their parents.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations;

public class FuncaoOperadorConfigurations : IEntityTypeConfiguration<FuncaoOperador>
{
    public void Configure(EntityTypeBuilder<FuncaoOperador> builder)
    {
        builder.ToTable("TB_FUNCAOOPERADOR", "DBO");

        // HasName sets the name of the primary-key constraint, which here is the same text as the
        // column name.
        builder.HasKey(k => new { k.id_FuncaoOperador })
            .HasName("id_FuncaoOperador");

        builder.Property(p => p.id_FuncaoOperador)
            .HasColumnName("id_FuncaoOperador")
            .HasColumnType("INT")
            .UseIdentityColumn();

        builder.Property(p => p.id_Funcao)
            .HasColumnName("id_Funcao")
            .HasColumnType("INT")
            .IsRequired();

        builder.Property(p => p.id_Operador)
            .HasColumnName("id_Operador")
            .HasColumnType("INT")
            .IsRequired();

        // The four ind_ columns follow one pattern: TINYINT (0 to 255 in SQL Server) and not
        // nullable, so every link row must carry a value for each of them.
        builder.Property(p => p.ind_Ler)
            .HasColumnName("ind_Ler")
            .HasColumnType("TINYINT")
            .IsRequired();

        builder.Property(p => p.ind_Alterar)
            .HasColumnName("ind_Alterar")
            .HasColumnType("TINYINT")
            .IsRequired();

        builder.Property(p => p.ind_Incluir)
            .HasColumnName("ind_Incluir")
            .HasColumnType("TINYINT")
            .IsRequired();

        builder.Property(p => p.ind_Deletar)
            .HasColumnName("ind_Deletar")
            .HasColumnType("TINYINT")
            .IsRequired();

        // Because id_Operador is required, EF treats this as a required relationship, and each
        // link row needs its Operador.
        builder.HasOne<Operador>(f => f.Operador)
            .WithMany(o => o.FuncoesOperador)
            .HasForeignKey(o => o.id_Operador);

        builder.HasOne<Funcao>(f => f.Funcao)
            .WithMany(f => f.FuncaoOperadores)
            .HasForeignKey(f => f.id_Funcao);
    }
}
