/*
 * Internal to its assembly; seven members implicitly numbered 0 to 6.
 */
namespace SolvoTra.TitanOne
{
    internal enum TiposVentanasWorkspaceEnum
    {
        Playbacks,
        Positions,
        Colors,
        Groups,
        Beams,
        Macros,
        Macros2,
    }
}
