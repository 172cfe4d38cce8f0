/*
 * Maps the PessoaVeiculo link entity to DBO.TB_PESSOAVEICULO with an identity key and two required
 * columns. VeiculoConfigurations uses this type as the join entity between Veiculo and Pessoa,
 * with id_Veiculo and PIN as its foreign keys.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class PessoaVeiculoConfigurations : IEntityTypeConfiguration<PessoaVeiculo>
    {
        public void Configure(EntityTypeBuilder<PessoaVeiculo> builder)
        {
            builder.ToTable("TB_PESSOAVEICULO", "DBO");

            // HasName names the primary key constraint, here using the same text as the key
            // column.
            builder.HasKey(k => new { k.id_PessoaVeiculo })
                .HasName("id_PessoaVeiculo");

            builder.Property(p => p.id_PessoaVeiculo)
                .HasColumnName("id_PessoaVeiculo")
                .HasColumnType("INT")
                .UseIdentityColumn();

            builder.Property(p => p.id_Veiculo)
                .HasColumnName("id_Veiculo")
                .HasColumnType("INT")
                .IsRequired();  

            builder.Property(p => p.PIN)
                .HasColumnName("PIN")
                .HasColumnType("VARCHAR(20)")
                .HasMaxLength(20)
                .IsRequired(); 
        }
    }
}
