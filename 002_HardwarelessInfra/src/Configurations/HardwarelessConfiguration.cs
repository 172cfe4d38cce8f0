/*
 * Maps the Hardwareless entity to the "Hardwareless" table for Entity Framework Core. It sets
 * which columns are required, their maximum lengths, and database-side defaults for the
 * connection, credential, feature and server settings. A unique index on Ip allows only one row
 * per device address.
 */
using Hardwareless.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Hardwareless.Infra.Configurations;

public class HardwarelessConfiguration : IEntityTypeConfiguration<Domain.Entities.Hardwareless>
{
    public void Configure(EntityTypeBuilder<Domain.Entities.Hardwareless> builder)
    {
        // Definindo o nome da tabela
        builder.ToTable("Hardwareless");

        // Definindo a chave primária
        builder.HasKey(e => e.Id);

        // Configurando a propriedade Id como chave primária e identidade
        builder.Property(e => e.Id)
            .ValueGeneratedOnAdd(); // Configura para gerar valores automaticamente

        // Configurando outras propriedades
        builder.Property(e => e.Descricao)
            .IsRequired()
            .HasMaxLength(50);

        builder.Property(e => e.Ip)
            .IsRequired()
            .HasMaxLength(15)
            .HasDefaultValue("192.168.1.100");

        builder.Property(e => e.Usuario)
            .IsRequired()
            .HasMaxLength(100)
            .HasDefaultValue("admin");

        builder.Property(e => e.Senha)
            .IsRequired()
            .HasMaxLength(100)
            .HasDefaultValue("admin");

        // This default and the following ones are database defaults written into the model, so
        // they belong to the schema that migrations generate.
        builder.Property(e => e.Habilitado)
            .IsRequired()
            .HasDefaultValue(true);

        builder.Property(e => e.Face)
            .IsRequired()
            .HasDefaultValue(true);

        builder.Property(e => e.Proximidade)
            .IsRequired()
            .HasDefaultValue(true);

        builder.Property(e => e.QrCode)
            .IsRequired()
            .HasDefaultValue(true);

        // The explicit byte type argument makes the default match the byte column, instead of the
        // int that the literal 1 would otherwise be.
        builder.Property(e => e.IdModelo)
            .IsRequired()
            .HasDefaultValue<byte>(1);

        builder.Property(e => e.SecBox)
            .IsRequired()
            .HasDefaultValue(true);

        builder.Property(e => e.Template)
            .IsRequired()
            .HasDefaultValue(false);

        builder.Property(e => e.TempoRele)
            .IsRequired()
            .HasDefaultValue(5000); // Padrão 5 segundos

        builder.Property(e => e.IpServer)
            .IsRequired()
            .HasMaxLength(15)
            .HasDefaultValue("192.168.1.10");

        builder.Property(e => e.PortaServer)
            .IsRequired()
            .HasDefaultValue(16500);        // Configurando o índice
        // Inserting a second row with an Ip already stored makes SaveChanges fail with a database
        // update error, because the constraint is enforced by the database.
        builder.HasIndex(e => e.Ip)
            .IsUnique()
            .HasDatabaseName("IX_Hardwareless_Ip");
    }
}
