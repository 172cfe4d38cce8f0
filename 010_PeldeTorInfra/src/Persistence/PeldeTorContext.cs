/*
 * Maps the domain entities onto a database through EF Core, choosing SQLite or SQL Server from the
 * injected connection settings. OnConfiguring runs first and records the choice in _isSqlite, and
 * OnModelCreating reads that flag to clear schemas for SQLite or apply DBO for SQL Server. Table
 * names start as each entity's display name and are then overridden by the assembly configurations
 * and by explicit mappings that put several entity types into TB_PESSOA, TB_CARTAO and
 * TB_EQUIPAMENTOFACIAL. By default EF Core builds the model once per context type and caches it,
 * so the flag seen by the first instance decides the schema for later instances.
 */
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Cartoes;
using PeldeTor.Domain.Models.EquipamentosFaciais;
using Visitante = PeldeTor.Domain.Models.Pessoas.Visitante;
using Funcionario = PeldeTor.Domain.Models.Pessoas.Funcionario;
using PeldeTor.Infra.Settings;
using System.Diagnostics.CodeAnalysis;

namespace PeldeTor.Infra.Persistence
{
    public class PeldeTorContext : DbContext, IPeldeTorContext
    {
        /// <summary>
        /// Applied to the shared-table mappings in OnModelCreating whenever the provider is SQL
        /// Server.
        /// </summary>
        public const string DefaultSchema = "DBO";
        private readonly ConnectionStrings _connectionStrings;
        /// <summary>
        /// Set only in OnConfiguring and read in OnModelCreating. If options arrive already
        /// configured, it stays false and the SQL Server schema is used.
        /// </summary>
        private bool _isSqlite;

        /// <summary>
        /// Receives the ConnectionStrings singleton bound from configuration at startup, and the
        /// provider decision waits until OnConfiguring.
        /// </summary>
        public PeldeTorContext(ConnectionStrings connectionStrings) {
            _connectionStrings = connectionStrings;
        }

        #region DbSets

        #region Access

        public DbSet<Acesso> Acessos { get; set; }

        #endregion

        #region Area

        public DbSet<Area> Areas { get; set; }

        #endregion

        #region AreaEquipamentoFacial

        public DbSet<AreaEquipamentoFacial> AreasEquipamentosFaciais { get; set; }

        #endregion

        #region Access

        public DbSet<AreaPessoa> AreasPessoas { get; set; }

        #endregion

        #region Cartao

        public DbSet<Cartao> Cartoes { get; set; }
        /// <summary>
        /// Card subtypes beside the Cartao base set, and all four are mapped to TB_CARTAO in
        /// OnModelCreating.
        /// </summary>
        public DbSet<CartaoPermanente> CartoesPermanentes { get; set; }
        public DbSet<CartaoProvisorio> CartoesProvisorios { get; set; }
        public DbSet<CartaoVisitante> CartoesVisitantes { get; set; }
        public DbSet<CartaoVeiculo> CartoesVeiculos { get; set; }

        #endregion

        #region Categoria & Operacao

        public DbSet<ConfiguracaoCategoria> ConfiguracoesCategorias { get; set; }
        public DbSet<Categoria> Categorias { get; set; }
        public DbSet<CategoriaOperador> CategoriaOperador { get; set; }

        #endregion

        #region Configuracao

        public DbSet<Configuracao> Configuracoes { get; set; }

        #endregion

        #region Departamento

        public DbSet<Departamento> Departamentos { get; set; }

        #endregion

        #region DocumentoConfig

        public DbSet<DocumentoConfig> DocumentoConfigs { get; set; }

        #endregion

        #region Empresa

        public DbSet<Empresa> Empresas { get; set; }

        #endregion

        #region Feriado

        public DbSet<Feriado> Feriados { get; set; }

        #endregion

        #region Foto

        public DbSet<Foto> Fotos { get; set; }

        #endregion

        #region Funcao

        public DbSet<Funcao> Funcoes { get; set; }
        public DbSet<FuncaoOperador> FuncoesOperadores { get; set; }

        #endregion

        #region Licenciamento

        public DbSet<Licenciamento> Licenciamentos { get; set; }

        #endregion

        #region LogAcesso

        public DbSet<LogAcesso> LogsAcesso { get; set; }

        #endregion

        #region LogCartao

        public DbSet<LogCartao> LogsCartao { get; set; }

        #endregion

        #region LogOperacao

        public DbSet<LogOperacao> LogsOperacao { get; set; }

        #endregion

        #region Mensagem

        public DbSet<Mensagem> Mensagens { get; set; }

        #endregion

        #region Operador

        public DbSet<Operador> Operadores { get; set; }

        #endregion

        #region Pessoa

        public DbSet<Pessoa> Pessoas { get; set; }
        public DbSet<Visitante> Visitantes { get; set; }
        public DbSet<Funcionario> Funcionarios { get; set; }

        #endregion

        #region PessoaAcesso

        public DbSet<PessoaAcesso> PessoasAcessos { get; set; }

        #endregion

        #region PessoaCampoConfig

        public DbSet<PessoaCampoConfig> PessoaCampoConfigs { get; set; }

        #endregion

        #region PessoaDocumento

        public DbSet<PessoaDocumento> PessoasDocumentos { get; set; }

        #endregion

