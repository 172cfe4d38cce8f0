using System.Net;
using Microsoft.Extensions.DependencyInjection;
using PeldeTor.Domain.DomainMessages.Errors.Cartoes;
using PeldeTor.Domain.DomainMessages.Errors.Licenciamento;
using PeldeTor.Domain.DomainMessages.LogOperacao.Cartoes;
using PeldeTor.Domain.DomainMessages.Warnings;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.API.Tests;

/// <summary>
/// Cards: behind the licence check, with the licensed model (LicencaDeTeste) that the card limit
/// is read from. No terminal rows exist, so the write-off tells no terminal.
/// </summary>
public class CartoesTests
{
    static async Task<ApiTConnect> IniciarAsync()
    {
        var api = ApiTConnect.IniciarAtrasDaLicenca(s => s.AddScoped<ILicenciamentoRepository, LicencaDeTeste>());
        await api.LoginAsync();
        DadosRelatorios.Cadastros(api);
        return api;
    }

    [Fact]
    public async Task Cria_uma_faixa_por_tipo_e_filtra_por_tipo_ativo_e_pagina()
    {
        using var api = await IniciarAsync();

        var (status, corpo) = await api.PostAsync("/Cartoes/CriarCartoes", new { cartaoInicial = "0000001000", quantidade = 3, tipo = 1, validade = "20301231" });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(["1000", "1001", "1002"], DadosRelatorios.Campo(corpo, "externo"));
        (status, _) = await api.PostAsync("/Cartoes/CriarCartoes", new { cartaoInicial = "0000002000", quantidade = 2, tipo = 3, validade = "20301231" });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("3", api.Valor("SELECT COUNT(*) FROM TB_CARTAO WHERE id_TipoCartao = 1 AND PIN IS NULL AND ind_Ativo = 0 AND dt_Validade = '20301231'"));
        Assert.Equal("0000002001", api.Valor("SELECT MAX(dsc_Interno) FROM TB_CARTAO WHERE id_TipoCartao = 3"));

        (_, corpo) = await api.GetAsync("/Cartoes/FiltrarCartoes?tipo=Permanente&start=1&limit=1");
        Assert.Equal(["0000001001"], DadosRelatorios.Campo(corpo, "interno"));
        Assert.Equal(3, (int)corpo!["quantidade"]!);
        (_, corpo) = await api.GetAsync("/Cartoes/FiltrarCartoes?start=0&limit=10");
        Assert.Equal(5, (int)corpo!["quantidade"]!);

        // A listing is cached; changing a card clears it, so the change shows at once.
        (_, corpo) = await api.GetAsync("/Cartoes/FiltrarCartoes?tipo=Visitante&ativo=1&start=0&limit=10");
        Assert.Empty(corpo!["dados"]!.AsArray());
        var id = api.Valor("SELECT id_Cartao FROM TB_CARTAO WHERE dsc_Interno = '0000002000'");
        await api.PutAsync($"/Cartoes/AtualizarCartao/{id}", new { TipoCartao = 3, PIN = "300", Externo = "2000", Interno = "0000002000", Validade = "20300630", Ativo = 1 });
        (_, corpo) = await api.GetAsync("/Cartoes/FiltrarCartoes?tipo=Visitante&ativo=1&start=0&limit=10");
        Assert.Equal(["300"], DadosRelatorios.Campo(corpo, "pin"));
    }

    [Fact]
    public async Task Faixas_ocupadas_ou_fora_de_dez_digitos_e_o_limite_licenciado_sao_recusados()
    {
        using var api = await IniciarAsync();
        await api.PostAsync("/Cartoes/CriarCartoes", new { cartaoInicial = "0000001000", quantidade = 3, tipo = 1, validade = "20301231" });

        // Numbers already in use: a batch that reaches 1000..1002 is refused, one ending just
        // before them is not.
        var (status, corpo) = await api.PostAsync("/Cartoes/CriarCartoes", new { cartaoInicial = "0000001002", quantidade = 5, tipo = 2, validade = "20301231" });
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Equal(CartoesErrors.JaExistemCartoesNoRangeEspecificado(), DadosRelatorios.Mensagens(corpo));
        (status, _) = await api.PostAsync("/Cartoes/CriarCartoes", new { cartaoInicial = "0000000997", quantidade = 3, tipo = 2, validade = "20301231" });
        Assert.Equal(HttpStatusCode.OK, status);

        // Ten digits: the start must have ten, and the last card must still fit in ten.
        (status, corpo) = await api.PostAsync("/Cartoes/CriarCartoes", new { cartaoInicial = "12345", quantidade = 1, tipo = 1, validade = "20301231" });
        Assert.Equal(CartoesErrors.TamanhoCartaoInicialInvalido(), DadosRelatorios.Mensagens(corpo));
        (status, corpo) = await api.PostAsync("/Cartoes/CriarCartoes", new { cartaoInicial = "9999999995", quantidade = 6, tipo = 4, validade = "20301231" });
        Assert.Equal(CartoesErrors.TamanhoCartaoFinalInvalido(), DadosRelatorios.Mensagens(corpo));
        (status, _) = await api.PostAsync("/Cartoes/CriarCartoes", new { cartaoInicial = "9999999995", quantidade = 5, tipo = 4, validade = "20301231" });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("9999999999", api.Valor("SELECT MAX(dsc_Numero) FROM TB_CARTAO WHERE id_TipoCartao = 4"));

        // The licensed model allows 5000 cards; 11 exist.
        (status, corpo) = await api.PostAsync("/Cartoes/CriarCartoes", new { cartaoInicial = "0000100000", quantidade = 4990, tipo = 1, validade = "20301231" });
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Equal(LicenciamentoErrors.MaximoCartoesSeraExcedido(5000), DadosRelatorios.Mensagens(corpo));
        Assert.Equal("11", api.Valor("SELECT COUNT(*) FROM TB_CARTAO"));
    }

