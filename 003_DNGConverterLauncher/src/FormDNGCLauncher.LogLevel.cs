/*
 * Maps a setting of 0-5 onto the log4net levels Off, Error, Warn, Info, Debug and All, and sets it
 * as the threshold of the appender named LogFileAppender. A setting of 0 also clears
 * isLoggingEnable.
 */
namespace com.bridenia.DNGConverterLauncher
{
    public partial class FormDNGCLauncher
    {
        /// <summary>
        /// Change Log Level according to setting value (0 turns logging off)
        /// </summary>
        /// <param name="logLevel_">loglevel to be set</param>
        private void ChangeLogLevel(int logLevel_)
        {
            log4net.Core.Level[] loglevelArray = {
                log4net.Core.Level.Off,
                log4net.Core.Level.Error,
                log4net.Core.Level.Warn,
                log4net.Core.Level.Info,
                log4net.Core.Level.Debug,
                log4net.Core.Level.All };
            foreach (log4net.Appender.IAppender irwlog in logger.Logger.Repository.GetAppenders())
            {
                // Values outside 0-5 change neither the threshold nor isLoggingEnable.
                if (irwlog.Name == "LogFileAppender" && logLevel_ >= 0 && logLevel_ < 6)
                {
                    log4net.Appender.RollingFileAppender rwlog =
                        (log4net.Appender.RollingFileAppender)irwlog;

                    rwlog.Threshold = loglevelArray[logLevel_];

                    isLoggingEnable = logLevel_ != 0;

                    if (isLoggingEnable)
                    {
                        // This message is logged at Info, so at settings 1 and 2 the appender's
                        // threshold drops it.
                        logger.Info("Log Level threshold is set to " + loglevelArray[logLevel_].ToString());
                    }
                }
            }
        }
    }
}
