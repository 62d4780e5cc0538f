/*
 * XML save choices numbered 0 to 3; No (0) is the default value.
 */
namespace WelnoVex.Flightsim.Enumerations
{
    public enum SaveXml
    {
        No,
        WithBgl,
        WithProject,
        ToCustomFolder
    }
}
