/// <summary>
/// Debugging level enum.
/// </summary>
public enum KGFeDebugLevel
{
	eAll,   ///< All messages will be reported.
	eDebug,	///< All debug messages and higher will be reported.
	eInfo,	///< All info messages and higher will be reported.
	eWarning,	///< All warnings and higher will be reported.
    eError,	///< All errors and higher will be reported.
    eFatal,	///< Only fatal errors will be reported.
    eOff	///< No errors will be reported.
}
