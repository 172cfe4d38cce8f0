/*
 * Holds values bound from the APISettings configuration section and registered as a singleton.
 * Keys absent from configuration keep their defaults of 0, false or null.
 */
namespace PeldeTor.Infra.Settings
{
    public class APISettings
    {
        public int timeoutFacial { get; set; }
        public bool hikivisionEnviarHora { get; set; }
        public bool senhaForte { get; set; }
        public int segundosAcessarNovamente { get; set; }
        public bool atribuirCartaoAuto { get; set; }
        public int fotoLarguraPixels { get; set; }
        public int fotoAlturaPixels { get; set; }
        public bool desligarReleAposPassagem { get; set; }
        public int idCondominioTVisit { get; set; }
        public string urlTVisit { get; set; }
    }
}