        #region TipoCartao

        public DbSet<TipoCartao> TiposCartao { get; set; }

        #endregion

        #region TipoEquipamentoFacial

        public DbSet<TipoEquipamentoFacial> TiposEquipamentoFacial { get; set; }

        #endregion

        #region EquipamentoFacial

        public DbSet<EquipamentoFacial> EquipamentosFaciais { get; set; }
        public DbSet<EquipamentoFacialJVT> EquipamentosFaciaisJVT { get; set; }
        public DbSet<EquipamentoFacialHikivision> EquipamentosFaciaisHikivision { get; set; }
        public DbSet<EquipamentoFacialDahua> EquipamentosFaciaisDahua { get; set; }
        public DbSet<EquipamentofacialIntelbras> EquipamentosFaciaisIntelbras { get; set; }

        #endregion

        #region PendenciaFacial

        public DbSet<PendenciasFacial> PendenciasFacial { get; set; }

        #endregion

        #region Veiculo

        public DbSet<Veiculo> Veiculos { get; set; }

        #endregion

        #endregion

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Options supplied from outside take precedence, and only when none exist does the
            // context pick a provider itself.
            if (!optionsBuilder.IsConfigured)
            {
                _isSqlite = _connectionStrings.IsSqlite();

                if (_isSqlite)
                {
                    optionsBuilder.UseSqlite(_connectionStrings.GetNormalizedSqliteConnectionString());
                }
                else
                {
                    optionsBuilder.UseSqlServer(_connectionStrings.SqlServer,
                        options =>
                        {
                            // Retries transient SQL Server failures up to three times. With a
                            // retrying strategy, transactions started by the caller must run
                            // inside the execution strategy, or EF Core throws.
                            options.EnableRetryOnFailure(3);
                        });
                }
            }

            base.OnConfiguring(optionsBuilder);
        }

        protected override void OnModelCreating([NotNull] ModelBuilder modelBuilder)
        {
            // Runs before the assembly configurations so that any ToTable they declare overrides
            // the display-name default.
            modelBuilder.RemovePluralizingTableNameConvention();

            // Applies every IEntityTypeConfiguration found in this assembly.
            modelBuilder.ApplyConfigurationsFromAssembly(GetType().Assembly);

            if (_isSqlite)
            {
                // SQLite has no schemas, so any schema set by the configurations above is cleared
                // on every entity type.
                foreach (var entityType in modelBuilder.Model.GetEntityTypes())
                {
                    entityType.SetSchema(null);
                }
            }

            // Usar schema DBO quando SQL Server, desabilitar schema se SQLite
            var schema = _isSqlite ? null : DefaultSchema;

            // Both person types share TB_PESSOA, so their rows live in one table.
            modelBuilder.Entity<Funcionario>().ToTable("TB_PESSOA", schema);
            modelBuilder.Entity<Visitante>().ToTable("TB_PESSOA", schema);

            // Many-to-many through the VisitanteVisitado join entity, where dsc_PINVisitante
            // references the Visitante and dsc_PINVisitado the Funcionario.
            modelBuilder.Entity<Funcionario>()
                .HasMany(p => p.Visitantes)
                .WithMany(p => p.Funcionarios)
                .UsingEntity<VisitanteVisitado>(
                    l => l.HasOne<Visitante>().WithMany().HasForeignKey(v => v.dsc_PINVisitante),
                    r => r.HasOne<Funcionario>().WithMany().HasForeignKey(v => v.dsc_PINVisitado));


            // The same relationship seen from the Visitante side. Its foreign keys must match the
            // block above, with dsc_PINVisitado pointing to Funcionario and dsc_PINVisitante to
            // Visitante.
            modelBuilder.Entity<Visitante>()
                 .HasMany(p => p.Funcionarios)
                 .WithMany(p => p.Visitantes)
                 .UsingEntity<VisitanteVisitado>(
                 l => l.HasOne<Funcionario>().WithMany().HasForeignKey(v => v.dsc_PINVisitado),
                 r => r.HasOne<Visitante>().WithMany().HasForeignKey(v => v.dsc_PINVisitante));


            // The four card subtypes share TB_CARTAO.
            modelBuilder.Entity<CartaoPermanente>().ToTable("TB_CARTAO", schema);
            modelBuilder.Entity<CartaoProvisorio>().ToTable("TB_CARTAO", schema);
            modelBuilder.Entity<CartaoVisitante>().ToTable("TB_CARTAO", schema);
            modelBuilder.Entity<CartaoVeiculo>().ToTable("TB_CARTAO", schema);

            // The four facial equipment subtypes share TB_EQUIPAMENTOFACIAL and follow the same
            // schema rule as the tables above.
            modelBuilder.Entity<EquipamentoFacialJVT>().ToTable("TB_EQUIPAMENTOFACIAL", schema);
            modelBuilder.Entity<EquipamentoFacialHikivision>().ToTable("TB_EQUIPAMENTOFACIAL", schema);
            modelBuilder.Entity<EquipamentoFacialDahua>().ToTable("TB_EQUIPAMENTOFACIAL", schema);
            modelBuilder.Entity<EquipamentofacialIntelbras>().ToTable("TB_EQUIPAMENTOFACIAL", schema);

            base.OnModelCreating(modelBuilder);
        }
    }
}
