/*
 * Maps EquipamentoFacial and its four vendor subclasses onto one SQL Server table,
 * TB_EQUIPAMENTOFACIAL in schema DBO, for Entity Framework Core. Configure runs when the model is
 * built. It first sets the table-per-hierarchy layout, then the column name, SQL type, length and
 * nullability of each property, and then the links to the device type, pending items, area,
 * accesses and access logs. The column id_TipoFacial has two roles at once: it is the
 * discriminator for the subclass and the foreign key to the device type, so one value drives both.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Models.EquipamentosFaciais;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Infra.Persistence.Configurations
{
    public class EquipamentoFacialConfigurations : IEntityTypeConfiguration<EquipamentoFacial>
    {
        public void Configure(EntityTypeBuilder<EquipamentoFacial> builder) {

            // All subclasses share this table. On read, EF Core picks the CLR type from the
            // integer in id_TipoFacial, so a row holding 3 becomes EquipamentoFacialDahua, and
            // saving a new EquipamentofacialIntelbras writes 4. A new subclass needs its own
            // HasValue here with an unused number.
            builder.ToTable("TB_EQUIPAMENTOFACIAL", "DBO")
                 .UseTphMappingStrategy()
                 .HasDiscriminator<int>("id_TipoFacial")
                 .HasValue<EquipamentoFacialJVT>(1)
                 .HasValue<EquipamentoFacialHikivision>(2)
                 .HasValue<EquipamentoFacialDahua>(3)
                 .HasValue<EquipamentofacialIntelbras>(4);

            // HasName sets the name of the primary key constraint, here the same as the column.
            builder.HasKey(k => new { k.id_Facial }).HasName("id_Facial");
            // This is a SQL Server identity with seed 1 and step 1, so the database assigns
            // id_Facial on insert: the first row gets 1 and the next gets 2.
            builder.Property(p => p.id_Facial).HasColumnName("id_Facial").HasColumnType("INT").UseIdentityColumn(1L, 1);
            builder.Property(p => p.dsc_Facial).HasColumnName("dsc_Facial").HasColumnType("NVARCHAR(30)")
                .HasMaxLength(30).IsRequired(true);
            // This is also mapped as a plain required property, because the discriminator above
            // and the foreign key to TipoEquipamentoFacial below both use this column.
            builder.Property(p => p.id_TipoFacial).HasColumnName("id_TipoFacial").HasColumnType("INT").IsRequired(true);
            builder.Property(p => p.dsc_URL).HasColumnName("dsc_URL").HasColumnType("NVARCHAR(200)")
                .HasMaxLength(200).IsRequired(true);
            builder.Property(p => p.dsc_Observacao).HasColumnName("dsc_Observacao").HasColumnType("NVARCHAR(200)")
                .HasMaxLength(200).IsRequired(false);
            builder.Property(p => p.ind_Ativo).HasColumnName("ind_Ativo").HasColumnType("SMALLINT").IsRequired(true);            
            builder.Property(p => p.dsc_Porta).HasColumnName("dsc_Porta").HasColumnType("NVARCHAR(20)")
                .HasMaxLength(20).IsRequired(false);
            builder.Property(p => p.dsc_User).HasColumnName("dsc_User").HasColumnType("NVARCHAR(50)")
                .HasMaxLength(50).IsRequired(true);
            builder.Property(p => p.dsc_Senha).HasColumnName("dsc_Senha").HasColumnType("NVARCHAR(MAX)")
                .IsRequired(true);
            builder.Property(p => p.ind_PassagemAutomatica).HasColumnName("ind_PassagemAutomatica").HasColumnType("SMALLINT").IsRequired(true);
            builder.Property(p => p.ind_BaixaAutomaticaProvisorio).HasColumnName("ind_BaixaAutomaticaProvisorio").HasColumnType("SMALLINT").IsRequired(true);
            builder.Property(p => p.ind_BaixaAutomaticaVisitante).HasColumnName("ind_BaixaAutomaticaVisitante").HasColumnType("SMALLINT").IsRequired(true);
            builder.Property(p => p.ind_TempoRele).HasColumnName("ind_TempoRele").HasColumnType("INT").IsRequired(true);
            builder.Property(p => p.dsc_ServidorEventos).HasColumnName("dsc_ServidorEventos").HasColumnType("NVARCHAR(200)")
                .HasMaxLength(200).IsRequired(false);
            // The date and time are kept as text of at most 14 characters, not as a date column,
            // so the database compares and sorts them as strings.
            builder.Property(p => p.dsc_DataHoraOffline).HasColumnName("dsc_DataHoraOffline").HasColumnType("NVARCHAR(14)")
                .HasMaxLength(14).IsRequired(false);
            builder.Property(p => p.dsc_DataHoraOnline).HasColumnName("dsc_DataHoraOnline").HasColumnType("NVARCHAR(14)")
                .HasMaxLength(14).IsRequired(false);
            builder.Property(p => p.dsc_Series).HasColumnName("dsc_Series").HasColumnType("NVARCHAR(50)")
                .HasMaxLength(50).IsRequired(false);
            // Unlike the other ind_ flags, this column allows NULL.
            builder.Property(p => p.ind_ValidacaoOnline).HasColumnName("ind_ValidacaoOnline").HasColumnType("SMALLINT").IsRequired(false);

            // The foreign key sits on the EquipamentoFacial side, through id_TipoFacial; a type
            // serves many devices.
            builder
                .HasOne(e => e.TipoEquipamentoFacial)
                .WithMany()
                .HasForeignKey(e => e.id_TipoFacial);

            // One device has many PendenciasFacial rows, and each row points back through its own
            // id_Facial.
            builder
                .HasMany(e => e.PendenciasFacial)
                .WithOne(p => p.EquipamentoFacial)
                .HasForeignKey(p => p.id_Facial);

            // This is one-to-one. The string overload names AreaEquipamentoFacial as the dependent
            // type, so id_Facial is the key column on the area side, not on this table.
            builder
                .HasOne(e => e.AreaEquipamentoFacial)
                .WithOne(a => a.EquipamentoFacial)
                .HasForeignKey("AreaEquipamentoFacial", "id_Facial");

            // This is many-to-many through the join entity EquipamentoFacialAcesso. Each join row
            // holds one id_Acesso and one id_Facial, and both collections are loaded from those
            // rows.
            builder
                .HasMany(p => p.Acessos)
                .WithMany(p => p.EquipamentosFaciais)
                .UsingEntity<EquipamentoFacialAcesso>
                (l => l.HasOne<Acesso>().WithMany().HasForeignKey(e => e.id_Acesso),
                 r => r.HasOne<EquipamentoFacial>().WithMany().HasForeignKey(e => e.id_Facial));

            // Each entry in LogAcessos refers to its device through id_Facial, so one device has
            // many log rows.
            builder
               .HasMany(e => e.LogAcessos)
               .WithOne(l => l.EquipamentoFacial)
               .HasForeignKey(l => l.id_Facial);
        }
    }
}
