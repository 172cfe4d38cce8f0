using System.Net;
using System.Text.Json.Nodes;
using Microsoft.Extensions.DependencyInjection;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.API.Tests;

/// <summary>
/// Operators, their functions and categories, password reset and sessions, behind the licence
/// check (none of these jobs reads the licensed limits); logging out in the program as started.
/// </summary>
public class OperadoresTests
{
    static string Codificar(ApiTConnect api, string senha)
    {
        using var escopo = api.Services.CreateScope();
        return escopo.ServiceProvider.GetRequiredService<ICriptografiaService>().Criptografar(senha);
    }

    static object Operador(ApiTConnect api, string nome, string senha = "joao") => new
    {
        nome, descricao = "portaria", ativo = 1, coacao = 0, trocarSenha = 0, funcaoAutomatica = 0, senha = Codificar(api, senha)
    };

    [Fact]
    public async Task Operador_e_criado_lido_alterado_e_apagado()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();

        var (status, corpo) = await api.PostAsync("/Operadores/Create", Operador(api, "joao"));
        Assert.Equal(HttpStatusCode.Created, status);
        var id = (int)corpo!["dados"]!["id"]!;

        (status, _) = await api.PutAsync($"/Operadores/Update/{id}", new { nome = "joao.silva", descricao = "recepção", ativo = 0 });
        Assert.Equal(HttpStatusCode.OK, status);

        (status, corpo) = await api.GetAsync($"/Operadores/GetByID/{id}");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("joao.silva", (string)corpo!["dados"]!["nome"]!);
        Assert.Equal("recepção", (string)corpo["dados"]!["descricao"]!);
        Assert.Equal(0, (int)corpo["dados"]!["ativo"]!);

        (status, corpo) = await api.GetAsync("/Operadores/GetAll");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(["admin", "joao.silva"], corpo!["dados"]!.AsArray().Select(o => (string)o!["nome"]!).Order());

        // A second operator under a taken name is refused.
        (status, _) = await api.PostAsync("/Operadores/Create", Operador(api, "JOAO.SILVA"));
        Assert.Equal(HttpStatusCode.BadRequest, status);

