/*
 * Maps category configurations onto TB_CONFIGURACAOCATEGORIA in schema DBO. Each row has an
 * identity key, required INT columns for category, company and department, and two child
 * collections. Deleting a configuration cascades to its area links and its access links, so
 * removing one row also removes its dependent rows.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class ConfiguracaoCategoriaConfigurations : IEntityTypeConfiguration<ConfiguracaoCategoria>
    {
        public void Configure(EntityTypeBuilder<ConfiguracaoCategoria> builder)
        {
            builder.ToTable("TB_CONFIGURACAOCATEGORIA", "DBO");

            builder.HasKey(k => new { k.id_ConfiguracaoCategoria })
                .HasName("id_ConfiguracaoCategoria");

            // UseIdentityColumn(1) seeds the SQL Server identity at 1, so the database, not the
            // caller, assigns the key on insert.
            builder.Property(p => p.id_ConfiguracaoCategoria)
                .HasColumnName("id_ConfiguracaoCategoria")
                .HasColumnType("INT")
                .UseIdentityColumn(1);

            builder.Property(p => p.id_Categoria)
                .HasColumnName("id_Categoria")
                .HasColumnType("INT")
                .IsRequired();

            builder.Property(p => p.id_Empresa)
                .HasColumnName("id_Empresa")
                .HasColumnType("INT")
                .IsRequired();

            builder.Property(p => p.id_Departamento)
                .HasColumnName("id_Departamento")
                .HasColumnType("INT")
                .IsRequired();

            // This relationship is also configured in ConfiguracaoCategoriaAreaConfigurations
            // without a delete behaviour; the Cascade set here applies to that same shared
            // relationship.
            builder.HasMany(a => a.ConfiguracoesCategoriasAreas)
                .WithOne(c => c.ConfiguracaoCategoria)
                .HasForeignKey(c => c.id_ConfiguracaoCategoria)
                .OnDelete(DeleteBehavior.Cascade);

            builder.HasMany(a => a.ConfiguracoesCategoriasAcessos)
                .WithOne(c => c.ConfiguracaoCategoria)
                .HasForeignKey(c => c.id_ConfiguracaoCategoria)
                .OnDelete(DeleteBehavior.Cascade);
        }
    }
} 
