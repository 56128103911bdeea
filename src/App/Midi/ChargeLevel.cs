/*
 * Names five charge levels from one, so default zero matches none.
 */
namespace App.Midi
{
    internal enum ChargeLevel : int
    {
        Low = 1,
        Medium = 2,
        High = 3,
        Startup = 4,
        Shutdown = 5,
    }
}
