/*
 * Enumerates three walker modes; Once is zero, so it is the default value.
 */
namespace RenroLia.Splines
{
    public enum SplineWalkerMode
    {
        Once,
        Loop,
        PingPong
    }
}
