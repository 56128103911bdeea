namespace App.Midi
{
    /// <summary>
    /// The device list of the configuration editor; the controls inside it read and set the
    /// selected device by its id.
    /// </summary>
    public class ControllerSelector : DeviceListView
    {
        public string IdDispositivo
        {
            get { return this.SelectedDeviceId; }
            set { this.SelectDevice(value); }
        }
    }
}
