namespace com.bridenia.RStacker
{
    /// <summary>
    /// Host application interface called by raw image classes.
    /// </summary>
    public interface IHost
    {
        /// <summary>
        /// DngImage copies this once in Initialize, so later changes are not seen.
        /// </summary>
        bool IsLoggingEnable { get; }
        string AppName { get; }
        string Version { get; }
        ActiveArea GetActiveArea(string modelName);
        void Logging(Loglevel level, string message);
    }
}
