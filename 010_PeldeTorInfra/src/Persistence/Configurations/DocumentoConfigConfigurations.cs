/*
 * Maps document configurations onto TB_DOCUMENTOCONFIG in schema DBO. Each row has an identity key
 * and optional text columns for the functional code, document name, label, validation rule and its
 * message. It also has an optional SMALLINT validity indicator and its message. Each configuration
 * can have many Documentos pointing to it through id_DocumentoConfig.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class DocumentoConfigConfigurations : IEntityTypeConfiguration<DocumentoConfig>
    {
        public void Configure(EntityTypeBuilder<DocumentoConfig> builder)
        {
            builder.ToTable("TB_DOCUMENTOCONFIG", "DBO");

            builder.HasKey(k => new { k.id_DocumentoConfig })
                .HasName("id_DocumentoConfig");

            builder.Property(p => p.id_DocumentoConfig)
                .HasColumnName("id_DocumentoConfig")
                .HasColumnType("INT")
                .UseIdentityColumn(1);

            // Every column after the key is optional, so a row can be inserted with only its
            // identity value assigned.
            builder.Property(p => p.dsc_CodigoFuncional)
                .HasColumnName("dsc_CodigoFuncional")
                .HasColumnType("VARCHAR(20)")
                .HasMaxLength(20)
                .IsRequired(false);

            builder.Property(p => p.dsc_Documento)
                .HasColumnName("dsc_Documento")
                .HasColumnType("VARCHAR(200)")
                .HasMaxLength(200)
                .IsRequired(false);

            builder.Property(p => p.dsc_Label)
                .HasColumnName("dsc_Label")
                .HasColumnType("VARCHAR(200)")
                .HasMaxLength(200)
                .IsRequired(false);

            // Unlike the other text columns, dsc_Validacao has no column type or max length, so
            // its database type comes from the provider's default mapping for the property's CLR
            // type.
            builder.Property(p => p.dsc_Validacao)
                .HasColumnName("dsc_Validacao")
                .IsRequired(false);

            builder.Property(p => p.dsc_ValidacaoMensagem)
                .HasColumnName("dsc_ValidacaoMensagem")
                .HasColumnType("VARCHAR(200)")
                .HasMaxLength(200)
                .IsRequired(false);

            builder.Property(p => p.ind_Validade)
                .HasColumnName("ind_Validade")
                .HasColumnType("SMALLINT")
                .IsRequired(false);

            builder.Property(p => p.dsc_ValidadeMensagem)
                .HasColumnName("dsc_ValidadeMensagem")
                .HasColumnType("VARCHAR(200)")
                .HasMaxLength(200)
                .IsRequired(false);

            // No delete behaviour is set, so it follows EF Core's convention for the optionality
            // of id_DocumentoConfig.
            builder.HasMany(d => d.Documentos)
                .WithOne(d => d.DocumentoConfig)
                .HasForeignKey(d => d.id_DocumentoConfig);
        }
    }
}
