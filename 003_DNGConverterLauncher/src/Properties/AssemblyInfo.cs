// log4net reads its configuration (log4net section) from the program's config file
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
