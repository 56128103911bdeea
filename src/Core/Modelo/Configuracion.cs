using System;
using System.Collections.Generic;
using System.Linq;
using Core.Modelo;
using Xceed.Wpf.Toolkit.Core.Converters;
using System.Xml.Serialization;
using App.Midi;

namespace Core.Modelo
{
    /// <summary>
    /// Clase que contiene los datos de configuración. No pueden existir dos dispositivoEntradas con el mismo nombre
    /// </summary>
    public class Configuracion
    {
        public Configuracion()
        {
            // Starts with an empty list so the device queries work on a new instance; the setter
            // can still replace it.
            DispositivosEntrada = new List<DispositivoEntrada>();
        }

        public static string TagEnvioInactivo = Recursos.Cadenas.CONFIGURACION_TAG_ENVIO_INACTIVO;
        public static string TagEnvioActivoAsumiendoControles = Recursos.Cadenas.CONFIGURACION_TAG_ENVIO_ACTIVO_ASUMIENDO_CONTROLES;
        public static string TagErrorEsInactivoTieneControles = Recursos.Cadenas.CONFIGURACION_TAG_ERROR_ES_INACTIVO_TIENE_CONTROLES;
        public static string TagDispositivoSinControles = Recursos.Cadenas.CONFIGURACION_TAG_DISPOSITIVO_SIN_CONTROLES;
        public static string TagNoControlesQueEnviar = Recursos.Cadenas.CONFIGURACION_TAG_NO_CONTROLES_QUE_ENVIAR;
       
        string nombre;
        /// <summary>
        /// Nombre que identifica a la configuracion del usuario
        /// </summary>
        public string Nombre
        {
            get { return nombre; }
            set { nombre = value; }
        }

        List<DispositivoEntrada> dispositivosEntrada;
        /// <summary>
        /// Colección de dispositivos de entrada guardados
        /// </summary>
        public List<DispositivoEntrada> DispositivosEntrada
        {
            get { return dispositivosEntrada; }
            set { dispositivosEntrada = value; }
        }


        private bool habilitarServidorOSCSolvoTraApp;

        public bool HabServidorOSCSolvoTraApp
        {
            get { return habilitarServidorOSCSolvoTraApp; }
            set { habilitarServidorOSCSolvoTraApp = value; }
        }

        private bool habilitarServidorOSCOtrasApps;

        public bool HabServidorOSCOtrasApps
        {
            get { return habilitarServidorOSCOtrasApps; }
            set { habilitarServidorOSCOtrasApps = value; }
        }

        /// <summary>
        /// Obtiene si existen entradas en tipo teclado en la configuración
        /// </summary>
        public bool HasKeyboard
        {
            get
            {
                return GetDevicesOfType<Teclado>().Count > 0;
            }
        }

        /// <summary>
        /// Obtiene si las configuraciones hacen uso de SO Servidor (para bloquearlo en proceso controlador)
        /// </summary>
        public bool HasOscServer
        {
            get
            {
                // Both conditions must hold: at least one OSC server device exists, and at least
                // one of the two server flags is enabled.
                return (this.GetDevicesOfType<ServidorOSC>().Count > 0) &&
                    ((HabServidorOSCSolvoTraApp) || (HabServidorOSCOtrasApps));
            }
        }


        /// <summary>
        /// Obtiene si las configuraciones hacen uso de hardware MIDI solamente en entrada (para ocultar carpeta del MIDI Mapper)
        /// </summary>
        public bool HasMidiController
        {
            get
            {
                return GetDevicesOfType<ControladorMIDI>().Count > 0;
            }
        }
        /// <summary>
        /// Obtiene el dispositivo a partir de su Id.
        /// </summary>
        /// <param name="id">Id del dispositivo a obtener</param>
        /// <returns>DispositivoEntrada con el Id buscado</returns>
        public DispositivoEntrada FindInputDevice(string id)
        {
            // Returns null when no device has this Id; if several match, the first in list order
            // wins.
            return DispositivosEntrada.Where(dispositivo => dispositivo.Id == id).FirstOrDefault();
        }

        /// <summary>
        /// Permite obtener los dispositivos que están incluidos dentro de un tipo especifico
        /// </summary>
        /// <typeparam name="TipoBuscado">El tipo buscado en todos los dispositivos</typeparam>
        /// <returns>Colección de dispositivos de entrada con el tipo buscado</returns>
        public List<TipoBuscado> GetDevicesOfType<TipoBuscado>()
        {
            // Each call builds a new list, so changing the result leaves DispositivosEntrada
            // untouched.
            return DispositivosEntrada.OfType<TipoBuscado>().ToList();
        }       

