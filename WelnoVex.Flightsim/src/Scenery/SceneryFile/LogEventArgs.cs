using System;

namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
    /// <summary>
    /// One line of a reading or scanning log.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        /// <summary>
        /// Indent depth of the line: 0 for the file, 1 for its sections.
        /// </summary>
        public int Level { get; set; }

        public string Message { get; set; }
    }
}
