using System;
using System.Data;

// Members of BLLClientwiszalriFenage that its pieces use and no file holds, written from their callers.
namespace BLL
{
    public partial class BLLClientwiszalriFenage
    {
        /// <summary>The client's name, or its party code where the name is blank.</summary>
        private static string GetClientname(object voClientname, object voParty)
        {
            string lcName = bllBase.String(voClientname, true);
            return lcName == string.Empty ? bllBase.String(voParty, true) : lcName;
        }

        /// <summary>The reader's column as text, trimmed; "" for a null.</summary>
        private static string GetString(IDataRecord voReader, string tcColumn)
        {
            return bllBase.String(voReader[tcColumn], true);
        }

        /// <summary>The reader's column as a number; 0 for a null or blank.</summary>
        private static double GetDouble(IDataRecord voReader, string tcColumn)
        {
            return bllBase.Double(voReader[tcColumn]);
        }

        // Values not in the source, written for this build: the connection string is the setting read under its own name, the column names hold their own names.
        private static class CommonConst
        {
            public static string AppConnectionString => Convert.ToString(ConfigurationManager.AppSettings["AppConnectionString"]);
            public const string ClientCode = "ClientCode";
            public const string SubBrokerCode = "SubBrokerCode";
            public const string ClientName = "ClientName";
        }

        /// <summary>The error log of the brokerage readers, under the download folder.</summary>
        private static class LogFile
        {
            public static void LogError(bool tlShowMessage, Exception voException, string tcMessage)
            {
                bllBase.WriteLog("LogFile", tcMessage + Environment.NewLine + voException);
            }
        }
    }
}
