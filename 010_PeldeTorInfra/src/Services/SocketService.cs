/*
 * Exchanges MensagemSocket objects as UTF-8 JSON over TCP. EnviarDadosAsync opens a connection,
 * sends one message and closes it. IniciarServidorAsync handles one client at a time and reads a
 * single receive per connection. It passes non-empty text to TratarMensagens, where only
 * AtualizarAppSettings has a handler.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.Socket;

namespace PeldeTor.Infra.Services
{
	public class SocketService : ISocketService
	{
		public SocketService()
		{

		}

		public async Task IniciarServidorAsync(string ipAddr, int port, CancellationToken cancellationToken)
		{
			var endPoint = new IPEndPoint(IPAddress.Parse(ipAddr), port);
			using (var serverSocket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
			{
				serverSocket.Bind(endPoint);
				serverSocket.Listen(100);

				// Cancellation is checked only before each accept.
				while (!cancellationToken.IsCancellationRequested)
				{
					using Socket clientSocket = await serverSocket.AcceptAsync();
					// At most 1024 bytes are read per connection, from one receive call.
					byte[] dataBuffer = new byte[1024];
					int bytesRead = await clientSocket.ReceiveAsync(dataBuffer, SocketFlags.None);
					string response = Encoding.UTF8.GetString(dataBuffer, 0, bytesRead);
					if (response != "")
					{
						await TratarMensagens(response);
					}
				}
			}
		}

		public async Task EnviarDadosAsync(string ipAddr, int port, MensagemSocket mensagem)
		{
			var endPoint = new IPEndPoint(IPAddress.Parse(ipAddr), port);
			using (var clientSocket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
			{
				await clientSocket.ConnectAsync(endPoint);
				byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(mensagem));
				await clientSocket.SendAsync(data, SocketFlags.None);
			}
		}

		/// <summary>
		/// Any exception from parsing or handling is swallowed, so the accept loop keeps running;
		/// unknown message types are ignored.
		/// </summary>
		private async Task TratarMensagens(string data)
		{
			try
			{
				var mensagem = JsonConvert.DeserializeObject<MensagemSocket>(data);

				switch (mensagem.tipoMensagem)
				{
					case MensagemSocketEnum.AtualizarAppSettings:
						AppSettingsService.AtualizarAppSettingsServidor(mensagem.Mensagem);
						break;
				}
			}
			catch { }
		}
	}
}
