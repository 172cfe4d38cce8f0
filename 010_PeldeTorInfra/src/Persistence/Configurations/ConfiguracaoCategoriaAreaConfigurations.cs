/*
 * Maps the link entity that ties a category configuration to an area onto
 * TB_CONFIGURACAOCATEGORIAAREAS in schema DBO, with an identity key and two required INT foreign
 * keys. EF Core calls Configure once while building the model. The relationship to
 * ConfiguracaoCategoria is also declared from the other side, so both declarations must name the
 * same navigations and key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class ConfiguracaoCategoriaAreaConfigurations : IEntityTypeConfiguration<ConfiguracaoCategoriaArea>
    {
        public void Configure(EntityTypeBuilder<ConfiguracaoCategoriaArea> builder)
        {
            builder.ToTable("TB_CONFIGURACAOCATEGORIAAREAS", "DBO");

            // The anonymous-type key holds a single property, and HasName sets the name of the
            // primary-key constraint, not a column.
            builder.HasKey(k => new { k.id_ConfiguracaoCategoriaAreas })
                .HasName("id_ConfiguracaoCategoriaAreas");

            builder.Property(p => p.id_ConfiguracaoCategoriaAreas)
                .HasColumnName("id_ConfiguracaoCategoriaAreas")
                .HasColumnType("INT")
                .UseIdentityColumn(1);

            builder.Property(p => p.id_ConfiguracaoCategoria)
                .HasColumnName("id_ConfiguracaoCategoria")
                .HasColumnType("INT")
                .IsRequired();

            builder.Property(p => p.id_Area)
                .HasColumnName("id_Area")
                .HasColumnType("INT")
                .IsRequired();

            builder.HasOne(a => a.ConfiguracaoCategoria)
                .WithMany(c => c.ConfiguracoesCategoriasAreas)
                .HasForeignKey(c => c.id_ConfiguracaoCategoria);

            builder.HasOne(a => a.Area)
                .WithMany(c => c.ConfiguracoesCategoriasAreas)
                .HasForeignKey(c => c.id_Area);
        }
    }
} 
