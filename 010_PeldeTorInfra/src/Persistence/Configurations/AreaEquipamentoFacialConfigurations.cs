/*
 * Maps AreaEquipamentoFacial onto table TB_AREAEQUIPAMENTOFACIAL in schema DBO for Entity
 * Framework Core, which calls Configure while building the model. The mapping gives it a single
 * identity key, two required INT columns that point at an area and a facial device, and
 * navigations to both parents.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class AreaEquipamentoFacialConfigurations : IEntityTypeConfiguration<AreaEquipamentoFacial>
    {
        public void Configure(EntityTypeBuilder<AreaEquipamentoFacial> builder)
        {
            builder.ToTable("TB_AREAEQUIPAMENTOFACIAL", "DBO");

            // The key is an anonymous object with one member, so it is a simple key on
            // id_AreaEquipamentoFacial. HasName sets the name of the primary key constraint.
            builder.HasKey(k => new
            {
                k.id_AreaEquipamentoFacial
            }).HasName("id_AreaEquipamentoFacial");

            builder
                .Property(p => p.id_AreaEquipamentoFacial)
                .HasColumnName("id_AreaEquipamentoFacial")
                .HasColumnType("INT")
                .UseIdentityColumn(1, 1);

            builder
                .Property(p => p.id_Area)
                .HasColumnName("id_Area")
                .HasColumnType("INT")
                .IsRequired(true);


            builder
                .Property(p => p.id_Facial)
                .HasColumnName("id_Facial")
                .HasColumnType("INT")
                .IsRequired(true);

            
            //RELATIONSHIPS

            builder
                .HasOne(a => a.EquipamentoFacial)
                .WithOne(e => e.AreaEquipamentoFacial)
                .HasForeignKey("AreaEquipamentoFacial", "id_Facial");


            // Each row belongs to one Area, joined on id_Area, and an Area lists its rows through
            // AreasEquipamentosFaciais.
            builder
                .HasOne(a => a.Area)
                .WithMany(a => a.AreasEquipamentosFaciais)
                .HasForeignKey(a => a.id_Area);

        }
    }
}
