/*
 * Describes a MIDI controller: the names of its input and output devices, controller type and
 * model, and flags named for hardware such as faders, encoders, LCDs, meters and displays. It
 * inherits its id, name, color, mapping list and active flag from DispositivoEntrada, whose
 * constructor gives each new instance a fresh GUID and an empty mapping list. HasXYPad is
 * read-only and derived from Modelo alone, and Clone passes the whole object to Utiles.Clonar.
 */
using System;

namespace Core.Modelo
{
    public class ControladorMIDI : DispositivoEntrada, ICloneable
    {
        private string _NombreDispositivo;
        private string _NombreDispositivoSalida;
        private TiposControladorasMIDIEnum _TipoControladorMIDI;
        private int _NumeroFaders;
        private bool _Encoders;
        private bool _FadersMotorizados;
        private bool _LCDs;
        private bool _Meters;
        private bool _TimecodeDisplay;
        private bool _AssignmentDisplay;
        private ModelosControladoresMIDIEnum _Modelo;
        private bool _IgnorarCanal;
        private bool _KorgModoNativo;
        private bool _esControladorIRig;

        #region Propiedades

        /// <summary>
        /// Si hay varios controladores conectados, sólo le hace caso a los mensajes que vengan de él.
        /// </summary>
        public string NombreDispositivo
        {
            get { return this._NombreDispositivo; }
            set { this._NombreDispositivo = value; }
        }

        /// <summary>
        /// En caso que el controlador requiera dispositivo de entrada y de salida distintos.
        /// </summary>
        public string NombreDispositivoSalida
        {
            get { return this._NombreDispositivoSalida; }
            set { this._NombreDispositivoSalida = value; }
        }

        public TiposControladorasMIDIEnum TipoControladorMIDI
        {
            get { return this._TipoControladorMIDI; }
            set { this._TipoControladorMIDI = value; }
        }

        /// <summary>
        /// Stored as given with no range check, so 0 or a negative count is accepted.
        /// </summary>
        public int NumeroFaders
        {
            get { return this._NumeroFaders; }
            set { this._NumeroFaders = value; }
        }

        public bool Encoders
        {
            get { return this._Encoders; }
            set { this._Encoders = value; }
        }

        public bool FadersMotorizados
        {
            get { return this._FadersMotorizados; }
            set { this._FadersMotorizados = value; }
        }

        public bool LCDs
        {
            get { return this._LCDs; }
            set { this._LCDs = value; }
        }

        public bool Meters
        {
            get { return this._Meters; }
            set { this._Meters = value; }
        }

        public bool TimecodeDisplay
        {
            get { return this._TimecodeDisplay; }
            set { this._TimecodeDisplay = value; }
        }

        public bool AssignmentDisplay
        {
            get { return this._AssignmentDisplay; }
            set { this._AssignmentDisplay = value; }
        }

        public ModelosControladoresMIDIEnum Modelo
        {
            get { return this._Modelo; }
            set { this._Modelo = value; }
        }

        public bool IgnorarCanal
        {
            get { return this._IgnorarCanal; }
            set { this._IgnorarCanal = value; }
        }

        public bool KorgModoNativo
        {
            get { return this._KorgModoNativo; }
            set { this._KorgModoNativo = value; }
        }

        /// <summary>
        /// Si el controlador es un iRig; entonces usa su propio driver.
        /// </summary>
        public bool esControladorIRig
        {
            get { return this._esControladorIRig; }
            set { this._esControladorIRig = value; }
        }

        /// <summary>
        /// El nanoPAD2 es el modelo con pad XY.
        /// </summary>
        public bool HasXYPad
        {
            // True only when Modelo is Korg_NanoPAD2; it has no setter and changes only by
            // changing Modelo.
            get { return this.Modelo == ModelosControladoresMIDIEnum.Korg_NanoPAD2; }
        }
        #endregion
        #region Métodos
        /// <summary>
        /// Sets nothing itself; the base DispositivoEntrada constructor still runs first and
        /// assigns a new GUID Id and an empty Mapeados list, while the bool flags start false,
        /// NumeroFaders starts at 0 and both names start null.
        /// </summary>
        public ControladorMIDI()
        {
        }

        /// <summary>
        /// Delegates the copy to Utiles.Clonar, so how deep the copy goes, including whether
        /// Mapeados is shared with the original, depends on that helper; callers cast the object
        /// result back to ControladorMIDI.
        /// </summary>
        public object Clone()
        {
            return Utiles.Clonar(this);
        }
        #endregion
    }
}
