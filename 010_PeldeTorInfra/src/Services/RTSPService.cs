/*
 * Pulls video from a face device's RTSP camera, using a URL built from the stored
 * EquipamentoFacial: its user, decrypted password and address. PlayStream keeps writing frames to
 * the output as multipart parts, each a --boundary header followed by a JPEG, until the token is
 * cancelled. GetFrame takes one frame, crops it and returns it as base64 JPEG. Each call opens its
 * own VideoCapture and releases it when done.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text;
using Emgu.CV;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Infra.Services
{
	public class RTSPService : IRTSPService
	{
		private readonly IEquipamentoFacialRepository _equipamentoFacialRepository;
		private readonly ICriptografiaService _criptografiaService;
		const string BASE_URL = "rtsp://{0}:{1}@{2}/";
		/// <summary>
		/// Filled with dsc_User, the decrypted dsc_Senha and dsc_URL, in that order.
		/// </summary>
		const string Dahua_VIDEO_URL = "rtsp://{0}:{1}@{2}/cam/realmonitor?channel=1&subtype=1";

		public RTSPService(IEquipamentoFacialRepository equipamentoFacialRepository, ICriptografiaService criptografiaService)
		{
			_equipamentoFacialRepository = equipamentoFacialRepository;
			_criptografiaService = criptografiaService;
		}

		/// <summary>
		/// A failed Read does not end the loop; it tries again until cancellation. A frame is
		/// resized only when both dimensions are given, and each frame is flushed at once so the
		/// client receives it without delay.
		/// </summary>
		public async Task PlayStream(int idFacial, int? alturaVideo, int? larguraVideo, Stream outputStream, CancellationToken cancellationToken)
		{
			var url = await GetStreamURL(idFacial, cancellationToken);

			using VideoCapture _videoCapture = new VideoCapture(url, VideoCapture.API.Any);
			using var frame = new Mat();


			while (!cancellationToken.IsCancellationRequested)
			{
				if (_videoCapture.Read(frame))
				{
					var img = frame.ToBitmap();

					await outputStream.WriteAsync(Encoding.ASCII.GetBytes("--boundary\r\nContent-Type: image/jpeg\r\n\r\n"), cancellationToken);
					using var stream = new MemoryStream();


					if (alturaVideo != null && larguraVideo != null)
					{
						var imgResized = new Bitmap(img, new Size(larguraVideo.Value, alturaVideo.Value));
						imgResized.Save(stream, ImageFormat.Jpeg);
						imgResized.Dispose();
					}
					else
					{
						img.Save(stream, ImageFormat.Jpeg);
					}

					await outputStream.WriteAsync(stream.ToArray(), cancellationToken);

					await outputStream.FlushAsync(cancellationToken);
					img.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns a base64 JPEG on success, the text Falha ao capturar a imagem. when no frame is
		/// read, and null if anything inside the try throws. Errors from the repository lookup
		/// happen before the try and propagate.
		/// </summary>
		public async Task<string> GetFrame(int idFacial, int altura, int largura, CancellationToken cancellationToken)
		{
			var url = await GetStreamURL(idFacial, cancellationToken);
			try
			{
				using VideoCapture _videoCapture = new VideoCapture(url, VideoCapture.API.Any);
				using var frame = new Mat();


				if (_videoCapture.Read(frame))
				{
					using MemoryStream ms = new MemoryStream();
					// Bitmap conversion and JPEG encoding run on the thread pool.
					await Task.Run(() =>
					{
						using var img = frame.ToBitmap();
						img.Save(ms, ImageFormat.Jpeg);
					}, cancellationToken);

					return ResizeAndCropImageToBase64(ms.GetBuffer(), largura, altura);

				}
				else
				{
					return "Falha ao capturar a imagem.";
				}
			}
			catch (Exception ex)
			{
				return null;
			}
		}

		/// <summary>
		/// Only id_TipoFacial 3 or 4 gives a URL; any other type returns null.
		/// </summary>
		private async Task<string> GetStreamURL(int id, CancellationToken cancellationToken)
		{
			EquipamentoFacial equipamento = await _equipamentoFacialRepository.GetByIdAsync(id, cancellationToken);

			switch (equipamento.id_TipoFacial)
			{
				case 3:
				case 4:
					return string.Format(Dahua_VIDEO_URL, equipamento.dsc_User, _criptografiaService.Descriptografar(equipamento.dsc_Senha), equipamento.dsc_URL);
			}

			return null;
		}

		/// <summary>
		/// Drops 23% of the height at both top and bottom over the full width, then stretches the
		/// remaining band to width × height without keeping its ratio. For a 1280×720 frame,
		/// cropHeight = 165, so the kept rows start at 165 and span 720 − 330 = 390. That 1280×390
		/// band is then scaled to the requested size.
		/// </summary>
		private string ResizeAndCropImageToBase64(byte[] foto, int width, int height)
		{
			using (var originalMemoryStream = new MemoryStream(foto))
			{
				using (var originalImage = Image.FromStream(originalMemoryStream))
				{
					// Calcular a área de crop baseada na porcentagem
					var cropPercentage = 23; // 23% 
					var cropHeight = (int)(originalImage.Height * cropPercentage / 100.0);
					var cropWidth = originalImage.Width; // Largura completa

					// Área de crop: centralizada horizontalmente, removendo porcentagem da parte inferior e superior
					var cropY = cropHeight; // Remove a porcentagem da parte superior
					var cropActualHeight = originalImage.Height - (2 * cropHeight); // Altura restante após o crop
					var cropX = 0; // Começa do início (largura completa)

					// Primeiro fazer o crop
					var croppedBitmap = new Bitmap(cropWidth, cropActualHeight);
					using (var graphics = Graphics.FromImage(croppedBitmap))
					{
						graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
						graphics.DrawImage(originalImage,
							new Rectangle(0, 0, cropWidth, cropActualHeight),
							cropX, cropY, cropWidth, cropActualHeight,
							GraphicsUnit.Pixel);
					}

					// Depois fazer o resize
					using var newImage = new Bitmap(width, height);
					using (var tempGraphics = Graphics.FromImage(newImage))
					{
						tempGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
						tempGraphics.DrawImage(croppedBitmap, new Rectangle(0, 0, width, height));
					}

					croppedBitmap.Dispose();

					// Converte para um array de bytes
					using (MemoryStream memoryStream = new MemoryStream())
					{
						newImage.Save(memoryStream, ImageFormat.Jpeg);
						byte[] imageBytes = memoryStream.ToArray();
						return Convert.ToBase64String(imageBytes);
					}
				}
			}
		}
	}
}
