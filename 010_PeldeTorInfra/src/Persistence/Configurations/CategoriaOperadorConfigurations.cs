/*
 * Maps CategoriaOperador onto DBO.TB_CATEGORIAOPERADOR as a link row between one Categoria and one
 * Operador. It uses its own identity key rather than a composite of the two ids and has four
 * required TINYINT indicator columns.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class CategoriaOperadorConfigurations : IEntityTypeConfiguration<CategoriaOperador>
    {
        public void Configure(EntityTypeBuilder<CategoriaOperador> builder)
        {
            builder.ToTable("TB_CATEGORIAOPERADOR", "DBO");

            // The key covers only id_CategoriaOperador, so this model does not stop two rows from
            // holding the same category and operator pair.
            builder.HasKey(k => new
            {
                k.id_CategoriaOperador
            }).HasName("id_CategoriaOperador");

            builder
                .Property(p => p.id_CategoriaOperador)
                .HasColumnName("id_CategoriaOperador")
                .HasColumnType("INT")
                .UseIdentityColumn(1, 1);

            builder
                .Property(p => p.id_Categoria)
                .HasColumnName("id_Categoria")
                .HasColumnType("INT")
                .IsRequired(true);

            builder
                .Property(p => p.id_Operador)
                .HasColumnName("id_Operador")
                .HasColumnType("INT")
                .IsRequired(true);


            // IsRequired makes these columns NOT NULL, so each of the four indicators must hold a
            // value on every insert.
            builder
                .Property(p => p.ind_Ler)
                .HasColumnName("ind_Ler")
                .HasColumnType("TINYINT")
                .IsRequired(true);
            
            builder
                .Property(p => p.ind_Alterar)
                .HasColumnName("ind_Alterar")
                .HasColumnType("TINYINT")
                .IsRequired(true);
            
            builder
                .Property(p => p.ind_Incluir)
                .HasColumnName("ind_Incluir")
                .HasColumnType("TINYINT")
                .IsRequired(true);
            
            builder
                .Property(p => p.ind_Deletar)
                .HasColumnName("ind_Deletar")
                .HasColumnType("TINYINT")
                .IsRequired(true);

            ////RELATIONSHIPS
            
            builder
                .HasOne(c => c.Operador)
                .WithMany(o => o.CategoriasOperador)
                .HasForeignKey(o => o.id_Operador);

            // This configures again, from the dependent side, the relationship that
            // CategoriaConfigurations declares. EF merges both into one relationship on
            // id_Categoria, and the cascade delete set there still applies.
            builder
                 .HasOne(c => c.Categoria)
                .WithMany(c => c.Operadores)
                .HasForeignKey(c => c.id_Categoria);
        }
    }
}
