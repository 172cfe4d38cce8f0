/*
 * Maps Categoria onto DBO.TB_CATEGORIA with an identity key, an optional description and two
 * optional SMALLINT flags. It also makes Categoria the parent of the Pessoa and CategoriaOperador
 * rows that carry id_Categoria.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class CategoriaConfigurations : IEntityTypeConfiguration<Categoria>
    {
        public void Configure(EntityTypeBuilder<Categoria> builder)
        {
            builder.ToTable("TB_CATEGORIA", "DBO");

            builder.HasKey(k => new
            {
                k.id_Categoria
            }).HasName("id_Categoria");

            builder
                .Property(p => p.id_Categoria)
                .HasColumnName("id_Categoria")
                .HasColumnType("INT")
                .UseIdentityColumn(1, 1);

            builder
                .Property(p => p.dsc_Categoria)
                .HasColumnName("dsc_Categoria")
                .HasMaxLength(200)
                .HasColumnType("VARCHAR(200)")
                .IsRequired(false);


            builder
                .Property(p => p.ind_Ativo)
                .HasColumnName("ind_Ativo")
                .HasColumnType("SMALLINT")
                .IsRequired(false);

            // Both SMALLINT flags are nullable, so code that reads them must handle null as well
            // as a stored number.
            builder
                .Property(p => p.ind_Visitante)
                .HasColumnName("ind_Visitante")
                .HasColumnType("SMALLINT")
                .IsRequired(false);

            //RELATIONSHIPS

            builder
                .HasMany(c => c.Pessoas)
                .WithOne(p => p.Categoria)
                .HasForeignKey(p => p.id_Categoria);

            // Deleting a Categoria also deletes its CategoriaOperador rows. EF removes tracked
            // dependents, and the foreign key is created with cascade in migrations.
            builder
                .HasMany(c => c.Operadores)
                 .WithOne(c => c.Categoria)
                .HasForeignKey(c => c.id_Categoria)
                .OnDelete(DeleteBehavior.Cascade);




        }
    }
}
