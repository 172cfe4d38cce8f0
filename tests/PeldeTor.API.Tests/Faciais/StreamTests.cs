using System.Net;
using System.Text;

namespace PeldeTor.API.Tests;

/// <summary>
/// The terminal's camera (rtsp://, through the Emgu.CV stand-in) as one frame and as an MJPEG stream.
/// </summary>
public class StreamTests
{
    [Fact]
    public async Task GetFrame_devolve_um_quadro_jpeg_no_tamanho_pedido_so_de_terminal_com_camera()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();
        var dahua = amb.Equipamento(3);
        var hikvision = amb.Equipamento(2, url: "127.0.0.2", descricao: "Garagem");

        var (status, corpo) = await amb.Api.GetAsync($"/EquipamentoFacial/GetFrame?ID={dahua}&altura=120&largura=160");

        Assert.Equal(HttpStatusCode.OK, status);
        var imagem = SixLabors.ImageSharp.Image.Identify(Convert.FromBase64String((string)corpo!["dados"]!), out var formato);
        Assert.Equal("JPEG", formato.Name);
        Assert.Equal((160, 120), (imagem.Width, imagem.Height));

        (status, corpo) = await amb.Api.GetAsync($"/EquipamentoFacial/GetFrame?ID={hikvision}&altura=120&largura=160");
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Contains("HikVision", (string)corpo!["mensagens"]![0]!["mensagem"]!);
    }

    [Fact]
    public async Task StartStream_envia_quadros_jpeg_em_multipart()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();
        var id = amb.Equipamento(3);
        using var tempo = new CancellationTokenSource(TimeSpan.FromSeconds(20));

        using (var resposta = await amb.Api.Http.GetAsync($"/EquipamentoFacial/StartStream?ID={id}&altura=120&largura=160", HttpCompletionOption.ResponseHeadersRead, tempo.Token))
        {
            Assert.Equal("multipart/x-mixed-replace", resposta.Content.Headers.ContentType!.MediaType);
            var corpo = await resposta.Content.ReadAsStreamAsync(tempo.Token);
            var lido = new MemoryStream();
            var buffer = new byte[8192];
            // Two part headers: the first frame lies whole between them.
            while (Ocorrencias(lido.ToArray(), "--boundary") < 2)
                lido.Write(buffer, 0, await corpo.ReadAsync(buffer, tempo.Token));

            var texto = Encoding.Latin1.GetString(lido.ToArray());
            const string cabecalho = "--boundary\r\nContent-Type: image/jpeg\r\n\r\n";
            Assert.StartsWith(cabecalho, texto);
            var quadro = lido.ToArray()[cabecalho.Length..texto.IndexOf("--boundary", cabecalho.Length)];
            var imagem = SixLabors.ImageSharp.Image.Identify(quadro);
            Assert.Equal((160, 120), (imagem.Width, imagem.Height));
        }
    }

    static int Ocorrencias(byte[] dados, string texto)
    {
        var s = Encoding.Latin1.GetString(dados);
        var n = 0;
        for (var i = s.IndexOf(texto); i >= 0; i = s.IndexOf(texto, i + 1))
            n++;
        return n;
    }
}
