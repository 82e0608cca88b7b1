// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.DatabaseProviderFactory and
// DatabaseFactory of Enterprise Library Data: a Database made from a connection string named in
// the application's configuration (<connectionStrings>), over the provider its providerName
// names. The Oracle managed client stand-in is not registered with DbProviderFactories, so its
// invariant name is taken here directly.
using System;
using System.Configuration;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class DatabaseProviderFactory
    {
        public Database Create(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("The value can not be an empty string.", "name");
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name] ?? ApplicationConfiguration().ConnectionStrings.ConnectionStrings[name];
            if (settings == null)
                throw new InvalidOperationException("The requested database " + name + " is not defined in configuration.");
            DbProviderFactory factory = string.IsNullOrEmpty(settings.ProviderName) || settings.ProviderName == "Oracle.ManagedDataAccess.Client"
                ? OracleClientFactory.Instance
                : DbProviderFactories.GetFactory(settings.ProviderName);
            return new GenericDatabase(settings.ConnectionString, factory);
        }

        // Under Mono, once System.Web's hosting environment has been read outside a web host,
        // ConfigurationManager answers from the (absent) web configuration; the application's own
        // configuration file is then read directly.
        private static Configuration ApplicationConfiguration()
        {
            return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile },
                ConfigurationUserLevel.None);
        }
    }

    public static class DatabaseFactory
    {
        public static Database CreateDatabase(string name)
        {
            return new DatabaseProviderFactory().Create(name);
        }
    }
}
