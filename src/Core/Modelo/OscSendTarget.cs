using System;

namespace Core.Modelo
{
    /// <summary>
    /// Destino al que un servidor OSC envía sus mensajes: equipo, puerto y ruta.
    /// </summary>
    public class OscSendTarget : ICloneable
    {
        private string _IpAddress;
        private ushort _Port;
        private string _Path;

        public string IpAddress
        {
            get { return this._IpAddress; }
            set { this._IpAddress = value; }
        }

        public ushort Port
        {
            get { return this._Port; }
            set { this._Port = value; }
        }

        public string Path
        {
            get { return this._Path; }
            set { this._Path = value; }
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
