// Stand-in for the report classes of the maker's Rakshak risk library (LDRakshakDll.dll, namespace
// LDRakshakDll.Apex.LDRakshak.Dll), which can't be had. Each report is read from the Rakshak risk
// server named by the caller's user, password and data string; that server can't be reached from
// here, so this is a plain stand-in: every report answers with no rows, and its error message
// (which the callers test before using the rows) says the server was not reached.
using System;
using System.Data;

namespace LDRakshakDll.Apex.LDRakshak.Dll
{
    internal static class RakshakServer
    {
        internal const string NotReached = "Error : the Rakshak risk server can't be reached.";
    }

    /// <summary>The client snapshot report (balances, margins and positions of one client).</summary>
    public class ClsClientSnapShot
    {
        public string ClientSnapShotErrorMessage { get; private set; } = string.Empty;

        public DataSet ClientSnapShot(string vUserName, string vPassword, string vDataString, DateTime vTransactionDate,
            string vClientCode, string vFamilyCode, string vServer, string vBranchCode, string vSeparator,
            bool vIncludeSpan, bool vUseFoQuery, int vLevel, bool vCallingBackground)
        {
            ClientSnapShotErrorMessage = RakshakServer.NotReached;
            return new DataSet();
        }
    }

    /// <summary>The internal trade report (trades of clients against each other).</summary>
    public class clsClientInternalTrade
    {
        public string ClientInternalTradeErrorMessage { get; private set; } = string.Empty;

        public DataTable ClientInternalTrade(string vUserName, string vPassword, string vDataString, DateTime vAsOnDate,
            string vExchange, bool vTradeOnSameTerm, string vLocalOutputDirectory, string vCalledFrom, string vBranchCode,
            string vComputerName)
        {
            ClientInternalTradeErrorMessage = RakshakServer.NotReached;
            return new DataTable();
        }
    }

    /// <summary>The position analysis report (net position of each client in each scrip).</summary>
    public class clsClientScripNetPosition
    {
        public string ClientScripNetPositionErrorMessage { get; private set; } = string.Empty;

        public DataTable ClientScripNetPosition(string vUserName, string vPassword, string vDataString, DateTime vAsOnDate,
            string vLocalOutputDirectory, string vCalledFrom, string vBranchCode, bool vEntireExchange, string vExchangeCode,
            string vQuerySelection, bool vTurnOnStrikePrice, string vScripCode, string vComputerName, string vSegmentType,
            string vExpiryDate, string vStrikePrice, string vOptionType)
        {
            ClientScripNetPositionErrorMessage = RakshakServer.NotReached;
            return new DataTable();
        }
    }
}
