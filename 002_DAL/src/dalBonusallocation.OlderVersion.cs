/*
 * Reads and saves bonus, split and scrip-demerger allocations by handing the work to
 * CorporateBenefits.DividendAllocation, passing the shared _ldclass object that carries the
 * connection, firm number and error message. Each public method follows the same pattern. It picks
 * a library call from the option string and flags, then copies _ldclass.gcErrormessage into
 * gcErrormessage and raises it as an exception when ErrorHelper.HasError reports an error. Every
 * method ends with DBConnection.Kill(_ldclass) in a finally block, whether it returns or throws.
 * The demerger save first builds a pending-delivery XML file through geteachTran and reads the
 * scrip's FILEPATH, then passes both on to the library.
 */
using System;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;

namespace DAL
{
    // ***********************************
    // Bonus allocation class
    // Represents the access to the database
    // ***********************************


    public partial class dalBonusallocation
    {
        /// <summary>
        /// Last error text copied from _ldclass after a library call; it is only ever compared
        /// through ErrorHelper.HasError and rethrown.
        /// </summary>
        private String gcErrormessage;
        private Model.modUser moUserObj;



        /// <summary>
        /// Doubles single quotes so that a value can be placed inside a SQL string literal.
        /// </summary>
        private static string EscapeSqlValue(string tcValue)
        {
            // A null value is returned unchanged. Otherwise each quote is doubled, for example
            // AB'C becomes AB''C, so the value can sit between quotes in the built SQL text.
            return tcValue == null ? tcValue : tcValue.Replace("'", "''");
        }

        #region GETTING THE BOOKTYPE WITH OPTION 'ADDON'


        #endregion GETTING THE BOOKTYPE WITH OPTION 'ADDON'



        #region GETTING THE STOCK DETAIL TABLE
        /// <summary>
        /// Retrives the stock details
        /// </summary>
        /// <param name="tcIsincode">Isin code</param>
        /// <param name="tcStkcode">Stock code</param>
        /// <returns>Datatable</returns>

        #endregion GETTING THE STOCK DETAIL TABLE


        #region GET REGULAR BONUSALLOCATION
        public DataTable GetBonusallocation(string tcExchange, string tcBooktypecode, int tnSettlement, string tcscripcode, int tnStartratio, int tnEndration, DateTime tdUptodt, string tcxmlFilename, int tnAvoidfraction, string strOption, bool tblAllocatebyqty, bool tlPoastock, int tnPoolaccount, DateTime tdStartdate, DateTime tdEnddate, bool tlOnlyPOA, int tnAngleselection)
        {
            // try/finally without catch: any exception from the library or the error check still
            // reaches the caller, and DBConnection.Kill runs either way.
            try
            {
                DataTable dtDividendallocation = new DataTable();
                CorporateBenefits.DividendAllocation loDividendallocation = new CorporateBenefits.DividendAllocation();
                // The match with "SPLITS" is exact and case-sensitive. Any other option goes to
                // the bonus paths, where tblAllocatebyqty chooses between the ratio-based
                // allocation and the beneficiary quantity allocation.
                if (strOption == "SPLITS")
                {
                    dtDividendallocation = loDividendallocation.getSplitshares(_ldclass, 0, tcExchange, tcBooktypecode, tnSettlement, tcscripcode, tnStartratio, tnEndration, tdUptodt, tcxmlFilename, new Ldcommon.ldclasslibrary(), tnAvoidfraction, tlPoastock, tlOnlyPOA);
                }
                else if (!tblAllocatebyqty)
                {
                    dtDividendallocation = loDividendallocation.getBonusallocation(_ldclass, 0, tcExchange, tcBooktypecode, tnSettlement, tcscripcode, tnStartratio, tnEndration, tdUptodt, tcxmlFilename, new Ldcommon.ldclasslibrary(), tlPoastock, tnPoolaccount, tdStartdate, tdEnddate, tlOnlyPOA, tnAngleselection);
                }
                else
                {
                    CorporateBenefits.DividendAllocation loBnsallocation = new CorporateBenefits.DividendAllocation();

                    // Only the start ratio is passed here, converted to double. The end ratio,
                    // avoid-fraction and POA flags play no part in this branch.
                    dtDividendallocation = loBnsallocation.getBeneficiaryDivAllocation(_ldclass, tcscripcode, tdUptodt, Convert.ToDouble(tnStartratio), 0, tcxmlFilename, tblAllocatebyqty, tnAngleselection);
                }

                // The called library reports failure by setting gcErrormessage on _ldclass. The
                // message is read after the call and raised as an exception so it reaches the
                // caller.
                gcErrormessage = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                // The table is returned only after the error check passes, so a partly filled
                // table is never handed back alongside an error.
                return dtDividendallocation;
            }
            finally
            {
                // Runs after the return value is computed or after the exception is thrown.
                DBConnection.Kill(_ldclass);
            }
        }
        #endregion GET REGULAR BONUSALLOCATION


        #region SAVE BONUSALLOCATION

