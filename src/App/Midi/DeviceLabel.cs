using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// Labels of controller profiles that the code recognises.
    /// </summary>
    internal static class DeviceLabel
    {
        /// <summary>
        /// The label of the profile of the controller with an XY pad, the Korg nanoPAD2; null when
        /// no such profile is loaded.
        /// </summary>
        internal static string XYPad
        {
            get
            {
                ControllerProfile profile = ControllerProfile.FindProfile(ModelosControladoresMIDIEnum.Korg_NanoPAD2);
                return profile != null ? profile.Label : null;
            }
        }
    }
}
