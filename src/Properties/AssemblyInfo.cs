// Reads the log4net section of the program's .config file when LogHelper first asks for a logger.
[assembly: log4net.Config.XmlConfigurator(Watch = false)]
