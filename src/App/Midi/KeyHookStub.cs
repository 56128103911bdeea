/*
 * Input device subclass whose constructor only sets the device type, read from the constant table.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Core.Modelo;
namespace App.Midi
{
class KeyHookStub:InputDevice
{
public KeyHookStub()
{
this.deviceType=(Mode)ConstantTable.GetInt(22920);
}
public override bool Initialize()
{
throw new NotImplementedException();
}
public override void Stop()
{
throw new NotImplementedException();
}
}
}
