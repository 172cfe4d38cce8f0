using System.Net;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using PeldeTor.Application.Use_Cases.Funcoes.Queries.GetAllFuncoes;

namespace PeldeTor.API.Tests;

/// <summary>
/// Logging in needs no licence, so these run in the program as started.
/// </summary>
public class LoginTests
{
    [Fact]
    public async Task Administrador_entra_e_recebe_as_suas_funcoes()
    {
        using var api = ApiTConnect.Iniciar();

        var (status, corpo) = await api.LoginAsync();

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.True((bool)corpo!["sucesso"]!);
        Assert.NotEmpty(corpo["dados"]!["funcoes"]!.AsArray());
    }

    [Fact]
    public async Task Senha_errada_e_operador_desconhecido_sao_recusados()
    {
        using var api = ApiTConnect.Iniciar();

        var (status, corpo) = await api.LoginAsync(senha: "errada");
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.False((bool)corpo!["sucesso"]!);

        (status, corpo) = await api.LoginAsync(usuario: "ninguem");
        Assert.Equal(HttpStatusCode.NotFound, status);
        Assert.False((bool)corpo!["sucesso"]!);
    }

    [Fact]
    public async Task Sem_licenca_o_programa_recusa_o_que_nao_e_login_nem_licenca()
    {
        using (var api = ApiTConnect.Iniciar())
        {
            await api.LoginAsync();
            var (status, corpo) = await api.GetAsync("/Funcoes/GetAll");
            Assert.Equal(HttpStatusCode.Unauthorized, status);
            Assert.Contains("licença", (string)corpo!["mensagens"]![0]!["mensagem"]!);

            // So is a request sent to the program's mediator outside an HTTP request.
            using var escopo = api.Services.CreateScope();
            var resultado = await escopo.ServiceProvider.GetRequiredService<ISender>().Send(new GetAllFuncoesQuery());
            Assert.Contains("licença", resultado.Mensagens[0].Mensagem);
        }

        // The same request passes once only LicensePipelineBehavior is left out.
        using (var api = ApiTConnect.IniciarAtrasDaLicenca())
        {
            await api.LoginAsync();
            var (status, _) = await api.GetAsync("/Funcoes/GetAll");
            Assert.Equal(HttpStatusCode.OK, status);
        }
    }
}
