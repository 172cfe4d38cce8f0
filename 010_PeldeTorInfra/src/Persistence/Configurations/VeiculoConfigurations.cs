/*
 * Maps Veiculo to DBO.TB_VEICULO, where only dsc_Placa is required and the brand, model and colour
 * columns accept NULL. It also defines the many-to-many link between Veiculo and Pessoa, which is
 * stored in the PessoaVeiculo rows that PessoaVeiculoConfigurations maps.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class VeiculoConfigurations : IEntityTypeConfiguration<Veiculo>
    {
        public void Configure(EntityTypeBuilder<Veiculo> builder)
        {
            builder.ToTable("TB_VEICULO", "DBO");

            builder.HasKey(k => new { k.id_Veiculo })
                .HasName("id_Veiculo");

            builder.Property(p => p.id_Veiculo)
                .HasColumnName("id_Veiculo")
                .HasColumnType("INT")
                .UseIdentityColumn();

            builder.Property(p => p.dsc_Placa)
                .HasColumnName("dsc_Placa")
                .HasColumnType("VARCHAR(10)")
                .HasMaxLength(10)
                .IsRequired();

            builder.Property(p => p.dsc_Marca)
                .HasColumnName("dsc_Marca")
                .HasColumnType("VARCHAR(50)")
                .HasMaxLength(50);
            // A second Property call on the same property adds to the configuration made above
            // rather than replacing it. This call makes the column nullable.
            builder.Property(p => p.dsc_Marca).IsRequired(false);

            builder.Property(p => p.dsc_Modelo)
                .HasColumnName("dsc_Modelo")
                .HasColumnType("VARCHAR(50)")
                .HasMaxLength(50);
            builder.Property(p => p.dsc_Modelo).IsRequired(false);

            builder.Property(p => p.dsc_Cor)
                .HasColumnName("dsc_Cor")
                .HasColumnType("VARCHAR(50)")
                .HasMaxLength(50);
            builder.Property(p => p.dsc_Cor).IsRequired(false);

            // The left lambda configures the Pessoa side and the right lambda the Veiculo side.
            // PIN is the foreign key to Pessoa's primary key, so that key must be compatible with
            // a VARCHAR(20) string. Each WithMany() takes no argument, which leaves both ends
            // without a navigation back to the join entity.
            builder.HasMany(p => p.Pessoas)
                .WithMany(p => p.Veiculos)
                .UsingEntity<PessoaVeiculo>(
                    l => l.HasOne<Pessoa>().WithMany().HasForeignKey(p => p.PIN),
                    r => r.HasOne<Veiculo>().WithMany().HasForeignKey(p => p.id_Veiculo));
        }
    }
}
