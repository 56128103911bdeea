namespace App.Midi
{
    /// <summary>
    /// How MidiWorkspace watches the value controls of the workspace windows. The modes are compared
    /// with table values only; 0 turns the watching off.
    /// </summary>
    internal enum ModoMonitoreoObjetos
    {
    }
}
