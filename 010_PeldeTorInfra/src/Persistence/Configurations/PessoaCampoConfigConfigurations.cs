/*
 * Maps PessoaCampoConfig onto DBO.TB_PESSOACAMPOCONFIG. Each row links one Pessoa, found by PIN,
 * to one Configuracao, found by id_Configuracao, and holds an optional dsc_Campo value of up to
 * 2000 characters. Both foreign key columns are NOT NULL, so a row cannot be stored without both
 * links.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations;

public class PessoaCampoConfigConfigurations : IEntityTypeConfiguration<PessoaCampoConfig>
{
    public void Configure(EntityTypeBuilder<PessoaCampoConfig> builder)
    {
        builder.ToTable("TB_PESSOACAMPOCONFIG", "DBO");

        builder.HasKey(k => new { k.id_PessoaCampoConfig })
            .HasName("id_PessoaCampoConfig");

        // The identity is seeded at 1, so the first row inserted gets key 1 and each later row
        // gets the next value.
        builder.Property(p => p.id_PessoaCampoConfig)
            .HasColumnType("INT")
            .UseIdentityColumn(seed: 1)
            .HasColumnName("id_PessoaCampoConfig");

        builder.Property(p => p.id_Configuracao)
            .HasColumnType("INT")
            .HasColumnName("id_Configuracao")
            .IsRequired();

        builder.Property(p => p.PIN)
            .HasColumnType("VARCHAR(20)")
            .HasMaxLength(20)
            .HasColumnName("PIN")
            .IsRequired();

        builder.Property(p => p.dsc_Campo)
            .HasColumnType("VARCHAR(2000)")
            .HasMaxLength(2000)
            .HasColumnName("dsc_Campo")
            .IsRequired(false);

        // Both relationships are declared from the dependent side. With no HasPrincipalKey, PIN
        // references Pessoa's primary key and id_Configuracao references Configuracao's primary
        // key.
        builder.HasOne(p => p.Pessoa)
            .WithMany(p => p.CamposConfig)
            .HasForeignKey(p => p.PIN);

        builder.HasOne(p => p.Configuracao)
            .WithMany(c => c.PessoasCampoConfig)
            .HasForeignKey(p => p.id_Configuracao);
    }
}
