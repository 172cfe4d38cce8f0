/*
 * Keeps the settings in appsettings.json, in the working directory, readable and editable at run
 * time, in two layouts: the Servidor's section API, and the sections APISettings and FrontSettings
 * everywhere else. GetAppSettings picks the layout by looking for the Servidor program files, and
 * it parses the file again on each call, so requerSenhaForte sees the last value written.
 * AtualizarAppSettingsAPI edits the second layout, writes the file, then sends the API part to the
 * host tconnect.servidor. There SocketService passes it to the static
 * AtualizarAppSettingsServidor, which edits section API the same way.
 */
using Newtonsoft.Json.Linq;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.Settings;
using PeldeTor.Domain.Models.Socket;
using PeldeTor.Infra.Settings;

namespace PeldeTor.Infra.Services
{
	public class AppSettingsService : IAppSettingsService
	{
		private readonly APISettings _apiSettings;
		private readonly FrontSettings _frontSettings;
		private readonly ISocketService _socketService;

		public AppSettingsService(APISettings apiSettings, FrontSettings frontSettings, ISocketService socketService)
		{
			_apiSettings = apiSettings;
			_frontSettings = frontSettings;
			_socketService = socketService;
		}

		public bool requerSenhaForte()
		{
			var requer = GetAppSettings().APISettings.senhaForte;
			return requer;
		}

		/// <summary>
		/// Builds new objects from whole sections on each call. If the section the chosen layout
		/// expects is absent, ToString on the missing token throws instead of giving defaults. In
		/// the Servidor layout FrontSettings is only an empty object.
		/// </summary>
		public AppSettings GetAppSettings()
		{
			var lines = File.ReadAllText(Directory.GetCurrentDirectory() + "/appsettings.json");
			dynamic jSonPath = JObject.Parse(lines);

			AppSettings settings = new AppSettings();

			// The Servidor keeps these settings in section API. It is known by its program beside
			// appsettings.json (PeldeTor.Servidor.exe on Windows) or, on any system and from any working
			// directory, by PeldeTor.Servidor.dll in the folder the running program was loaded from.
			if (File.Exists(Directory.GetCurrentDirectory() + "/PeldeTor.Servidor.exe") || File.Exists(Path.Combine(AppContext.BaseDirectory, "PeldeTor.Servidor.dll")))
			{
				settings = new AppSettings()
				{
					APISettings = Newtonsoft.Json.JsonConvert.DeserializeObject<APISettings>(jSonPath["API"].ToString()),
					FrontSettings = new object()

				};
			}
			else
			{
				settings = new AppSettings()
				{
					APISettings = Newtonsoft.Json.JsonConvert.DeserializeObject<APISettings>(jSonPath["APISettings"].ToString()),
					FrontSettings = Newtonsoft.Json.JsonConvert.DeserializeObject<FrontSettings>(jSonPath["FrontSettings"].ToString()),

				};
			}

			return settings;
		}

		/// <summary>
		/// Each argument's ToString must yield JSON. Only the ten API keys and two front keys below
		/// are copied, so other keys keep their values, and both sections must already exist in the
		/// file.
		/// </summary>
		public void AtualizarAppSettingsAPI(object APISettings, object FrontSettings)
		{
			var lines = File.ReadAllText(Directory.GetCurrentDirectory() + "/appsettings.json");
			dynamic jSonPath = JObject.Parse(lines);

			var api = Newtonsoft.Json.JsonConvert.DeserializeObject<APISettings>(APISettings.ToString());
			var front = Newtonsoft.Json.JsonConvert.DeserializeObject<FrontSettings>(FrontSettings.ToString());

			// Deserializing the JSON text null gives null, which leaves that section as it was.
			if (api != null)
			{
				jSonPath["APISettings"]["timeoutFacial"] = api.timeoutFacial;
				jSonPath["APISettings"]["hikivisionEnviarHora"] = api.hikivisionEnviarHora;
				jSonPath["APISettings"]["senhaForte"] = api.senhaForte;
				jSonPath["APISettings"]["segundosAcessarNovamente"] = api.segundosAcessarNovamente;
				jSonPath["APISettings"]["atribuirCartaoAuto"] = api.atribuirCartaoAuto;
				jSonPath["APISettings"]["fotoLarguraPixels"] = api.fotoLarguraPixels;
				jSonPath["APISettings"]["fotoAlturaPixels"] = api.fotoAlturaPixels;
				jSonPath["APISettings"]["desligarReleAposPassagem"] = api.desligarReleAposPassagem;
				jSonPath["APISettings"]["idCondominioTVisit"] = api.idCondominioTVisit;
				jSonPath["APISettings"]["urlTVisit"] = api.urlTVisit;
			}

			if (front != null)
			{
				jSonPath["FrontSettings"]["tempoInatividade"] = front.tempoInatividade;
				jSonPath["FrontSettings"]["portaAPIControlID"] = front.portaAPIControlID;
			}

			// The file is written before the host lookup and the send, so a failed lookup or
			// connection still leaves the local change saved.
			File.WriteAllText(Directory.GetCurrentDirectory() + "/appsettings.json", jSonPath.ToString());

			//Enviar mensagem para app de gestão
			var endereco = System.Net.Dns.GetHostEntry("tconnect.servidor").AddressList[0];

			// Only the API part is sent, to port 5004 at the first address found for the host. The
			// message type tells the receiver which handler to run.
			_socketService.EnviarDadosAsync(endereco.ToString(), 5004, new MensagemSocket()
			{
				Mensagem = api,
				tipoMensagem = MensagemSocketEnum.AtualizarAppSettings
			});
		}

		/// <summary>
		/// Static so SocketService can call it without an instance. It copies the same ten keys as
		/// AtualizarAppSettingsAPI, but into section API.
		/// </summary>
		public static void AtualizarAppSettingsServidor(object mensagem)
		{
			var lines = File.ReadAllText(Directory.GetCurrentDirectory() + "/appsettings.json");
			dynamic jSonPath = JObject.Parse(lines);

			var api = Newtonsoft.Json.JsonConvert.DeserializeObject<APISettings>(mensagem.ToString());

			if (api != null)
			{
				jSonPath["API"]["timeoutFacial"] = api.timeoutFacial;
				jSonPath["API"]["hikivisionEnviarHora"] = api.hikivisionEnviarHora;
				jSonPath["API"]["senhaForte"] = api.senhaForte;
				jSonPath["API"]["segundosAcessarNovamente"] = api.segundosAcessarNovamente;
				jSonPath["API"]["atribuirCartaoAuto"] = api.atribuirCartaoAuto;
				jSonPath["API"]["fotoLarguraPixels"] = api.fotoLarguraPixels;
				jSonPath["API"]["fotoAlturaPixels"] = api.fotoAlturaPixels;
				jSonPath["API"]["desligarReleAposPassagem"] = api.desligarReleAposPassagem;
                jSonPath["API"]["idCondominioTVisit"] = api.idCondominioTVisit;
                jSonPath["API"]["urlTVisit"] = api.urlTVisit;
            }

            File.WriteAllText(Directory.GetCurrentDirectory() + "/appsettings.json", jSonPath.ToString());
		}
	}
}
