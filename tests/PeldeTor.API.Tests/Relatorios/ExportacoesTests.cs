using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.RegularExpressions;
using ClosedXML.Excel;
using PdfSharpCore.Pdf.IO;

namespace PeldeTor.API.Tests;

/// <summary>
/// The log reports exported by the Dashboard in each format, opened and read back: every format
/// gives the header and the filtered rows, cell by cell.
/// </summary>
public class ExportacoesTests
{
    static readonly string[] Formatos = ["GerarExcel", "GerarCSV", "GerarTXT", "GerarPDF"];

    [Fact]
    public async Task Logs_de_acesso_filtrados_sem_as_colunas_ocultas_em_cada_formato()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();
        DadosRelatorios.Cadastros(api);
        DadosRelatorios.Cartao(api, 1, 1, "100");
        DadosRelatorios.Cartao(api, 2, 3, "300");
        DadosRelatorios.Acesso(api, "100", 1, 1, "20240104", "2359", 2);
        DadosRelatorios.Acesso(api, "100", 1, 1, "20240105", "0800", 2);
        DadosRelatorios.Acesso(api, "300", 2, 2, "20240106", "0930", 3);
        DadosRelatorios.Acesso(api, "100", 1, 1, "20240108", "0000", 2);
        var pedido = new { filtros = new { dataInicial = "20240105", dataFinal = "20240107" }, ocultarColunas = new { colunaEmpresa = true } };

        foreach (var formato in Formatos)
            Assert.Equal(
                "Data|Hora|PIN|Pessoa|Categoria|Cartao|Area|Evento|Departamento" +
                "|05/01/2024|08:00|100|Ana|Funcionarios|0000001001|Portaria|Acesso realizado.|TI" +
                "|06/01/2024|09:30|300|Carla|Visitantes|0000001002|Garagem|Acesso negado.|TI",
                await ExportarAsync(api, formato, "LogAcesso", pedido));
    }

    [Fact]
    public async Task Logs_de_operacao_filtrados_em_cada_formato()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();
        DadosRelatorios.Operacao(api, 1, 28, "20240105", "0800", "Criou os cartões 1000 a 1002");
        DadosRelatorios.Operacao(api, 3, 57, "20240106", "0900", "Gerou; o relatório");
        DadosRelatorios.Operacao(api, 1, 57, "20240110", "0900", "Fora do período");
        var pedido = new { filtros = new { dataInicial = "20240105", dataFinal = "20240107" } };

        foreach (var formato in Formatos)
            Assert.Equal(
                "Data|Hora|Operador|Descricao|05/01/2024|08:00|admin|Criou os cartões 1000 a 1002|06/01/2024|09:00|tConnect|Gerou; o relatório",
                await ExportarAsync(api, formato, "LogOperacao", pedido));
    }

    [Fact]
    public async Task Exportacao_sem_permissao_e_recusada_em_cada_formato()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        api.OperadorSemFuncoes();
        await api.LoginAsync("semfuncao");

        foreach (var formato in Formatos)
        {
            using var resposta = await api.Http.PostAsJsonAsync($"/Dashboard/{formato}?tiposArquivo=LogOperacao", new { filtros = new { dataInicial = "20240105", dataFinal = "20240107" } });
            Assert.Equal(HttpStatusCode.Unauthorized, resposta.StatusCode);
        }
    }

    /// <summary>The file's cells in reading order, joined by "|".</summary>
    static async Task<string> ExportarAsync(ApiTConnect api, string formato, string tipo, object pedido)
    {
        using var resposta = await api.Http.PostAsJsonAsync($"/Dashboard/{formato}?tiposArquivo={tipo}", pedido);
        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        var arquivo = await resposta.Content.ReadAsByteArrayAsync();
        return string.Join("|", formato switch
        {
            "GerarExcel" => Excel(arquivo),
            "GerarCSV" => Texto(arquivo, ';'),
            "GerarTXT" => Texto(arquivo, '\t'),
            _ => Pdf(arquivo)
        });
    }

    static IEnumerable<string> Excel(byte[] arquivo)
    {
        using var livro = new XLWorkbook(new MemoryStream(arquivo));
        return livro.Worksheet(1).RowsUsed().SelectMany(l => l.CellsUsed().Select(c => c.GetFormattedString())).ToList();
    }

    /// <summary>A separated text file with a UTF-8 BOM; a value holding the separator is quoted.</summary>
    static IEnumerable<string> Texto(byte[] arquivo, char separador)
        => new UTF8Encoding(true).GetString(arquivo).TrimStart('\uFEFF').Split('\n', StringSplitOptions.RemoveEmptyEntries)
            .SelectMany(l => Regex.Matches(l.TrimEnd('\r'), $"\"([^\"]*)\"|[^{separador}]+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value));

    /// <summary>
    /// The strings the pages draw. They are written as glyph ids of each font (long ones broken
    /// over lines); the font's ToUnicode map turns them back into text.
    /// </summary>
    static IEnumerable<string> Pdf(byte[] arquivo)
    {
        var celulas = new List<string>();
        foreach (var pagina in PdfReader.Open(new MemoryStream(arquivo), PdfDocumentOpenMode.ReadOnly).Pages)
        {
            var fontes = pagina.Elements.GetDictionary("/Resources").Elements.GetDictionary("/Font");
            var mapas = fontes.Elements.Keys.ToDictionary(f => f, f => Regex.Matches(
                    Encoding.ASCII.GetString(fontes.Elements.GetDictionary(f).Elements.GetDictionary("/ToUnicode").Stream.UnfilteredValue), @"<(\w{4})><\w{4}><(\w{4})>")
                .ToDictionary(m => m.Groups[1].Value, m => (char)Convert.ToInt32(m.Groups[2].Value, 16)));
            var conteudo = string.Concat(Enumerable.Range(0, pagina.Contents.Elements.Count)
                .Select(i => Encoding.ASCII.GetString(pagina.Contents.Elements.GetDictionary(i).Stream.UnfilteredValue)));
            var mapa = mapas.Values.First();
            foreach (Match m in Regex.Matches(conteudo, @"(/F\d+) [\d.]+ Tf|<([\w\s]*)> Tj"))
                if (m.Groups[1].Success) mapa = mapas[m.Groups[1].Value];
                else celulas.Add(string.Concat(Regex.Replace(m.Groups[2].Value, @"\s", "").Chunk(4).Select(g => mapa[new string(g)])));
        }
        return celulas;
    }
}
