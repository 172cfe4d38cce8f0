/*
 * Carries a device IP and the requested on or off state.
 */
namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.EquipamentoOnOff
{
    public record EquipamentoOnOffCommand : ICommand
    {
        public string IP { get; set; }
        public bool ON { get; set; }
    }
}
