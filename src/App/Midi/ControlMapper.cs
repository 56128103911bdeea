/*
 * Turns incoming controller mappings into synthetic mouse-wheel scrolling on a WPF element, with
 * one ControlMapper for each element. ApplyMappings sorts the note-action mappings of every input
 * device into each manager's primary, secondary, continuous and gate dictionaries by action index,
 * then classifies each device id and hooks mouse enter/leave. ProcessMapping adds each input's
 * direction to the shared WheelDelta, but only for ids marked in the hover set. A DispatcherTimer
 * started by Initialize drains WheelDelta on each tick into raised MouseWheel events. StopTimer
 * needs Initialize to have run first, because the timer is only created there.
 */
using System.Windows.Threading;
using System.Windows;
using Core.Modelo;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;
using System;

namespace App.Midi
{
	/// <summary>
	/// Gestiona los controles
	/// </summary>
	partial class ControlMapper
	{
		#region Propiedad privadas
		FrameworkElement _Contenedor;
		/// <summary>
		/// Keyed by device id: an id present in both the primary and secondary dictionaries becomes
		/// Botones, and an id in the continuous dictionary becomes Continuo, overwriting Botones.
		/// Ids with neither mode are ignored by ProcessMapping.
		/// </summary>
		Dictionary<String, WheelInputMode> _Diccionario = new Dictionary<String, WheelInputMode>();
		/// <summary>
		/// Holds the classified ids while the pointer is over the container; ProcessMapping checks
		/// only whether a key is present, never its value.
		/// </summary>
		Dictionary<String, Boolean> _Hover = new Dictionary<String, Boolean>();
		Dictionary<String, Control> _ControlesMIDI;
		Dictionary<String, Control> _ControlesOSC;
		Dictionary<String, Control> _ControlesGestosMIDI;
		Dictionary<String, Control> _ControlesGestosOSC;
		DispatcherTimer _DispatcherTimer;
		/// <summary>
		/// Gate flag for continuous input, set again by every gate message.
		/// </summary>
		Boolean _Rotacion;
		/// <summary>
		/// Last continuous value. Null means the next value only sets the baseline and does not
		/// scroll.
		/// </summary>
		Int32? _UltimoValor;
		#endregion

		#region Propiedades
		/// <summary>
		/// Returns the live dictionary, not a copy.
		/// </summary>
		public Dictionary<String, WheelInputMode> InputModes
		{
			get { return _Diccionario; }
		}

		public Dictionary<String, Control> PrimaryControls
		{
			get { return _ControlesMIDI; }
			set { _ControlesMIDI = value; }
		}

		public Dictionary<String, Control> SecondaryControls
		{
			get { return _ControlesOSC; }
			set { _ControlesOSC = value; }
		}

		public Dictionary<String, Control> GateControls
		{
			get { return _ControlesGestosOSC; }
			set { _ControlesGestosOSC = value; }
		}

		public Dictionary<String, Control> ContinuousControls
		{
			get { return _ControlesGestosMIDI; }
			set { _ControlesGestosMIDI = value; }
		}
		#endregion
		#region Métodos públicos

		#region Constructor
		public ControlMapper(FrameworkElement Contenedor)
		{
			_ControlesMIDI = new Dictionary<String, Control>();
			_ControlesOSC = new Dictionary<String, Control>();
			_ControlesGestosMIDI = new Dictionary<String, Control>();
			_ControlesGestosOSC = new Dictionary<String, Control>();
			// Initialize later overwrites this with a different constant.
			_Rotacion = ConstantTable.GetInt32(9080) != 0;
			_Contenedor = Contenedor;
		}
		#endregion

