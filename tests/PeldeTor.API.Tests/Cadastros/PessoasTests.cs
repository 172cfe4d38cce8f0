extern alias tvisit;
using System.Net;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using PeldeTor.Domain.DomainMessages.Errors.Veiculos;

namespace PeldeTor.API.Tests;

/// <summary>
/// POST /Pessoas/Create, PUT Update/{id}, DELETE Delete/{id}, GET GetByID/{id}, GET
/// FiltrarPessoas, POST AceitouTermo, behind the licence check. No facial terminal rows exist,
/// so nothing goes to terminals.
/// </summary>
public class PessoasTests
{
    /// <summary>
    /// Company 1, department 1, category 1 (staff) and 2 (visitors) with every right for the
    /// admin, area 1, schedule 1, document type 1 and custom field 1 (staff, up to 5 characters).
    /// </summary>
    internal static void Cadastros(ApiTConnect api)
    {
        api.Sql("INSERT INTO TB_EMPRESA (id_Empresa, dsc_Empresa, ind_Ativo) VALUES (1, 'Empresa', 1)");
        api.Sql("INSERT INTO TB_DEPARTAMENTO (id_Departamento, dsc_Departamento, ind_Ativo) VALUES (1, 'Portaria', 1)");
        api.Sql("INSERT INTO TB_CATEGORIA (id_Categoria, dsc_Categoria, ind_Visitante, ind_Ativo) VALUES (1, 'Funcionários', 0, 1), (2, 'Visitantes', 1, 1)");
        api.Sql("INSERT INTO TB_CATEGORIAOPERADOR (id_Categoria, id_Operador, ind_Ler, ind_Alterar, ind_Incluir, ind_Deletar) VALUES (1, 1, 1, 1, 1, 1), (2, 1, 1, 1, 1, 1)");
        api.Sql("INSERT INTO TB_AREA (id_Area, dsc_Area, ind_Ativo, ind_AntiDuplaEntrada, ind_Externo) VALUES (1, 'Recepção', 1, 0, 0)");
        api.Sql("INSERT INTO TB_ACESSO (id_Acesso, dsc_Acesso, hr_HoraInicial, hr_HoraFinal) VALUES (1, 'Comercial', '0800', '1800')");
        api.Sql("INSERT INTO TB_DOCUMENTOCONFIG (id_DocumentoConfig, dsc_Documento) VALUES (1, 'CPF')");
        api.Sql("INSERT INTO TB_CONFIGURACAO (id_Configuracao, dsc_Parametro, dsc_TamanhoCampo, ind_Habilitado, ind_Obrigatorio, ind_Pessoa, ind_Visitante) VALUES (1, 'Ramal', 5, 1, 0, 1, 0)");
    }

    /// <summary>Logs in as "semfuncao", an active operator holding no function nor category (password "admin").</summary>
    internal static Task<(HttpStatusCode, JsonNode?)> EntrarSemFuncoesAsync(ApiTConnect api)
    {
        api.Sql("INSERT INTO TB_OPERADOR (dsc_Nome, dsc_Senha, ind_Ativo, ind_TrocarSenha) SELECT 'semfuncao', dsc_Senha, 1, 0 FROM TB_OPERADOR WHERE id_Operador = 1");
        return api.LoginAsync("semfuncao");
    }

    /// <summary>The rows of a query, each column as text (null as "").</summary>
    internal static List<string> Linhas(ApiTConnect api, string sql)
    {
        using var conexao = new SqliteConnection($"Data Source={api.Banco}");
        conexao.Open();
        using var comando = conexao.CreateCommand();
        comando.CommandText = sql;
        using var leitor = comando.ExecuteReader();
        var linhas = new List<string>();
        while (leitor.Read())
            linhas.Add(string.Join("|", Enumerable.Range(0, leitor.FieldCount).Select(leitor.GetValue)));
        return linhas;
    }

