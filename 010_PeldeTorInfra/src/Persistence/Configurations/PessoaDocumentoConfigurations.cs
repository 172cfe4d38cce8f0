/*
 * Maps PessoaDocumento to DBO.TB_PESSOADOCUMENTO, with a database-generated integer key and
 * foreign keys to its owning Pessoa by PIN and to its DocumentoConfig.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class PessoaDocumentoConfigurations : IEntityTypeConfiguration<PessoaDocumento>
    {
        public void Configure(EntityTypeBuilder<PessoaDocumento> builder)
        {
            builder.ToTable("TB_PESSOADOCUMENTO", "DBO");

            builder.HasKey(k => new { k.id_PessoaDocumento }).HasName("id_PessoaDocumento");

            // UseIdentityColumn makes SQL Server assign the key on insert, so new rows leave it
            // unset and read the value back after saving.
            builder.Property(p => p.id_PessoaDocumento)
                .HasColumnName("id_PessoaDocumento")
                .HasColumnType("INT")
                .UseIdentityColumn();

            builder.Property(p => p.id_DocumentoConfig)
                .HasColumnName("id_DocumentoConfig")
                .HasColumnType("INT")
                .IsRequired();

            builder.Property(p => p.PIN)
                .HasColumnName("PIN")
                .HasColumnType("VARCHAR(20)")
                .HasMaxLength(20)
                .IsRequired();

            builder.Property(p => p.dsc_NumDocumento)
                .HasColumnName("dsc_NumDocumento")
                .HasColumnType("VARCHAR(100)")
                .HasMaxLength(100)
                .IsRequired(false);

            // dt_Validade is stored as text of up to 20 characters rather than as a date column,
            // so no date conversion happens in this mapping.
            builder.Property(p => p.dt_Validade)
                .HasColumnName("dt_Validade")
                .HasColumnType("VARCHAR(20)")
                .HasMaxLength(20)
                .IsRequired(false);

            // The same relationship is also configured from the Pessoa side, where cascade delete
            // is set; both use PIN as the foreign key, so EF merges them into one relationship.
            builder.HasOne(p => p.Pessoa)
                .WithMany(p => p.Documentos)
                .HasForeignKey(p => p.PIN);

            builder.HasOne(p => p.DocumentoConfig)
                .WithMany(d => d.Documentos)
                .HasForeignKey(p => p.id_DocumentoConfig);
        }
    }
}
