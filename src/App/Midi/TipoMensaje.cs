namespace App.Midi
{
    /// <summary>
    /// The action kinds DefaultActions.OnConfigurationChanged reads as message types.
    /// </summary>
    internal static class TipoMensaje
    {
        internal static Option61 PitchBend
        {
            get { return Option61.PitchBend; }
        }
    }
}
