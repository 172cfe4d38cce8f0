/*
 * Maps AreaPessoa onto DBO.TB_AREAPESSOA. It has an identity primary key plus two required columns
 * that pair an area id with a PIN string, and this class configures no relationships.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class AreaPessoaConfigurations : IEntityTypeConfiguration<AreaPessoa>
    {
        public void Configure(EntityTypeBuilder<AreaPessoa> builder)
        {
            builder.ToTable("TB_AREAPESSOA", "DBO");

            builder.HasKey(k => new
            {
                k.id_AreaPessoa
            }).HasName("id_AreaPessoa");

            // UseIdentityColumn(1, 1) makes SQL Server generate the key, starting at 1 and
            // stepping by 1, so the value is produced by the database on insert.
            builder
                .Property(p => p.id_AreaPessoa)
                .HasColumnName("id_AreaPessoa")
                .HasColumnType("INT")
                .UseIdentityColumn(1, 1);

            builder
                .Property(p => p.id_Area)
                .HasColumnName("id_Area")
                .HasColumnType("INT")
                .IsRequired(true);

            builder
                .Property(p => p.PIN)
                .HasColumnName("PIN")
                .HasColumnType("VARCHAR(20)")
                .IsRequired(true);
        }
    }
}
