/*
 * Delegates for log, progress and object-changed events; SceneryFile raises the first two with
 * itself as sender.
 */
using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
    public delegate void LogEventHandler(object sender, LogEventArgs e);

    public delegate void ProgressHandler(object sender, ProgressEventArgs e);

    public delegate void SceneryObjectChangedHandler(SceneryBase sceneryObject, SceneryObjectChangedEventArgs e);
}