        (status, _) = await api.DeleteAsync($"/Operadores/Delete/{id}");
        Assert.Equal(HttpStatusCode.NoContent, status);
        (status, _) = await api.GetAsync($"/Operadores/GetByID/{id}");
        Assert.Equal(HttpStatusCode.NotFound, status);
    }

    [Fact]
    public async Task Funcoes_e_categorias_sao_atribuidas_e_o_operador_so_faz_o_que_elas_permitem()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();
        api.Sql("INSERT INTO TB_CATEGORIA (id_Categoria, dsc_Categoria, ind_Visitante, ind_Ativo) VALUES (7, 'Moradores', 0, 1)");

        var (status, corpo) = await api.GetAsync("/Funcoes/GetAll");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(Enum.GetValues<FuncoesEnum>().Distinct().Count(), corpo!["dados"]!.AsArray().Count);

        (_, corpo) = await api.PostAsync("/Operadores/Create", Operador(api, "joao"));
        var id = (int)corpo!["dados"]!["id"]!;

        (status, _) = await api.PostAsync("/Operadores/AdicionarFuncoesAoOperador", new
        {
            id_Operador = id,
            funcoes = new[] { new { funcao = (int)FuncoesEnum.GERENCIAR_OPERADOR, ler = 1, alterar = 0, incluir = 0, deletar = 0 } }
        });
        Assert.Equal(HttpStatusCode.OK, status);

        (status, _) = await api.PostAsync("/Operadores/AdicionarCategoriasAoOperador", new
        {
            id_Operador = id,
            categorias = new[] { new { categoria = 7, ler = 1, alterar = 1, incluir = 0, deletar = 0 } }
        });
        Assert.Equal(HttpStatusCode.OK, status);

        // Granting a function the operator holds updates its flags instead of adding a row.
        (status, _) = await api.PostAsync("/Operadores/AdicionarFuncoesAoOperador", new
        {
            id_Operador = id,
            funcoes = new[] { new { funcao = (int)FuncoesEnum.GERENCIAR_OPERADOR, ler = 1, alterar = 1, incluir = 0, deletar = 0 } }
        });
        Assert.Equal(HttpStatusCode.OK, status);

        (status, corpo) = await api.GetAsync($"/Operadores/GetByID/{id}");
        var funcao = Assert.Single(corpo!["dados"]!["funcoes"]!.AsArray())!;
        Assert.Equal((int)FuncoesEnum.GERENCIAR_OPERADOR, (int)funcao["funcao"]!);
        Assert.Equal(1, (int)funcao["alterar"]!);
        Assert.Equal(7, (int)corpo["dados"]!["categorias"]![0]!["categoria"]!);
        Assert.Equal(1, (int)corpo["dados"]!["categorias"]![0]!["alterar"]!);

        // Logged in as joao: reading operators is granted, creating one is not.
        await api.LoginAsync("joao", "joao");
        (status, _) = await api.GetAsync("/Operadores/GetAll");
        Assert.Equal(HttpStatusCode.OK, status);
        (status, corpo) = await api.PostAsync("/Operadores/Create", Operador(api, "maria"));
        Assert.Equal(HttpStatusCode.Unauthorized, status);
        Assert.Contains("não tem permissão", (string)corpo!["mensagens"]![0]!["mensagem"]!);
    }

    [Fact]
    public async Task Senha_e_redefinida_seguindo_a_regra_de_senha_forte()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();
        var settings = Path.Combine(Path.GetDirectoryName(api.Banco)!, "appsettings.json");
        var json = JsonNode.Parse(File.ReadAllText(settings))!;
        json["APISettings"]!["senhaForte"] = true;
        File.WriteAllText(settings, json.ToJsonString());

        object Pedido(string atual, string nova, string confirmar) => new
        {
            senhaAtual = Codificar(api, atual), senhaNova = Codificar(api, nova), senhaNovaConfirmar = Codificar(api, confirmar)
        };

        var (status, _) = await api.PostAsync("/Operadores/RefinirSenha", Pedido("admin", "fraca", "fraca"));
        Assert.Equal(HttpStatusCode.BadRequest, status);
        (status, _) = await api.PostAsync("/Operadores/RefinirSenha", Pedido("errada", "Forte#123", "Forte#123"));
        Assert.Equal(HttpStatusCode.BadRequest, status);
        (status, _) = await api.PostAsync("/Operadores/RefinirSenha", Pedido("admin", "Forte#123", "Outra#123"));
        Assert.Equal(HttpStatusCode.BadRequest, status);

        (status, _) = await api.PostAsync("/Operadores/RefinirSenha", Pedido("admin", "Forte#123", "Forte#123"));
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(HttpStatusCode.BadRequest, (await api.LoginAsync()).Status);
        Assert.Equal(HttpStatusCode.OK, (await api.LoginAsync(senha: "Forte#123")).Status);
    }

    [Fact]
    public async Task Operador_logado_aparece_online()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();

        var (status, corpo) = await api.GetAsync("/Operadores/OperadoresOnline");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains(corpo!["dados"]!.AsArray(), o => (string)o!["operador"]! == "admin" && (string)o["ip"]! == "127.0.0.1");
    }

    /// <summary>
    /// Logging out ends a session and frees the seat the licensed simultaneous-user limit counts,
    /// so, like logging in, it runs in the program as started, with no licence.
    /// </summary>
    [Fact]
    public async Task Logout_encerra_a_sessao_mesmo_sem_licenca()
    {
        using var api = ApiTConnect.Iniciar();
        await api.LoginAsync();

        var (status, _) = await api.GetAsync("/Auth/Logout");
        Assert.Equal(HttpStatusCode.OK, status);

        using (var escopo = api.Services.CreateScope())
            Assert.DoesNotContain(ApiTConnect.Admin, escopo.ServiceProvider.GetRequiredService<ISessionService>().GetUsuariosOnline().Keys);
        // A job that needs no licence now finds no operator.
        (status, var corpo) = await api.GetAsync("/Licenca/GetIdServidor");
        Assert.Equal(HttpStatusCode.Unauthorized, status);
        Assert.DoesNotContain("licença", (string)corpo!["mensagens"]![0]!["mensagem"]!);
    }
}