    /// <summary>The body of Create (Update reads the same fields and takes the PIN from the route).</summary>
    static object Pessoa(string PIN, string nome, string documento, string ramal, int[] areas, int[]? acessos = null) => new
    {
        PIN, Categoria = 1, Empresa = 1, Departamento = 1, Nome = nome, Ativo = 1, Email = "ana@exemplo.com", Visitante = 0,
        Areas = areas, Acessos = acessos ?? [1],
        Documentos = new[] { new { id_DocumentoConfig = 1, dsc_NumDocumento = documento, dt_Validade = "20301231" } },
        CamposCustomizaveis = new[] { new { id_Configuracao = 1, PIN, Valor = ramal } }
    };

    [Fact]
    public async Task Pessoa_criada_lida_filtrada_alterada_aceita_o_termo_e_e_excluida()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        Cadastros(api);
        await api.LoginAsync();

        var (status, corpo) = await api.PostAsync("/Pessoas/Create", Pessoa("100", "Ana", "123", "42", [1]));
        Assert.Equal(HttpStatusCode.Created, status);
        Assert.Equal("Ana", (string?)corpo!["dados"]!["nome"]);
        Assert.Equal(["100|1|1|1|Ana|ana@exemplo.com|0|0"], Linhas(api, "SELECT PIN, id_Categoria, id_Empresa, id_Departamento, dsc_Nome, dsc_Email, ind_Visitante, ind_Termo FROM TB_PESSOA"));
        Assert.Equal(["1|100"], Linhas(api, "SELECT id_Area, PIN FROM TB_AREAPESSOA"));
        Assert.Equal(["1|100"], Linhas(api, "SELECT id_Acesso, PIN FROM TB_PESSOAACESSO"));
        Assert.Equal(["1|100|123|20301231"], Linhas(api, "SELECT id_DocumentoConfig, PIN, dsc_NumDocumento, dt_Validade FROM TB_PESSOADOCUMENTO"));
        Assert.Equal(["1|100|42"], Linhas(api, "SELECT id_Configuracao, PIN, dsc_Campo FROM TB_PESSOACAMPOCONFIG"));

        (status, corpo) = await api.GetAsync("/Pessoas/GetByID/100");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("123", (string?)corpo!["dados"]!["documentos"]![0]!["dsc_NumDocumento"]);
        Assert.Equal("42", (string?)corpo["dados"]!["camposCustomizaveis"]![0]!["valor"]);
        Assert.Equal(1, (int)corpo["dados"]!["areas"]![0]!["id"]!);

        (status, corpo) = await api.GetAsync("/Pessoas/FiltrarPessoas?tipoFiltro=Nome&filtro=ana&start=0&limit=10");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("Ana", (string?)corpo!["dados"]!.AsArray().Single()!["nome"]);

        // Areas sent empty are cleared; the document and the custom field are replaced.
        (status, corpo) = await api.PutAsync("/Pessoas/Update/100", Pessoa("100", "Ana Maria", "456", "43", []));
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(["Ana Maria"], Linhas(api, "SELECT dsc_Nome FROM TB_PESSOA"));
        Assert.Empty(Linhas(api, "SELECT * FROM TB_AREAPESSOA"));
        Assert.Equal(["456"], Linhas(api, "SELECT dsc_NumDocumento FROM TB_PESSOADOCUMENTO"));
        Assert.Equal(["43"], Linhas(api, "SELECT dsc_Campo FROM TB_PESSOACAMPOCONFIG"));

