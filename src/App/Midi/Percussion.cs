using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// The General MIDI percussion sounds. Each member's value is the note number that triggers it; the defined range is 35 to 81,
    /// and note 73 has no member.
    /// </summary>
    public enum Percussion
{
        AcousticBassDrum = 35,
        BassDrum1 = 36,
        SideStick = 37,
        AcousticSnare = 38,
        HandClap = 39,
        ElectricSnare = 40,
        LowFloorTom = 41,
        ClosedHiHat = 42,
        HighFloorTom = 43,
        PedalHiHat = 44,
        LowTom = 45,
        OpenHiHat = 46,
        LowMidTom = 47,
        HighMidTom = 48,
        CrashCymbal1 = 49,
        HighTom = 50,
        RideCymbal1 = 51,
        ChineseCymbal = 52,
        RideBell = 53,
        Tambourine = 54,
        SplashCymbal = 55,
        Cowbell = 56,
        CrashCymbal2 = 57,
        Vibraslap = 58,
        RideCymbal2 = 59,
        HighBongo = 60,
        LowBongo = 61,
        MuteHighConga = 62,
        OpenHighConga = 63,
        LowConga = 64,
        HighTimbale = 65,
        LowTimbale = 66,
        HighAgogo = 67,
        LowAgogo = 68,
        Cabasa = 69,
        Maracas = 70,
        ShortWhistle = 71,
        LongWhistle = 72,
        LongGuiro = 74,
        /// <summary>
        /// Shares value 74 with LongGuiro, so casting note 74 yields one enum value and ToString may
        /// return either name.
        /// </summary>
        LongGuiroAlias = 74,
        Claves = 75,
        HighWoodBlock = 76,
        LowWoodBlock = 77,
        MuteCuica = 78,
        OpenCuica = 79,
        MuteTriangle = 80,
        OpenTriangle = 81,
    }
}
