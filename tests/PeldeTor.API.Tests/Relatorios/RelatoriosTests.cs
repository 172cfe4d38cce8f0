using System.Net;
using PeldeTor.Domain.DomainMessages.Errors.Relatorios;

namespace PeldeTor.API.Tests;

/// <summary>
/// The reports over rows put in by SQL, behind the licence check. Dates go as "yyyyMMdd" and hours
/// as "HHmm", as they are stored; both ends of a range are included.
/// </summary>
public class RelatoriosTests
{
    static async Task<ApiTConnect> IniciarAsync()
    {
        var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();
        DadosRelatorios.Cadastros(api);
        return api;
    }

    [Fact]
    public async Task Estatisticas_gerais_contam_cada_cadastro()
    {
        using var api = await IniciarAsync();
        DadosRelatorios.Cartao(api, 1, 1, "100");
        DadosRelatorios.Cartao(api, 2, 3, null);
        api.Sql("INSERT INTO TB_FERIADO (dt_feriado, dsc_Feriado, ind_Ativo) VALUES ('20241225', 'Natal', 1)");

        var (status, corpo) = await api.GetAsync("/Relatorios/GetEstatisticasGerais");

        Assert.Equal(HttpStatusCode.OK, status);
        var e = corpo!["dados"]!;
        Assert.Equal("2 1 2 0 2 1 2 1 2", string.Join(" ", new[] { "pessoas", "visitantes", "cartoes", "faciais", "empresas", "departamentos", "categorias", "feriados", "areas" }.Select(k => e[k])));
    }

    [Fact]
    public async Task Logs_de_acesso_por_periodo_pessoa_area_tipo_cadastro_e_pagina()
    {
        using var api = await IniciarAsync();
        DadosRelatorios.Cartao(api, 1, 1, "100");
        DadosRelatorios.Cartao(api, 2, 3, "300");
        DadosRelatorios.Cartao(api, 3, 1, "200");
        DadosRelatorios.Acesso(api, "100", 1, 1, "20240104", "2359", 2);
        DadosRelatorios.Acesso(api, "100", 1, 1, "20240105", "0000", 2);
        DadosRelatorios.Acesso(api, "300", 2, 2, "20240106", "1200", 3);
        DadosRelatorios.Acesso(api, "200", 3, 1, "20240107", "2359", 2);
        DadosRelatorios.Acesso(api, "100", 1, 1, "20240108", "0000", 2);
        const string periodo = "/Relatorios/FiltrarLogsDeAcesso?dataInicial=20240105&dataFinal=20240107";

        async Task<string[]> Pins(string filtro = "")
        {
            var (status, corpo) = await api.GetAsync(periodo + filtro);
            Assert.Equal(HttpStatusCode.OK, status);
            return DadosRelatorios.Campo(corpo, "pin");
        }

        var (_, todos) = await api.GetAsync(periodo);
        Assert.Equal(3, (int)todos!["quantidade"]!);
        var linha = todos["dados"]![0]!;
        Assert.Equal("05/01/2024 00:00 Ana Funcionarios 0000001001 Portaria Acesso realizado. Acme TI",
            string.Join(" ", new[] { "data", "hora", "pessoa", "categoria", "cartao", "area", "evento", "empresa", "departamento" }.Select(k => linha[k])));
        Assert.Equal(["100", "300", "200"], DadosRelatorios.Campo(todos, "pin"));
        Assert.Equal(["100", "300"], await Pins("&horaInicial=0000&horaFinal=1200"));
        Assert.Equal(["200"], await Pins("&PIN=200"));
        Assert.Equal(["300"], await Pins("&area=2"));
        Assert.Equal(["300"], await Pins("&visitantes=true"));
        Assert.Equal(["100", "200"], await Pins("&funcionarios=true"));
        Assert.Equal(["300", "200"], await Pins("&id_Empresa=2;1&id_Categoria=1;2&PIN=&visitantes=true&funcionarios=true&horaInicial=1200"));
        Assert.Equal(["100", "300"], await Pins("&id_Departamento=1"));
        Assert.Equal(["300"], await Pins("&id_Categoria=2"));

        var (_, pagina) = await api.GetAsync(periodo + "&start=1&limit=1");
        Assert.Equal(["300"], DadosRelatorios.Campo(pagina, "pin"));
        Assert.Equal(3, (int)pagina!["quantidade"]!);
        var (_, ateDia5) = await api.GetAsync("/Relatorios/FiltrarLogsDeAcesso?dataFinal=20240105");
        Assert.Equal(["100", "100"], DadosRelatorios.Campo(ateDia5, "pin"));

        var (recusado, corpo) = await api.GetAsync("/Relatorios/FiltrarLogsDeAcesso?dataInicial=20240107&dataFinal=20240105");
        Assert.Equal(HttpStatusCode.BadRequest, recusado);
        Assert.Equal(RelatoriosErrors.DataFinalNaoPodeSerMenorQueInicial(), DadosRelatorios.Mensagens(corpo));
        (recusado, corpo) = await api.GetAsync(periodo + "&id_Empresa=1;");
        Assert.Equal(RelatoriosErrors.EmpresasFormatoInvalido(), DadosRelatorios.Mensagens(corpo));
        (recusado, _) = await api.GetAsync(periodo + "&area=9");
        Assert.Equal(HttpStatusCode.BadRequest, recusado);
    }

