namespace SolvoTra.ModeloV1
{
    /// <summary>
    /// Par tipo de mensaje y dirección, usado como clave de diccionario: dos pares son iguales
    /// cuando coinciden ambos valores.
    /// </summary>
    public class ParTipoMensajeDireccion
    {
        private TiposMensajesMIDI? tipoMensaje;
        private int? direccion;

        public TiposMensajesMIDI? TipoMensaje { get => tipoMensaje; set => tipoMensaje = value; }
        public int? Direccion { get => direccion; set => direccion = value; }

        public override bool Equals(object obj)
        {
            ParTipoMensajeDireccion otro = obj as ParTipoMensajeDireccion;
            return otro != null && TipoMensaje == otro.TipoMensaje && Direccion == otro.Direccion;
        }

        public override int GetHashCode()
        {
            return TipoMensaje.GetHashCode() * 397 ^ Direccion.GetHashCode();
        }
    }
}
