/*
 * Maps the Funcao entity to table TB_FUNCAO in schema DBO for Entity Framework Core, and declares
 * its two one-to-many links, to FuncaoOperadores and to LogOperacoes.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class FuncaoConfigurations : IEntityTypeConfiguration<Funcao>
    {
        public void Configure(EntityTypeBuilder<Funcao> builder)
        {
            builder.ToTable("TB_FUNCAO", "DBO");
            builder.HasKey(k => new { k.id_Funcao }).HasName("id_Funcao");
            // This is an identity with seed 1 and step 1, so the database assigns id_Funcao on
            // insert.
            builder.Property(p => p.id_Funcao).HasColumnName("id_Funcao").HasColumnType("INT").UseIdentityColumn(1L, 1);
            builder.Property(p => p.dsc_CodigoFuncional).HasColumnName("dsc_CodigoFuncional").HasColumnType("VARCHAR(50)")
                .HasMaxLength(50).IsRequired(true);
            builder.Property(p => p.dsc_Funcao).HasColumnName("dsc_Funcao").HasColumnType("VARCHAR(200)")
                .HasMaxLength(200).IsRequired(true);
            builder.Property(p => p.ind_Ativo).HasColumnName("ind_Ativo").HasColumnType("SMALLINT").IsRequired(true);

            // Each FuncaoOperadores row names its Funcao through id_Funcao, so the key column sits
            // in the dependent table.
            builder.HasMany(f => f.FuncaoOperadores)
                .WithOne(f => f.Funcao)
                .HasForeignKey(f => f.id_Funcao);

            // Entries in LogOperacoes point back the same way, through their own id_Funcao column.
            builder.HasMany(f => f.LogOperacoes)
                .WithOne(l => l.Funcao)
                .HasForeignKey(l => l.id_Funcao);
        }
    }
}
