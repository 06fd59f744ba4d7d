/*
 * Enumerates three control point modes; Corner is zero, so it is the default value.
 */
namespace RenroLia.Splines
{
    public enum BezierControlPointMode
    {
        Corner,
        Aligned,
        Smooth
    }
}
