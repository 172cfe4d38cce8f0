// Stand-in for the camera behind the Emgu.CV package (OpenCV), which is not served here: a camera is a device.
// Only what RTSPService calls: VideoCapture(url, VideoCapture.API.Any), Read(Mat), Mat and Mat.ToBitmap().
// An rtsp:// address opens a simulated camera whose frames are drawn here (its address and a frame counter);
// any other address does not open, so Read answers false as a capture that failed to connect does.
using System.Drawing;

namespace Emgu.CV
{
    public class VideoCapture : IDisposable
    {
        public enum API
        {
            Any = 0
        }

        private readonly string _url;
        private int _quadro;

        public VideoCapture(string fileName, API captureApi = API.Any)
        {
            _url = fileName;
        }

        public bool IsOpened => _url != null && _url.StartsWith("rtsp://", StringComparison.OrdinalIgnoreCase);

        public bool Read(Mat m)
        {
            if (!IsOpened)
            {
                return false;
            }

            _quadro++;
            var imagem = new Bitmap(640, 480);
            using (var g = Graphics.FromImage(imagem))
            {
                g.Clear(Color.FromArgb(40, (_quadro * 8) % 256, 120));
                using var fonte = new Font(FontFamily.GenericSansSerif, 16);
                var endereco = new Uri(_url).Host;
                g.DrawString($"{endereco} #{_quadro} {DateTime.Now:HH:mm:ss.fff}", fonte, Brushes.White, 10, 10);
            }
            m.Definir(imagem);
            Thread.Sleep(40);
            return true;
        }

        public void Dispose()
        {
        }
    }

    public class Mat : IDisposable
    {
        internal Bitmap Imagem { get; private set; }

        internal void Definir(Bitmap imagem)
        {
            Imagem?.Dispose();
            Imagem = imagem;
        }

        public void Dispose()
        {
            Imagem?.Dispose();
        }
    }

    public static class BitmapExtension
    {
        public static Bitmap ToBitmap(this Mat mat) => new Bitmap(mat.Imagem);
    }
}
