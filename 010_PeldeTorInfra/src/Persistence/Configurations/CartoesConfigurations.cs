/*
 * Maps the whole Cartao hierarchy to one table, DBO.TB_CARTAO, using table-per-hierarchy, so the
 * four card subclasses share rows and are told apart by the integer id_TipoCartao. It also sets up
 * the identity key, the optional string and flag columns, and the links to the owning person by
 * PIN, to the card type, and to two log collections keyed by id_Cartao.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Cartoes;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class CartoesConfigurations : IEntityTypeConfiguration<Cartao>
    {
        public void Configure(EntityTypeBuilder<Cartao> builder)
        {
            // EF writes the discriminator on save and reads it to choose the class to materialize.
            // For example, a row with id_TipoCartao 3 comes back as a CartaoVisitante. A new card
            // subclass needs its own HasValue with an unused number.
            builder.ToTable("TB_CARTAO", "DBO").UseTphMappingStrategy()
                .HasDiscriminator<int>("id_TipoCartao")
                .HasValue<CartaoPermanente>(1)
                .HasValue<CartaoProvisorio>(2)
                .HasValue<CartaoVisitante>(3)
                .HasValue<CartaoVeiculo>(4);

            builder.HasKey(k => new
            {
                k.id_Cartao
            }).HasName("id_Cartao");

            builder
                .Property(p => p.id_Cartao)
                .HasColumnName("id_Cartao")
                .HasColumnType("INT")
                .UseIdentityColumn(1, 1);

            // id_TipoCartao is both the discriminator and a mapped property. Setting its
            // after-save behavior to Save makes EF include a changed value in updates once the row
            // exists.
            builder
                .Property(p => p.id_TipoCartao)
                .HasColumnName("id_TipoCartao")
                .HasColumnType("INT")
                .IsRequired(true)
                .Metadata.SetAfterSaveBehavior(Microsoft.EntityFrameworkCore.Metadata.PropertySaveBehavior.Save);

            builder
                .Property(p => p.PIN)
                .HasColumnName("PIN")
                .HasMaxLength(200)
                .HasColumnType("VARCHAR(20)")
                .IsRequired(false);

            builder
                .Property(p => p.dsc_Numero)
                .HasColumnName("dsc_Numero")
                .HasMaxLength(200)
                .HasColumnType("VARCHAR(20)")
                .IsRequired(false);

            builder
                .Property(p => p.dsc_Interno)
                .HasColumnName("dsc_Interno")
                .HasMaxLength(200)
                .HasColumnType("VARCHAR(20)")
                .IsRequired(false);

            builder
                .Property(p => p.dt_Validade)
                .HasColumnName("dt_Validade")
                .HasMaxLength(200)
                .HasColumnType("VARCHAR(20)")
                .IsRequired(false);

            builder
                .Property(p => p.ind_Ativo)
                .HasColumnName("ind_Ativo")
                .HasColumnType("SMALLINT")
                .IsRequired(false);

            //RELATIONSHIPS

            builder
                .HasOne(c => c.Pessoa)
                .WithMany(p => p.Cartoes)
                .HasForeignKey(p => p.PIN);

            builder
                .HasMany(c => c.LogAcessos)
                .WithOne(l => l.Cartao)
                .HasForeignKey(l => l.id_Cartao);

            // WithMany() has no argument, so the card type gets no navigation back to its cards.
            // The discriminator column id_TipoCartao doubles as the foreign key to it.
            builder
                .HasOne(c => c.TipoCartao)
                .WithMany()
                .HasForeignKey(c => c.id_TipoCartao);


            // LogsCartao and LogAcessos are separate dependents, and each refers back to the card
            // through its own id_Cartao column.
            builder
                .HasMany(c => c.LogsCartao)
                .WithOne(l => l.Cartao)
                .HasForeignKey(l => l.id_Cartao);

        }
    }
}
