using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Input;
using App.Midi;
using Core.Modelo;

namespace App.Midi
{
/// <summary>
/// Clase que gestiona el teclado físico para enviar comandos a los dispositivos midi.
/// </summary>
public class KeyboardHook:InputDevice
{
private static System.Windows.Window window;
private static bool useGlobalHook;
private static List<System.Windows.Input.Key> ignoredKeys=new List<System.Windows.Input.Key>{Key.LeftCtrl,Key.RightCtrl,Key.LeftShift,Key.RightShift,Key.LeftAlt,Key.RightAlt};
private Dictionary<Key, Core.Modelo.ControlTeclado> pressedKeys=
new Dictionary<Key, Core.Modelo.ControlTeclado>();
public KeyboardHook()
{
this.deviceType=(Mode)ConstantTable.GetInt(22976);
this.key=StringTable.GetString(42147);
// Keyboard controls tell a press from a release by the values this hook sends.
Core.Modelo.ControlTeclado.ValorTeclaPulsada=ConstantTable.GetInt(22952);
Core.Modelo.ControlTeclado.ValorTeclaSoltada=ConstantTable.GetInt(22960);
}
/// <summary>
/// Indica si el teclado se pulsa con todas las ventanas del programa o sólo con una concreta.
/// </summary>
public static bool UseGlobalHook
{
get
{
return useGlobalHook;
}
}
/// <summary>
/// Teclas que se ignoran.
/// </summary>
public static List<System.Windows.Input.Key> IgnoredKeys
{
get
{
return ignoredKeys;
}
}
/// <summary>
/// The static Initialize must run first, because it decides whether the global hook or the
/// window-bound device is returned.
/// </summary>
public static InputDevice Create()
{
if(UseGlobalHook)
{
return new GlobalKeyboardHook();
}
return new KeyboardHook();
}
/// <summary>
/// Evento que se produce cuando se pulsa una tecla. Envía los eventos a la clase mediadora.
/// </summary>
/// <param name="sender">Emisor del evento</param>
/// <param name="e">Datos del evento</param>
private void OnKeyDown(object sender,
System.Windows.Input.KeyEventArgs e)
{
// When the reported key is the one placeholder value, the real key is read from the system-key
// field instead, so both sides of a combination map to the same key.
Key pressedKey=(int)e.Key==ConstantTable.GetInt(22924)
?e.SystemKey
:e.Key;
// A key already in pressedKeys is skipped, so auto-repeat while held raises only one press event
// until the release removes it.
if(!ignoredKeys.Contains(pressedKey)&&
!pressedKeys.ContainsKey(pressedKey))
{
Core.Modelo.ControlTeclado control=new ControlTeclado();
control.Tecla = pressedKey;
// Each modifier flag is set only when the masked modifier state equals the expected value exactly.
control.Control = ((int)Keyboard.Modifiers&
ConstantTable.GetInt(22928))==ConstantTable.GetInt(22932);
control.Shift = ((int)
Keyboard.Modifiers&
ConstantTable.GetInt(22936))==ConstantTable.GetInt(22940);
control.Alt = ((int)
Keyboard.Modifiers&
ConstantTable.GetInt(22944))==ConstantTable.GetInt(22948);
// Storing the control lets the release handler send the same instance that the press sent.
pressedKeys.Add(pressedKey, control);
RaiseControlChanged(this,
new InputDevice.ControlChangedEventArgs(control,
ConstantTable.GetInt(22952),null));
}
}
/// <summary>
/// Evento que se produce cuando se levanta una tecla. Envía los eventos a la clase mediadora.
/// </summary>
/// <param name="sender">Emisor del evento</param>
/// <param name="e">Datos del evento</param>
private void OnKeyUp(object sender,
System.Windows.Input.KeyEventArgs e)
{
// Release must resolve the key the same way press does, or the pressedKeys lookup would miss and
// the key would stay held.
Key pressedKey=(int)e.Key==ConstantTable.GetInt(22956)
?e.SystemKey
:e.Key;
if(!ignoredKeys.Contains(pressedKey))
{
// A release with no recorded press, such as a key held before Initialize, raises nothing.
if(pressedKeys.ContainsKey(pressedKey))
{
Core.Modelo.ControlTeclado control=pressedKeys[pressedKey];
pressedKeys.Remove(pressedKey);
RaiseControlChanged(this,
new InputDevice.ControlChangedEventArgs(control,
ConstantTable.GetInt(22960),null));
}
}
}
/// <summary>
/// Comprueba y activa los oyentes de teclado.
/// </summary>
/// <returns>True si los oyentes se conectan correctamente o False si hay algún error</returns>
public override bool Initialize()
{
// Clears keys left over from an earlier run so that stale entries do not block new presses.
pressedKeys.Clear();
// Handlers are attached to the static window, which must have been set by the static Initialize
// before this call.
window.KeyDown += new System.Windows.Input.KeyEventHandler(this.OnKeyDown);
window.KeyUp += new System.Windows.Input.KeyEventHandler(this.OnKeyUp);
isActive=ConstantTable.GetInt(22964)!=0;
return ConstantTable.GetInt(22968)!=0;
}
/// <summary>
/// Desconecta los oyentes de teclado.
/// </summary>
public override void Stop()
{
window.KeyDown -= new System.Windows.Input.KeyEventHandler(this.OnKeyDown);
window.KeyUp -= new System.Windows.Input.KeyEventHandler(this.OnKeyUp);
isActive=ConstantTable.GetInt(22972)!=0;
}
/// <summary>
/// Inicializa la clase.
/// </summary>
public static void Initialize(System.Windows.Window targetWindow,
bool globalHook)
{
window=targetWindow;
useGlobalHook=globalHook;
if(!globalHook)
{
if(targetWindow==null)
{
throw
new ArgumentException(StringTable.GetString(98986));
}
}
}
}
}