		/// <summary>
		/// Carga los controles
		/// </summary>
		/// <param name="ConfiguracionControles"></param>
		public static void ApplyMappings(Configuracion ConfiguracionControles, List<ControlMapper> ListaDeGestores)
		{
			List<Mapeado> NuevoMapeado = new List<Mapeado>();
			foreach (var Entrada in ConfiguracionControles.DispositivosEntrada)
			{
				List<Mapeado> MapeadoDeEntrada = Entrada.Mapeados;
				// Only mappings whose action passes IsNoteAction are distributed.
				List<Mapeado> NuevoMapeadoFiltrado = MapeadoDeEntrada.Where(x => DefaultActions.IsNoteAction(x.Accion)).ToList();
				NuevoMapeado.AddRange(NuevoMapeadoFiltrado);

			}
			foreach (Mapeado MapeadoNuevo in NuevoMapeado)
			{
				// Gate mappings are keyed by Describe() rather than IdDispositivo, matching the
				// lookup in ProcessMapping; the continue stops them from also being placed by
				// index.
				if (MapeadoNuevo.Accion.NombreGUI_CBBox_Actual == StringTable.Get(16334))
				{
					foreach (ControlMapper Gestor in ListaDeGestores)
					{
						// Every manager gets the same gate control. Dictionary.Add throws
						// ArgumentException if that description is already present.
						Gestor.GateControls.Add(MapeadoNuevo.Control.Describe(), MapeadoNuevo.Control);
					}
					continue;
				}
				Int32? Indice = MapeadoNuevo.Accion.ObtenerIndice();
				// Mappings with no index, or with an index beyond the manager list, are dropped.
				// Add throws if the device id is already in that dictionary.
				if (Indice.HasValue && Indice.Value - ConstantTable.GetInt32(8944) < ListaDeGestores.Count)
				{
					int Numero;
					// The three name checks are independent, so one mapping can land in more than
					// one dictionary.
					if (Accion.IntentarObtenerNumero(MapeadoNuevo.Accion.NombreGUI_CBBox_Actual, StringTable.Get(16196), out Numero))
					{
						ListaDeGestores[Indice.Value - ConstantTable.GetInt32(8948)].PrimaryControls.Add(MapeadoNuevo.Control.IdDispositivo, MapeadoNuevo.Control);
					}
					if (Accion.IntentarObtenerNumero(MapeadoNuevo.Accion.NombreGUI_CBBox_Actual, StringTable.Get(16241), out Numero))
					{
						ListaDeGestores[Indice.Value - ConstantTable.GetInt32(8952)].SecondaryControls.Add(MapeadoNuevo.Control.IdDispositivo, MapeadoNuevo.Control);
					}
					if (Accion.IntentarObtenerNumero(MapeadoNuevo.Accion.NombreGUI_CBBox_Actual, StringTable.Get(16159), out Numero))
					{
						ListaDeGestores[Indice.Value - ConstantTable.GetInt32(8956)].ContinuousControls.Add(MapeadoNuevo.Control.IdDispositivo, MapeadoNuevo.Control);
					}
				}

			}
			// Classification runs only after every mapping is placed, because Botones needs both
			// the primary and the secondary dictionary filled.
			foreach (ControlMapper Gestor in ListaDeGestores)
			{
				Gestor.AsignarContenedor(ConfiguracionControles);
			}
		}


		/// <summary>
		/// Marca cada control como botones o continuo y sigue el ratón sobre el contenedor: sólo
		/// el contenedor bajo el puntero atiende a sus controles.
		/// </summary>
		/// <param name="ConfiguracionControles"></param>
		void AsignarContenedor(Configuracion ConfiguracionControles)
		{
			foreach (String Nombre in _ControlesMIDI.Keys)
			{
				if (_ControlesOSC.ContainsKey(Nombre)) _Diccionario[Nombre] = WheelInputMode.Botones;
			}
			foreach (String Nombre in _ControlesGestosMIDI.Keys)
			{
				_Diccionario[Nombre] = WheelInputMode.Continuo;
			}
			// StopTimer removes these handlers; delegate equality compares target and method, so a
			// freshly built delegate matches.
			_Contenedor.MouseEnter += new MouseEventHandler(_Contenedor_MouseEnter);
			_Contenedor.MouseLeave += new MouseEventHandler(_Contenedor_MouseLeave);
		}

		void _Contenedor_MouseEnter(object sender, MouseEventArgs e)
		{
			// Entering the container enables every classified id at once.
			foreach (String Nombre in _Diccionario.Keys)
			{
				_Hover[Nombre] = true;
			}
		}

