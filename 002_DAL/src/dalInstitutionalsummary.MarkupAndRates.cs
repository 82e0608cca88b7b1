/*
 * Wraps an external contract component, an external summary component and one stored procedure for
 * institutional summary work: customer markup, rate updates, filtered lookups and cash turnover
 * brokerage. Most methods follow one pattern: they call a component with this.dcLib, copy
 * dcLib.gcErrormessage into gcErrormessage, throw if ErrorHelper.HasError reports an error, and
 * call DBConnection.Kill on dcLib in finally so it runs whether the method returns or throws.
 * ExecuteProcCashTurnbrok works differently. It gets a database from DBHelper, runs the procedure
 * itself, and reports failure in its returned string instead of throwing.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace DAL
{
    public partial class dalInstitutionalsummary : DalDispose
    {
        /// <summary>
        /// Returns the component's boolean result as text, "True" or "False"; any error left on
        /// dcLib becomes an exception carrying that message.
        /// </summary>
        public string GetBSECustmarkup(string tcExchangecode, string tcBooktypecode, string tnVallan, string tcTransactionfilter, string tcOperation, DateTime tdTrandate, string tcFilepath, string tcBooktype, string tcMainoperation,int tnClearingmethod)
        {
            try
            {
                bool lb = false;

                contract.exchangecontract objcustomark = new contract.exchangecontract();
                // dcLib is handed to the component so that the error text it records there can be
                // read right after the call.
                lb = objcustomark.Bsecustmarkup(this.dcLib, tcExchangecode, tcBooktypecode, tnVallan, tcTransactionfilter, tcOperation, tdTrandate, tcFilepath, tcBooktype, tcMainoperation);
                this.gcErrormessage = this.dcLib.gcErrormessage;
                // The message is copied before the check, so callers can read gcErrormessage even
                // after catching the exception.
                if (ErrorHelper.HasError(this.gcErrormessage))
                {
                    throw new Exception(this.gcErrormessage);
                }
                return Convert.ToString(lb);
            }
            finally
            {
                // Runs on both the return path and the throw path.
                DBConnection.Kill(this.dcLib);
            }
        }
        /// <summary>
        /// Logs a start and an end marker around the rate update and returns the component's
        /// boolean result as "True" or "False".
        /// </summary>
        public string GetSetinstrateupdate(string tccontractfile, string tcClientcode, string tcScripcode, string tcBuysellindicator, string tcCashsettlementfilter, string tcOptionname, string tcClearCashsettlementfilter, bool tlTerminal, bool tlEltalioTerminal, string tcStarttime, string tcEndtime,int tnClearingmethod)
        {
            try
            {
                var tc = @"Getrate Insert Start @";
                var clDate1 = DateTime.Now;
                // "hh" is a 12-hour clock with seven fractional-second digits, so 14:05:09 logs as
                // "02.05.09.xxxxxxx" with no AM/PM marker.
                this.loaddeventlog(tc + clDate1.ToString("hh.mm.ss.fffffff"));
                bool lb;
                Institutionsummary.CashderInstsummary objGetrate;//for accessing class in another dll files. Institutionsummary is the namespace in dll file
                lb = false;
                objGetrate = new Institutionsummary.CashderInstsummary();
                // The comparison ignores case, so "instcash" also takes the cash branch; any other
                // value, including empty, goes to the derivative branch, and a null value throws
                // NullReferenceException here.
                if (tcOptionname.ToUpperInvariant().Equals("INSTCASH"))
                {
                    // tcClearCashsettlementfilter goes in ahead of tcCashsettlementfilter, which
                    // is the reverse of this method's own parameter order; both branches pass them
                    // this way.
                    lb = objGetrate.setInstrateupdate(this.dcLib, tccontractfile, tcClientcode, tcScripcode, tcBuysellindicator, tcClearCashsettlementfilter, tcCashsettlementfilter, tlTerminal, tcStarttime, tcEndtime, tlEltalioTerminal,tnClearingmethod);
                }
                else
                {
                    lb = objGetrate.setDerInstrateupdate(this.dcLib, tccontractfile, tcClientcode, tcScripcode, tcBuysellindicator, tcClearCashsettlementfilter, tcCashsettlementfilter, tlTerminal, tcStarttime, tcEndtime, tlEltalioTerminal,tnClearingmethod);
                }

                // A single error check covers whichever branch ran.
                this.gcErrormessage = this.dcLib.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrormessage))
                {
                    throw new Exception(this.gcErrormessage);
                }
                // The end marker is written only on success, because the throw above skips it.
                var tc1 = @"Getrate Insert End @";
                var clDate = DateTime.Now;
                this.loaddeventlog(tc1 + clDate.ToString("hh.mm.ss.fffffff"));
                return Convert.ToString(lb);

            }
            finally
            {
                DBConnection.Kill(this.dcLib);
            }
        }
        /// <summary>
        /// Same lookup as GetInstClient and GetInstFamily, but with the angle selector fixed at 3.
        /// </summary>
        public System.Data.DataTable GetScripcode(string tcExchgroupvallan, DateTime tdTransactiondate, string tcFamily,int tnClearingmethod)
        {
            try
            {
                System.Data.DataTable ldt1stTbl = null;//initializing datatable
                int tnangleselect = 3;
                Institutionsummary.CashderInstsummary objCashderInstsummary;
                ldt1stTbl = null;
                objCashderInstsummary = new Institutionsummary.CashderInstsummary();
                ldt1stTbl = objCashderInstsummary.getInstsumfilter(this.dcLib, tcExchgroupvallan, tdTransactiondate, tnangleselect, tcFamily,tnClearingmethod);
                this.gcErrormessage = this.dcLib.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrormessage))
                {
                    throw new Exception(this.gcErrormessage);
                }
                // The table comes back exactly as the component produced it and may be null.
                return ldt1stTbl;
            }
            finally
            {
                DBConnection.Kill(this.dcLib);
            }
        }
        /// <summary>
        /// The caller picks the selector that GetScripcode fixes at 3 and GetInstFamily fixes at 1.
        /// </summary>
        public System.Data.DataTable GetInstClient(string tcExchgroupvallan, DateTime tdTransactiondate, string tcFamily, int tnAngleselection,int tnClearingmethod)
        {
            try
            {
                System.Data.DataTable ldt1stTbl = null;//initializing datatable
                Institutionsummary.CashderInstsummary objCashderInstsummary;
                ldt1stTbl = null;
                objCashderInstsummary = new Institutionsummary.CashderInstsummary();
                ldt1stTbl = objCashderInstsummary.getInstsumfilter(this.dcLib, tcExchgroupvallan, tdTransactiondate, tnAngleselection, tcFamily,tnClearingmethod);
                this.gcErrormessage = this.dcLib.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrormessage))
                {
                    throw new Exception(this.gcErrormessage);
                }
                return ldt1stTbl;
            }
            finally
            {
                DBConnection.Kill(this.dcLib);
            }
        }
        /// <summary>
        /// Same lookup with the angle selector fixed at 1.
        /// </summary>
        public System.Data.DataTable GetInstFamily(string tcExchgroupvallan, DateTime tdTransactiondate, string tcFamily,int tnClearingmethod)
        {
            try
            {
                System.Data.DataTable ldt1stTbl = null;//initializing datatable
                int tnangleselect = 1;
                Institutionsummary.CashderInstsummary objCashderInstsummary;
                ldt1stTbl = null;
                objCashderInstsummary = new Institutionsummary.CashderInstsummary();
                ldt1stTbl = objCashderInstsummary.getInstsumfilter(this.dcLib, tcExchgroupvallan, tdTransactiondate, tnangleselect, tcFamily,tnClearingmethod);
                this.gcErrormessage = this.dcLib.gcErrormessage;
                if (ErrorHelper.HasError(this.gcErrormessage))
                {
                    throw new Exception(this.gcErrormessage);
                }
                return ldt1stTbl;
            }
            finally
            {
                DBConnection.Kill(this.dcLib);
            }
        }
        /// <summary>
        /// Returns "1" once the procedure completes, or "0" followed by the exception message if
        /// building or running the command fails. The option history call and DBHelper.GetDatabase
        /// run outside the try, so their exceptions still reach the caller.
        /// </summary>
        public string ExecuteProcCashTurnbrok(string tcExchcode, string tcBooktype, string tcBooktypecode,
          int tnSettlement, DateTime tdTrandate, int tnOptionpremiumcheck,
         int tnIgnorecustodiantrad, int tnManualoverride, int tnOnlyInst, int tnOnlyFamily, string tcStartfamily,
        int tnOnlyClient, string tcStartClient, int tnOnlyScrip, string tcStartscrip, int tnInstitutionalmarket, string tcOptionType,
                       int lnTerminalfilter, string lcTerminalnumber, int lnEltalioTerminalfilter, string lcEltalioTerminalnumber, string tcStartTime, string tcEndTime,int tnClearingmethod)
        {
            // Only for OPTCASH or OPTION. The logged text joins exchange, book type code,
            // settlement, client, scrip, "CALL" (OPTCASH) or "PUT" (OPTION) and the market flag;
            // the code passed is 1435 for OPTCASH and 1437 for OPTION.
            if (!string.IsNullOrWhiteSpace(tcOptionType) && (tcOptionType == "OPTCASH" || tcOptionType == "OPTION"))
                new dalLDClassLibrary(CurrUserObj).OptionHistory("50212", "Option History Start:" + tcExchcode + tcBooktypecode + Convert.ToString(tnSettlement) + tcStartClient + tcStartscrip + (tcOptionType == "OPTCASH" ? "CALL" : "PUT") + Convert.ToString(tnInstitutionalmarket), tcOptionType == "OPTCASH" ? 1435 : 1437, "Opt Exch Addon", "", "", 0, true, 1);
            string lcStatus = null;
            objDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand oCommandwrapper = null;
            int tnRecord = 0;
            // The timestamp filter turns on only when both times are non-blank; start "09:15" with
            // a blank end gives 0, although both strings are still sent below.
            if (!string.IsNullOrWhiteSpace(tcStartTime) && !string.IsNullOrWhiteSpace(tcEndTime))
            {
                tnRecord = 1;
            }

            try
            {
                oCommandwrapper = objDatabase.GetStoredProcCommand("proc_insequilibrium_cashturnbrok_n");
                objDatabase.AddInParameter(oCommandwrapper, "@firmno", DbType.String, this.dcLib.gcFirmnumber);
                objDatabase.AddInParameter(oCommandwrapper, "@financialyear", DbType.String, this.dcLib.gcFinancialyear);
                objDatabase.AddInParameter(oCommandwrapper, "@excode", DbType.String, tcExchcode);
                objDatabase.AddInParameter(oCommandwrapper, "@booktype", DbType.String, tcBooktype);
                objDatabase.AddInParameter(oCommandwrapper, "@booktypecode", DbType.String, tcBooktypecode);
                objDatabase.AddInParameter(oCommandwrapper, "@settlement", DbType.Int32, tnSettlement);
                objDatabase.AddInParameter(oCommandwrapper, "@trandate", DbType.Date, tdTrandate);
                objDatabase.AddInParameter(oCommandwrapper, "@opf_courier9", DbType.Int32, tnOptionpremiumcheck);
                objDatabase.AddInParameter(oCommandwrapper, "@ignorecustodiantrad", DbType.Int32, tnIgnorecustodiantrad);
                objDatabase.AddInParameter(oCommandwrapper, "@manualoverride", DbType.Int32, tnManualoverride);
                objDatabase.AddInParameter(oCommandwrapper, "@onlyinst", DbType.Int32, tnOnlyInst);
                // Family filtering is sent as off, with single-space bounds, so the procedure gets
                // no family range.
                objDatabase.AddInParameter(oCommandwrapper, "@onlyfamily", DbType.Int32, 0);
                objDatabase.AddInParameter(oCommandwrapper, "@startfamily", DbType.String, " ");
                objDatabase.AddInParameter(oCommandwrapper, "@endfamily", DbType.String, " ");
                objDatabase.AddInParameter(oCommandwrapper, "@onlyclient", DbType.Int32, tnOnlyClient);
                // Start and end client are the same value, which limits the range to one client;
                // scrip is handled the same way below.
                objDatabase.AddInParameter(oCommandwrapper, "@startclient", DbType.String, tcStartClient);
                objDatabase.AddInParameter(oCommandwrapper, "@endclient", DbType.String, tcStartClient);
                objDatabase.AddInParameter(oCommandwrapper, "@onlyscrip", DbType.Int32, tnOnlyScrip);
                objDatabase.AddInParameter(oCommandwrapper, "@startscrip", DbType.String, tcStartscrip);
                objDatabase.AddInParameter(oCommandwrapper, "@endscrip", DbType.String, tcStartscrip);
                objDatabase.AddInParameter(oCommandwrapper, "@institutionalmarket", DbType.Int32, tnInstitutionalmarket);
                // The flag is inverted: a clearing method of 0 sends 1, and any other value, such
                // as 2, sends 0.
                objDatabase.AddInParameter(oCommandwrapper, "@clearingtype", DbType.Int32, tnClearingmethod == 0 ? 1 : 0);
                objDatabase.AddInParameter(oCommandwrapper, "@terminalfilter", DbType.Int32, lnTerminalfilter);
                objDatabase.AddInParameter(oCommandwrapper, "@terminalnumber", DbType.String, lcTerminalnumber);
                objDatabase.AddInParameter(oCommandwrapper, "@ctclterminalfilter", DbType.Int32, lnEltalioTerminalfilter);
                objDatabase.AddInParameter(oCommandwrapper, "@ctclterminalnumber", DbType.String, lcEltalioTerminalnumber);
                objDatabase.AddInParameter(oCommandwrapper, "@recordtimestampfilter", DbType.Int32, tnRecord);
                objDatabase.AddInParameter(oCommandwrapper, "@recordtimestampstarttime", DbType.String, tcStartTime);
                objDatabase.AddInParameter(oCommandwrapper, "@recordtimestampendtime", DbType.String, tcEndTime);

                int liResult = objDatabase.ExecuteNonQuery(oCommandwrapper);
                // The status is set only after ExecuteNonQuery returns without throwing.
                lcStatus = "1";
            }
            catch (Exception lcex)
            {
                // A failure with message "X" returns "0X", so callers must look at the first
                // character rather than compare the whole string to "0".
                lcStatus = "0" + lcex.Message;
            }
            finally { if (oCommandwrapper != null) oCommandwrapper.Dispose(); }
            // Only the command is disposed in this method; unlike the others, it does not call
            // DBConnection.Kill on dcLib.
            return lcStatus;
        }
    }
}
