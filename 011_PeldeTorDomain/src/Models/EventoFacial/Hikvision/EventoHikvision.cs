/*
 * Models a Hikvision event, with address, type, state, description and a nested access-control
 * record, and the reply built from an access verdict. The nested record is reached through the
 * AccessControllerEvent property, whose name differs from its type's name.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.EventoFacial;

namespace PeldeTor.Domain.Models.EventoFacial.Hikvision
{
    /**
    * Descrição da Classe: Evento gerado pelo equipamento Hikvision
    */
    public class EventoHikvision : EventoBase
    {
        public string ipAddress { get; set; }
        public string eventType { get; set; }
        public string eventState { get; set; }
        public string eventDescription { get; set; }
        public AccessControlEventHikvision AccessControllerEvent { get; set; }
    }

    public class AccessControlEventHikvision
	{
	    public string employeeNoString { get; set; }
        public int serialNo { get; set; }
	    public bool remoteCheck { get; set; }
        public int majorEventType { get; set; }
        public int subEventType { get; set; }
	}

    /**
    * Descrição da Classe: Response do Evento gerado pelo equipamento Hikvision
    */
    public class EventoResponseHikvision
    {
        public string message { get; set; }
        public bool auth { get; set; }

        public EventoResponseHikvision() { }

        /// <summary>
        /// Copies the verdict as is: auth stays a boolean here, while the Dahua reply turns it into
        /// the text "true" or "false" and adds a code.
        /// </summary>
        public EventoResponseHikvision(ValidacaoAcessoResponse validacaoBase)
        {
            this.message = validacaoBase.mensagem;
            this.auth = validacaoBase.liberado;
        }
    }
}
