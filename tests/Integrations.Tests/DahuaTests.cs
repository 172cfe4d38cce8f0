using MilaVan.Domain.Common;
using MilaVan.Domain.Requests.RequestHolidaysAdd;
using MilaVan.Domain.Requests.RequestScheduleAdd;
using MilaVan.EntryPoint;

namespace Integrations.Tests;

public class DahuaTests
{
    private static ServerData Terminal(ServidorDeCaptura s) => new() { RequestURL = "127.0.0.1", RequestPort = s.Porta.ToString(), FacialUser = "admin", FacialPassword = "admin", Timeout = 5 };

    [Fact]
    public void HorarioVaiParaOSlotComDomingoNoIndiceZero()
    {
        using var s = new ServidorDeCaptura();
        new IntegrationDahua().RequestScheduleAdd(new ScheduleAddRequest { Domingo = 1, Segunda = 0, HoraInicial = "0800", HoraFinal = "1730" }, Terminal(s), 3);

        var url = s.Pedidos.Single().Url;
        Assert.StartsWith("/cgi-bin/configManager.cgi?action=setConfig", url);
        Assert.Contains("AccessTimeSchedule[3].Enable=true", url);
        Assert.Contains("AccessTimeSchedule[3].TimeSchedule[0][0]=1 08:00:00-17:30:00", url);
        Assert.Contains("AccessTimeSchedule[3].TimeSchedule[1][0]=0 00:00:00-00:00:00", url);
    }

    [Fact]
    public void FeriadosVaoParaUmGrupoDeDiasInteiros()
    {
        using var s = new ServidorDeCaptura();
        new IntegrationDahua().RequestHolidayAdd(new HolidayAddRequest { holidays = new() { new HolidayAddData { name = "Natal", date = "20241225" } } }, Terminal(s));

        var url = s.Pedidos.Single().Url;
        Assert.Contains("SpecialDayGroup[0].Days[0].SpecialDayName=Natal", url);
        Assert.Contains("SpecialDayGroup[0].Days[0].StartTime=2024-12-25 00:00:00", url);
        Assert.Contains("SpecialDayGroup[0].Days[0].EndTime=2024-12-25 23:59:59", url);
    }

    [Fact]
    public void CartaoRecusadoVoltaComOPin()
    {
        using var s = new ServidorDeCaptura();
        s.Estados.Enqueue(400);
        var pedido = new MilaVan.Domain.Requests.RequestPersonAdd.PersonAddMultiRequest();
        pedido.Data.Add(new() { UserID = "5", UserCard = new() { CardName = "Ana", CardNo = "0000000F" } });

        var falhas = new IntegrationDahua().RequestPersonAddMulti(pedido, Terminal(s));

        Assert.Equal("5", falhas.Single().PIN);
        Assert.Single(s.Pedidos);
    }

    [Fact]
    public void ListaDeUsuariosPaginaPeloTotal()
    {
        using var s = new ServidorDeCaptura();
        s.Respostas.Enqueue("{\"Token\":7,\"Total\":3,\"Caps\":2}");
        s.Respostas.Enqueue("{\"Info\":[{\"UserID\":\"1\",\"UserName\":\"Ana\"},{\"UserID\":\"2\",\"UserName\":\"Bia\"}],\"Num\":2}");
        s.Respostas.Enqueue("{\"Info\":[{\"UserID\":\"3\",\"UserName\":\"Caio\"}],\"Num\":1}");

        var usuarios = new IntegrationDahua().RequesPeopleGetAllCards(Terminal(s));

        Assert.Equal(new[] { "1", "2", "3" }, usuarios.Info.Select(u => u.UserID));
        Assert.Contains("Offset=0&Count=2", s.Pedidos[1].Url);
        Assert.Contains("Offset=2&Count=1", s.Pedidos[2].Url);
        Assert.Contains("action=stopFind&Token=7", s.Pedidos[3].Url);
    }

    [Fact]
    public void FotosSaoPedidasEmLotesDeDezELidasEmPares()
    {
        using var s = new ServidorDeCaptura();
        s.Respostas.Enqueue(string.Concat(Enumerable.Range(1, 10).Select(i => $"FaceDataList[{i - 1}].PhotoData[0]=foto{i}\r\nFaceDataList[{i - 1}].UserID={i}\r\n")));
        s.Respostas.Enqueue("FaceDataList[0].PhotoData[0]=foto11\r\nFaceDataList[0].UserID=11\r\n");

        var fotos = (List<object>)new IntegrationDahua().RequestGetFotos(Terminal(s), Enumerable.Range(1, 11).Select(i => i.ToString()).ToList());

        Assert.Equal(2, s.Pedidos.Count);
        Assert.Contains("UserIDList[9]=10", s.Pedidos[0].Url);
        Assert.Equal(11, fotos.Count);
        Assert.Equal("11", fotos[10].GetType().GetProperty("UserId")!.GetValue(fotos[10]));
    }

    [Fact]
    public void UsuarioPeloCartaoLeALinhaDoUserID()
    {
        using var s = new ServidorDeCaptura();
        s.Respostas.Enqueue("found=1\r\nrecords[0].CardNo=00A1B2C3\r\nrecords[0].UserID=13\r\n");
        s.Respostas.Enqueue("found=0\r\n");
        var dahua = new IntegrationDahua();

        Assert.Equal("13", dahua.RequestFindUserByCardNo("00A1B2C3", Terminal(s)));
        Assert.Null(dahua.RequestFindUserByCardNo("00000000", Terminal(s)));
        Assert.Contains("condition.CardNo=00A1B2C3", s.Pedidos[0].Url);
    }
}
