/*
 * Maps the Area entity to table TB_AREA in schema DBO. It has an identity INT key, an optional
 * 200-character description and SMALLINT flags. Only ind_Externo of those flags is required. It
 * also sets up a many-to-many with Pessoa through the AreaPessoa join entity, plus three
 * one-to-many collections keyed by id_Area.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class AreaConfigurations : IEntityTypeConfiguration<Area>
    {
        public void Configure(EntityTypeBuilder<Area> builder)
        {
            builder.ToTable("TB_AREA", "DBO");

            builder.HasKey(k => new { k.id_Area }).HasName("id_Area");
            builder.Property(p => p.id_Area).HasColumnType("INT").HasColumnName("id_Area").UseIdentityColumn();

            builder.Property(p => p.dsc_Area).HasColumnType("VARCHAR(200)").HasColumnName("dsc_Area").HasMaxLength(200).IsRequired(false);
            builder.Property(p => p.ind_Ativo).HasColumnType("SMALLINT").HasColumnName("ind_Ativo").IsRequired(false);
            builder.Property(p => p.ind_AntiDuplaEntrada).HasColumnType("SMALLINT").HasColumnName("ind_AntiDuplaEntrada").IsRequired(false);
            // Unlike the other flags, this column is required, so the database rejects a missing
            // value.
            builder.Property(p => p.ind_Externo).HasColumnType("SMALLINT").HasColumnName("ind_Externo").IsRequired(true);

            // AreaPessoa joins PIN to Pessoa and id_Area to Area, the same pattern as the
            // access-to-person link.
            builder.HasMany(p => p.Pessoas).WithMany(p => p.Areas)
                .UsingEntity<AreaPessoa>
                (l => l.HasOne<Pessoa>().WithMany().HasForeignKey(a => a.PIN),
                (r => r.HasOne<Area>().WithMany().HasForeignKey(a => a.id_Area)));

            // Log entries, facial-equipment links and category configurations each reference their
            // Area by id_Area.
            builder.HasMany(a => a.LogAcessos).WithOne(l => l.Area).HasForeignKey(l => l.id_Area);
            builder.HasMany(a => a.AreasEquipamentosFaciais).WithOne(a => a.Area).HasForeignKey(a => a.id_Area);
            builder.HasMany(a => a.ConfiguracoesCategoriasAreas).WithOne(c => c.Area).HasForeignKey(c => c.id_Area);

        }
    }
}