        /// <summary>
        /// Returns the string the library save produces (held in lctranno) for either the split or
        /// the bonus path.
        /// </summary>
        public string GetBonusallocationsaved(string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdUpdate, string tcFilepath, string tcXmlFile, string tcScripcode, string tcTranBooktypecode, DateTime tdTransactiondate, DateTime tdDematdate, string tcNewScripcode, string tcNewScripname, string tcNewIsincode, string strOption, double tnBonusRate, bool tlAllocateasperqty, bool tlPOAStock, bool tlOnlypoa, string tcPOABooktypecode, string tcClearexchcode, string tcClearbooktypecode, int tnClearSettlement, DateTime tdEntrydate)
        {
            try
            {
                CorporateBenefits.DividendAllocation loBonsAlloc = new CorporateBenefits.DividendAllocation();
                string lctranno = string.Empty;

                if (strOption == "SPLITS")
                {
                    lctranno = loBonsAlloc.SaveSplitshares(_ldclass, tcExchcode, tcBooktypecode, tnSettlement, tcScripcode, tdTransactiondate, tdDematdate, tcTranBooktypecode, tcNewScripcode, tcNewScripname, tcNewIsincode, tcFilepath, tcXmlFile, tlPOAStock, tlOnlypoa, new Ldcommon.ldclasslibrary(), tcPOABooktypecode);
                }
                else
                {
                    // The boolean argument is true only when strOption is exactly "SECURITIES
                    // TAKEN BY DEPOSITORY". Every other non-split option passes false.
                    lctranno = loBonsAlloc.SaveBonusallocation(_ldclass, tcExchcode, tcBooktypecode, tnSettlement, tcScripcode, tdDematdate, tcTranBooktypecode, tcFilepath, tcXmlFile, tnBonusRate, tlAllocateasperqty, new Ldcommon.ldclasslibrary(), tlPOAStock, strOption == "SECURITIES TAKEN BY DEPOSITORY" ? true : false, tlOnlypoa, tcPOABooktypecode, tcClearexchcode, tcClearbooktypecode, tnClearSettlement, tdEntrydate);
                }

                gcErrormessage = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                return lctranno;
            }
            finally
            {
                DBConnection.Kill(_ldclass);
            }
        }

        #endregion SAVE BONUSALLOCATION


        #region SCRIPDERGER ALLOCATION

        public string getScripDemergerSave(DateTime tdUpdate, string tcExchcode, string tcBooktypecode, string tcTranBooktypecode, int tnSettlement, string tcScripcode, string tcFilepath, string tcDemergefile, int tnMaincompanyclose, string tcPOABooktypecode, bool tlPoastock, DateTime tdEntrydate, string tcNewscripfile)
        {
            try
            {
                string tcTran_no = string.Empty;
                // Called before the scrip query. It writes the pending delivery rows for the scrip
                // to an XML file and returns that path, or null when no row is found.
                string lcFromEachTran = geteachTran(tcScripcode, _ldclass, tdUpdate);
                string lc_scripsql = string.Empty;
                DataTable loDtscrip = new DataTable();
                // Joins the scrip to its company and to userfirms, so only scrips whose company is
                // linked to the current firm number match. The scrip code is quote-escaped because
                // it is placed inside the literal.
                lc_scripsql = " Select *  " +
                         " from Eqmastter es, Scriptable sc , userfirms where  " +
                         " es.scripcode=sc.scripcode and sc.F_Companycode = userfirms.companycode  " +
                         " and sc.scripcode='" + EscapeSqlValue(tcScripcode) + "' and userfirms.firmnumber=" + _ldclass.gcFirmnumber + @" ";

                _ldclass.moDataadapter = new OracleDataAdapter(lc_scripsql, _ldclass.gcConn);
                _ldclass.moDataadapter.Fill(loDtscrip);
                string lcFilepath = string.Empty;
                // When no row matches, lcFilepath stays empty and is still passed to the save.
                if (loDtscrip != null && loDtscrip.Rows.Count > 0)
                {
                    lcFilepath = Convert.ToString(loDtscrip.Rows[0]["FILEPATH"]);


                }

                CorporateBenefits.DividendAllocation loBonsAlloc = new CorporateBenefits.DividendAllocation();
                // Both the delivery XML path from geteachTran and the scrip's FILEPATH column go
                // to the library as its last two arguments.
                tcTran_no = loBonsAlloc.SaveScripdemerge(_ldclass, tdUpdate, tcExchcode, tcBooktypecode, tcTranBooktypecode, tnSettlement, tcScripcode, tcFilepath, tcDemergefile, tnMaincompanyclose, new Ldcommon.ldclasslibrary(), tcPOABooktypecode, tlPoastock, tdEntrydate, tcNewscripfile, lcFromEachTran, lcFilepath);
                gcErrormessage = _ldclass.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return tcTran_no;
            }
            finally
            {
                DBConnection.Kill(_ldclass);
            }
        }

        #endregion SCRIPDERGER ALLOCATION

        #region LIQUIDBEES ALLOCATION


        #endregion







    }




}
