using System.Text.Json.Nodes;

namespace PeldeTor.API.Tests;

/// <summary>
/// Rows the card, dashboard and report jobs read, put in by SQL: categories 1 (staff) and 2
/// (visitors), companies 1 Acme and 2 Beta, department 1 TI, areas 1 Portaria and 2 Garagem, and
/// people 100 Ana (Acme, TI, Portaria), 200 Bruno (Beta, Portaria), 300 Carla (visitor, Acme,
/// TI, Garagem). Dates and hours are stored as the devices write them: "yyyyMMdd" and "HHmm".
/// </summary>
static class DadosRelatorios
{
    public static void Cadastros(ApiTConnect api)
    {
        api.Sql("""
            INSERT INTO TB_CATEGORIA (id_Categoria, dsc_Categoria, ind_Visitante, ind_Ativo) VALUES (1, 'Funcionarios', 0, 1), (2, 'Visitantes', 1, 1);
            INSERT INTO TB_EMPRESA (id_Empresa, dsc_Empresa, ind_Ativo) VALUES (1, 'Acme', 1), (2, 'Beta', 1);
            INSERT INTO TB_DEPARTAMENTO (id_Departamento, dsc_Departamento, ind_Ativo) VALUES (1, 'TI', 1);
            INSERT INTO TB_AREA (id_Area, dsc_Area, ind_Ativo, ind_AntiDuplaEntrada, ind_Externo) VALUES (1, 'Portaria', 1, 0, 0), (2, 'Garagem', 1, 0, 0);
            INSERT INTO TB_PESSOA (PIN, id_Categoria, id_Empresa, id_Departamento, id_AreaAtual, dsc_Nome, ind_Ativo, ind_Visitante, ind_DadosSensiveis, ind_Termo, ind_DuplaEntrada) VALUES
                ('100', 1, 1, 1, 1, 'Ana', 1, 0, 0, 0, 0),
                ('200', 1, 2, NULL, 1, 'Bruno', 1, 0, 0, 0, 0),
                ('300', 2, 1, 1, 2, 'Carla', 1, 1, 0, 0, 0);
            """);
    }

    /// <summary>A card row; a null PIN is a free card.</summary>
    public static void Cartao(ApiTConnect api, int id, int tipo, string? pin, short ativo = 1)
        => api.Sql("INSERT INTO TB_CARTAO (id_Cartao, id_TipoCartao, PIN, dsc_Numero, dsc_Interno, dt_Validade, ind_Ativo) VALUES (@p0, @p1, @p2, @p3, @p4, '20301231', @p5)",
            id, tipo, pin, (1000 + id).ToString(), (1000 + id).ToString().PadLeft(10, '0'), ativo);

    /// <summary>A passage; mensagem is a TB_MENSAGEM id (2 made, 22 button, 0 asked, 3 refused).</summary>
    public static void Acesso(ApiTConnect api, string pin, int cartao, int area, string data, string hora, int mensagem, int facial = 0)
        => api.Sql("INSERT INTO TB_LOGACESSO (PIN, id_Cartao, id_Area, dt_Acesso, hr_Acesso, id_Mensagem, id_Facial) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
            pin, cartao, area, data, hora, mensagem, facial);

    public static void Operacao(ApiTConnect api, int operador, int funcao, string data, string hora, string descricao)
        => api.Sql("INSERT INTO TB_LOGOPERACAO (id_Operador, id_Funcao, dt_Operacao, hr_Operacao, dsc_Operacao) VALUES (@p0, @p1, @p2, @p3, @p4)",
            operador, funcao, data, hora, descricao);

    /// <summary>The values of one field across the rows of dados.</summary>
    public static string[] Campo(JsonNode? corpo, string campo)
        => corpo!["dados"]!.AsArray().Select(l => l![campo]?.ToString() ?? "").ToArray();

    public static string Mensagens(JsonNode? corpo)
        => string.Join(" | ", corpo!["mensagens"]!.AsArray().Select(m => (string)m!["mensagem"]!));
}
