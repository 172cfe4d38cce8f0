/*
 * Maps the Foto entity to table TB_FOTO in schema DBO for Entity Framework Core, setting each
 * column's name, type, length and nullability, and then links each photo to the Pessoa that owns
 * it.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class FotoConfigurations : IEntityTypeConfiguration<Foto>
    {
        public void Configure(EntityTypeBuilder<Foto> builder)
        {
            builder.ToTable("TB_FOTO", "DBO");
            builder.HasKey(k => new { k.id_Foto }).HasName("id_Foto");
            builder.Property(p => p.id_Foto).HasColumnName("id_Foto").HasColumnType("INT").UseIdentityColumn(1L, 1);
            // PIN is required and at most 20 characters. It is also the foreign key below, and
            // since no principal key is named, its value must match a Pessoa primary key.
            builder.Property(p => p.PIN).HasColumnName("PIN").HasColumnType("VARCHAR(20)")
                .HasMaxLength(20).IsRequired(true);
            builder.Property(p => p.dsc_NomeFoto).HasColumnName("dsc_NomeFoto").HasColumnType("VARCHAR(255)")
                .HasMaxLength(255).IsRequired(false);
            builder.Property(p => p.dsc_PathFoto).HasColumnName("dsc_PathFoto").HasColumnType("VARCHAR(255)")
                .HasMaxLength(255).IsRequired(false);
            // No column type is given, so EF Core uses the provider's default for the property's
            // CLR type.
            builder.Property(p => p.dsc_HashFoto).HasColumnName("dsc_HashFoto").IsRequired(false);
            // The sequence is stored as a required SMALLINT.
            builder.Property(p => p.dsc_Sequencia).HasColumnName("dsc_Sequencia").HasColumnType("SMALLINT").IsRequired(true);
            // The registration date is kept as optional text of up to 20 characters, not as a date
            // column.
            builder.Property(p => p.dt_cadastro).HasColumnName("dt_cadastro").HasColumnType("VARCHAR(20)")
                .HasMaxLength(20).IsRequired(false);

            // The foreign key is PIN, so each photo links to the Pessoa that owns that PIN.
            builder.HasOne(f => f.Pessoa)
                .WithMany(p => p.Fotos)
                .HasForeignKey(p => p.PIN);
        }
    }
}
