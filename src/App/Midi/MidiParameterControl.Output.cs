using System.Linq;

namespace App.Midi
{
    /// <summary>
    /// Output side of the driver: the port the feedback goes to and the messages sent when it
    /// opens.
    /// </summary>
    public partial class MidiParameterControl
    {
        #region StartUpdates

        /// <summary>
        /// Opens the output port whose name is the controller's output device and sends the
        /// start-up messages. Without such a port Transmitter stays null and no feedback is sent.
        /// </summary>
        protected void StartUpdates()
        {
            Transmitter = MidiOutputPort.Instances.Where(IsMatchingOutput).FirstOrDefault();
            if (Transmitter != null)
            {
                // A port left open by an earlier run is closed first, as the input port is.
                if (Transmitter.IsOpen)
                    Transmitter.Close();
                Transmitter.Open();

                BuildInitialization();
            }
        }
        #endregion

        #region BuildInitialization

        /// <summary>
        /// A controller in Korg native mode is asked to identify itself (search device request);
        /// its reply is handled by HandleSysExData, which then switches the mode.
        /// </summary>
        protected virtual void BuildInitialization()
        {
            if (MidiController.KorgModoNativo)
            {
                waitingForSysEx = true;
                Transmitter.SendSysEx(new byte[] { 0xf0, 0x42, 0x50, 0x00, 0x00, 0xf7 });
            }
        }
        #endregion

        #region SetKorgNativeMode

        /// <summary>
        /// Switches the controller's Korg native mode on or off. The three bytes kept from its
        /// search device reply are its global channel and its two-byte family id.
        /// </summary>
        protected void SetKorgNativeMode(bool nativeMode)
        {
            Transmitter.SendSysEx(new byte[] { 0xf0, 0x42, (byte)(0x40 | globalChannel), 0x00, 0x01, familyIdLow, familyIdHigh, 0x00, 0x00, (byte)(nativeMode ? 1 : 0), 0xf7 });
        }
        #endregion

        #region IsMatchingOutput

        bool IsMatchingOutput(MidiOutputPort p_Salida)
        {
            return string.Equals(p_Salida.Name, MidiController.NombreDispositivoSalida);
        }
        #endregion
    }
}