    [Fact]
    public async Task Atribui_a_uma_pessoa_baixa_e_apaga()
    {
        using var api = await IniciarAsync();
        DadosRelatorios.Cartao(api, 1, 1, "100", ativo: 0);
        DadosRelatorios.Cartao(api, 2, 2, null, ativo: 0);
        DadosRelatorios.Cartao(api, 3, 3, null, ativo: 0);

        // Assign the provisional card to Ana with a validity; enabling a card needs a holder.
        var (status, corpo) = await api.PutAsync("/Cartoes/AtualizarCartao/2", new { TipoCartao = 2, PIN = (string?)null, Externo = "1002", Interno = "0000001002", Validade = "20250131", Ativo = 1 });
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Equal(CartoesErrors.AtivarSemPIN(), DadosRelatorios.Mensagens(corpo));
        (status, _) = await api.PutAsync("/Cartoes/AtualizarCartao/2", new { TipoCartao = 2, PIN = "100", Externo = "1002", Interno = "0000001002", Validade = "20250131", Ativo = 1 });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("100|20250131|1", api.Valor("SELECT PIN || '|' || dt_Validade || '|' || ind_Ativo FROM TB_CARTAO WHERE id_Cartao = 2"));
        (status, _) = await api.PutAsync("/Cartoes/AtualizarCartao/99", new { TipoCartao = 2, PIN = "100", Ativo = 1 });
        Assert.Equal(HttpStatusCode.NotFound, status);

        // Without a validity the card is changed and logged with an empty one.
        (status, _) = await api.PutAsync("/Cartoes/AtualizarCartao/2", new { TipoCartao = 2, PIN = "100", Externo = "1002", Interno = "0000001002", Ativo = 1 });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("1", api.Valor("SELECT COUNT(*) FROM TB_LOGOPERACAO WHERE dsc_Operacao = @p0", CartoesLogOperacao.CartaoAlterado(2, "Provisorio", "100", "0000001002", "1002", "", 1)));

        // Writing it off frees it and enables Ana's permanent card again.
        (status, corpo) = await api.PostAsync("/Cartoes/BaixarCartao", new { ID = 2, HabilitarPermanente = true });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("|0|20371231", api.Valor("SELECT IFNULL(PIN, '') || '|' || ind_Ativo || '|' || dt_Validade FROM TB_CARTAO WHERE id_Cartao = 2"));
        Assert.Equal("1", api.Valor("SELECT ind_Ativo FROM TB_CARTAO WHERE id_Cartao = 1"));
        Assert.Equal("2", api.Valor("SELECT COUNT(*) FROM TB_LOGOPERACAO WHERE id_Operador = 1 AND dsc_Operacao IN (@p0, @p1)",
            CartoesLogOperacao.CartaoBaixado("0000001002", "100"), CartoesLogOperacao.CartaoPermanenteHabilitado("0000001002", "100")));

        // A visitor card of someone with no permanent card: written off with a warning.
        DadosRelatorios.Cartao(api, 4, 3, "300");
        (status, corpo) = await api.PostAsync("/Cartoes/BaixarCartao", new { ID = 4, HabilitarPermanente = true });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(CartoesWarnings.NaoTemPermanente("300"), DadosRelatorios.Mensagens(corpo));
        (status, _) = await api.PostAsync("/Cartoes/BaixarCartao", new { ID = 99 });
        Assert.Equal(HttpStatusCode.NotFound, status);

        // Delete: found ids go, unknown ones are named in a warning; none found is 404.
        (status, corpo) = await api.PostAsync("/Cartoes/DeletarCartoes", new { IDs = new[] { 3, 4, 98 } });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(CartoesWarnings.CartoesNaoEncontrados([98]), DadosRelatorios.Mensagens(corpo));
        Assert.Equal("1,2", api.Valor("SELECT GROUP_CONCAT(id_Cartao) FROM TB_CARTAO"));
        (status, _) = await api.PostAsync("/Cartoes/DeletarCartoes", new { IDs = new[] { 98 } });
        Assert.Equal(HttpStatusCode.NotFound, status);
    }
}
