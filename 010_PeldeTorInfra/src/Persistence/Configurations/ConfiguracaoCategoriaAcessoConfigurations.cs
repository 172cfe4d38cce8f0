/*
 * Maps ConfiguracaoCategoriaAcesso onto DBO.TB_CONFIGURACAOCATEGORIAACESSOS as a link row between
 * a ConfiguracaoCategoria and an Acesso. It has an identity key plus two required INT foreign
 * keys, and each parent lists its link rows through a collection named
 * ConfiguracoesCategoriasAcessos.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class ConfiguracaoCategoriaAcessoConfigurations : IEntityTypeConfiguration<ConfiguracaoCategoriaAcesso>
    {
        public void Configure(EntityTypeBuilder<ConfiguracaoCategoriaAcesso> builder)
        {
            builder.ToTable("TB_CONFIGURACAOCATEGORIAACESSOS", "DBO");

            builder.HasKey(k => new
            {
                k.id_ConfiguracaoCategoriaAcessos
            }).HasName("id_ConfiguracaoCategoriaAcessos");

            builder
                .Property(p => p.id_ConfiguracaoCategoriaAcessos)
                .HasColumnName("id_ConfiguracaoCategoriaAcessos")
                .HasColumnType("INT")
                .UseIdentityColumn(1, 1);

            builder
                .Property(p => p.id_ConfiguracaoCategoria)
                .HasColumnName("id_ConfiguracaoCategoria")
                .HasColumnType("INT")
                .IsRequired(true);

            builder
                .Property(p => p.id_Acesso)
                .HasColumnName("id_Acesso")
                .HasColumnType("INT")
                .IsRequired(true);


            // Both relationships are many-to-one and required because their foreign key columns
            // are non-null. No delete behavior is set, so EF's default for required relationships,
            // cascade, applies to both parents.
            builder.HasOne(a => a.ConfiguracaoCategoria)
                .WithMany(c => c.ConfiguracoesCategoriasAcessos)
                .HasForeignKey(c => c.id_ConfiguracaoCategoria);

            builder.HasOne(a => a.Acesso)
                .WithMany(c => c.ConfiguracoesCategoriasAcessos)
                .HasForeignKey(c => c.id_Acesso);
        }
    }
}
