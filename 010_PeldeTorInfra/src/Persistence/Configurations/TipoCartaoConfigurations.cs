/*
 * Maps the TipoCartao lookup entity to DBO.TB_TIPOCARTAO. It has an identity INT key, a required
 * VARCHAR(200) description and a required SMALLINT ind_Ativo column, and the Cartao navigation is
 * left out of the model.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class TipoCartaoConfigurations : IEntityTypeConfiguration<TipoCartao>
    {
        public void Configure(EntityTypeBuilder<TipoCartao> builder)
        {
            builder.ToTable("TB_TIPOCARTAO", "DBO");

            // The key is written as an anonymous type with a single member, so it is a one-column
            // key whose constraint takes the column's name.
            builder.HasKey(k => new { k.id_TipoCartao })
                .HasName("id_TipoCartao");

            builder.Property(p => p.id_TipoCartao)
                .HasColumnName("id_TipoCartao")
                .HasColumnType("INT")
                .UseIdentityColumn();

            // HasMaxLength repeats the VARCHAR length so that EF Core's length metadata agrees
            // with the declared column type.
            builder.Property(p => p.dsc_TipoCartao)
                .HasColumnName("dsc_TipoCartao")
                .HasColumnType("VARCHAR(200)")
                .HasMaxLength(200)
                .IsRequired();

            builder.Property(p => p.ind_Ativo)
                .HasColumnName("ind_Ativo")
                .HasColumnType("SMALLINT")
                .IsRequired();

            // A card type serves many cards through Cartao.id_TipoCartao (CartoesConfigurations),
            // so the single Cartao reference is not mapped.
            builder.Ignore(t => t.Cartao);
        }
    }
}
