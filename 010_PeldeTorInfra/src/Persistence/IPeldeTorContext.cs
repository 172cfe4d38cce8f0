/*
 * Places the EF Core database context behind an interface that exposes one DbSet per mapped
 * entity, along with SaveChangesAsync, Set<TEntity>, Database and ChangeTracker. The member
 * signatures mirror those of DbContext, so a DbContext subclass that declares these DbSet
 * properties meets the interface through its inherited members. Because the interface extends
 * IAsyncDisposable, the owner can release it with await using.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Cartoes;
using PeldeTor.Domain.Models.EquipamentosFaciais;
using PeldeTor.Domain.Models.Pessoas;

namespace PeldeTor.Infra.Persistence
{
    public interface IPeldeTorContext : IAsyncDisposable
    {
        DbSet<Acesso> Acessos { get; }
        DbSet<Area> Areas { get; }
        DbSet<AreaEquipamentoFacial> AreasEquipamentosFaciais { get; }
        DbSet<AreaPessoa> AreasPessoas { get; }
        /// <summary>
        /// Cartao and each card model below get separate sets, so each can be queried or added on
        /// its own.
        /// </summary>
        DbSet<Cartao> Cartoes { get; }

        DbSet<CartaoPermanente> CartoesPermanentes { get; }

        DbSet<CartaoProvisorio> CartoesProvisorios { get; }

        DbSet<CartaoVisitante> CartoesVisitantes { get; }

        DbSet<CartaoVeiculo> CartoesVeiculos { get; }

        DbSet<ConfiguracaoCategoria> ConfiguracoesCategorias { get; }
        DbSet<Categoria> Categorias { get; }
        DbSet<CategoriaOperador> CategoriaOperador { get; }
        DbSet<Configuracao> Configuracoes { get; }
        DbSet<Departamento> Departamentos { get; }
        DbSet<DocumentoConfig> DocumentoConfigs { get; }
        DbSet<Empresa> Empresas { get; }
        DbSet<Feriado> Feriados { get; }
        DbSet<Foto> Fotos { get; }
        DbSet<Funcao> Funcoes { get; }
        DbSet<FuncaoOperador> FuncoesOperadores { get; }
        DbSet<Licenciamento> Licenciamentos { get; }
        DbSet<LogAcesso> LogsAcesso { get; }
        DbSet<LogCartao> LogsCartao { get; }
        DbSet<LogOperacao> LogsOperacao { get; }
        DbSet<Mensagem> Mensagens { get; }
        DbSet<Operador> Operadores { get; }
        DbSet<Pessoa> Pessoas { get; }
        DbSet<Visitante> Visitantes { get; }
        DbSet<Funcionario> Funcionarios { get; }
        DbSet<PessoaAcesso> PessoasAcessos { get; }
        DbSet<PessoaCampoConfig> PessoaCampoConfigs { get; }
        DbSet<PessoaDocumento> PessoasDocumentos { get; }

        DbSet<TipoCartao> TiposCartao { get; }

        DbSet<TipoEquipamentoFacial> TiposEquipamentoFacial { get; }

        DbSet<EquipamentoFacial> EquipamentosFaciais { get; }

        DbSet<EquipamentoFacialJVT> EquipamentosFaciaisJVT { get; }

        DbSet<EquipamentoFacialHikivision> EquipamentosFaciaisHikivision { get; }

        DbSet<EquipamentoFacialDahua> EquipamentosFaciaisDahua { get; }

        DbSet<EquipamentofacialIntelbras> EquipamentosFaciaisIntelbras { get; }

        DbSet<PendenciasFacial> PendenciasFacial { get; }

        DbSet<Veiculo> Veiculos { get; }

        /// <summary>
        /// Only the overload that takes a token is declared, so callers must always pass one, using
        /// CancellationToken.None when they have none.
        /// </summary>
        Task<int> SaveChangesAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Set&lt;TEntity&gt; reaches entity types that have no named property here.
        /// </summary>
        DbSet<TEntity> Set<TEntity>() where TEntity : class;

        /// <summary>
        /// Database gives access to transactions, migrations and raw SQL on the underlying
        /// connection.
        /// </summary>
        DatabaseFacade Database { get; }

        /// <summary>
        /// ChangeTracker exposes the state of tracked entities before SaveChangesAsync writes them.
        /// </summary>
        ChangeTracker ChangeTracker { get; }
    }
}