		void _Contenedor_MouseLeave(object sender, MouseEventArgs e)
		{
			// After leaving, only gate messages still have an effect, since the gate branch does
			// not check hover.
			_Hover.Clear();
		}

		/// <summary>
		/// Asigna el mapeado al control.
		/// </summary>
		public static void Map(MappedControl Item, Mapeado Mapeado)
		{
			Item.Setup(Mapeado);
		}

		public Dictionary<String, Boolean> EnabledFlags
		{
			get { return _Hover; }
		}

		/// <summary>
		/// Desplazamiento acumulado de la rueda del ratón.
		/// </summary>
		public Int32 WheelDelta
		{
			get; set;
		}

		/// <summary>
		/// Inicia el dispatcher de gestion del scroll.
		/// </summary>
		public void Initialize()
		{
			// Discards any delta gathered before the timer starts.
			WheelDelta = ConstantTable.GetInt32(8980);

			_DispatcherTimer = new DispatcherTimer();
			// TimeSpan.Parse throws FormatException if the stored string is not a valid interval.
			_DispatcherTimer.Interval = TimeSpan.Parse(ConstantTable.GetString(8984));
			_DispatcherTimer.Tick += new EventHandler(_DispatcherTimer_Tick);
			_DispatcherTimer.Start();
			_Rotacion = ConstantTable.GetInt32(8992) != 0;
			_UltimoValor = null;
		}

		/// <summary>
		/// Gestiona la velocidad del scroll.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void _DispatcherTimer_Tick(object sender, EventArgs e)
		{
			// Direction comes from comparing WheelDelta with a threshold; the magnitude is its
			// absolute value.
			Int32 Accion = ConstantTable.GetInt32(8996);
			if (WheelDelta > ConstantTable.GetInt32(9000)) Accion = ConstantTable.GetInt32(9004);

			Int32 Movimiento = Math.Abs(WheelDelta);

			// The accumulator is cleared before events are raised, so input arriving later counts
			// toward the next tick.
			WheelDelta = ConstantTable.GetInt32(9008);

			// Caps the number of wheel events raised in a single tick.
			if (Movimiento > ConstantTable.GetInt32(9012)) Movimiento = ConstantTable.GetInt32(9016);

			for (int i = ConstantTable.GetInt32(9020); i < Movimiento; i += ConstantTable.GetInt32(9024))
			{
				RaiseMouseWheel(Accion);
			}
		}

		/// <summary>
		/// Detiene el dispatcher.
		/// </summary>
		public void StopTimer()
		{
			_DispatcherTimer.Stop();
			_DispatcherTimer.Tick -= new EventHandler(_DispatcherTimer_Tick);
			_DispatcherTimer = null;
			_Contenedor.MouseEnter -= new MouseEventHandler(_Contenedor_MouseEnter);
			_Contenedor.MouseLeave -= new MouseEventHandler(_Contenedor_MouseLeave);
		}

