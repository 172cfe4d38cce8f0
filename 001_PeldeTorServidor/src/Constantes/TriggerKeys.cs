using Quartz;

namespace PeldeTor.Servidor.Constantes
{
    /// <summary>
    /// Identities of the triggers that fire the jobs of the same names (JobKeys).
    /// </summary>
    public static class TriggerKeys
    {
        public static readonly TriggerKey CartoesExpirados = new TriggerKey("CartoesExpirados");
        public static readonly TriggerKey MonitorarEquipamentosFaciais = new TriggerKey("MonitorarEquipamentosFaciais");
    }
}
