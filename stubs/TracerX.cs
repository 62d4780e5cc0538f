// Stand-in for TracerX (a logging library): the project only asks for a named logger and calls
// nothing on it, so the logger only holds its name.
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
    }
}
