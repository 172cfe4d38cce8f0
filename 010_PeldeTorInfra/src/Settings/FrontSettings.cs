/*
 * Holds the FrontSettings section of appsettings.json; portaAPIControlID defaults to 16501.
 */
namespace PeldeTor.Infra.Settings
{
	public class FrontSettings
	{
		public int tempoInatividade { get; set; }
		public int portaAPIControlID { get; set; } = 16501;
	}
}
