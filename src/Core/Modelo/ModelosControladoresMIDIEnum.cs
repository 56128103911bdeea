/*
 * Lists model identifiers whose values are implicit, counting up from zero in declaration order,
 * so MackieControlGenerico is 0 and BCF2000 is 1.
 */
namespace Core.Modelo
{
    public enum ModelosControladoresMIDIEnum
    {
        MackieControlGenerico,
        BCF2000,
        /// <summary>
        /// Platform M
        /// </summary>
        PlatoformM,
        PlatformMPlus,
        PlatformX,
        PlatformXPlus,
        QConProG2,
        QConProG2EX,
        QConProX,
        QConProXS,
        XTouchMini,
        XTouchCompact,
        XTouch,
        XTouchExtender,
        Yamaha01X,
        MIDIGenerico,
        Nanokontrol,
        Nanokontrol2,
        Korg_NanoPAD2,
        nanokontrolStudio,
        IControls,
        APC40,
        APC40MK2,
        APCMini,
        DigidesignCommand8,
        /// <summary>
        /// Last member, with value 25; adding new members after it keeps all earlier values
        /// unchanged.
        /// </summary>
        ElationMidiconPro
    }
}
