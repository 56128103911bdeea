/*
 * Links one configured MIDI controller to the model. Initialize finds the input port whose name
 * matches the controller, subscribes to its messages and opens it. Incoming control change, note,
 * program change and pitch bend messages become ControlMIDI descriptions raised through
 * RaiseControlChanged. Feedback goes the other way: RegisterBinding stores each control's enabled
 * state in a bank keyed by shift number and sends its min or max value through DispatchValue when
 * Transmitter is set. CurrentValue picks the bank that is re-sent. Initialize must run before any
 * binding call, because it creates Bindings, and Stop undoes its subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Core.Modelo;

namespace App.Midi
{
    //ControlMIDI MIDI Control
    public partial class MidiParameterControl : InputDevice
    {
        /// <summary>
        /// Looks up the profile by the controller's model. The device type comes from the constant
        /// table, not from the controller.
        /// </summary>
        public MidiParameterControl(ControladorMIDI p_ControladorMIDIRecibido)
            : base()
        {
            this.MidiController = p_ControladorMIDIRecibido;

            this.MidiProfile = ControllerProfile.FindProfile(p_ControladorMIDIRecibido.Modelo);

            this.deviceType = (Mode)ConstantTable.Get(22832);
        }




        /// <summary>
        /// These static values are read from the constant table once, when the type is first
        /// initialized.
        /// </summary>
        public static TiposMensajesMIDIEnum PadMessageType = (TiposMensajesMIDIEnum)ConstantTable.Get(22836);



        public static int PadMinimum = ConstantTable.Get(22840);


        public static int PadMaximum = ConstantTable.Get(22844);


        public static int PadChannel = ConstantTable.Get(22848);

        public static int PadXNumber = ConstantTable.Get(22852);

        public static int PadYNumber = ConstantTable.Get(22856);

        public static int PadTouchNumber = ConstantTable.Get(22860);

        /// <summary>
        /// Milliseconds for Thread.Sleep. Initialize waits this long after reception starts, and
        /// Stop waits this long after the output is released.
        /// </summary>
        static int MinimumDelay = ConstantTable.Get(22864);



        #region Atributos y propiedades

        protected ControladorMIDI MidiController;
        protected ControllerProfile MidiProfile;
        protected MidiInputPort InputPort;
        protected MidiOutputPort Transmitter;
        /// <summary>
        /// Set while a SysEx reply is expected. HandleSysExData fills the three bytes below from an
        /// accepted reply.
        /// </summary>
        private bool waitingForSysEx;
        private byte globalChannel;
        private byte familyIdLow;
        private byte familyIdHigh;
        /// <summary>
        /// Selects the binding bank that feedback is sent for. Null selects the fallback bank
        /// chosen by EffectiveValue.
        /// </summary>
        protected int? CurrentNumber;
        /// <summary>
        /// The outer key is the shift number, with one bank created per step in Initialize. The
        /// inner key is the string from ControlMIDI.Describe, so one entry is kept per described
        /// control.
        /// </summary>
        protected Dictionary<int, Dictionary<string, BindingEntry>> Bindings;

		#region Controller
		
		public ControladorMIDI Controller { get { return this.MidiController; } }
        #endregion

		#region Profile
		
		public ControllerProfile Profile { get { return this.MidiProfile; } }
        #endregion




        #region ControllerValue
        public int? CurrentValue
        {
            get { return CurrentNumber; }
            set
            {
                // Initialize must have run, and both the old and the new effective numbers must be
                // keys of Bindings. Assigning the same value does nothing.
                if (CurrentNumber != value)
                {
                    // While CurrentNumber still holds the old value, each binding of the outgoing
                    // bank is re-registered with table flags. Its feedback is sent only if its
                    // Shift equals the old number.
                    foreach (KeyValuePair<string, BindingEntry> cc in Bindings[EffectiveValue])
                        RegisterBinding(cc.Value.Control, ConstantTable.Get(22624) != 0, ConstantTable.Get(22628) != 0);

                    CurrentNumber = value;//Asigna el valor para que tome el efecto de actualizacion inmediato en el modelo. 

                    // With the new number in place, each binding of the incoming bank is re-sent
                    // with its own stored enabled state.
                    foreach (KeyValuePair<string, BindingEntry> cc in Bindings[EffectiveValue])
                        RegisterBinding(cc.Value.Control, cc.Value.IsEnabled, ConstantTable.Get(22632) != 0);

                }
            }
        }






        protected int EffectiveValue
        {
            get
            {
                // Maps a null CurrentNumber to the table's fallback bank key. RegisterBinding uses
                // the same key for controls whose Shift is null.
                return CurrentNumber.HasValue ? CurrentNumber.Value : ConstantTable.Get(22636);
            }

        }


        #endregion
        #endregion


        #region Override

		#region ToString
		
		public override string Label
		{
			get 
			{
				// Reads Id with no null check, unlike ToString.
				return MidiController.Id;
			}
		}
		
		public override string ToString()
		{
			if (MidiController == null)
				return "";

			return MidiController.Nombre;
		}
		#endregion

		#region Initialize
		
		public override bool Initialize()
		{
			// Rebuilt on every call, so earlier registrations are dropped. For example, start 0,
			// end 8 and step 1 in the table would create nine empty banks, 0 to 8.
			Bindings = new Dictionary<int, Dictionary<string, BindingEntry>>();
			for (int i = ConstantTable.Get(22656); i <= ConstantTable.Get(22664); i += ConstantTable.Get(22660))
                Bindings.Add(i, new Dictionary<string, BindingEntry>());



            // Takes the first input device whose name equals the controller's device name, as
            // IsMatchingDevice checks it.
            MidiDeviceEntry deviceEntry = MidiDeviceEntry.InputDevices.
                                                    Where(IsMatchingDevice).
                                                    FirstOrDefault();
            InputPort = (MidiInputPort)(deviceEntry != null ? deviceEntry.Device : null);
            // Whether the port was found decides the branch below, and also which value Initialize
            // returns.
            enabled = InputPort != null;
            if (enabled == (ConstantTable.Get(22668) != 0))
            {
                try
                {
                    // A port that is already open is closed first. Any failure while closing is
                    // ignored.
                    if (InputPort.IsOpen)
                        InputPort.Close();
                }
                catch (Exception)
                {
                }

                try
                {
                    //  Agrega controladores
                    
                    InputPort.ControlChangeReceived += OnControlChangeReceived;
                    InputPort.NoteOnOffReceived += OnNoteOnOffReceived;
                    InputPort.ProgramChangeReceived += OnProgramChangeReceived;
                    InputPort.PitchBendReceived += OnPitchBendReceived;
                    InputPort.SysExReceived += HandleSysExData;
                    
                    InputPort.Open();
                    InputPort.StartReceiving(null, ConstantTable.Get(22672) != 0);

                    Thread.Sleep(MinimumDelay);

                    StartUpdates();

                    // isActive is set only if every step above succeeds. An exception skips this
                    // line and is discarded, leaving isActive unchanged.
                    isActive = ConstantTable.Get(22676) != 0;
                                 
                }
                catch (Exception)
                {
                }
            }
            // The result is isActive in one branch and a fixed table value in the other.
            if (enabled == (ConstantTable.Get(22680) != 0))
                return isActive;
            return ConstantTable.Get(22684) != 0;            
        }
        #endregion

		#region HandleSysExData
		
		/// <summary>
		/// Only acts while a reply is awaited and only for the two controller models in the table.
		/// A message with the wrong marker byte or the wrong length is ignored and the wait
		/// continues. Once a reply is accepted, the wait ends, three bytes are stored and the
		/// Korg native mode is set.
		/// </summary>
		protected virtual void HandleSysExData(SysExMessage p_MensajeRecibido)
		{
			if(waitingForSysEx)
            {
                // The model is compared as an integer against two table values.
                if ((int)MidiController.Modelo == ConstantTable.Get(22688) ||
                        (int)MidiController.Modelo == ConstantTable.Get(22692))
                {
                    // The length is tested before the indexed read, so a shorter message is ignored
                    // instead of throwing.
                    if (p_MensajeRecibido.Data.Length == ConstantTable.Get(22704) && p_MensajeRecibido.Data[ConstantTable.Get(22696)] == ConstantTable.Get(22700))
                    {
                        waitingForSysEx = ConstantTable.Get(22708) != 0;
                        globalChannel = p_MensajeRecibido.Data[ConstantTable.Get(22712)];
                        familyIdLow = p_MensajeRecibido.Data[ConstantTable.Get(22716)];
                        familyIdHigh = p_MensajeRecibido.Data[ConstantTable.Get(22720)];
                        SetKorgNativeMode(MidiController.KorgModoNativo);
                    }
                }
            }
		}
		#endregion

        #region ReleaseOutput

        /// <summary>
        /// Ends any pending SysEx wait. If this controller's flag is set, it switches Korg native
        /// mode off before the transmitter is closed, because no further messages can be sent after
        /// Close.
        /// </summary>
        protected virtual void ReleaseOutput()
        {

            waitingForSysEx = ConstantTable.Get(22756) != 0;
            if (Transmitter != null)
            {
                if (MidiController.KorgModoNativo)
                    SetKorgNativeMode(ConstantTable.Get(22760) != 0);
                Transmitter.Close();
                Transmitter = null;
            }
        }

        #endregion

        #region Stop

        public override void Stop()
        {
            try
            {
                // Stop does nothing unless the device is active, so a second call has no effect.
                if (isActive)
                {
                    //Detiene el dispositivo   
                    isActive = ConstantTable.Get(22764) != 0;

                    if (Transmitter != null)
                    {
                        // The output is released and the wait is taken before input shuts down.
                        ReleaseOutput();
                        Thread.Sleep(MinimumDelay);
                    }

                    if (InputPort != null)
                    {
                        //  Limpia salida
                        InputPort.StopReceiving();

                        // Everything runs inside one try block. If StopReceiving or Close throws,
                        // the handlers stay subscribed.
                        InputPort.Close();

                        //  Quita controladores
                        InputPort.ControlChangeReceived -= OnControlChangeReceived;
                        InputPort.NoteOnOffReceived -= OnNoteOnOffReceived;
                        InputPort.ProgramChangeReceived -= OnProgramChangeReceived;
                        InputPort.PitchBendReceived -= OnPitchBendReceived;
                        InputPort.SysExReceived -= HandleSysExData;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Manejadores de eventos
        private void OnControlChangeReceived(ControlChangeMessage p_MensajeRecibido)
        {
            // Control change becomes a ControlMIDI carrying the device id, a table message type
            // and the controller number as Direccion. The raw message value is passed on
            // unchanged.
            ControlMIDI p_ControlMIDIMensajeRegistrado = new ControlMIDI();

            p_ControlMIDIMensajeRegistrado.IdDispositivo = MidiController.Id;
            p_ControlMIDIMensajeRegistrado.TipoMensajeMIDI = (TiposMensajesMIDIEnum)ConstantTable.Get(22768);
            p_ControlMIDIMensajeRegistrado.Direccion = (int)p_MensajeRecibido.Control;
            // The channel is set only when the controller does not ignore channels, shifted by a
            // table offset. Otherwise Canal keeps its default.
            if (MidiController.IgnorarCanal == false)
                p_ControlMIDIMensajeRegistrado.Canal = (int)p_MensajeRecibido.Channel + ConstantTable.Get(22772);

            RaiseControlChanged(this, new ControlChangedEventArgs(p_ControlMIDIMensajeRegistrado, p_MensajeRecibido.Value, null));
        }

        protected virtual void OnPitchBendReceived(PitchBendMessage p_MensajeRecibido)
        {
            // Pitch bend sets no Direccion, and its bend value is forwarded as received.
            ControlMIDI p_ControlMIDIMensajeRegistrado = new ControlMIDI();

            p_ControlMIDIMensajeRegistrado.IdDispositivo = MidiController.Id;
            p_ControlMIDIMensajeRegistrado.TipoMensajeMIDI = (TiposMensajesMIDIEnum)ConstantTable.Get(22776);
            if (MidiController.IgnorarCanal == false)
                p_ControlMIDIMensajeRegistrado.Canal = (int)p_MensajeRecibido.Channel + ConstantTable.Get(22780);
            RaiseControlChanged(this, new ControlChangedEventArgs(p_ControlMIDIMensajeRegistrado, p_MensajeRecibido.Value, null));
        }

		#region SendValue
		
		/// <summary>
		/// Shared by note and program change messages. Direccion comes from the message's Number,
		/// and the caller picks the value.
		/// </summary>
		protected virtual void SendValue(MidiMessage p_MensajeRecibido, int p_Velocity)
		{
			ControlMIDI p_ControlMIDIMensajeRegistrado = new ControlMIDI();

			p_ControlMIDIMensajeRegistrado.IdDispositivo = MidiController.Id;
			p_ControlMIDIMensajeRegistrado.TipoMensajeMIDI = (TiposMensajesMIDIEnum)ConstantTable.Get(22784);
			p_ControlMIDIMensajeRegistrado.Direccion = p_MensajeRecibido.Number;
			if (MidiController.IgnorarCanal == false)
				p_ControlMIDIMensajeRegistrado.Canal = (int)p_MensajeRecibido.Channel + ConstantTable.Get(22788);
            RaiseControlChanged(this, new ControlChangedEventArgs(p_ControlMIDIMensajeRegistrado, p_Velocity, null));
		}
		#endregion

		#endregion

		#region Eventos

		private void OnNoteOnOffReceived(NoteOnOffMessage p_MensajeRecibido)
        {
            // A velocity of zero and any nonzero velocity map to two fixed velocities, so only
            // the on/off distinction reaches listeners.
            if (p_MensajeRecibido.Velocity == 0)
                SendValue(p_MensajeRecibido, ConstantTable.Get(22792));
            else
                SendValue(p_MensajeRecibido, ConstantTable.Get(22796));
        }

        private void OnProgramChangeReceived(ProgramChangeMessage p_MensajeRecibido)
        {
            // Every program change reports the same fixed table value, so only the program number
            // in Direccion tells them apart.
            SendValue(p_MensajeRecibido, ConstantTable.Get(22800));
        }
        #endregion

        #endregion

        #region Encuadres

		#region UpdateFromMessage
		
		public virtual void UpdateFromMessage(ControlMIDI p_ControlMIDIRecibido)
		{
			// Nothing happens unless the control's Shift equals CurrentNumber and the control is
			// already registered; two nulls compare equal. The stored enabled state is then
			// re-sent and the entry may be re-stored, as the table flag decides.
			string key = p_ControlMIDIRecibido.Describe();
			if(p_ControlMIDIRecibido.Shift == CurrentNumber)
            {
				if(Bindings[EffectiveValue].ContainsKey(key))
				{
					RegisterBinding(p_ControlMIDIRecibido,
						Bindings[EffectiveValue][key].IsEnabled, ConstantTable.Get(22804) != 0);
				}
            }
		}
		#endregion

		#region SendInactiveValue
		
		protected virtual void SendInactiveValue(ControlMIDI p_ControlMIDIRecibido)
		{
			// The inactive state is sent as the control's minimum value, cast to int.
			DispatchValue(p_ControlMIDIRecibido, (int)p_ControlMIDIRecibido.ValorMin);
		}
		#endregion

		#region SendActiveValue
		
		protected virtual void SendActiveValue(ControlMIDI p_ControlMIDIRecibido)
		{
			// The active state is sent as the control's maximum value, cast to int.
			DispatchValue(p_ControlMIDIRecibido, (int)p_ControlMIDIRecibido.ValorMax);
		}
		#endregion

		#region RegisterBinding
		
		/// <summary>
		/// Sends feedback only when the control's number equals CurrentNumber; otherwise it only
		/// stores the binding. A control with a null number is stored under the fallback key.
		/// Registering the same description again replaces its entry, so the latest enabled state
		/// is the one re-sent.
		/// </summary>
		public virtual void RegisterBinding(ControlMIDI p_ControlMIDIRecibido, bool p_Activado, bool p_GuardarEnElDiccionario = true)
		{
            try
            {
                // With the profile disabled, nothing is sent or stored.
                if (MidiProfile.IsEnabled)
                {
                    if (p_ControlMIDIRecibido.Shift == CurrentNumber)
                    {
                        if (p_Activado)
                            SendActiveValue(p_ControlMIDIRecibido);
                        else
                            SendInactiveValue(p_ControlMIDIRecibido);
                    }

                    if (p_GuardarEnElDiccionario)
                    {
                        int? number = p_ControlMIDIRecibido.Shift;
                        // A Shift with no bank created in Initialize throws here. The catch below
                        // discards that exception, so the binding is silently not stored.
                        Bindings[number.HasValue ?
                            number.Value : ConstantTable.Get(22808)][p_ControlMIDIRecibido.Describe()] =
                            new BindingEntry(p_ControlMIDIRecibido, p_Activado);
                    }
                }
            }
            catch (Exception)
            {
            }
		}
		#endregion

        #endregion

        #region Envio
        

        /// <summary>
        /// Sends nothing unless a transmitter exists. The channel is the control's channel minus a
        /// table offset, so the channel must have a value.
        /// </summary>
        protected void DispatchValue(ControlMIDI p_ControlMIDIRecibido, int p_Velocity)
        {
            if (Transmitter != null)
                {
                    Channel channel;

                    // For example, if the table offset is 1, a Canal of 1 becomes channel 0.
                    channel = (Channel)(p_ControlMIDIRecibido.Canal.Value - ConstantTable.Get(22812));


                    // The first branch is the message type selected by the table. It and the
                    // control change branch both need Direccion to have a value.
                    if ((int)p_ControlMIDIRecibido.TipoMensajeMIDI == ConstantTable.Get(22816))
                    {
                        // A zero velocity is sent as a note on and a note off with fixed velocities,
                        // instead of a single message carrying zero.
                        if (p_Velocity == 0)
                        {
                            Transmitter.SendNoteOn(channel, (Pitch)p_ControlMIDIRecibido.Direccion.Value, ConstantTable.Get(22820));
                            Transmitter.SendNoteOff(channel, (Pitch)p_ControlMIDIRecibido.Direccion.Value, ConstantTable.Get(22824));
                        }
                        else
                            Transmitter.SendNoteOn(channel, (Pitch)p_ControlMIDIRecibido.Direccion.Value, p_Velocity);
                    }

                    else if (p_ControlMIDIRecibido.TipoMensajeMIDI == TiposMensajesMIDIEnum.ControlChange)
                        Transmitter.SendControlChange(channel, (MidiCode)p_ControlMIDIRecibido.Direccion.Value, p_Velocity);

                    else if ((int)p_ControlMIDIRecibido.TipoMensajeMIDI == ConstantTable.Get(22828))
                        Transmitter.SendPitchBend(channel, p_Velocity);
                    
            }
        }

		#region OnBound
		
		/// <summary>
		/// An empty virtual hook that subclasses may override.
		/// </summary>
		public virtual void OnBound(ControlMIDI p_ControlMIDIRecibido)
		{
		}
		#endregion

		#region OnAnalogValueChanged
		
		/// <summary>
		/// An empty virtual hook that subclasses may override.
		/// </summary>
		public virtual void OnAnalogValueChanged(ControlMIDI p_ControlMIDIRecibido, float p_Velocity)
		{
		}
		#endregion

		#region IsMatchingDevice
		bool IsMatchingDevice(MidiDeviceEntry p_Entrada)
		{
			// string.Equals performs an ordinal, case-sensitive comparison, and two null names
			// count as a match.
			return string.Equals(p_Entrada.Name, MidiController.NombreDispositivo);
		}
		#endregion




        #endregion

        #region Clases

        /// <summary>
        /// Pairs a control with the enabled state last registered for it. RegisterBinding replaces
        /// the whole entry instead of changing its fields.
        /// </summary>
        public class BindingEntry
        {
            public ControlMIDI Control;
            public bool IsEnabled;

            public BindingEntry(ControlMIDI p_ControlMIDIRecibido, bool p_Activado)
            {
                Control = p_ControlMIDIRecibido;
                IsEnabled = p_Activado;
            }
        }
        #endregion
    }
}
