/*
 * Distinguishes MAGNETIC and TRUE courses, numbered 0 and 1.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum CourseType
    {
        MAGNETIC = 0,
        TRUE = 1
    }
}
