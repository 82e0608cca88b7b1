/*
 * Runs two institutional contract tasks against the database for the current user's firm and
 * financial year. GetBlockOmgeoClient writes a success entry to the option history. It then hands
 * its filters to an exchangecontract object, which builds the block breakup table and the block
 * file name. It turns any error text left in dcLib into an exception and passes dcLib to
 * DBConnection.Kill on every exit. Executecontractprinting picks one of three stored procedures by
 * format and option name, fills its parameters from dcLib and the padded filter codes, runs it
 * without reading rows, and reports the outcome as a message string rather than throwing.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;
using System.Data.Common;
using Model;
using Ldcommon;

namespace DAL
{
    public partial class dalInstitutionalsummary:DalDispose
    {
        /// <summary>
        /// Returns the table built by BlockOmgeobreakup, and the block file name through
        /// tcBlockfile. tnMenuUniqueID only chooses the history message. Errors reach the caller as
        /// an exception, and the connection is still killed.
        /// </summary>
        public DataTable GetBlockOmgeoClient(string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdtrandate,
           string tcExchangeOperation, string tcFilepath,out string tcBlockfile, int tnBlockfile,int tnMenuUniqueID, string tcCashsettlementfilter,bool tlLastTradetime, int tnClearingexchange)
        {
            DataTable dtTable = null;
            DataTable dtBlockfiles = new DataTable();
            // The out parameter must be definitely assigned before it can be passed on by ref to
            // BlockOmgeobreakup below, so it starts empty and the callee fills it.
            tcBlockfile = string.Empty;
            try
            {
                // Menu 2365 logs under the intra-day RMS MIS report id with only the date. Any
                // other id logs under the Omgeo scheme audit id with exchange, book type and
                // settlement. The report name reads "Block Omgeo Client Report" only for menu
                // 1435.
                if (tnMenuUniqueID == 2365)
                {
                    BusLogic.OptionHistory(Convert.ToInt32(ClientReports.IntraDayRMSMISReport), "Report Executed - Report Name-Intra Day RMS MIS Report For Date - "+tdtrandate.ToString("dd/MM/yyyy")+" - Status - Success");
                }
                else
                    BusLogic.OptionHistory(Convert.ToInt32(ClientReports.OmgeoSchemeAuditReport),"Report Executed - Report Name- " + (tnMenuUniqueID != 1435 ? "Omgeo Scheme Audit Report " : "Block Omgeo Client Report ") + "  For Exch- " + tcExchangecode + " Book Type- " + tcBooktypecode + " Settlement Number-" + Convert.ToString(tnSettlement) + " Date- " + tdtrandate.ToString("dd/MM/yyyy") + " Status - Success");
                exchangecontract.exchangecontract objcontract = new exchangecontract.exchangecontract();
                // The breakup shares this.dcLib, so its errors land in dcLib.gcErrormessage rather
                // than being thrown, and the file name it sets through ref flows straight out to
                // the caller.
                dtTable=  objcontract.BlockOmgeobreakup(this.dcLib, tcExchangecode, tcBooktypecode, tnSettlement, tdtrandate,
           tcExchangeOperation, tcFilepath,ref tcBlockfile, tnBlockfile, tcCashsettlementfilter, tlLastTradetime, tnClearingexchange);
                // The callee's error text is copied into this object's gcErrormessage so it stays
                // readable after the exception, and ErrorHelper.HasError decides whether it counts
                // as a failure.
                gcErrormessage = this.dcLib.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return dtTable;
            }
            finally
            {
                // Runs after both the return and a thrown error, so the connection held by dcLib
                // is killed on success and on failure alike.
                DBConnection.Kill(this.dcLib);
            }
        }

        #region Contract Printing New 
        /// <summary>
        /// Returns "OK" when the chosen procedure runs without an exception, otherwise "Error : "
        /// followed by the exception message. GetDatabase and the first trace run before the try
        /// block, so failures there still throw to the caller.
        /// </summary>
        public string Executecontractprinting(string tcExchcode, string tcBooktypecode, int tnSettlement,
        DateTime tdTrandate, int tnOnlyclient, string tcStartClientcode, string tcEndClientcode,
        int tnOnlyScrip, string tcStartScrip, string tcEndScrip, int tninstitutionmarker,
        int tnNewFormat, int tnUseStrikeprice, double tnStrikeprice, string tcOptiontype,
        string tcOptionname, int tnentireproduct,int tnproductcode,
         int tnonlyterminal, string tcTerminalnumber, string tcStarttime, string tcEndtime,
         int tnOnlyEltalioTerminal, string tcELTALIOTerminalid, int tnBuysellindicator, string tcBuysell)
        {

            string lcMessage = null;
            objDatabase = DBHelper.GetDatabase(this.CurrUserObj);
            DbCommand dbCmd = null;
            tracing("Contract Start Time=> " + tcExchcode
                + "," + tcBooktypecode +
                "," + tnSettlement.ToString());
            // timefromcheck becomes 1 only when both times have non-blank text. For example,
            // "09:15" with an empty end time gives 0. The raw time strings are still passed
            // unchanged, and only the new-format procedure receives either value.
            int timefromcheck = 0;
            if (!string.IsNullOrWhiteSpace(tcStarttime) && !string.IsNullOrWhiteSpace(tcEndtime))
            {
                timefromcheck = 1;

            }
            try
            {
                // Only format 1 uses the new staging procedure with terminal, ELTALIO, time and
                // buy/sell filters. Every other value falls through to the older procedures, which
                // ignore those arguments.
                if (tnNewFormat.Equals(1))
                {
                    // These two time stamps bracket the procedure run so the trace shows how long
                    // the query took.
                    tracing("StartTimeofSQuery=" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                    // This trace echoes the new-format arguments in call order but leaves out the
                    // terminal, time window, ELTALIO and buy/sell values.
                    tracing("(" + dcLib.gcFirmnumber + "," + dcLib.gcFinancialyear + ",'" +
                    tcExchcode.PadRight(4, ' ') + "','" + tcBooktypecode.PadRight(2, ' ') + "'," +
                    tnSettlement.ToString() + "," + Convert.ToDateTime(tdTrandate.ToString("dd/MMM/yyyy")).ToString() + "," + tnOnlyclient.ToString() + ",'" + tcStartClientcode.PadRight(10, ' ') + "','" + tcEndClientcode.PadRight(10, ' ') + "'," +
                    tnOnlyScrip.ToString() + ",'" + tcStartScrip.PadRight(10, ' ') + "','" + tcEndScrip.PadRight(10, ' ') + "'," + tnUseStrikeprice.ToString() + "," +
                    tnStrikeprice.ToString() + ",'" + (string.IsNullOrEmpty(tcOptiontype) ? "C" : tcOptiontype) + "'," + tninstitutionmarker.ToString() + "," + tnentireproduct.ToString() +
                     "," + tnproductcode.ToString());

                    dbCmd = objDatabase.GetStoredProcCommand("insertPRONEWFORMAT_custcontract_data");
                    objDatabase.AddInParameter(dbCmd, "@tcfirmname", DbType.String, dcLib.gcFirmnumber);
                    objDatabase.AddInParameter(dbCmd, "@tcfinyear", DbType.String, dcLib.gcFinancialyear);
                    // Codes are right-padded with spaces to fixed widths: exchange 4, book type 2,
                    // client and scrip 10, terminal 6 and ELTALIO id 16. For example, "NSE" is sent
                    // as "NSE ". Values already at or above the width are left as they are. Every
                    // padded argument must be non-null, or PadRight throws and the error comes
                    // back as message text.
                    objDatabase.AddInParameter(dbCmd, "@tcexchangecode", DbType.String, tcExchcode.PadRight(4, ' '));
                    objDatabase.AddInParameter(dbCmd, "@tcbooktypecode", DbType.String, tcBooktypecode.PadRight(2, ' '));
                    objDatabase.AddInParameter(dbCmd, "@tnsettlementnumber", DbType.Int32, tnSettlement);
                    // Formatting as dd/MMM/yyyy and parsing back drops the time of day, so a trade
                    // date carrying 14:30 is sent as the same day at midnight. Both steps use the
                    // current culture.
                    objDatabase.AddInParameter(dbCmd, "@tdtrandate", DbType.Date, Convert.ToDateTime(tdTrandate.ToString("dd/MMM/yyyy")));
                    objDatabase.AddInParameter(dbCmd, "@tnOnlyclient", DbType.Int16, tnOnlyclient);
                    objDatabase.AddInParameter(dbCmd, "@tcStartClientcode", DbType.String, tcStartClientcode.PadRight(10, ' '));
                    objDatabase.AddInParameter(dbCmd, "@tcEndClientcode", DbType.String, tcEndClientcode.PadRight(10, ' '));
                    objDatabase.AddInParameter(dbCmd, "@tnOnlyScrip", DbType.Int16, tnOnlyScrip);
                    objDatabase.AddInParameter(dbCmd, "@tcStartScrip", DbType.String, tcStartScrip.PadRight(10, ' '));
                    objDatabase.AddInParameter(dbCmd, "@tcEndScrip", DbType.String, tcEndScrip.PadRight(10, ' '));
                    objDatabase.AddInParameter(dbCmd, "@tnUseStrikeprice", DbType.Int32, tnUseStrikeprice);
                    objDatabase.AddInParameter(dbCmd, "@tnStrikeprice", DbType.Double, tnStrikeprice);
                    // A null or empty option type becomes "C". Whitespace-only text passes through
                    // here, unlike the institutional summary call below, which also replaces
                    // whitespace with "C".
                    objDatabase.AddInParameter(dbCmd, "@tcOptiontype", DbType.String, (string.IsNullOrEmpty(tcOptiontype) ? "C" : tcOptiontype));
                    objDatabase.AddInParameter(dbCmd, "@tninstitutionmarker", DbType.Int32, tninstitutionmarker);
                    objDatabase.AddInParameter(dbCmd, "@tnentireproduct", DbType.Int32, tnentireproduct);
                    objDatabase.AddInParameter(dbCmd, "@tnproductcode", DbType.Int32, tnproductcode);
                    objDatabase.AddInParameter(dbCmd, "@tnonlyterminal", DbType.Int32, tnonlyterminal);
                    // The terminal number is padded to 6 characters whether or not tnonlyterminal
                    // turns that filter on, so it must be non-null even when unused.
                    objDatabase.AddInParameter(dbCmd, "@tcTerminalnumber", DbType.String, tcTerminalnumber.PadRight(6, ' '));
                    // Tells the procedure whether to apply the start and end times, since the time
                    // strings are always sent, even when empty.
                    objDatabase.AddInParameter(dbCmd, "@timefromcheck", DbType.Int32, timefromcheck);
                    objDatabase.AddInParameter(dbCmd, "@tcStarttime", DbType.String, tcStarttime);
                    objDatabase.AddInParameter(dbCmd, "@tcEndtime", DbType.String, tcEndtime);
                    objDatabase.AddInParameter(dbCmd, "@tnOnlyEltalioTerminal", DbType.Int32, tnOnlyEltalioTerminal);
                    objDatabase.AddInParameter(dbCmd, "@tcELTALIOTerminalid", DbType.String, tcELTALIOTerminalid.PadRight(16, ' '));
                    objDatabase.AddInParameter(dbCmd, "@tnBuysellIndicator", DbType.Int32, tnBuysellindicator);
                    objDatabase.AddInParameter(dbCmd, "@tcBuysell", DbType.String, tcBuysell);

                }
                else
                {
                    // The option name is compared to "CALLOPT" ignoring case. A null name throws
                    // here and comes back as error text before any command exists. This call
                    // carries only firm, exchange, settlement, date, client, scrip and institution
                    // filters, with no strike price or option type.
                    if (tcOptionname.ToUpperInvariant().Equals("CALLOPT"))
                    {
                        dbCmd = objDatabase.GetStoredProcCommand("spclientcontractc");
                        objDatabase.AddInParameter(dbCmd, "@tcfirmname", DbType.String, dcLib.gcFirmnumber);
                        objDatabase.AddInParameter(dbCmd, "@tcfinyear", DbType.String, dcLib.gcFinancialyear);
                        objDatabase.AddInParameter(dbCmd, "@tcexchangecode", DbType.String, tcExchcode.PadRight(4, ' '));
                        objDatabase.AddInParameter(dbCmd, "@tcbooktypecode", DbType.String, tcBooktypecode.PadRight(2, ' '));
                        objDatabase.AddInParameter(dbCmd, "@tnsettlementnumber", DbType.Int32, tnSettlement);
                        objDatabase.AddInParameter(dbCmd, "@tdtrandate", DbType.Date, Convert.ToDateTime(tdTrandate.ToString("dd/MMM/yyyy")));
                        objDatabase.AddInParameter(dbCmd, "@tnOnlyclient", DbType.Int16, tnOnlyclient);
                        objDatabase.AddInParameter(dbCmd, "@tcStartClientcode", DbType.String, tcStartClientcode.PadRight(10, ' '));
                        objDatabase.AddInParameter(dbCmd, "@tcEndClientcode", DbType.String, tcEndClientcode.PadRight(10, ' '));
                        objDatabase.AddInParameter(dbCmd, "@tnOnlyScrip", DbType.Int16, tnOnlyScrip);
                        objDatabase.AddInParameter(dbCmd, "@tcStartScrip", DbType.String, tcStartScrip.PadRight(10, ' '));
                        objDatabase.AddInParameter(dbCmd, "@tcEndScrip", DbType.String, tcEndScrip.PadRight(10, ' '));
                        objDatabase.AddInParameter(dbCmd, "@tninstitutionmarker", DbType.Int32, tninstitutionmarker);
                    }
                    else
                    {
                        // Every option name other than "CALLOPT" lands here. This procedure adds
                        // strike price and option type to the common filters but receives no
                        // product, terminal, time or buy/sell values.
                        dbCmd = objDatabase.GetStoredProcCommand("spinstitutionalsummary");
                        objDatabase.AddInParameter(dbCmd, "@tcfirmname", DbType.String, dcLib.gcFirmnumber);
                        objDatabase.AddInParameter(dbCmd, "@tcfinyear", DbType.String, dcLib.gcFinancialyear);
                        objDatabase.AddInParameter(dbCmd, "@tcexchangecode", DbType.String, tcExchcode.PadRight(4, ' '));
                        objDatabase.AddInParameter(dbCmd, "@tcbooktypecode", DbType.String, tcBooktypecode.PadRight(2, ' '));
                        objDatabase.AddInParameter(dbCmd, "@tnsettlementnumber", DbType.Int32, tnSettlement);
                        objDatabase.AddInParameter(dbCmd, "@tdtrandate", DbType.Date, Convert.ToDateTime(tdTrandate.ToString("dd/MMM/yyyy")));
                        objDatabase.AddInParameter(dbCmd, "@tnOnlyclient", DbType.Int16, tnOnlyclient);
                        objDatabase.AddInParameter(dbCmd, "@tcStartClientcode", DbType.String, tcStartClientcode.PadRight(10, ' '));
                        objDatabase.AddInParameter(dbCmd, "@tcEndClientcode", DbType.String, tcEndClientcode.PadRight(10, ' '));
                        objDatabase.AddInParameter(dbCmd, "@tnOnlyScrip", DbType.Int16, tnOnlyScrip);
                        objDatabase.AddInParameter(dbCmd, "@tcStartScrip", DbType.String, tcStartScrip.PadRight(10, ' '));
                        objDatabase.AddInParameter(dbCmd, "@tcEndScrip", DbType.String, tcEndScrip.PadRight(10, ' '));
                        objDatabase.AddInParameter(dbCmd, "@tnUseStrikeprice", DbType.Int32, tnUseStrikeprice);
                        objDatabase.AddInParameter(dbCmd, "@tnStrikeprice", DbType.Double, tnStrikeprice);
                        objDatabase.AddInParameter(dbCmd, "@tcOptiontype", DbType.String, (string.IsNullOrWhiteSpace(tcOptiontype)? "C" : tcOptiontype));
                        objDatabase.AddInParameter(dbCmd, "@tninstitutionmarker", DbType.Int32, tninstitutionmarker);
                    }
                }

                // The procedures are run only for their side effects. The affected-row count is
                // kept but not checked, so "OK" means no exception was raised, not that any rows
                // were written.
                int lnretvalue = objDatabase.ExecuteNonQuery(dbCmd);
                tracing("EndTimeofSQuery=" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                lcMessage = "OK";
            }
            catch (Exception exe)
            {
                // Only the message is kept, so the stack trace and the inner exceptions are lost
                // to the caller.
                lcMessage = "Error : " + exe.Message;
            }
            finally
            {
                // dbCmd is still null when the failure happens before a command is created, such
                // as a null option name, which is why it is checked before disposal.
                if (dbCmd != null) dbCmd.Dispose();
            }
            return lcMessage;
        }
        #endregion
    }
}
