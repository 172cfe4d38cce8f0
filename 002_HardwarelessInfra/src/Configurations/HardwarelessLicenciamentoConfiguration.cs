/*
 * Maps HardwarelessLicenciamento to its own table, with Id as key and a required license number of
 * at most 10 characters.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Hardwareless.Domain.Entities;

namespace Hardwareless.Infra.Configurations;

public class HardwarelessLicenciamentoConfiguration : IEntityTypeConfiguration<HardwarelessLicenciamento>
{
    public void Configure(EntityTypeBuilder<HardwarelessLicenciamento> builder)
    {
        builder.HasKey(l => l.Id);

        builder.Property(l => l.NumeroLicenca)
            .IsRequired()
            .HasMaxLength(10);

        // The file content is required but given no maximum length.
        builder.Property(l => l.ConteudoArquivo)
            .IsRequired();
        
        builder.ToTable("HardwarelessLicenciamento");
    }
}