        /// <summary>
        /// Obtiene el color según el Id del dispositivo de entrada
        /// </summary>
        /// <param name="id">Id del dispositivo buscado</param>
        /// <returns>Color del dispositivo</returns>
        public System.Windows.Media.Color GetDeviceColor(string id)
        {
            // Transparent is returned whenever no device matches the Id, or the device has no
            // colour (the keyboard and converted legacy controllers have none).
            System.Windows.Media.Color color = System.Windows.Media.Colors.Transparent;
            DispositivoEntrada disp = DispositivosEntrada.Where(dispositivo => dispositivo.Id == id).FirstOrDefault();
            if (disp != null && disp.Color != null)
                color = ParseColor(disp.Color);

            return color;
        }

        public static System.Windows.Media.Color ParseColor(string color)
        {
            // ConvertFromString accepts colour names or hex forms such as "#FF0000"; an
            // unrecognised string throws FormatException instead of returning a default.
            return (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(color);
        }


        public System.Windows.Media.Color GetDeviceColor(Control control)
        {
            string tag = null;
            // A null control leaves the tag null, which normally matches no device and yields
            // Transparent.
            if (control != null)
                tag = control.Describe();
            
            return GetDeviceColor(tag);
        }

        /// <summary>
        /// Método que comprueba los mapeos de los dispositivos de entrada: controles repetidos, errores y alertas.
        /// </summary>
        public virtual void CheckMappings(Dictionary<string, List<string>> repetidosPorDispositivo, List<string> errores, List<string> alertas)
        {
            // All three output lists are emptied first, so after the call they hold only this
            // run's results.
            repetidosPorDispositivo.Clear();
            errores.Clear(); 
            alertas.Clear();

            //Clave el nombre del control y valor el mapeo
            Dictionary<string, Mapeado> referencias = new Dictionary<string, Mapeado>();
            // Iterate over a snapshot of the device list, so the loop is unaffected if the
            // collection is replaced or changed while it runs.
            foreach (DispositivoEntrada dispEntrada in DispositivosEntrada.ToList())
            {
                List<string> repetidos = new List<string>();
                // Dictionary.Add throws ArgumentException if two devices have the same Id, so
                // this relies on the class rule that device names are unique.
                repetidosPorDispositivo.Add(dispEntrada.Id, repetidos);
                foreach (Mapeado mapeo in dispEntrada.Mapeados)
                {
                    Control control = mapeo.Control;
                    if (control != null)
                    {
                        string nombre = control.Describe();
                        //No existe la referencia:
                        if (!referencias.ContainsKey(nombre))
                            referencias[nombre] = mapeo;
                        else
                        {
                            //Hay un conflicto. Existe la referencia en el hash:
                            ControlMIDI cMIDIAux = referencias[nombre].Control as ControlMIDI;
                            ControlMIDI cMIDI = mapeo.Control as ControlMIDI;
                            ControlTeclado cTecAux = referencias[nombre].Control as ControlTeclado;
                            ControlTeclado cTeclado = mapeo.Control as ControlTeclado;
                            // A repeat is only let through when both the new and the reference
                            // actions are active and the controls differ. That means a different
                            // MIDI shift, or keyboard controls that are not Equal. Every other
                            // repeat is recorded.
                            if (mapeo.Accion.EsActivo())
                            {
                                if (referencias[nombre].Accion.EsActivo())
                                {
                                    if (!(cMIDI != null && cMIDI.Shift == cMIDIAux.Shift
                                        || (cTeclado != null && cTeclado.Equals(cTecAux))))
                                    { //Controles diferentes:
                                        continue;
                                    }
                                }
                            }
                            // Each control name is recorded at most once per device, even if it
                            // repeats several times within that device.
                            if (!repetidos.Contains(control.Describe()))
                                repetidos.Add(control.Describe());
                        }
                    }

                }
            }

            // The break means at most one TagEnvioActivoAsumiendoControles entry is added, however
            // many devices pass the threshold.
            foreach (KeyValuePair<string, List<string>> repetidosDispositivo in repetidosPorDispositivo)
            {
                if (repetidosDispositivo.Value.Count > 52)
                {
                    errores.Add(TagEnvioActivoAsumiendoControles);
                    break;
                }
            }

            ChequearErroresConTeclado(alertas);
        }

        /// <summary>
        /// Método que chequea errores con el dispisitivo de entrada de tipo teclado
        /// </summary>
        private void ChequearErroresConTeclado(List<string> alertas)
        {
            // These flags are shared across all devices, so each of the two alerts is added at
            // most once per check.
            bool controlNotaINI = false;
            bool controlNotaFIN = false;
            //Vemos si hay controles que no estan asociados con el dispositivo de entrada de tipo teclado
            foreach (DispositivoEntrada dispEntrada in DispositivosEntrada.ToList())
            {
                // Only mappings whose action receives note commands are checked; other command
                // types never produce these alerts.
                List<Mapeado> mapeosAux = dispEntrada.Mapeados.Where(c => c.Accion.ComandosRecibidos == TipoComandos.ComandoNota).ToList();
                foreach (Mapeado mapeo in mapeosAux)
                {
                    ControlMIDI control = mapeo.Control as ControlMIDI;

                    if (control != null)
                    {
                        if (!controlNotaINI && control.TipoMensajeMIDI == TiposMensajesMIDIEnum.NoteOnOff)
                        {
                            if (!(control.Direccion == Teclado.NOTA_B0.Direccion && control.Shift == Teclado.NOTA_B0.Shift))
                            {
                                controlNotaINI = true;
                                alertas.Add(TagDispositivoSinControles);
                                // Once the start-note alert is raised, the end-note check is
                                // skipped for this same mapping. Later mappings can still raise
                                // it.
                                continue;
                            }
                        }

                        if (!controlNotaFIN && control.TipoMensajeMIDI == TiposMensajesMIDIEnum.NoteOnOff)
                        {
                            // A mapping passes this check only if its note equals NOTA_C8's note
                            // and its Shift lies within the inclusive range from NOTA_B0's Shift to
                            // NOTA_C8's Shift.
                            if (!(control.Direccion == Teclado.NOTA_C8.Direccion
                                && control.Shift >= Teclado.NOTA_B0.Shift
                                && control.Shift <= Teclado.NOTA_C8.Shift))
                            {
                                controlNotaFIN = true;
                                alertas.Add(TagNoControlesQueEnviar);
                            }
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Método que recorre todas las configuraciones y elimina las referencias de los mapeos de tipo control
        /// </summary>
        public void ResetMappings()
        {
            foreach (DispositivoEntrada dispEntrada in DispositivosEntrada.ToList())
            {
                // Clearing the control makes CheckMappings skip this mapping, since it ignores
                // mappings with a null control.
                foreach (Mapeado mapeado in dispEntrada.Mapeados.ToList())
                    mapeado.Control = null;
            }
        }


        /// <summary>
        /// Evalua si se puede aceptar el control recibido  por el controlador. Actualiza resultado e informa
        /// además si el control que pide activar el control es de burbuja.
        /// </summary>
        /// <param name="accion">Acción generadora del control</param>
        /// <param name="control">El control atendido</param>
        /// <param name="resultado">El resultado de información</param>
        /// <param name="marcas">Las marcas úitles para formar el mensaje del resultado</param>
        /// <returns>Verdadero si se ace´pta mostrar el control o falso en caso contrario.</returns>
        public virtual bool ValidateAction(Accion accion, Control control, out string marcas, out string resultado,
            out Core.TipoResultadosProceso tipoResultado)
        {
            bool bRet = true;
            marcas = null;
            resultado = null;
            tipoResultado = Core.TipoResultadosProceso.procesado;

            // The control's device id must name an existing device. FindInputDevice returns
            // null otherwise, and reading TipoDispositivo then throws NullReferenceException.
            Mode tipoDispositivo = FindInputDevice(control.IdDispositivo).TipoDispositivo;
            //si el nombre ya existia comprobamos el mapeado
            if (accion.DispositivoEntrada != null)
            {
                // An action whose own device has the same type as the control's device is
                // rejected.
                if (accion.DispositivoEntrada.TipoDispositivo == tipoDispositivo)
                {
                    bRet = false;
                }
            }

            // This branch only runs when the action was not already rejected by the device type
            // check.
            if (bRet && tipoDispositivo == Mode.Promiscuo)
            {
                // Pitch wheel and control change actions are accepted with marks and a result set;
                // all other commands are judged by the triggering velocity.
                if (accion.ComandosRecibidos == TipoComandos.ComandoAbsolutoPitchWheel || accion.ComandosRecibidos == TipoComandos.ComandoAbsolutoControlChange)
                {
                    marcas = TagEnvioInactivo;
                    resultado = TagDispositivoSinControles;
                    bRet = true;
                }
                else
                {
                    // A zero velocity is treated as an incoherent value and the action is
                    // rejected; any non-zero velocity is accepted.
                    if (accion.ControlMIDIDesencadenante.Valor == 0)
                    {
                        resultado = TagErrorEsInactivoTieneControles;
                        tipoResultado = TipoResultadosProceso.valorIncoherente;
                        bRet = false;
                    }
                    else
                        marcas = TagEnvioActivoAsumiendoControles;
                }
            }

            return bRet;
        }
        
    }
}
