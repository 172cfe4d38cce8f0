/*
 * Maps the Pessoa hierarchy onto the single table DBO.TB_PESSOA with Entity Framework Core, so
 * Funcionario and Visitante rows share one table and are told apart by a discriminator column. EF
 * Core calls Configure while building the model. It first sets the table, inheritance and key,
 * then the column type and nullability of each scalar property, then the relationships.
 * One-to-many links go to Fotos, Documentos, CamposConfig, LogAcessos and Cartoes. Many-to-one
 * links go to Categoria, Empresa and Departamento. Many-to-many links to Acessos, Areas and
 * Veiculos run through explicit join entities keyed by PIN.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Pessoas;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class PessoaConfigurations : IEntityTypeConfiguration<Pessoa>
    {
        public void Configure(EntityTypeBuilder<Pessoa> builder)
        {
            // EF writes 0 into ind_Visitante for a Funcionario and 1 for a Visitante, and on reads
            // picks the CLR type from that value, so a row holding any other value maps to neither
            // subtype.
            builder
                .ToTable("TB_PESSOA", "DBO")
                .UseTphMappingStrategy()
                .HasDiscriminator<short>("ind_Visitante")
                .HasValue<Funcionario>(0)
                .HasValue<Visitante>(1);

            // PIN alone is the primary key and the key constraint is named "PIN"; nothing here
            // configures value generation for it, so its value comes from the caller and must be
            // unique across both subtypes.
            builder.HasKey(k => new { k.PIN }).HasName("PIN");

            // The explicit column type fixes the database type, while HasMaxLength gives EF's
            // model the same 20-character limit.
            builder.Property(p => p.PIN)
                .HasColumnName("PIN")
                .HasColumnType("VARCHAR(20)")
                .HasMaxLength(20);

            // Marking id_Categoria required makes the Categoria relationship below required;
            // id_Empresa, id_Departamento and id_AreaAtual are optional, so their navigations may
            // be null.
            builder.Property(p => p.id_Categoria)
                .HasColumnName("id_Categoria")
                .HasColumnType("INT")
                .IsRequired();

            builder.Property(p => p.id_Empresa)
                .HasColumnName("id_Empresa")
                .HasColumnType("INT")
                .IsRequired(false);

            builder.Property(p => p.id_Departamento)
                .HasColumnName("id_Departamento")
                .HasColumnType("INT")
                .IsRequired(false);

            builder.Property(p => p.id_AreaAtual)
                .HasColumnName("id_AreaAtual")
                .HasColumnType("INT")
                .IsRequired(false);

            builder.Property(p => p.dsc_Nome)
                .HasColumnName("dsc_Nome")
                .HasColumnType("VARCHAR(200)")
                .HasMaxLength(200)
                .IsRequired(false);

            builder.Property(p => p.dsc_Empresa)
                .HasColumnName("dsc_Empresa")
                .HasColumnType("VARCHAR(200)")
                .HasMaxLength(200)
                .IsRequired(false);

            builder.Property(p => p.ind_Ativo)
                .HasColumnName("ind_Ativo")
                .HasColumnType("SMALLINT")
                .IsRequired(false);

            builder.Property(p => p.dsc_Funcao)
                .HasColumnName("dsc_Funcao")
                .HasColumnType("VARCHAR(200)")
                .HasMaxLength(200)
                .IsRequired(false);

            builder.Property(p => p.dsc_Observacao)
                .HasColumnName("dsc_Observacao")
                .HasColumnType("VARCHAR(200)")
                .HasMaxLength(200)
                .IsRequired(false);

            builder.Property(p => p.dsc_Email)
                .HasColumnName("dsc_Email")
                .HasColumnType("VARCHAR(100)")
                .HasMaxLength(100)
                .IsRequired(false);

            builder.Property(p => p.dsc_Telefone)
                .HasColumnName("dsc_Telefone")
                .HasColumnType("VARCHAR(20)")
                .HasMaxLength(20)
                .IsRequired(false);

            // This property maps the column already named as the discriminator above, and being
            // required it always holds a value.
            builder.Property(p => p.ind_Visitante)
                .HasColumnName("ind_Visitante")
                .HasColumnType("SMALLINT")
                .IsRequired();

            builder.Property(p => p.ind_DadosSensiveis)
                .HasColumnName("ind_DadosSensiveis")
                .HasColumnType("SMALLINT")
                .IsRequired();

            builder.Property(p => p.ind_Termo)
                .HasColumnName("ind_Termo")
                .HasColumnType("SMALLINT")
                .IsRequired();

            builder.Property(p => p.ind_DuplaEntrada)
                .HasColumnName("ind_DuplaEntrada")
                .HasColumnType("SMALLINT")
                .IsRequired();

            builder.Property(p => p.dt_Cadastro)
                .HasColumnName("dt_Cadastro")
                .HasColumnType("DATETIME")
                .IsRequired(false);

            builder.Property(p => p.dt_Alteracao)
                .HasColumnName("dt_Alteracao")
                .HasColumnType("DATETIME")
                .IsRequired(false);

            // Deleting a Pessoa also deletes its Fotos; Documentos and CamposConfig below are set
            // up with the same cascade.
            builder.HasMany(p => p.Fotos)
                .WithOne(f => f.Pessoa)
                .HasForeignKey(f => f.PIN)
                .OnDelete(DeleteBehavior.Cascade);

            builder.HasOne(p => p.Categoria)
                .WithMany(c => c.Pessoas)
                .HasForeignKey(p => p.id_Categoria);

            builder.HasOne(p => p.Empresa)
                .WithMany(e => e.Pessoas)
                .HasForeignKey(p => p.id_Empresa);

            builder.HasOne(p => p.Departamento)
                .WithMany(d => d.Pessoas)
                .HasForeignKey(p => p.id_Departamento);

            // The first lambda ties the join entity's id_Acesso to Acesso and the second ties its
            // PIN to Pessoa, so each PessoaAcesso row links one person to one access entry.
            builder.HasMany(p => p.Acessos)
                .WithMany(p => p.Pessoas)
                .UsingEntity<PessoaAcesso>(
                    l => l.HasOne<Acesso>().WithMany().HasForeignKey(p => p.id_Acesso),
                    r => r.HasOne<Pessoa>().WithMany().HasForeignKey(p => p.PIN));

            builder.HasMany(p => p.Documentos)
                .WithOne(d => d.Pessoa)
                .HasForeignKey(p => p.PIN)
                .OnDelete(DeleteBehavior.Cascade);

            builder.HasMany(p => p.CamposConfig)
                .WithOne(p => p.Pessoa)
                .HasForeignKey(p => p.PIN)
                .OnDelete(DeleteBehavior.Cascade);

            // LogAcessos and Cartoes set no delete behavior, so EF's default applies: cascade if
            // the dependent's PIN foreign key is required, otherwise the key is cleared on tracked
            // dependents.
            builder.HasMany(p => p.LogAcessos)
                .WithOne(l => l.Pessoa)
                .HasForeignKey(p => p.PIN);

            builder.HasMany(p => p.Cartoes)
                .WithOne(c => c.Pessoa)
                .HasForeignKey(p => p.PIN);

            // Areas use the same join pattern as Acessos, with AreaPessoa pairing id_Area with
            // PIN.
            builder.HasMany(p => p.Areas)
                .WithMany(p => p.Pessoas)
                .UsingEntity<AreaPessoa>(
                    l => l.HasOne<Area>().WithMany().HasForeignKey(a => a.id_Area),
                    r => r.HasOne<Pessoa>().WithMany().HasForeignKey(a => a.PIN));

            // Veiculos use the same pattern again, with PessoaVeiculo pairing id_Veiculo with PIN.
            builder.HasMany(p => p.Veiculos)
                .WithMany(p => p.Pessoas)
                .UsingEntity<PessoaVeiculo>(
                    l => l.HasOne<Veiculo>().WithMany().HasForeignKey(p => p.id_Veiculo),
                    r => r.HasOne<Pessoa>().WithMany().HasForeignKey(p => p.PIN));
        }
    }
}
