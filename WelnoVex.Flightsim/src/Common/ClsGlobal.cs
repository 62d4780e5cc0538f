
namespace WelnoVex.Flightsim.Common
{
	/// <summary>
	/// Selects how the log file's size is limited; the limit itself comes from clsGlobals.logQuota,
	/// read as kilobytes or rows depending on this value.
	/// </summary>
	public enum LogQuotaFormat
	{
		/// <summary>
		/// The log file is never truncated, whatever clsGlobals.logQuota holds.
		/// </summary>
		NoRestriction,

		/// <summary>
		/// The log file will be truncated if it grows over <see cref="clsGlobals.logQuota"/> kilobytes
		/// </summary>
		Kbytes,

		/// <summary>
		/// The log file will be truncated if it contains more than <see cref="clsGlobals.logQuota"/> rows
		/// </summary>
		Rows
	}

	/// <summary>
	/// Controls where log messages go.
	/// </summary>
	public enum LogWhere
	{
		/// <summary>
		/// All log messages are written to the
		/// <c>Windows Event Log</c>
		/// </summary>
		EventLog,

		/// <summary>
		/// All log messages go to the file indicated by
		/// <c><see cref="clsLogEngine.LogFilePath"/></c>
		/// </summary>
		File,

		/// <summary>
		/// All log messages go to both the <c>Windows Event Log</c>
		/// and to the file indicated by
		/// <c><see cref="clsLogEngine.LogFilePath"/></c>
		/// </summary>
		EventLog_and_File
	}
}
