using System.Net;

namespace PeldeTor.API.Tests;

/// <summary>
/// Dashboard figures from access-log, card, photo and people rows put in by SQL, behind the licence
/// check. Accesses made are messages 2 (made) and 22 (button); 0 is asked, 3 refused.
/// </summary>
public class DashboardTests
{
    [Fact]
    public async Task Acessos_do_dia_do_mes_por_tipo_e_quantidades_filtradas()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();
        DadosRelatorios.Cadastros(api);
        DadosRelatorios.Cartao(api, 1, 1, "100");
        DadosRelatorios.Cartao(api, 2, 3, "300");
        api.Sql("INSERT INTO TB_EQUIPAMENTOFACIAL (id_Facial, dsc_Facial, id_TipoFacial, dsc_URL, ind_Ativo, dsc_User, dsc_Senha, ind_PassagemAutomatica, ind_TempoRele, ind_BaixaAutomaticaVisitante, ind_BaixaAutomaticaProvisorio) VALUES (1, 'Catraca', 2, '127.0.0.1', 0, 'admin', 'x', 0, 0, 0, 0)");
        var agora = DateTime.Now;
        var hoje = agora.ToString("yyyyMMdd");
        // Another day of this month, and a day of the month before.
        var outroDia = (agora.Day > 1 ? agora.AddDays(-1) : agora.AddDays(1)).ToString("yyyyMMdd");
        var mesPassado = agora.AddDays(-agora.Day).ToString("yyyyMMdd");
        DadosRelatorios.Acesso(api, "100", 1, 1, hoje, "0800", 2, facial: 1);
        DadosRelatorios.Acesso(api, "100", 1, 1, hoje, "0900", 2); // a Manager Hardwareless passage: id_Facial 0
        DadosRelatorios.Acesso(api, "300", 2, 2, hoje, "1000", 22, facial: 1);
        DadosRelatorios.Acesso(api, "200", 1, 1, hoje, "1100", 3);
        DadosRelatorios.Acesso(api, "200", 1, 1, hoje, "1200", 0);
        DadosRelatorios.Acesso(api, "100", 1, 1, outroDia, "0800", 2, facial: 1);
        DadosRelatorios.Acesso(api, "100", 1, 1, mesPassado, "0800", 2, facial: 1);

        var (_, corpo) = await api.GetAsync("/Dashboard/GetToTalAcessosDoDia");
        Assert.Equal(3, (int)corpo!["dados"]!["total"]!);
        (_, corpo) = await api.GetAsync("/Dashboard/GetToTalAcessosDoMes");
        Assert.Equal(4, (int)corpo!["dados"]!["total"]!);

        // One row per day of the month: made, asked, refused.
        (_, corpo) = await api.GetAsync("/Dashboard/GetToTalTiposDeAcessos?filtro=Mes");
        var dias = corpo!["dados"]!.AsArray().ToDictionary(d => (string)d!["data"]!, d => $"{d!["quantidadeSucesso"]}/{d["quantidadeSolicitado"]}/{d["quantidadeRecusado"]}");
        Assert.Equal(new Dictionary<string, string> { [agora.ToString("dd/MM/yyyy")] = "3/1/1", [$"{outroDia[6..]}/{outroDia[4..6]}/{outroDia[..4]}"] = "1/0/0" }, dias);

        // Accesses made per person, area, day and terminal, between two days.
        var (inicio, fim) = string.CompareOrdinal(hoje, outroDia) < 0 ? (hoje, outroDia) : (outroDia, hoje);
        var (status, quantidades) = await api.GetAsync($"/Dashboard/FiltrarQuantidadeDeAcessos?dataInicial={inicio}&dataFinal={fim}&tipoFiltro=Area&filtro=Porta");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(3, quantidades!["dados"]!.AsArray().Count);
        Assert.Equal(["Catraca", ""], quantidades["dados"]!.AsArray().Where(q => (string)q!["data"]! == agora.ToString("dd/MM/yyyy")).Select(q => q!["facial"]?.ToString() ?? "").Order().Reverse());
        (_, quantidades) = await api.GetAsync($"/Dashboard/FiltrarQuantidadeDeAcessos?dataInicial={inicio}&dataFinal={fim}&tipoFiltro=PessoasDistintas");
        Assert.Equal(["Ana 3", "Carla 1"], quantidades!["dados"]!.AsArray().Select(q => $"{q!["nome"]} {q["total"]}").Order());
        (_, quantidades) = await api.GetAsync($"/Dashboard/FiltrarQuantidadeDeAcessos?dataInicial={inicio}&dataFinal={fim}&tipoFiltro=PessoasDistintas&acessoUnico=true");
        Assert.Equal(["Ana 2", "Carla 1"], quantidades!["dados"]!.AsArray().Select(q => $"{q!["nome"]} {q["total"]}").Order());
        (status, _) = await api.GetAsync($"/Dashboard/FiltrarQuantidadeDeAcessos?dataInicial={fim}&dataFinal=20000101");
        Assert.Equal(HttpStatusCode.BadRequest, status);
    }

    [Fact]
    public async Task Estatisticas_de_pessoas_de_cartoes_e_pessoas_por_area()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();
        DadosRelatorios.Cadastros(api);
        DadosRelatorios.Cartao(api, 1, 1, "100");
        DadosRelatorios.Cartao(api, 2, 2, "100");
        DadosRelatorios.Cartao(api, 3, 1, null);
        DadosRelatorios.Cartao(api, 4, 3, "300");
        DadosRelatorios.Cartao(api, 5, 4, null);
        api.Sql("INSERT INTO TB_FOTO (PIN, dsc_Sequencia) VALUES ('100', 0), ('100', 1), ('300', 0)");

        var (_, corpo) = await api.GetAsync("/Dashboard/GetEstatisticasCartoes");
        var c = corpo!["dados"]!;
        Assert.Equal("1 1 1 0 1 0 0 1", string.Join(" ", new[] { "permanenteUso", "permanenteLivre", "provisorioUso", "provisorioLivre", "visitantesUso", "visitantesLivre", "veiculoUso", "veiculoLivre" }.Select(k => c[k])));

        (_, corpo) = await api.GetAsync("/Dashboard/GetEstatisticasPessoas");
        var p = corpo!["dados"]!;
        Assert.Equal("3 2 1 1 2 1 0 1", string.Join(" ", new[] { "total", "comCartao", "semCartao", "comProvisorio", "foto1", "foto2", "foto3", "semFoto" }.Select(k => p[k])));
        (_, corpo) = await api.GetAsync("/Dashboard/GetEstatisticasPessoas?categoria=2");
        p = corpo!["dados"]!;
        Assert.Equal("1 1 0 0 1 0", string.Join(" ", new[] { "total", "comCartao", "semCartao", "comProvisorio", "foto1", "semFoto" }.Select(k => p[k])));

        (_, corpo) = await api.GetAsync("/Dashboard/GetToTalPessoasPorArea?empresa=true&categoria=false");
        Assert.Equal(["Garagem Acme 1", "Portaria Acme 1", "Portaria Beta 1"], corpo!["dados"]!.AsArray().Select(a => $"{a!["area"]} {a["empresa"]} {a["quantidade"]}").Order());
        (_, corpo) = await api.GetAsync("/Dashboard/GetToTalPessoasPorArea");
        Assert.Equal(["Garagem 1", "Portaria 2"], corpo!["dados"]!.AsArray().Select(a => $"{a!["area"]} {a["quantidade"]}").Order());
    }
}
