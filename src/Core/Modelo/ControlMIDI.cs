using System;

namespace Core.Modelo
{
    /// <summary>
    /// Para tener en cuenta cuando dos controles son el mismo: Que tengan el mismo tipo de mensaje, canal, número de CC y shift.
    /// </summary>
    public class ControlMIDI : Control
    {
        /// <summary>
        /// These static limits are shared by every instance and start at zero. Nothing in this
        /// class assigns them.
        /// </summary>
        public static int MaxMessageValue;
        public static int MinMessageValue;

        private TiposMensajesMIDIEnum _TipoMensajeMIDI;
        /// <summary>
        /// All the message fields are nullable, so an unset value stays distinct from zero.
        /// </summary>
        private int? _Canal;
        private int? _Direccion;
        private int? _ValorMin;
        private int? _ValorMax;
        private int? _Shift;

        #region Propiedades

        public TiposMensajesMIDIEnum TipoMensajeMIDI
        {
            get { return this._TipoMensajeMIDI; }
            set { this._TipoMensajeMIDI = value; }
        }

        /// <summary>
        /// De 1 a 16, como lo mostraría Sonar.
        /// </summary>
        public int? Canal
        {
            get { return this._Canal; }
            set { this._Canal = value; }
        }

        public int? Direccion
        {
            get { return this._Direccion; }
            set { this._Direccion = value; }
        }

        public int? ValorMin
        {
            get { return this._ValorMin; }
            set { this._ValorMin = value; }
        }

        public int? ValorMax
        {
            get { return this._ValorMax; }
            set { this._ValorMax = value; }
        }

        /// <summary>
        /// Usado por ejemplo cuando mandan con CC4, CC5 y CC6. Ahí sería el 3 y los tres mensajes podrían ser el mismo control ya que CC4 sería la dirección con shift a 0, CC5 la dirección con shift a 1 y CC6 la dirección con shift a 2.
        /// Para el MCU, sería el número de dirección.
        /// </summary>
        public int? Shift
        {
            get { return this._Shift; }
            set { this._Shift = value; }
        }

        public TiposDeControl TipoDeControl { get; set; }
        #endregion Propiedades

        #region Métodos
        /// <summary>
        /// Builds five parts: base text, a space, message type, channel and address. A null channel
        /// or address adds an empty string, with no extra space.
        /// </summary>
        public override string Describe()
        {
            string[] partes = new string[5];
            partes[0] = base.Describe();
            partes[1] = " ";
            partes[2] = this.TipoMensajeMIDI.ToString();
            if (this.Canal == null)
            {
                partes[3] = "";
            }
            else
            {
                // For example, channel 3 and address 7 give "... NoteOn 3 7", and with no address
                // it gives "... NoteOn 3".
                partes[3] = " " + this.Canal.ToString();
            }
            if (this.Direccion == null)
            {
                partes[4] = "";
            }
            else
            {
                partes[4] = " " + this.Direccion.ToString();
            }
            // Parts are joined with no extra separator, because each optional part already carries
            // its own leading space.
            return String.Concat(partes);
        }

        public override bool MatchesMinValue(int valor)
        {
            // An unset ValorMin never matches, not even an input of 0.
            return this.ValorMin == valor;
        }

        public override bool MatchesMaxValue(int valor)
        {
            // Same rule as the minimum: a null ValorMax never matches, even when the value is 0.
            return this.ValorMax == valor;
        }
        #endregion Métodos
    }
}