    [Fact]
    public async Task Logs_de_operacao_por_periodo_operador_funcao_e_pagina()
    {
        using var api = await IniciarAsync();
        DadosRelatorios.Operacao(api, 1, 28, "20240104", "2359", "antes");
        DadosRelatorios.Operacao(api, 1, 28, "20240105", "0000", "criou");
        DadosRelatorios.Operacao(api, 3, 57, "20240106", "0900", "gerou");
        DadosRelatorios.Operacao(api, 1, 57, "20240107", "2359", "viu");
        DadosRelatorios.Operacao(api, 1, 57, "20240108", "0000", "depois");
        const string periodo = "/Relatorios/FiltrarLogsDeOperacao?dataInicial=20240105&dataFinal=20240107";

        var (status, corpo) = await api.GetAsync(periodo);
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(["criou", "gerou", "viu"], DadosRelatorios.Campo(corpo, "descricao"));
        Assert.Equal("05/01/2024 00:00 admin", $"{corpo!["dados"]![0]!["data"]} {corpo["dados"]![0]!["hora"]} {corpo["dados"]![0]!["operador"]}");
        (_, corpo) = await api.GetAsync(periodo + "&operador=3");
        Assert.Equal(["gerou"], DadosRelatorios.Campo(corpo, "descricao"));
        (_, corpo) = await api.GetAsync(periodo + "&funcao=Relatorios&horaFinal=2358");
        Assert.Equal(["gerou"], DadosRelatorios.Campo(corpo, "descricao"));
        (_, corpo) = await api.GetAsync(periodo + "&start=2&limit=5");
        Assert.Equal(["viu"], DadosRelatorios.Campo(corpo, "descricao"));
        Assert.Equal(3, (int)corpo!["quantidade"]!);
        (status, corpo) = await api.GetAsync("/Relatorios/FiltrarLogsDeOperacao?dataFinal=20240105");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(["antes", "criou"], DadosRelatorios.Campo(corpo, "descricao"));

        (status, _) = await api.GetAsync(periodo + "&operador=99");
        Assert.Equal(HttpStatusCode.BadRequest, status);
        (status, corpo) = await api.GetAsync(periodo + "&horaInicial=1000&horaFinal=0900");
        Assert.Equal(RelatoriosErrors.HoraFinalNaoPodeSerMenorQueInicial(), DadosRelatorios.Mensagens(corpo));
    }
}