        // The stored card sent again with no photo list: the photos are kept.
        api.Sql("INSERT INTO TB_CARTAO (id_Cartao, id_TipoCartao, PIN, dsc_Numero, dsc_Interno, dt_Validade, ind_Ativo) VALUES (50, 1, '100', '777', '777', '20991231', 1)");
        api.Sql("INSERT INTO TB_FOTO (PIN, dsc_HashFoto, dsc_Sequencia) VALUES ('100', x'FFD8', 1)");
        (status, _) = await api.PutAsync("/Pessoas/Update/100", new { Categoria = 1, Empresa = 1, Departamento = 1, Nome = "Ana Maria", Ativo = 1, Visitante = 0,
            Cartoes = new[] { new { ID = 50, TipoCartao = 1, PIN = "100", Interno = "777", Externo = "777", Validade = "20991231", Ativo = 1 } } });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(["1"], Linhas(api, "SELECT COUNT(*) FROM TB_FOTO"));

        // The same filter again: the update cleared the cached page.
        (_, corpo) = await api.GetAsync("/Pessoas/FiltrarPessoas?tipoFiltro=Nome&filtro=ana&start=0&limit=10");
        Assert.Equal("Ana Maria", (string?)corpo!["dados"]![0]!["nome"]);
        (_, corpo) = await api.GetAsync("/Pessoas/FiltrarPessoas?visitantes=1&start=0&limit=10");
        Assert.Empty(corpo!["dados"]!.AsArray());

        (status, _) = await api.PostAsync("/Pessoas/AceitouTermo", new { PIN = "100" });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(["1"], Linhas(api, "SELECT ind_Termo FROM TB_PESSOA"));

        (status, _) = await api.DeleteAsync("/Pessoas/Delete/100");
        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Empty(Linhas(api, "SELECT * FROM TB_PESSOA"));
        Assert.Empty(Linhas(api, "SELECT PIN FROM TB_PESSOADOCUMENTO UNION ALL SELECT PIN FROM TB_PESSOACAMPOCONFIG"));

