// Stand-in for TracerX (a logging library): the project asks for a named logger and writes
// warnings through it, which go to System.Diagnostics.Trace.
namespace TracerX
{
    /// <summary>
    /// A named logger.
    /// </summary>
    public class Logger
    {
        private Logger(string name)
        {
            Name = name;
        }

        /// <summary>Name the logger was asked for under.</summary>
        public string Name { get; }

        /// <summary>
        /// A logger with the given name.
        /// </summary>
        public static Logger GetLogger(string name)
        {
            return new Logger(name);
        }

        /// <summary>
        /// Writes a warning made of the given parts, after the logger's name.
        /// </summary>
        public void Warn(params object[] message)
        {
            System.Diagnostics.Trace.TraceWarning(Name + ": " + string.Concat(message));
        }
    }
}
