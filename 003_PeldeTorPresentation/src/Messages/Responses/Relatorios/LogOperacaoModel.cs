/*
 * One operation-log row: the full operator model, the function as an int, date and hour strings,
 * and a description.
 */
using PeldeTor.Presentation.Messages.Responses.Operadores;

namespace PeldeTor.Presentation.Messages.Responses.Relatorios
{
    public class LogOperacaoModel
    {
        public int ID { get; set; }
        public OperadorModel Operador { get; set; }
        public int Funcao { get; set; }
        public string? Data { get; set; }
        public string? Hora { get; set; }
        public string? Descricao { get; set; }
    }
}
