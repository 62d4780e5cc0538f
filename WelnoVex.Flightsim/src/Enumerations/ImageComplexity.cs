/*
 * Six density levels, numbered 0 to 5 from sparsest to densest.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum ImageComplexity
    {
        VERY_SPARSE,
        SPARSE,
        NORMAL,
        DENSE,
        VERY_DENSE,
        EXTREMELY_DENSE
    }
}
