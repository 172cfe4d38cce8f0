/*
 * Maps parameter configuration rows onto TB_CONFIGURACAO in schema DBO. Each row has a required
 * name of up to 100 characters, a required INT size and four optional SMALLINT indicator columns.
 * Each row can be referenced by many PessoasCampoConfig entries through their id_Configuracao
 * foreign key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class ConfiguracaoConfigurations : IEntityTypeConfiguration<Configuracao>
    {
        public void Configure(EntityTypeBuilder<Configuracao> builder)
        {
            builder.ToTable("TB_CONFIGURACAO", "DBO");

            builder.HasKey(k => new { k.id_Configuracao })
                .HasName("id_Configuracao");

            builder.Property(p => p.id_Configuracao)
                .HasColumnName("id_Configuracao")
                .HasColumnType("INT")
                .UseIdentityColumn(1);

            // HasColumnType fixes the database column as VARCHAR(100), while HasMaxLength records
            // the same 100 limit in the model metadata; changing one without the other lets them
            // disagree.
            builder.Property(p => p.dsc_Parametro)
                .HasColumnName("dsc_Parametro")
                .HasColumnType("VARCHAR(100)")
                .HasMaxLength(100)
                .IsRequired();

            // Despite the dsc_ prefix, dsc_TamanhoCampo is stored as a required INT column.
            builder.Property(p => p.dsc_TamanhoCampo)
                .HasColumnName("dsc_TamanhoCampo")
                .HasColumnType("INT")
                .IsRequired();

            // The four ind_ columns are nullable SMALLINT, so a row may hold no value for any of
            // these flags.
            builder.Property(p => p.ind_Habilitado)
                .HasColumnName("ind_Habilitado")
                .HasColumnType("SMALLINT")
                .IsRequired(false);

            builder.Property(p => p.ind_Obrigatorio)
                .HasColumnName("ind_Obrigatorio")
                .HasColumnType("SMALLINT")
                .IsRequired(false);

            builder.Property(p => p.ind_Pessoa)
                .HasColumnName("ind_Pessoa")
                .HasColumnType("SMALLINT")
                .IsRequired(false);

            builder.Property(p => p.ind_Visitante)
                .HasColumnName("ind_Visitante")
                .HasColumnType("SMALLINT")
                .IsRequired(false);

            builder.HasMany(c => c.PessoasCampoConfig)
                .WithOne(p => p.Configuracao)
                .HasForeignKey(p => p.id_Configuracao);
        }
    }
} 
