/*
 * Access profile as returned to clients. It has an id and a description, and a nullable short for
 * each weekday and for holidays. It also has a double-entry value and start and end hours kept as
 * strings.
 */
namespace PeldeTor.Presentation.Messages.Responses.Acessos
{
    public class AcessoModel
    {
        public int ID { get; set; }
        public string Descricao { get; set; }
        public short? Domingo { get; set; }
        public short? Segunda { get; set; }
        public short? Terca { get; set; }
        public short? Quarta { get; set; }
        public short? Quinta { get; set; }
        public short? Sexta { get; set; }
        public short? Sabado { get; set; }
        public short? Feriado { get; set; }
        public short? DuplaEntrada { get; set; }
        public string? HoraInicial { get; set; }
        public string? HoraFinal { get; set; }
    }
}
