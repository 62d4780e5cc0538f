using System;

namespace WelnoVex.Flightsim.Common
{
    /// <summary>
    /// Delegate that allows the logging form
    /// to declare itself as the reciever for
    /// logging text.
    /// </summary>
    /// <param name="entry">Single String Parameter</param>
    public delegate void LogEntryDelegate(string entry);

    /// <summary>
    /// Five possible values indicating the level of 
    /// verbosity for the logging text itself.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Numbering starts at 1 and rises with verbosity. The default value 0 matches no named
        /// level.
        /// </summary>
        ERROR = 1,
        WARN_ = 2,
        INFO_ = 3,
        DEBUG = 4,
        FULL_ = 5
    };

    /// <summary>
    /// Possible profile for different logging behaviors
    /// </summary>
    public enum LogProfile
    {
        /// <summary>
        /// Starts at 1, so default(LogProfile) is 0 and matches neither profile.
        /// </summary>
        primary=1,
        system=2
    }
    /// <summary>
    /// Two possible values indicating the file
    /// name format
    /// </summary>
    public enum LogNameFormat
    {
        Name_Date,
        Date_Name
    }

    /// <summary>
    /// Four possible values, indicating the using of prefixes
    /// </summary>
    public enum LogPrefix
    {
        /// <summary>
        /// None is 0 and therefore the default value.
        /// </summary>
        None,
        Date,
        LogLevel,
        Date_LogLevel
    }

    /// <summary>
    /// Four possible values indicating the period of time
    /// that should pass before the current log file is 
    /// closed and a new one opened.
    /// </summary>
    public enum LogPeriod
    {
        /// <summary>
        /// None is 0 and therefore the default value.
        /// </summary>
        None,
        Day,
        Week,
        Month
    }

    /// <summary>
    /// When writing a header string, three levels
    /// of headers are possible to write
    /// </summary>
    public enum LogHeaderLevel
    {
        Level1,
        Level2,
        Level3
    }
}
