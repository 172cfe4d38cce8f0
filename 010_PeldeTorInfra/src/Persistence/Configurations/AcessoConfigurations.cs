/*
 * Maps the Acesso entity to table TB_ACESSO in schema DBO for Entity Framework Core. The key is an
 * identity INT, the description is a required 50-character string, and the weekday, holiday and
 * double-entry flags are nullable SMALLINT columns. Start and end hours are short strings.
 * Configure also links Acesso to Pessoa and EquipamentoFacial through explicit join entities, and
 * to category configurations one-to-many.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class AcessoConfigurations : IEntityTypeConfiguration<Acesso>
    {
        public void Configure(EntityTypeBuilder<Acesso> builder)
        {
            builder.ToTable("TB_ACESSO", "DBO");

            // The anonymous-type key has a single member, so the key is simple; HasName sets the
            // primary-key constraint name to "id_Acesso".
            builder.HasKey(k => new { k.id_Acesso }).HasName("id_Acesso");
            builder.Property(p => p.id_Acesso).HasColumnType("INT").HasColumnName("id_Acesso").UseIdentityColumn();

            builder.Property(p => p.dsc_Acesso).HasColumnType("VARCHAR(50)").HasColumnName("dsc_Acesso").HasMaxLength(50).IsRequired(true);
            // These flags are SMALLINT and may be null, and no default is set here, so a row can
            // carry null as well as a number.
            builder.Property(p => p.ind_Domingo).HasColumnType("SMALLINT").HasColumnName("ind_Domingo").IsRequired(false);
            builder.Property(p => p.ind_Segunda).HasColumnType("SMALLINT").HasColumnName("ind_Segunda").IsRequired(false);
            builder.Property(p => p.ind_Terca).HasColumnType("SMALLINT").HasColumnName("ind_Terca").IsRequired(false);
            builder.Property(p => p.ind_Quarta).HasColumnType("SMALLINT").HasColumnName("ind_Quarta").IsRequired(false);
            builder.Property(p => p.ind_Quinta).HasColumnType("SMALLINT").HasColumnName("ind_Quinta").IsRequired(false);
            builder.Property(p => p.ind_Sexta).HasColumnType("SMALLINT").HasColumnName("ind_Sexta").IsRequired(false);
            builder.Property(p => p.ind_Sabado).HasColumnType("SMALLINT").HasColumnName("ind_Sabado").IsRequired(false);
            builder.Property(p => p.ind_Feriado).HasColumnType("SMALLINT").HasColumnName("ind_Feriado").IsRequired(false);
            builder.Property(p => p.ind_DuplaEntrada).HasColumnType("SMALLINT").HasColumnName("ind_DuplaEntrada").IsRequired(false);

            builder.Property(p => p.hr_HoraInicial).HasColumnType("VARCHAR(4)").HasColumnName("hr_HoraInicial").HasMaxLength(4).IsRequired(false);
            builder.Property(p => p.hr_HoraFinal).HasColumnType("VARCHAR(4)").HasColumnName("hr_HoraFinal").HasMaxLength(200).IsRequired(false);

            // PessoaAcesso holds two foreign keys, PIN to Pessoa (left lambda) and id_Acesso to
            // Acesso (right lambda). The bare WithMany() calls leave neither side with a
            // navigation to the join rows themselves.
            builder.HasMany(p => p.Pessoas).WithMany(p => p.Acessos)
                .UsingEntity<PessoaAcesso>
                (l => l.HasOne<Pessoa>().WithMany().HasForeignKey(p => p.PIN),
                 r => r.HasOne<Acesso>().WithMany().HasForeignKey(p => p.id_Acesso));

            // EQUIPAMENTO FACIAL

            builder.HasMany(p => p.EquipamentosFaciais).WithMany(p => p.Acessos)
                .UsingEntity<EquipamentoFacialAcesso>
                (l => l.HasOne<EquipamentoFacial>().WithMany().HasForeignKey(e => e.id_Facial),
                 r => r.HasOne<Acesso>().WithMany().HasForeignKey(e => e.id_Acesso));

            // Each category-configuration row points back to its Acesso through id_Acesso and
            // exposes it via its Acesso navigation.
            builder.HasMany(a => a.ConfiguracoesCategoriasAcessos).WithOne(c => c.Acesso).HasForeignKey(c => c.id_Acesso);
        }
    }
}