        // Each change is logged under its function (Registrar_Pessoa, Pessoas, PessoasDeletar).
        Assert.Equal(["56", "54", "54", "55"], Linhas(api, "SELECT id_Funcao FROM TB_LOGOPERACAO WHERE dsc_Operacao LIKE '%PIN%100%' ORDER BY id_LogOperacao"));
    }

    [Fact]
    public async Task Pedidos_recusados_pelos_validadores_e_PIN_desconhecido()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        Cadastros(api);
        await api.LoginAsync();
        Assert.Equal(HttpStatusCode.Created, (await api.PostAsync("/Pessoas/Create", Pessoa("100", "Ana", "123", "42", [1]))).Item1);

        // Same PIN, same document, unknown schedule, over-long custom field.
        var (status, corpo) = await api.PostAsync("/Pessoas/Create", Pessoa("100", "Bia", "123", "123456", [1], [99]));
        Assert.Equal(HttpStatusCode.BadRequest, status);
        var mensagens = corpo!["mensagens"]!.AsArray().Select(m => (string)m!["mensagem"]!).ToList();
        Assert.Contains("Já existe uma pessoa com o PIN 100.", mensagens);
        Assert.Contains("O documento 123 já está associado a outra pessoa.", mensagens);
        Assert.Contains("O acesso com ID 99 não foi encontrado.", mensagens);
        Assert.Contains(mensagens, m => m.Contains("O tamanho máximo do campo Ramal é 5"));

        // An unknown vehicle on create, an unknown card on update.
        (status, corpo) = await api.PostAsync("/Pessoas/Create", new { PIN = "102", Categoria = 1, Nome = "Davi", Ativo = 1, Visitante = 0, Veiculos = new[] { 99 } });
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Contains(corpo!["mensagens"]!.AsArray(), m => (string)m!["mensagem"]! == VeiculosErrors.VeiculoNaoEncontrado(99));
        (status, _) = await api.PutAsync("/Pessoas/Update/100", new { Categoria = 1, Nome = "Ana", Visitante = 0,
            Cartoes = new[] { new { ID = 999, TipoCartao = 1, PIN = "100", Interno = "1", Externo = "1", Validade = "20991231", Ativo = 1 } } });
        Assert.Equal(HttpStatusCode.BadRequest, status);

        Assert.Equal(HttpStatusCode.NotFound, (await api.GetAsync("/Pessoas/GetByID/999")).Status);
        Assert.Equal(HttpStatusCode.NotFound, (await api.PutAsync("/Pessoas/Update/999", new { Categoria = 1, Nome = "X", Visitante = 0 })).Status);
        Assert.Equal(HttpStatusCode.NotFound, (await api.DeleteAsync("/Pessoas/Delete/999")).Status);
        Assert.Equal(HttpStatusCode.NotFound, (await api.PostAsync("/Pessoas/AceitouTermo", new { PIN = "999" })).Status);

        // A required custom field left out.
        api.Sql("UPDATE TB_CONFIGURACAO SET ind_Obrigatorio = 1");
        (status, corpo) = await api.PostAsync("/Pessoas/Create", new { PIN = "101", Categoria = 1, Nome = "Caio", Ativo = 1, Visitante = 0 });
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Equal("O campo Ramal é obrigatorio.", (string?)corpo!["mensagens"]![0]!["mensagem"]);
        Assert.Equal(["100"], Linhas(api, "SELECT PIN FROM TB_PESSOA"));
    }

    [Fact]
    public async Task Operador_sem_funcoes_nao_cria_le_nem_exclui_pessoas()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        Cadastros(api);
        api.Sql("INSERT INTO TB_PESSOA (PIN, id_Categoria, dsc_Nome, ind_Ativo, ind_Visitante, ind_DadosSensiveis, ind_Termo, ind_DuplaEntrada) VALUES ('100', 1, 'Ana', 1, 0, 0, 0, 0)");
        await EntrarSemFuncoesAsync(api);

        var (status, corpo) = await api.PostAsync("/Pessoas/Create", Pessoa("101", "Bia", "456", "1", [1]));
        Assert.Equal(HttpStatusCode.Unauthorized, status);
        Assert.Contains("O operador semfuncao não tem permissão para criar novas pessoas no sistema.", corpo!["mensagens"]!.AsArray().Select(m => (string)m!["mensagem"]!));
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.GetAsync("/Pessoas/FiltrarPessoas?start=0&limit=10")).Status);
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.DeleteAsync("/Pessoas/Delete/100")).Status);
        Assert.Equal(["100"], Linhas(api, "SELECT PIN FROM TB_PESSOA"));
    }

    [Fact]
    public async Task Com_condominio_TVisit_a_pessoa_criada_e_alterada_vai_ao_TVisit()
    {
        var porta = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        porta.Start();
        var numero = ((IPEndPoint)porta.LocalEndpoint).Port;
        porta.Stop();
        await using var tvisit = tvisit::TVisit.Servidor.Build(numero);
        await tvisit.StartAsync();

        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        Cadastros(api);
        var configuracao = Path.Combine(Path.GetDirectoryName(api.Banco)!, "appsettings.json");
        var json = JsonNode.Parse(File.ReadAllText(configuracao))!;
        json["APISettings"]!["idCondominioTVisit"] = 7;
        json["APISettings"]!["urlTVisit"] = $"http://127.0.0.1:{numero}/";
        File.WriteAllText(configuracao, json.ToJsonString());
        await api.LoginAsync();

        Assert.Equal(HttpStatusCode.Created, (await api.PostAsync("/Pessoas/Create", Pessoa("100", "Ana", "123", "42", [1]))).Item1);
        var pessoas = tvisit.Services.GetRequiredService<tvisit::TVisit.Pessoas>();
        Assert.Equal(new tvisit::TVisit.PessoaTVisit("100", "Ana", true, "ana@exemplo.com", 7), pessoas[(7, "100")]);

        Assert.Equal(HttpStatusCode.OK, (await api.PutAsync("/Pessoas/Update/100", Pessoa("100", "Ana Maria", "123", "42", [1]))).Status);
        Assert.Equal("Ana Maria", pessoas.Single().Value.Nome);
    }
}
