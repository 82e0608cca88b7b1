/*
 * Runs the stored procedure FONETPOSITIONTOBROK_PROC for F&O positions and reports the outcome as
 * a string. The public method first decides whether start and end times form a time filter. For
 * certain menu option types it then records an option-history entry through dalLDClassLibrary. It
 * builds one of two parameter sets, chosen by tlRunLotisebrok, runs the procedure, and returns ""
 * on success or "Error:" plus the exception message after writing an SQL log entry. The database
 * handle is stored in the instance field objDatabase, and the command is disposed in a finally
 * block.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;


namespace DAL
{
    public partial class dalInstitutionalsummary:DalDispose
    {
        /// <summary>
        /// Returns "" when the procedure completes and "Error:&lt;message&gt;" when it throws
        /// inside the try block. An exception from DBHelper.GetDatabase or from the option-history
        /// call is not caught here and reaches the caller. tcBooktypecode, not tcBooktype, appears
        /// in the history text. tnOnlyFamily and tcStartfamily are written only to the error log
        /// and never reach the procedure.
        /// </summary>
        public string ExecuteProcFOTurnbrok(string tcExchcode, string tcBooktype, string tcBooktypecode, int tnSettlement, DateTime tdTrandate, int tnOptionpremiumcheck, int tnIgnorecustodiantrad, int tnManualoverride,
                                int tnOnlyInst, int tnOnlyFamily, string tcStartfamily, int tnOnlyClient, string tcStartClient, int tnOnlyScrip, string tcStartscrip, int tnInstitutionalmarket,
                                double tnStrikeprice, string tcOptiontype, string tcMenuOptionType, bool tlRunLotisebrok, int lnTerminalfilter, string lcTerminalnumber, int lnEltalioTerminalfilter, string lcEltalioTerminalnumber, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            // The procedure takes this flag as an Int32, not a bool, so it is kept as 0 or 1.
            int tlFilterbystarttime = 0;
            // Both times must be non-blank to switch the filter on. For example, start "09:15"
            // with end "" leaves the flag at 0, while the raw strings are still passed as
            // PI_STARTTIME and PI_ENDTIME.
            if (!string.IsNullOrWhiteSpace(tcStarttime) && !string.IsNullOrWhiteSpace(tcEndtime))
            {
                tlFilterbystarttime = 1;
            }
            if (tlRunLotisebrok)
            {
                // In this branch only "FONetPositiontobrok" writes history, so both ternaries
                // below resolve to "Net" and 1437 here. The IsNullOrWhiteSpace check is redundant
                // next to the equality test but harmless.
                if (!string.IsNullOrWhiteSpace(tcMenuOptionType) && tcMenuOptionType == ("FONetPositiontobrok"))
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("0", "tcExchcode=" + tcExchcode + ",tcBooktype=" + tcBooktypecode + ",tnSettlement=" + Convert.ToString(tnSettlement) + ""
                                                                                   + ",StartClient=" + tcStartClient + ",tcStartscrip=" + tcStartscrip
                                                                                   + ",Wholeofmarket=" + (tcMenuOptionType == "FOGrossPositiontobrok" ? "Gross" : "Net")
                                                                                   + ",Institutionalmarket=" + Convert.ToString(tnInstitutionalmarket), tcMenuOptionType == "FOGrossPositiontobrok" ? 1435 : 1437, "", "", "", 0, true, 1);
            }
            else
            {
                // This branch writes history for both the net and the gross menu types. The
                // Wholeofmarket text ("Gross" or "Net") and the numeric history code (1435 or
                // 1437) are both chosen by the same comparison with "FOGrossPositiontobrok".
                if (!string.IsNullOrWhiteSpace(tcMenuOptionType) && (tcMenuOptionType == "FONetPositiontobrok" || tcMenuOptionType == "FOGrossPositiontobrok"))
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("0", "tcExchcode=" + tcExchcode + ",tcBooktype=" + tcBooktypecode + ",tnSettlement=" + Convert.ToString(tnSettlement) + ""
                                                                                   + ",StartClient=" + tcStartClient + ",tcStartscrip=" + tcStartscrip
                                                                                   + ",Wholeofmarket=" + (tcMenuOptionType == "FOGrossPositiontobrok" ? "Gross" : "Net")
                                                                                   + ",Institutionalmarket=" + Convert.ToString(tnInstitutionalmarket), tcMenuOptionType == "FOGrossPositiontobrok" ? 1435 : 1437, "", "", "", 0, true, 1);
            }

            // Retmessage stays null only until one of the branches or the catch block assigns it,
            // so every path that reaches the return gives a non-null string.
            string Retmessage = null;
            // The handle is stored in the instance field objDatabase, not a local, so later calls
            // on this object see the database resolved for CurrUserObj here.
            objDatabase = DBHelper.GetDatabase(CurrUserObj);
            // Declared outside the try block so the finally block can dispose whatever command was
            // created, even if an exception occurred part-way through adding parameters.
            DbCommand dbCommand = null;

            try
            {
                    // Both branches call the same procedure name but pass different parameter
                    // lists. This branch sends a smaller set, without the custodian,
                    // option-premium, terminal and time-window parameters.
                    if (tlRunLotisebrok)
                    {
                        dbCommand = objDatabase.GetStoredProcCommand("FONETPOSITIONTOBROK_PROC");
                        // The firm number and financial year come from dcLib, not from the method
                        // arguments, as the trailing names show.
                        objDatabase.AddInParameter(dbCommand, "PI_INVCODE", DbType.String, dcLib.gcFirmnumber); //tcInvcode
                        objDatabase.AddInParameter(dbCommand, "PI_CMPCODE", DbType.String, dcLib.gcFinancialyear);  //tcCmpcode
                        objDatabase.AddInParameter(dbCommand, "PI_EXCHCODE", DbType.String, tcExchcode);
                        objDatabase.AddInParameter(dbCommand, "PI_BOOKTYPE", DbType.String, tcBooktype);
                        objDatabase.AddInParameter(dbCommand, "PI_BOOKTYPECODE", DbType.String, tcBooktypecode);
                        objDatabase.AddInParameter(dbCommand, "PI_SETTNO", DbType.Int32, tnSettlement);
                        // In this branch the trade date is sent as the integer 0 with
                        // DbType.Int32, and tdTrandate is not used.
                        objDatabase.AddInParameter(dbCommand, "PI_TRANDATE", DbType.Int32, 0);
                        objDatabase.AddInParameter(dbCommand, "PI_OVERRIDE_ONBRVALUE", DbType.Int32, tnManualoverride);
                        objDatabase.AddInParameter(dbCommand, "PI_ONLYINST", DbType.Int32, tnOnlyInst);
                        // The pro/sub-broker filter is fixed off, and both of its start values are
                        // the wildcard "*", in both branches.
                        objDatabase.AddInParameter(dbCommand, "pi_ONLYPROSUP", DbType.Int32, 0);
                        objDatabase.AddInParameter(dbCommand, "PI_STARTPRO", DbType.String, "*");
                        objDatabase.AddInParameter(dbCommand, "PI_STARTSUP", DbType.String, "*");
                        objDatabase.AddInParameter(dbCommand, "pi_ONLYCLIENT", DbType.Int32, tnOnlyClient);
                        objDatabase.AddInParameter(dbCommand, "PI_STARTCLIENT", DbType.String, tcStartClient);
                        // The single client code is passed as both the start and the end bound.
                        // The same is done for the scrip at PI_ENDSCRIP.
                        objDatabase.AddInParameter(dbCommand, "PI_ENDCLIENT", DbType.String, tcStartClient);
                        objDatabase.AddInParameter(dbCommand, "pi_ONLYSCRIP", DbType.Int32, tnOnlyScrip);
                        objDatabase.AddInParameter(dbCommand, "PI_STARTSCRIP", DbType.String, tcStartscrip);
                        objDatabase.AddInParameter(dbCommand, "PI_ENDSCRIP", DbType.String, tcStartscrip);
                        objDatabase.AddInParameter(dbCommand, "PI_INSTITUTIONMARKET", DbType.Int32, tnInstitutionalmarket);
                        // In this branch the exchange-position check is always 1. The other branch
                        // derives it from tnClearingmethod.
                        objDatabase.AddInParameter(dbCommand, "PI_CHECK_TO_EXCHANGE_POSITION", DbType.Int32, 1);
                        objDatabase.AddInParameter(dbCommand, "PI_STRIKEPRICE", DbType.Double, tnStrikeprice);
                        objDatabase.AddInParameter(dbCommand, "PI_OPTIONTYPE", DbType.String, tcOptiontype);
                        // The returned count is not inspected, so success is signalled only by the
                        // absence of an exception.
                        int lnRetval = objDatabase.ExecuteNonQuery(dbCommand);
                        Retmessage = "";
                }
                    else
                    {
                        // This parameter list is longer and is ordered differently, for example
                        // strike price and option type come before the institutional-market flag.
                        // Parameter names, not their order, must match the procedure when it is
                        // changed.
                        dbCommand = objDatabase.GetStoredProcCommand("FONETPOSITIONTOBROK_PROC");
                        objDatabase.AddInParameter(dbCommand, "PI_INVCODE", DbType.String, dcLib.gcFirmnumber); //tcInvcode
                        objDatabase.AddInParameter(dbCommand, "PI_CMPCODE", DbType.String, dcLib.gcFinancialyear);  //tcCmpcode
                        objDatabase.AddInParameter(dbCommand, "PI_EXCHCODE", DbType.String, tcExchcode);
                        objDatabase.AddInParameter(dbCommand, "PI_BOOKTYPE", DbType.String, tcBooktype);
                        objDatabase.AddInParameter(dbCommand, "PI_BOOKTYPECODE", DbType.String, tcBooktypecode);
                        objDatabase.AddInParameter(dbCommand, "PI_SETTNO", DbType.Int32, tnSettlement);
                        // Here the trade date goes as a real Date, unlike the Int32 zero used in
                        // the other branch.
                        objDatabase.AddInParameter(dbCommand, "PI_TRANDATE", DbType.Date, tdTrandate);
                        objDatabase.AddInParameter(dbCommand, "PI_FOOPTIONPREM_DELTA", DbType.Int32, tnOptionpremiumcheck);
                        objDatabase.AddInParameter(dbCommand, "pi_FNIGNORECUST", DbType.Int32, tnIgnorecustodiantrad);
                        objDatabase.AddInParameter(dbCommand, "PI_OVERRIDE_ONBRVALUE", DbType.Int32, tnManualoverride);
                        objDatabase.AddInParameter(dbCommand, "PI_ONLYINST", DbType.Int32, tnOnlyInst);
                        objDatabase.AddInParameter(dbCommand, "pi_ONLYPROSUP", DbType.Int32, 0);
                        objDatabase.AddInParameter(dbCommand, "PI_STARTPRO", DbType.String, "*");
                        objDatabase.AddInParameter(dbCommand, "PI_STARTSUP", DbType.String, "*");
                        objDatabase.AddInParameter(dbCommand, "pi_ONLYCLIENT", DbType.Int32, tnOnlyClient);
                        objDatabase.AddInParameter(dbCommand, "PI_STARTCLIENT", DbType.String, tcStartClient);
                        objDatabase.AddInParameter(dbCommand, "PI_ENDCLIENT", DbType.String, tcStartClient);
                        objDatabase.AddInParameter(dbCommand, "pi_ONLYSCRIP", DbType.Int32, tnOnlyScrip);
                        objDatabase.AddInParameter(dbCommand, "PI_STARTSCRIP", DbType.String, tcStartscrip);
                        objDatabase.AddInParameter(dbCommand, "PI_ENDSCRIP", DbType.String, tcStartscrip);
                        objDatabase.AddInParameter(dbCommand, "PI_STRIKEPRICE", DbType.Double, tnStrikeprice);
                        objDatabase.AddInParameter(dbCommand, "PI_OPTIONTYPE", DbType.String, tcOptiontype);
                        objDatabase.AddInParameter(dbCommand, "PI_INSTITUTIONMARKET", DbType.Int32, tnInstitutionalmarket);
                        // The clearing method inverts into the check flag: tnClearingmethod 0
                        // gives 1, and any non-zero value such as 2 gives 0.
                        objDatabase.AddInParameter(dbCommand, "PI_CHECK_TO_EXCHANGE_POSITION", DbType.Int32, tnClearingmethod != 0 ? 0 : 1);
                        // Two terminal filters are passed, each as a flag plus a number string.
                        // The second pair is sent under the CTCL parameter names.
                        objDatabase.AddInParameter(dbCommand, "PI_TERMINALFILTER", DbType.Int32, lnTerminalfilter);
                        objDatabase.AddInParameter(dbCommand, "PI_TERMINALNUMBER", DbType.String, lcTerminalnumber);
                        objDatabase.AddInParameter(dbCommand, "PI_CTCLTERMINALFILTER", DbType.Int32, lnEltalioTerminalfilter);
                        objDatabase.AddInParameter(dbCommand, "PI_CTCLTERMINALNUMBER", DbType.String, lcEltalioTerminalnumber);
                        // The flag computed at the start of the method is only used in this
                        // branch.
                        objDatabase.AddInParameter(dbCommand, "PI_FILTERBYSTARTTIME", DbType.Int32, tlFilterbystarttime);
                        objDatabase.AddInParameter(dbCommand, "PI_STARTTIME", DbType.String, tcStarttime);
                        objDatabase.AddInParameter(dbCommand, "PI_ENDTIME", DbType.String, tcEndtime);
                        int lnRetval = objDatabase.ExecuteNonQuery(dbCommand);
                        Retmessage = "";
                }
            }
            catch (Exception ex)
            {
                // The log text names a different procedure from the one that is executed. The
                // procedure name logged in the later argument is "FONETPOSITIONTOBROK_PROC" when
                // tlRunLotisebrok is true and a "hierarchical position" variant otherwise. Some
                // fields appear twice in the text.
                dcLib.WriteToSqlLog("SP LD_FOPOSITIONSUMMARYTOBROK_PROC_Newfordelete Invcode=" + dcLib.gcFirmnumber +
                      " Cmpcode=" + dcLib.gcFinancialyear + ",tcExchcode=" + tcExchcode + ",tcBooktype=" + tcBooktype + ",tcBooktypecode=" + tcBooktypecode + ",tnSettlement=" + tnSettlement.ToString() +
                      ",tdTrandate=" + tdTrandate.ToString() + ",tnOptionpremiumcheck=" + tnOptionpremiumcheck.ToString() + ",tnIgnorecustodiantrad=" + tnIgnorecustodiantrad.ToString() +
                      ",tnManualoverride=" + tnManualoverride.ToString() + ",tnOnlyInst=" + tnOnlyInst.ToString() + ",tnOnlyFamily=" + tnOnlyFamily.ToString() + ",tcStartfamily=" + tcStartfamily + ",tcStartfamily=" + tcStartfamily +
                      ",tnOnlyClient=" + tnOnlyClient.ToString() + ",tcStartClient=" + tcStartClient + ",tcStartClient=" + tcStartClient + ",tnOnlyScrip=" + tnOnlyScrip.ToString() + ",tcStartscrip=" + tcStartscrip + ",tcStartscrip=" + tcStartscrip 
                      + ",tnInstitutionalmarket=" + tnInstitutionalmarket.ToString(), ex.Message, tlRunLotisebrok ? "FONETPOSITIONTOBROK_PROC" : "FONETPOSITIONTOBROK_PROC for hierarchical position", dcLib.gcFirmnumber, "", "");

                // The caller must test for the "Error:" prefix to detect failure, because no
                // exception leaves the try block.
                Retmessage = "Error:" + ex.Message;
            }
            finally { if (dbCommand != null) dbCommand.Dispose(); }
            // On success this is "", set by whichever branch ran.
            return Retmessage;
        }

    }
}
