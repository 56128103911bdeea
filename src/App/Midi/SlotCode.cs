using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// Each member's value is the MIDI note number that triggers it; the defined range is 35 to 81,
    /// and note 73 has no member.
    /// </summary>
    public enum SlotCode
{
        Slot35 = 35,
        Slot36 = 36,
        Slot37 = 37,
        Slot38 = 38,
        Slot39 = 39,
        Slot40 = 40,
        Slot41 = 41,
        Slot42 = 42,
        Slot43 = 43,
        Slot44 = 44,
        Slot45 = 45,
        Slot46 = 46,
        Slot47 = 47,
        Slot48 = 48,
        Slot49 = 49,
        Slot50 = 50,
        Slot51 = 51,
        Slot52 = 52,
        Slot53 = 53,
        Slot54 = 54,
        Slot55 = 55,
        Slot56 = 56,
        Slot57 = 57,
        Slot58 = 58,
        Slot59 = 59,
        Slot60 = 60,
        Slot61 = 61,
        Slot62 = 62,
        Slot63 = 63,
        Slot64 = 64,
        Slot65 = 65,
        Slot66 = 66,
        Slot67 = 67,
        Slot68 = 68,
        Slot69 = 69,
        Slot70 = 70,
        Slot71 = 71,
        Slot72 = 72,
        Slot74 = 74,
        /// <summary>
        /// Shares value 74 with Slot74, so casting note 74 yields one enum value and ToString may
        /// return either name.
        /// </summary>
        Slot74Alias = 74,
        Slot75 = 75,
        Slot76 = 76,
        Slot77 = 77,
        Slot78 = 78,
        Slot79 = 79,
        Slot80 = 80,
        Slot81 = 81,
    }
}
