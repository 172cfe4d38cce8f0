using Quartz;

namespace PeldeTor.Servidor.Constantes
{
    /// <summary>
    /// Identities of the Servidor's Quartz jobs (QuartzConfiguration).
    /// </summary>
    public static class JobKeys
    {
        public static readonly JobKey CartoesExpirados = new JobKey("CartoesExpirados");
        public static readonly JobKey MonitorarEquipamentosFaciais = new JobKey("MonitorarEquipamentosFaciais");
    }
}
