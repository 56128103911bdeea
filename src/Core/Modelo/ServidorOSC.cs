/*
 * A DispositivoEntrada that holds a listen port and a list of OscSendTarget entries, takes its
 * defaults from lookup tables, and copies itself through Utiles.Clonar.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Text;
using App.Midi;

namespace Core.Modelo
{
	public class ServidorOSC:DispositivoEntrada,ICloneable
	{
		public static string ServerAddress;
		public static int DefaultPort;
		
		/// <summary>
		/// Field initializers run before the constructor body, so this default is in place before
		/// Id, Nombre and Color are assigned.
		/// </summary>
		private int _listenPort=ConstantTable.GetValue(19884);
		
		/// <summary>
		/// Starts as an empty list, but the setter can replace it with null.
		/// </summary>
		private List<OscSendTarget> _oscSendTargets=new List<OscSendTarget>();

		public ServidorOSC()
		{
			this.Id = StringTable.GetString(18460);
			this.Nombre = StringTable.GetString(96577);
			this.Color = StringTable.GetString(96598);
		}

		public int ListenPort
		{
			get
			{
				return _listenPort;
			}
			set
			{
				_listenPort=value;
			}
		}

		public List<OscSendTarget> OscSendTargets
		{
			get
			{
				return _oscSendTargets;
			}
			set
			{
				_oscSendTargets=value;
			}
		}

		public object Clone()
		{
			// How deeply the list and the other fields are copied depends on Utiles.Clonar.
			return Utiles.Clonar(this);
		}
	}
}
