namespace App.Midi
{
	using System;

	internal class RangeParser
	{
		public static bool TryParseRange(out int? minimo, out int? maximo)
		{
			minimo = null;
			maximo = null;
			string servidor = ((DefaultActions)AppRuntime.Settings).ServerName;
			char[] separadores = new char[1];
			separadores[0] = '-';
			// "10-20" gives minimum 10 and maximum 20. Without a dash both stay null and false is
			// returned. A non-numeric part makes int.Parse throw.
			string[] partes = servidor.Split(separadores);
			if (partes.Length > 1)
			{
				minimo = int.Parse(partes[0]);
				maximo = int.Parse(partes[1]);
				return true;
			}
			return false;
		}
	}
}
