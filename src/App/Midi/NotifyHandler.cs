namespace App.Midi
{
    /// <summary>
    /// Handlers receive the raising object and a NotifyArgs payload; raisers should copy the
    /// delegate before invoking.
    /// </summary>
    public delegate void NotifyHandler(object sender, NotifyArgs e);
}