		#region Métodos de Control
		/// <summary>
		/// Accionar el Control.
		/// </summary>
		/// <param name="Mapeado"></param>
		public void ProcessMapping(Mapeado Mapeado, int MIDIValue)
		{
			Control ControlBuscado;
			WheelInputMode TipoControl;
			String Nombre = Mapeado.Control.IdDispositivo;
			String Descripcion = Mapeado.Control.Describe();
			// A gate message never scrolls by itself. When it matches its minimum value it only
			// turns continuous scrolling on, and the else-if skips the rest.
			if (_ControlesGestosOSC.TryGetValue(Descripcion, out ControlBuscado))
			{
				// The gate control switches continuous scrolling on and off. While it does not
				// match its minimum value, scrolling stays off and the baseline is cleared.
				_Rotacion = ControlBuscado.MatchesMinValue(MIDIValue);
				if (!_Rotacion)
				{
					_UltimoValor = null;
					return;
				}
			}
			else if (_Diccionario.TryGetValue(Nombre, out TipoControl))
			{
				if (TipoControl == WheelInputMode.Botones && _Hover.ContainsKey(Nombre))
				{
					// The primary control may be either ControlMIDI or ControlOSC, and the as
					// casts pick which branch runs.
					ControlMIDI ControlMIDI = _ControlesMIDI[Nombre] as ControlMIDI;
					ControlMIDI ControlMIDIGesto = _ControlesOSC[Nombre] as ControlMIDI;
					ControlOSC COSCc = _ControlesMIDI[Nombre] as ControlOSC;
					if (ControlMIDI != null)
					{
						if (ControlMIDI.TipoDeControl == TiposDeControl.General)
						{
							// The secondary control may be an OSC control, which is no ControlMIDI.
							if (ControlMIDIGesto != null && ControlMIDI.Describe() == ControlMIDIGesto.Describe())
							{
								// When both controls describe the same message, the control whose
								// ValorMax is nearer the value wins. For example, with ValorMax
								// 127 and 0, a value of 120 gives 7 < 120, so the delta increases.
								if (Math.Abs(MIDIValue - ControlMIDI.ValorMax.Value) < Math.Abs(MIDIValue - ControlMIDIGesto.ValorMax.Value))
								{
									WheelDelta += ConstantTable.GetInt32(9028);
									return;
								}
								WheelDelta -= ConstantTable.GetInt32(9032);
								return;
							}
							// Otherwise the incoming description decides: a match with the primary
							// control scrolls one way, a match with the secondary the other, and
							// anything else is ignored.
							if (ControlMIDI.Describe() == Descripcion)
							{
								WheelDelta += ConstantTable.GetInt32(9036);
								return;
							}
							if (_ControlesOSC[Nombre].Describe() != Descripcion) return;
							WheelDelta -= ConstantTable.GetInt32(9040);
							return;
						}
						// Circular controls react only to one specific value.
						if (ControlMIDI.TipoDeControl != TiposDeControl.Circular || MIDIValue != ConstantTable.GetInt32(9048)) return;
						if (ControlMIDI.Describe() == Descripcion)
						{
							WheelDelta += ConstantTable.GetInt32(9052);
							return;
						}
						WheelDelta -= ConstantTable.GetInt32(9056);
						return;
					}
					// An OSC primary control likewise reacts only to one specific value.
					if (COSCc == null || MIDIValue != ConstantTable.GetInt32(9060)) return;
					if (COSCc.Describe() == Descripcion)
					{
						WheelDelta += ConstantTable.GetInt32(9064);
						return;
					}
					WheelDelta -= ConstantTable.GetInt32(9068);
					return;
				}
				if (TipoControl == WheelInputMode.Continuo && _Hover.ContainsKey(Nombre))
				{
					// Continuous input counts only while the gate has enabled scrolling.
					if (_ControlesGestosMIDI[Nombre].Describe() == Descripcion && _Rotacion)
					{
						if (_UltimoValor.HasValue)
						{
							// The change is negated: with a last value of 60, an input of 64
							// subtracts 4 from WheelDelta.
							Int32 Diferencia = -(MIDIValue - _UltimoValor.Value);
							WheelDelta += Diferencia;
						}
						// The baseline is updated even on the first value, which itself does not
						// scroll.
						_UltimoValor = MIDIValue;
					}
				}
			}

		}

		/// <summary>
		/// Accciona el wheelmouse.
		/// </summary>
		/// <param name="value"></param>
		public void RaiseMouseWheel(int value)
		{
			// The value becomes the wheel delta of a synthetic event from the primary mouse
			// device.
			MouseWheelEventArgs wheelChangedEvent = new MouseWheelEventArgs(System.Windows.Input.InputManager.Current.PrimaryMouseDevice, ConstantTable.GetInt32(9076), value);
			// RaiseEvent throws if RoutedEvent is not set, so it is assigned before raising.
			wheelChangedEvent.RoutedEvent = UIElement.MouseWheelEvent;

			_Contenedor.RaiseEvent(wheelChangedEvent);
		}
		#endregion
		#endregion
	}

}
