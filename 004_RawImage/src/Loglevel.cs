namespace com.bridenia.RStacker
{
    /// <summary>
    /// Log level of IHost.Logging.
    /// </summary>
    public enum Loglevel
    {
        FATAL,
        ERROR,
        WARN,
        INFO,
        DEBUG,
        LOGLEVEL_ERROR = ERROR,
        LOGLEVEL_WARN = WARN,
        ERROR_ = ERROR,
        WARNING_ = WARN
    }
}
