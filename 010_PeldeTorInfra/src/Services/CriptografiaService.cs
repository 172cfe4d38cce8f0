/*
 * Turns ASCII text into digits and back: the byte at 1-based position n becomes 99999 minus byte
 * times n, and the pieces are joined. For "AB", 65 gives 99934 and 66×2=132 gives 99867, so the
 * result is "9993499867". Descriptografar reads five digits at a time, subtracts them from 99999
 * and divides by n. Comparar compares the decoded texts.
 */
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Infra.Services
{
	public class CriptografiaService : ICriptografiaService
	{
		public string Criptografar(string txt)
		{
			string _txt = "";

			byte[] AsciiBytes = System.Text.Encoding.ASCII.GetBytes(txt);
			string AsciiTXT;
			int multiplier = 1;
			foreach (byte b in AsciiBytes)
			{
				AsciiTXT = Convert.ToString(99999 - (b * multiplier));
				AsciiTXT = string.Format(AsciiTXT, "00000");
				_txt += AsciiTXT;
				multiplier++;
			}
			return _txt;
		}

		public string Descriptografar(string txt)
		{
			int j;
			List<byte> bytes = new List<byte>();
			int multiplier = 1;
			for (int i = 0; i < txt.Length; i = i + 5)
			{
				j = Convert.ToInt32(txt.Substring(i, 5));

				j = 99999 - j; //reverter

				j /= multiplier; //reverter

				bytes.Add(Convert.ToByte(j.ToString()));

				multiplier++;
			}
			return System.Text.Encoding.ASCII.GetString(bytes.ToArray());
		}

		public bool Comparar(string txt, string txt2)
		{
			return Descriptografar(txt) == Descriptografar(txt2);
		}
	}
}
