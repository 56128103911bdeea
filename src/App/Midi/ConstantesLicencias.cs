namespace App.Midi
{
    /// <summary>
    /// Shape of a licence key as the activation window checks it before sending it.
    /// </summary>
    internal static class ConstantesLicencias
    {
        /// <summary>
        /// Characters in a licence key after trimming: five groups of five joined by dashes.
        /// </summary>
        internal const int LongitudCodigo = 29;
    }
}
