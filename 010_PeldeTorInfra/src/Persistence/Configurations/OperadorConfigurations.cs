/*
 * Maps the Operador entity onto table DBO.TB_OPERADOR for Entity Framework Core, which calls
 * Configure while building the model. The key is an identity column and the text columns get fixed
 * VARCHAR sizes. Three one-to-many relationships make Operador the principal whose id_Operador is
 * carried as a foreign key by each dependent collection.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations;

public class OperadorConfigurations : IEntityTypeConfiguration<Operador>
{
    public void Configure(EntityTypeBuilder<Operador> builder)
    {
        builder.ToTable("TB_OPERADOR", "DBO");

        // HasName names the primary key constraint, so the constraint in the schema is also called
        // id_Operador.
        builder.HasKey(k => new { k.id_Operador })
            .HasName("id_Operador");

        // The identity is seeded at 1 with the default increment of 1, so the database numbers new
        // rows 1, 2, 3 and so on.
        builder.Property(p => p.id_Operador)
            .HasColumnType("INT")
            .UseIdentityColumn(seed: 1)
            .HasColumnName("id_Operador");

        builder.Property(p => p.dsc_Nome)
            .HasColumnType("VARCHAR(50)")
            .HasMaxLength(50)
            .HasColumnName("dsc_Nome")
            .IsRequired();

        builder.Property(p => p.dsc_Descricao)
            .HasColumnType("VARCHAR(200)")
            .HasMaxLength(200)
            .HasColumnName("dsc_Descricao")
            .IsRequired(false);

        builder.Property(p => p.dsc_Senha)
            .HasColumnType("VARCHAR(255)")
            .HasMaxLength(255)
            .HasColumnName("dsc_Senha")
            .IsRequired();

        // Of the four SMALLINT flags, only ind_Ativo is NOT NULL; the other three accept NULL.
        builder.Property(p => p.ind_Ativo)
            .HasColumnType("SMALLINT")
            .HasColumnName("ind_Ativo")
            .IsRequired();

        builder.Property(p => p.ind_Coacao)
            .HasColumnType("SMALLINT")
            .HasColumnName("ind_Coacao")
            .IsRequired(false);

        builder.Property(p => p.ind_TrocarSenha)
            .HasColumnType("SMALLINT")
            .HasColumnName("ind_TrocarSenha")
            .IsRequired(false);

        builder.Property(p => p.ind_FuncaoAutomatica)
            .HasColumnType("SMALLINT")
            .HasColumnName("ind_FuncaoAutomatica")
            .IsRequired(false);

        // Each dependent row stores id_Operador, and with no HasPrincipalKey that column
        // references Operador's primary key.
        builder.HasMany(o => o.FuncoesOperador)
            .WithOne(f => f.Operador)
            .HasForeignKey(o => o.id_Operador);

        builder.HasMany(o => o.LogOperacoes)
            .WithOne(l => l.Operador)
            .HasForeignKey(o => o.id_Operador);

        builder.HasMany(o => o.CategoriasOperador)
            .WithOne(c => c.Operador)
            .HasForeignKey(c => c.id_Operador);
    }
}
