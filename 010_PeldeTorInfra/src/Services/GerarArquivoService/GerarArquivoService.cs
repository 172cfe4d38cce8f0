using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Text.Json;
using ClosedXML.Excel;
using Newtonsoft.Json;
using PdfSharpCore;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.GerarArquivos;
using PeldeTor.Domain.Models.Relatorios.Arquivos;

namespace PeldeTor.Infra.Services.GerarArquivoService
{
	/// <summary>
	/// Writes the report rows as Excel, CSV, TXT or PDF: a header row, then one row per record.
	/// The rows are either a list (the log reports) or a report file object with Dados and
	/// ColumnsToHide; a column is left out when its ColumnsToHide flag is true, and the company and
	/// department columns when OcultarColunas asks for it.
	/// </summary>
	public class GerarArquivoService : IGerarArquivoService
	{
		private static readonly Dictionary<TiposArquivos, Type> _tipos = new()
		{
			{ TiposArquivos.DashboardQtdPorArea, typeof(DashboardQtdPorArea) },
			{ TiposArquivos.DashboardQtdAcessosUnicos, typeof(DashboardQtdAcessosUnicos) },
			{ TiposArquivos.DashboardQtdAcessos, typeof(DashboardQtdAcessos) },
			{ TiposArquivos.AnalyticsQtdAcessos, typeof(AnalyticsQtdAcessos) },
			{ TiposArquivos.DashboardLogAceite, typeof(DashboardLogAceite) }
		};

		public MemoryStream GerarExcel(dynamic data, TiposArquivos tipoArquivo, OcultarColunas ocultarColunas)
		{
			var (colunas, linhas) = Preparar((object)data, ocultarColunas);
			var ms = new MemoryStream();

			using (var workbook = new XLWorkbook())
			{
				var planilha = workbook.Worksheets.Add(tipoArquivo.ToString());

				for (int c = 0; c < colunas.Count; c++)
				{
					planilha.Cell(1, c + 1).Value = Cabecalho(colunas[c]);
					planilha.Cell(1, c + 1).Style.Font.Bold = true;

					for (int l = 0; l < linhas.Count; l++)
						planilha.Cell(l + 2, c + 1).Value = XLCellValue.FromObject(colunas[c].GetValue(linhas[l]));
				}

				workbook.SaveAs(ms);
			}

			ms.Position = 0;
			return ms;
		}

		public MemoryStream GerarCSV(dynamic data, TiposArquivos tipoArquivo, OcultarColunas ocultarColunas)
			=> GerarTexto((object)data, ocultarColunas, ";");

		public MemoryStream GerarTxt(dynamic data, TiposArquivos tipoArquivo, OcultarColunas ocultarColunas)
			=> GerarTexto((object)data, ocultarColunas, "\t");

		public MemoryStream GerarPDF(dynamic data, TiposArquivos tipoArquivo, OcultarColunas ocultarColunas)
		{
			var (colunas, linhas) = Preparar((object)data, ocultarColunas);
			var fonte = new XFont("DejaVu Sans", 8);
			var fonteCabecalho = new XFont("DejaVu Sans", 8, XFontStyle.Bold);
			const double margem = 30, alturaLinha = 14;
			var documento = new PdfDocument();
			documento.Info.Title = tipoArquivo.ToString();

			PdfPage pagina = null;
			XGraphics grafico = null;
			double y = 0;

			void Linha(Func<PropertyInfo, string> valor, XFont f)
			{
				var largura = (pagina.Width.Point - 2 * margem) / Math.Max(colunas.Count, 1);

				for (int c = 0; c < colunas.Count; c++)
				{
					var texto = valor(colunas[c]) ?? "";

					// Text wider than its column is cut to fit.
					while (texto.Length > 0 && grafico.MeasureString(texto, f).Width > largura - 4)
						texto = texto[..^1];

					grafico.DrawString(texto, f, XBrushes.Black, new XRect(margem + c * largura, y, largura, alturaLinha), XStringFormats.CenterLeft);
				}

				y += alturaLinha;
			}

			// Every page starts with the header row.
			void NovaPagina()
			{
				grafico?.Dispose();
				pagina = documento.AddPage();
				pagina.Size = PageSize.A4;
				pagina.Orientation = PageOrientation.Landscape;
				grafico = XGraphics.FromPdfPage(pagina);
				y = margem;
				Linha(Cabecalho, fonteCabecalho);
			}

			NovaPagina();

			foreach (var linha in linhas)
			{
				if (y + alturaLinha > pagina.Height.Point - margem)
					NovaPagina();

				Linha(c => Convert.ToString(c.GetValue(linha)), fonte);
			}

			grafico?.Dispose();
			var ms = new MemoryStream();
			documento.Save(ms, false);
			ms.Position = 0;
			return ms;
		}

