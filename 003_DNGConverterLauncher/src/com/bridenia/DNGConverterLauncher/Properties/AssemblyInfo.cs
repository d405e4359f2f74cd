// log4net reads its configuration (log4net section) from the program's config file
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
// the tests set Properties.Settings before they open the forms
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
