using System;

namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
    /// <summary>
    /// The state of a long task for a progress bar: Value runs from Minimum to Maximum.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public string Title { get; set; }

        public int Minimum { get; set; }

        public int Maximum { get; set; }

        public int Value { get; set; }

        /// <summary>
        /// What is being done at Value, e.g. the file or section being read.
        /// </summary>
        public string Status { get; set; }
    }
}
