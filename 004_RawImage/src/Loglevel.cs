namespace com.bridenia.RStacker
{
    /// <summary>
    /// Log level of IHost.Logging.
    /// </summary>
    public enum Loglevel
    {
        /// <summary>
        /// Ordered from most to least severe; FATAL has the underlying value 0.
        /// </summary>
        FATAL,
        ERROR,
        WARN,
        INFO,
        DEBUG
    }
}
