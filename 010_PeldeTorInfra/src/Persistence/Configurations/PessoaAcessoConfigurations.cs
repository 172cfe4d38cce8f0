/*
 * Maps PessoaAcesso onto DBO.TB_PESSOAACESSO: an identity key plus two NOT NULL columns, id_Acesso
 * and a VARCHAR PIN of up to 20 characters.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations;

public class PessoaAcessoConfigurations : IEntityTypeConfiguration<PessoaAcesso>
{
    public void Configure(EntityTypeBuilder<PessoaAcesso> builder)
    {
        builder.ToTable("TB_PESSOAACESSO", "DBO");

        builder.HasKey(k => new { k.id_PessoaAcesso })
            .HasName("id_PessoaAcesso");

        builder.Property(p => p.id_PessoaAcesso)
            .HasColumnType("INT")
            .UseIdentityColumn(seed: 1)
            .HasColumnName("id_PessoaAcesso");

        // No relationship is configured in this class, so id_Acesso and PIN are set here only as
        // plain required columns.
        builder.Property(p => p.id_Acesso)
            .HasColumnType("INT")
            .HasColumnName("id_Acesso")
            .IsRequired();

        builder.Property(p => p.PIN)
            .HasColumnType("VARCHAR(20)")
            .HasMaxLength(20)
            .HasColumnName("PIN")
            .IsRequired();
    }
}
