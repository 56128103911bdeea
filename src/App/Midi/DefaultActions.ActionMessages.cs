/*
 * Builds a lookup from each action's current combo-box message name to an address string, then
 * uses it when the configuration changes to rebuild the first OSC server's mappings. Only
 * pitchbend and control actions become mappings, each with a value range. OnConfigurationChanged
 * looks every action up in ActionValues, so BuildActionValues must already have run over the same
 * actions. The file also holds settings properties backed by store keys, and static tests that
 * sort actions by the prefix or suffix of their message name.
 */
using Core.Modelo;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace App.Midi
{
  internal partial class DefaultActions : SettingsStore
  {
    // The classifiers below test these board message names as prefixes, and the on, off and
    // automatic suffixes of the message names.
    private static readonly string nameNoteOn = Alias.cpTablero.noteOn;
    private static readonly string nameControl = Alias.cpTablero.control;
    private static readonly string nameNoteOff = Alias.cpTablero.noteOff;
    private static readonly string nameAftertouchcontrol = Alias.cpTablero.aftertouchcontrol;
    private static readonly string nameAftertouchnote = Alias.cpTablero.aftertouchnote;
    private static readonly string nameSufijoOn = "_ON";
    private static readonly string nameSufijoOff = "_OFF";
    private static readonly string nameSufijoAuto = "_AUTO";

    /// <summary>
    /// Checks each action against the board message kinds in a fixed order, and the first match
    /// sets its address. For the kinds with a number, the out value from Accion.Comprueba fills the
    /// {0} slot of the matching host format string. Names that match no known kind fall to the
    /// prefixed, URL-encoded form. Dictionary.Add throws ArgumentException if two actions share the
    /// same message name.
    /// </summary>
    private void BuildActionValues()
    {
      // A new dictionary replaces the old one instead of clearing it, so entries from a previous
      // build never carry over.
      ActionValues = new Dictionary<string, string>();
      foreach (var accion in actions.Values)
      {
        // Each Comprueba call overwrites this value, so after a match it holds only that match's
        // number.
        int apuntadorMidiHost;
        if (Accion.Comprueba(accion, Alias.cpTablero.pitchbend, out apuntadorMidiHost))
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, string.Format(
            Alias.cpMidiHost.pitchbend,
            apuntadorMidiHost));
        else if (Accion.Comprueba(accion, Alias.cpTablero.control, out apuntadorMidiHost))
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, string.Format(
            Alias.cpMidiHost.control,
            apuntadorMidiHost));
        else if (Accion.Comprueba(accion, Alias.cpTablero.noteOn, out apuntadorMidiHost))
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, string.Format(
            Alias.cpMidiHost.noteOn,
            apuntadorMidiHost));
        else if (Accion.Comprueba(accion, Alias.cpTablero.noteOff, out apuntadorMidiHost))
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, string.Format(
            Alias.cpMidiHost.noteOff,
            apuntadorMidiHost));
        else if (Accion.Comprueba(accion, Alias.cpTablero.aftertouchcontrol, out apuntadorMidiHost))
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, string.Format(
            Alias.cpMidiHost.aftertouchcontrol,
            apuntadorMidiHost));
        else if (Accion.Comprueba(accion, Alias.cpTablero.aftertouchnote, out apuntadorMidiHost))
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, string.Format(
            Alias.cpMidiHost.aftertouchnote,
            apuntadorMidiHost));
        else if (Accion.Comprueba(accion, Alias.cpTablero.NoteOn_ON, out apuntadorMidiHost))
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, string.Format(
            Alias.cpMidiHost.noteOn,
            apuntadorMidiHost));
        else if (Accion.Comprueba(accion, Alias.cpTablero.NoteOn_OFF, out apuntadorMidiHost))
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, string.Format(
            Alias.cpMidiHost.noteOn,
            apuntadorMidiHost));
        else if (Accion.Comprueba(accion, Alias.cpTablero.NoteOff_ON, out apuntadorMidiHost))
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, string.Format(
            Alias.cpMidiHost.noteOff,
            apuntadorMidiHost));
        else if (Accion.Comprueba(accion, Alias.cpTablero.NoteOff_OFF, out apuntadorMidiHost))
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, string.Format(
            Alias.cpMidiHost.noteOff,
            apuntadorMidiHost));
        else if (Accion.Comprueba(accion, Alias.cpTablero.Aftertouch_Nota_ON, out apuntadorMidiHost))
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, string.Format(
            Alias.cpMidiHost.aftertouchnote,
            apuntadorMidiHost));
        else if (accion.NombreGUI_CBBox_Actual == Alias.cpTablero.cambioDeSet)
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, $"{Alias.ct_prefijo_osc}.cambio_de_set");
        else if (accion.NombreGUI_CBBox_Actual == Alias.cpTablero.Boton_ON)
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, $"{Alias.ct_prefijo_osc}.boton");
        else if (accion.NombreGUI_CBBox_Actual == Alias.cpTablero.BotonNotaON)
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, $"{Alias.ct_prefijo_osc}.boton");
        else
        {
          // Fallback address: the prefix plus the URL-encoded message, less a trailing "_AUTO".
          // For example, "a_AUTOb_AUTO" becomes "a_AUTOb".
          string apuntador = string.Concat(Alias.ct_prefijo_osc, HttpUtility.UrlEncode(accion.NombreGUI_CBBox_Actual));
          if (apuntador.EndsWith(nameSufijoAuto))
            apuntador = apuntador.Substring(0, apuntador.Length - nameSufijoAuto.Length);
          ActionValues.Add(accion.NombreGUI_CBBox_Actual, apuntador);
        }
      }
    }

    /// <summary>
    /// Does nothing if the configuration has no ServidorOSC. Otherwise it takes the first server
    /// and clears its mappings, even when HasOscServer is false, so the mappings are only rebuilt
    /// while the OSC server is enabled. The address of each control is the action's ActionValues
    /// entry.
    /// </summary>
    public override void OnConfigurationChanged(Configuracion configuracion)
    {
      var servidorOSC = configuracion.GetDevicesOfType<ServidorOSC>().FirstOrDefault();
      if (servidorOSC == null)
        return;
      servidorOSC.Mapeados.Clear();

      if (configuracion.HasOscServer)
      {
        {
          ControlOSC control;
          foreach (var accion in actions.Values)
          {
            control = new ControlOSC();
            control.IdDispositivo = servidorOSC.Id;
            control.ControlPropietario = Alias.cpOsJob.pad;
            // Indexed lookup by message name with no fallback: it fails for any action that was
            // added after the last BuildActionValues.
            control.Direccion = ActionValues[accion.NombreGUI_CBBox_Actual];

            bool mapear = false;
            int value;
            // The out value is ignored here; only whether the action is a pitchbend or control
            // message matters. The second call runs only if the first returns false.
            if (Accion.Comprueba(accion, Alias.cpTablero.pitchbend, out value) || Accion.Comprueba(accion, Alias.cpTablero.control, out value))
              mapear = true;

            if (mapear)
            {
              // Pitch bend is a 14-bit MIDI value, so its top is 2^14 - 1 = 16383. Every other
              // mapped action uses the MIDI constant range.
              if (accion.Tipo == TipoAccion.PitchBend)
              {
                control.ValorMinimo = System.CONSTANTE_MIDI.VALOR_MINIMO;
                control.ValorMaximo = 16383;
              }
              else
              {
                control.ValorMinimo = System.CONSTANTE_MIDI.VALOR_MINIMO;
                control.ValorMaximo = System.CONSTANTE_MIDI.VALOR_MAXIMO;
              }
              // The control is attached to the server only through this mapping, so unmapped
              // actions leave no trace on the server.
              Mapeado mapeado = new Mapeado(accion, control);
              servidorOSC.Mapeados.Add(mapeado);
            }
          }
        }
      }
    }

    /// <summary>
    /// These properties read and write the store under the literal key strings shown, not under
    /// their own names.
    /// </summary>
    public string OscHost
    {
      get { return GetString("idioma"); }
      set { SetString("idioma", value); }
    }

    public bool IsEnabled
    {
      // IsEnabled, AutoStart and IsDebug pass false as the GetBool default.
      get { return GetBool("relacionesDuplicadoNombreControl", false); }
      set { SetBool("relacionesDuplicadoNombreControl", value); }
    }

    public bool AutoStart
    {
      get { return GetBool("relacionesNuevoSiIgual", false); }
      set { SetBool("relacionesNuevoSiIgual", value); }
    }

    public string BaseDirectory
    {
      get { return GetString("relacionesOSCJob"); }
      set { SetString("relacionesOSCJob", value); }
    }

    public bool IsDebug
    {
      get { return GetBool("relacionesCC", false); }
      set { SetBool("relacionesCC", value); }
    }

    public string ServerName
    {
      // nameof ties this key to the property name, so renaming the property also changes the key
      // it reads.
      get { return GetString(nameof(ServerName)); }
      set { SetString(nameof(ServerName), value); }
    }

    /// <summary>
    /// True when the message name starts with one of three literal prefixes. A null name throws.
    /// </summary>
    public static bool IsToggleAction(Accion accion)
    {
      var mensaje = accion.NombreGUI_CBBox_Actual;
      return
        mensaje.StartsWith("BtnSimple") ||
        mensaje.StartsWith("BtnToggle") ||
        mensaje.StartsWith("+_SETS");
    }

    /// <summary>
    /// Uses the board message names as prefixes, so names built from them by adding a suffix, such
    /// as an "_AUTO" name, also count as sliders.
    /// </summary>
    public static bool IsSliderAction(Accion accion)
    {
      var mensaje = accion.NombreGUI_CBBox_Actual;
      return
        mensaje.StartsWith(nameNoteOn) ||
        mensaje.StartsWith(nameControl) ||
        mensaje.StartsWith(nameNoteOff) ||
        mensaje.StartsWith(nameAftertouchcontrol) ||
        mensaje.StartsWith(nameAftertouchnote);
    }

    /// <summary>
    /// Tests lowercase literal prefixes, not the board constants. For example, "pitchbend" matches
    /// and "Pitchbend" does not.
    /// </summary>
    public static bool IsNoteAction(Accion accion)
    {
      var mensaje = accion.NombreGUI_CBBox_Actual;
      return
        mensaje.StartsWith("pitchbend") ||
        mensaje.StartsWith("control") ||
        mensaje.StartsWith("aftertouchcontrol") ||
        mensaje.StartsWith("aftertouchnote");
    }

    /// <summary>
    /// Each suffix needs its own test because "_OFF" does not end with "_ON". For example, "X_OFF"
    /// matches through the first test and "X_ON" through the last.
    /// </summary>
    public static bool IsControlChangeAction(Accion accion)
    {
      var mensaje = accion.NombreGUI_CBBox_Actual;
      return
        mensaje.EndsWith(nameSufijoOff) || 
        mensaje.EndsWith(nameSufijoAuto) || 
        mensaje.EndsWith(nameSufijoOn);
    }

  }
}
