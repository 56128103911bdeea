/*
 * Holds a named list of Control mappings plus two flags read from application settings, and offers
 * lookup, validation and conflict checks over that list. ControlIndex builds a dictionary keyed by
 * MessageAddress on its first call and caches it, and FindControl reads through that cache, so
 * controls added to Controles later are not seen by lookups. ValidateMappings checks only controls
 * flagged IsAlternate, while TryGetConflictingKeys reports addresses used more than once.
 */
using System.Collections.Generic;
using System.Linq;

namespace SolvoTra.ModeloV1
{
	public class Controladora
	{
		private string nombre;
		private List<Control> controles;

		private bool usarCanal;
		private bool usarMackieControl;

		public Controladora()
		{
			Controles = new List<Control>();
			// The settings hold numbers, and any nonzero value turns the option on.
			UsarCanal = Properties.Settings.Default.UsarCanal!=0;
			MackieControl = Properties.Settings.Default.UsarMackieControl!=0;
		}



		public string Nombre { get => nombre; set => nombre = value; }
		public List<Control> Controles { get => controles; set => controles = value; }
		public bool UsarCanal { get => usarCanal; set => usarCanal = value; }
		public bool MackieControl { get => usarMackieControl; set => usarMackieControl = value; }

		/// <summary>
		/// Stays null until the first ControlIndex call and is never rebuilt after that.
		/// </summary>
		private Dictionary<ParTipoMensajeDireccion, Control> dControles = null;
		/// <summary>
		/// Builds a new 16-entry array on every call.
		/// </summary>
		public static string[] LabelNames()
		{
			string [] vrRetorno = new string[16];
			vrRetorno[0] = "Guitarra";
			vrRetorno[1] = "Guitarra Control";
			vrRetorno[2] = "Bajo Control";
			vrRetorno[3] = "KIIS E-Drums";
			vrRetorno[4] = "KIIS E-Drums Hi-Hat";
			vrRetorno[5] = "KIIS E-Drums Pedales";
			vrRetorno[6] = "KIIS E-Drums Pads";
			vrRetorno[7] = "KIIS E-Drums Notas";
			vrRetorno[8] = "KIIS E-Drums Hit it A";
			vrRetorno[9] = "KIIS E-Drums Hit it B";
			vrRetorno[10] = "KIIS E-Drums Hit it C";
			vrRetorno[11] = "KIIS E-Drums Hit it D";
			vrRetorno[12] = "KIIS E-Drums Hit it E";
			vrRetorno[13] = "KIIS E-Drums Hit it F";
			vrRetorno[14] = "KIIS E-Drums Cambio Juego";
			vrRetorno[15] = "KIIS E-Drums Ajuste Fino A";
			return vrRetorno;
		}

		public Dictionary<ParTipoMensajeDireccion, Control> ControlIndex()
		{
			if (dControles == null)
			{
				dControles = new Dictionary<ParTipoMensajeDireccion, Control>();
				foreach (Control c in Controles)
				{
					// Dictionary.Add throws when two controls share a MessageAddress, so
					// duplicates here stop the index from being built.
					dControles.Add(c.MessageAddress, c);
				}
			}
			return dControles;
		}

		/// <summary>
		/// Returns null when no control has that address.
		/// </summary>
		public Control FindControl(ParTipoMensajeDireccion tipoMensajeDireccion)
		{
			Control vrRetorno = null;
			Dictionary<ParTipoMensajeDireccion, Control> d = ControlIndex();
			if (d.ContainsKey(tipoMensajeDireccion))
			{
				vrRetorno = d[tipoMensajeDireccion];
			}
			return vrRetorno;
		}

		public Controladora.eErrorValidacion ValidateMappings()
		{
			Controladora.eErrorValidacion vrRetorno = eErrorValidacion.SinErrores ;
			// The first alternate control sets the reference values, and each later one must match
			// them exactly. For example, alternates with Nota 36 and 38 return ControlesRepetidos
			// at the second one. An empty set returns SinErrores.
			IEnumerable<Control> l = Controles.Where(ctl=>ctl.IsAlternate).ToList();
			int? n=null;
			int? c=null;
			TiposMensajesMIDI? m=null;
			foreach (Control cc in l)
			{
				if (!n.HasValue)
				{
					n = cc.Nota;
					c = cc.Controlador;
					m = cc.TipoMensaje;
				}
				else
				{
					if(n != cc.Nota || c != cc.Controlador || m != cc.TipoMensaje)
					{
						return eErrorValidacion.ControlesRepetidos;
					}
				}

				// An undefined message must keep the neutral values Nota 0 and Controlador -1.
				if (cc.TipoMensaje == TiposMensajesMIDI.NoDefinido)
				{
					if((cc.Nota != 0) || (cc.Controlador != -1))
					{
						return eErrorValidacion.SinEventoMIDI;
					}
				}

				if(cc.TipoMensaje== TiposMensajesMIDI.ControlChange)
				{
					if ((cc.Nota != 0) || (cc.Controlador < System.CONSTANTE_MIDI.VALOR_MINIMO) || (cc.Controlador > System.CONSTANTE_MIDI.VALOR_MAXIMO))
					{
						return eErrorValidacion.ControladorFueraRangos;
					}
				}
			}
			return vrRetorno;
		}

		/// <summary>
		/// Returns true only when the list comes back empty.
		/// </summary>
		public bool TryGetConflictingKeys(out  List<ParTipoMensajeDireccion> cControlesEntradaRepetidos)
		{
			cControlesEntradaRepetidos = new List<ParTipoMensajeDireccion>();
			Dictionary<ParTipoMensajeDireccion, Control> dEntrada= new Dictionary<ParTipoMensajeDireccion, Control>();
			foreach (Control c in Controles)
			{
				if (!dEntrada.ContainsKey(c.MessageAddress))
				{
					dEntrada.Add(c.MessageAddress, c);
				}
				else
				{
					// A repeat is tolerated only when both controls are alternates, both are
					// NoDefinido and their Nota matches. Otherwise the address is added once for
					// each extra occurrence, so an address used three times is listed twice.
					if(c.IsAlternate  && dEntrada[c.MessageAddress].IsAlternate)
					{
						if(c.TipoMensaje == dEntrada[c.MessageAddress].TipoMensaje && c.Nota == dEntrada[c.MessageAddress].Nota &&
						 c.TipoMensaje==TiposMensajesMIDI.NoDefinido && dEntrada[c.MessageAddress].TipoMensaje == TiposMensajesMIDI.NoDefinido )
						{
							continue;
						}
					} 
					cControlesEntradaRepetidos.Add(c.MessageAddress);
				}
			}
			return cControlesEntradaRepetidos.Count == 0;
		}

		public enum eErrorValidacion
		{
			SinErrores =0 ,
			SinEventoMIDI = 1,
			ControlesRepetidos = 2 ,
			ControladorFueraRangos = 3
		}
	}
}
