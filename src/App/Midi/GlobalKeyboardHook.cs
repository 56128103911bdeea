using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using App.Midi;
using Core.Modelo;
namespace App.Midi
{
/// <summary>
/// Clase que gestiona el teclado físico a través de un hook global del sistema.
/// </summary>
internal class GlobalKeyboardHook:InputDevice
{
private KeyboardMonitor monitor;
private bool secondModifierPressed=false;
private bool firstModifierPressed=false;
private bool thirdModifierPressed=false;
private Dictionary<Key, Core.Modelo.ControlTeclado> pressedKeys=
new Dictionary<Key, Core.Modelo.ControlTeclado>();
private Dictionary<Key, bool> handledKeys=new Dictionary<Key, bool>();
private object syncRoot=new Object();
public GlobalKeyboardHook()
{
this.deviceType=(Mode)ConstantTable.GetInt(23128);
this.key=StringTable.GetString(42147);
// Keyboard controls tell a press from a release by the values this hook sends.
Core.Modelo.ControlTeclado.ValorTeclaPulsada=ConstantTable.GetInt(23048);
Core.Modelo.ControlTeclado.ValorTeclaSoltada=ConstantTable.GetInt(23088);
this.monitor=new KeyboardMonitor();
this.monitor.KeyPressed+=
new EventHandler<KeyMonitorEventArgs>(this.OnKeyPressed);
this.monitor.KeyReleased+=
new EventHandler<KeyMonitorEventArgs>(this.OnKeyReleased);
}
/// <summary>
/// Evento que se produce cuando se pulsa una tecla.
/// </summary>
/// <param name="sender">Emisor del evento</param>
/// <param name="e">Datos del evento</param>
private void OnKeyPressed(object sender,
KeyMonitorEventArgs e)
{
Key pressedKey=e.Key;
// Each modifier has two key codes that update the same flag; modifier keys themselves never raise
// control events.
if((int)e.Key==ConstantTable.GetInt(22988)||
(int)e.Key==ConstantTable.GetInt(22992))
{
this.firstModifierPressed=ConstantTable.GetInt(22996)!=0;
}else
if((int)e.Key==ConstantTable.GetInt(23000)||
(int)e.Key==ConstantTable.GetInt(23004))
{
this.secondModifierPressed=ConstantTable.GetInt(23008)!=0;
}else
if((int)e.Key==ConstantTable.GetInt(23012)||
(int)e.Key==ConstantTable.GetInt(23016))
{
this.thirdModifierPressed=ConstantTable.GetInt(23020)!=0;
}else
if(!pressedKeys.ContainsKey(pressedKey))
{
Core.Modelo.ControlTeclado control=new ControlTeclado();
control.Tecla = pressedKey;
control.Control = ((int)Keyboard.Modifiers&
ConstantTable.GetInt(23024))==ConstantTable.GetInt(23028);
control.Shift = ((int)
Keyboard.Modifiers&
ConstantTable.GetInt(23032))==ConstantTable.GetInt(23036);
control.Alt = ((int)
Keyboard.Modifiers&
ConstantTable.GetInt(23040))==ConstantTable.GetInt(23044);
pressedKeys.Add(pressedKey, control);
InputDevice.ControlChangedEventArgs args=new
InputDevice.ControlChangedEventArgs(control,
ConstantTable.GetInt(23048),null);
RaiseControlChanged(this,args);
// The handled value set by listeners on the event arguments goes back to the monitor and is saved
// per key for repeats.
e.Handled = args.Handled;
handledKeys[pressedKey] = args.Handled;
}else
{
e.Handled = handledKeys[pressedKey];
}
}
/// <summary>
/// Evento que se produce cuando se levanta una tecla.
/// </summary>
/// <param name="sender">Emisor del evento</param>
/// <param name="e">Datos del evento</param>
private void OnKeyReleased(object sender,
KeyMonitorEventArgs e)
{
if((int)e.Key==ConstantTable.GetInt(23052)||
(int)e.Key==ConstantTable.GetInt(23056))
{
this.firstModifierPressed=ConstantTable.GetInt(23060)!=0;
}else
if((int)e.Key==ConstantTable.GetInt(23064)||
(int)e.Key==ConstantTable.GetInt(23068))
{
this.secondModifierPressed=ConstantTable.GetInt(23072)!=0;
}else
if((int)e.Key==ConstantTable.GetInt(23076)||
(int)e.Key==ConstantTable.GetInt(23080))
{
this.thirdModifierPressed=ConstantTable.GetInt(23084)!=0;
}else
{
Key pressedKey=e.Key;
// Removing the key from both maps lets the next press be treated as new.
if(pressedKeys.ContainsKey(pressedKey))
{
Core.Modelo.ControlTeclado control=pressedKeys[pressedKey];
pressedKeys.Remove(pressedKey);
handledKeys.Remove(pressedKey);
InputDevice.ControlChangedEventArgs args=new InputDevice.ControlChangedEventArgs(control,
ConstantTable.GetInt(23088),null);
RaiseControlChanged(this,args);
e.Handled = args.Handled;
}
}
}
/// <summary>
/// Iniciar el control
/// </summary>
/// <returns>True si se ha iniciado o falso en caso de que haya sucedido algún error.</returns>
public override bool Initialize()
{
// syncRoot serialises Initialize, Stop and Restart so the monitor is never started and stopped at
// the same time.
object lockObject=syncRoot;
bool lockTaken=ConstantTable.GetInt(23092)!=0;
try
{
Monitor.Enter(lockObject, ref lockTaken);
pressedKeys.Clear();
bool result=ConstantTable.GetInt(23096)!=0;
try
{
// A monitor that fails to start is reported through the return value instead of an exception, and
// isActive then keeps its previous value.
monitor.Start(ConstantTable.GetInt(23100)!=0);
isActive=ConstantTable.GetInt(23104)!=0;
}catch(Exception)
{
result=ConstantTable.GetInt(23108)!=0;
}
return result;
}finally
{
if(lockTaken)
{
Monitor.Exit(lockObject);
}
}
}
/// <summary>
/// Detiene el control
/// </summary>
public override void Stop()
{
object lockObject=syncRoot;
bool lockTaken=ConstantTable.GetInt(23112)!=0;
try
{
Monitor.Enter(lockObject, ref lockTaken);
this.monitor.Stop();
isActive=ConstantTable.GetInt(23116)!=0;
}finally
{
if(lockTaken)
{
Monitor.Exit(lockObject);
}
}
}
/// <summary>
/// Reinicia el hook de teclado si está activo.
/// </summary>
public void Restart()
{
object lockObject=syncRoot;
bool lockTaken=ConstantTable.GetInt(23120)!=0;
try
{
Monitor.Enter(lockObject, ref lockTaken);
// Restart does nothing unless the device is active, so it cannot start a hook that Stop has shut
// down.
if(isActive)
{
this.monitor.Stop();
this.monitor.Start(ConstantTable.GetInt(23124)!=0);
}
}finally
{
if(lockTaken)
{
Monitor.Exit(lockObject);
}
}
}
}
}