		/// <summary>
		/// The JSON the front end sends becomes the report file class of tipoArquivo; the log
		/// reports are read by their handlers and other data is returned as it came.
		/// </summary>
		public dynamic ToClass(dynamic data, TiposArquivos tipoArquivo)
		{
			object origem = data;

			if (!_tipos.TryGetValue(tipoArquivo, out var tipo) || origem == null)
				return data;

			string json = origem is JsonElement elemento
				? (elemento.ValueKind == JsonValueKind.String ? elemento.GetString() : elemento.GetRawText())
				: origem as string ?? JsonConvert.SerializeObject(origem);

			return JsonConvert.DeserializeObject(json, tipo);
		}

		private MemoryStream GerarTexto(object data, OcultarColunas ocultarColunas, string separador)
		{
			var (colunas, linhas) = Preparar((object)data, ocultarColunas);
			var texto = new StringBuilder();

			texto.AppendLine(string.Join(separador, colunas.Select(c => Campo(Cabecalho(c), separador))));

			foreach (var linha in linhas)
				texto.AppendLine(string.Join(separador, colunas.Select(c => Campo(Convert.ToString(c.GetValue(linha)), separador))));

			return new MemoryStream(Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(texto.ToString())).ToArray());
		}

		/// <summary>
		/// A value holding the separator, a quote or a line break is quoted, with its quotes doubled.
		/// </summary>
		private static string Campo(string valor, string separador)
		{
			valor ??= "";
			return valor.Contains(separador) || valor.Contains('"') || valor.Contains('\n') || valor.Contains('\r')
				? "\"" + valor.Replace("\"", "\"\"") + "\""
				: valor;
		}

		private static string Cabecalho(PropertyInfo coluna)
			=> coluna.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? coluna.Name;

		/// <summary>
		/// The rows and the columns shown, in the order the row class declares them.
		/// </summary>
		private static (List<PropertyInfo> colunas, List<object> linhas) Preparar(object data, OcultarColunas ocultarColunas)
		{
			var ocultas = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			object dados = data;

			var propriedadeDados = data?.GetType().GetProperty("Dados");
			if (propriedadeDados != null && data is not IEnumerable)
			{
				dados = propriedadeDados.GetValue(data);
				var colunasOcultas = data.GetType().GetProperty("ColumnsToHide")?.GetValue(data);

				if (colunasOcultas != null)
					foreach (var flag in colunasOcultas.GetType().GetProperties().Where(p => p.PropertyType == typeof(bool)))
						if ((bool)flag.GetValue(colunasOcultas))
							ocultas.Add(flag.Name);
			}

			if (ocultarColunas?.colunaEmpresa == true) ocultas.Add("Empresa");
			if (ocultarColunas?.colunaDepartamento == true) ocultas.Add("Departamento");

			var linhas = (dados as IEnumerable)?.Cast<object>().Where(o => o != null).ToList() ?? new List<object>();
			var tipoLinha = dados?.GetType().GetGenericArguments().FirstOrDefault() ?? linhas.FirstOrDefault()?.GetType();

			var colunas = tipoLinha?.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.GetIndexParameters().Length == 0 && !ocultas.Contains(p.Name))
				.ToList() ?? new List<PropertyInfo>();

			return (colunas, linhas);
		}
	}
}
