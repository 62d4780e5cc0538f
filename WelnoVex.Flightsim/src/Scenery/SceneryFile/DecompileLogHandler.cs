/*
 * Callback that receives one log message as a string.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
    public delegate void DecompileLogHandler(string message);
}
