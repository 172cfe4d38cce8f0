/*
 * Empty event base type, plus an access verdict whose liberado starts false.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Models.EventoFacial
{
    public class EventoBase
    {
    }

    public class ValidacaoAcessoResponse
    {
        public bool liberado { get; set; } = false;
        public string mensagem { get; set; }
    }
}
