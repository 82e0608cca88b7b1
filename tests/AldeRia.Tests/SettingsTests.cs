using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Settings a screen reads from the host's configuration, which the front end hands to the business layer.</summary>
    [Collection("OracleStandIn")]
    public class SettingsTests
    {
        // The host's configuration (this project's App.config) turns XMLWriteOnOff on: the cheque
        // layout the payment screen reads is then also written to CHEQUESETUP.xml.
        [Fact]
        public void ChequeLayoutIsKeptAsXmlWhenTheHostSaysSo()
        {
            Given.Prepare();
            System.Configuration.Configuration host = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile }, ConfigurationUserLevel.None);
            global::BLL.ConfigurationManager.AppSettings = new NameValueCollection();
            foreach (KeyValueConfigurationElement setting in host.AppSettings.Settings)
                global::BLL.ConfigurationManager.AppSettings[setting.Key] = setting.Value;
            string file = bllBase.getDownloadPath() + "CHEQUESETUP.xml";
            File.Delete(file);
            OracleStandIn.Load("FROM BANKMASTER WHERE COMPANYCODE", Given.Table(new[] { "BANK_CODE", "BANK_BRNAME", "BANK_NAME", "BANK_ACNO", "BANK_BRCODE", "COMPANYCODE" },
                new object[] { "HDFC", "Fort", "HDFC BANK", "5010", "01", "1001" }));

            Assert.Equal(new[] { "1001" }, new global::BLL.DOSPaymentDetails(Given.User()).getChequeSetup("HDFC", "01"));
            Assert.Contains("<BANK_NAME>HDFC BANK</BANK_NAME>", File.ReadAllText(file));
        }
    }
}
