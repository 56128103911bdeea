using System;
using System.Collections.Generic;
namespace App.Midi
{
/// <summary>
/// Clase de envío de eventos de cambio de combinaciones de teclas.
/// </summary>
public class ControlChangeEventArgs:System.EventArgs
{
private List<ControlBase> newControls=
new List<ControlBase>();
private List<ControlBase> removedControls=
new List<ControlBase>();
/// <summary>
/// Controles que han sido creados.
/// </summary>
public List<ControlBase> ControlesNuevos
{
get{
return newControls;
}set{
newControls=value;
}
}
/// <summary>
/// Controles que han sido eliminados.
/// </summary>
public List<ControlBase> ControlesEliminados
{
get
{
return removedControls;
}
set
{
removedControls=value;
}
}
}
}
