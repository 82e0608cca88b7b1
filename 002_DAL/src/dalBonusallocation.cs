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
        private Database db;
        private String gcErrormessage;
        private Model.modUser moUserObj;
        /// <summary>
        /// Holds the firm number, user id, security flag, connection and last error message used by
        /// this instance. Every query here is scoped to its gcFirmnumber, and every allocation call
        /// reports errors through it.
        /// </summary>
        Ldcommon.ldclasslibrary ldclibrary = null;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="vCurrUserObj">Current user object</param>
        public dalBonusallocation(Model.modUser vCurrUserObj)
        {
            ldclibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string tcLogSession="";
            // The library object has to exist before Initconnection, which receives it. db is then
            // obtained for the same user.
            string PUB_Litecontext= DBConnection.Initconnection(CurrUserObj, ldclibrary, tcLogSession);
            db = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// Gets current User object.      
        /// </summary>
        private Model.modUser CurrUserObj
        {
            get { return moUserObj; }
            set { moUserObj = value; }
        }

        /// <summary>
        /// Doubles single quotes so that a value can be placed inside a SQL string literal.
        /// </summary>
        private static string EscapeSqlValue(string tcValue)
        {
            // The value is placed inside a SQL literal, so every quote is doubled; O'Neil becomes
            // O''Neil. A null comes back as null, which string concatenation writes as nothing,
            // leaving the literal ''.
            return tcValue == null ? tcValue : tcValue.Replace("'", "''");
        }

        #region GETTING THE BOOKTYPE WITH OPTION 'ADDON'

        /// <summary>
        /// Method to get booktype table
        /// </summary>
        /// <returns></returns>
        public DataTable getBooktype()
        {
            // Every lookup filter is passed as zero or an empty string. An error message left on
            // ldclibrary becomes an exception.
            AldeRia.ldclasslibrary loAldeRia = new AldeRia.ldclasslibrary();
            DataTable dtbtype = loAldeRia.getbooktypelookup(0, 0, "", "", "", "", 0, ldclibrary);
            gcErrormessage = ldclibrary.gcErrormessage;
            if (ErrorHelper.HasError(gcErrormessage))
            {
                throw new Exception(gcErrormessage);
            }
            return dtbtype;
        }

        #endregion GETTING THE BOOKTYPE WITH OPTION 'ADDON'


        /// <summary>
        /// Only tnAngleSelection varies; the other lookup arguments are the same on every call.
        /// </summary>
        public DataTable getCompanylisttable(int tnAngleSelection)
        {
            try
            {
                DataTable loDtbl = new DataTable();
                AldeRia.ldclasslibrary loAldeRia = new AldeRia.ldclasslibrary();
                loDtbl = loAldeRia.getcompanylisttable(tnAngleSelection, 0, "", "ADD_ON", "UPLOAD_BONUSALLOC", "", ldclibrary);
                gcErrormessage = ldclibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return loDtbl;
            }
            finally
            {
                DBConnection.Kill(ldclibrary);
            }
        }

        #region GETTING THE STOCK DETAIL TABLE
        /// <summary>
        /// Retrives the stock details
        /// </summary>
        /// <param name="tcIsincode">Isin code</param>
        /// <param name="tcStkcode">Stock code</param>
        /// <returns>Datatable</returns>

        public DataTable Checkscrip(string tcIsincode, string tcStkcode, string tcClientcode = "", bool lbcheckIsin = false)
        {
            string lcsql = String.Empty;
            DbCommand lodbmethod = null;
            DataSet loDs = null;
            if (lbcheckIsin == false)
            {
                // Without ISIN checking, the scrip is looked up by stock code in table1 for the
                // firm.
                lcsql = " Select Stkcode ,Isincode , Stkname  " +
                        " From table1 " +
                        " Where Stkcode='" + EscapeSqlValue(tcStkcode) + "' " +
                        " and firmnumber=" + ldclibrary.gcFirmnumber + @" ";
                // A null or empty ISIN drops this filter. Any other value, blanks included, must
                // match exactly.
                if (!string.IsNullOrEmpty(tcIsincode))
                {
                    lcsql += @" and Isincode = '" + EscapeSqlValue(tcIsincode) + "' ";
                }
            }
            else
            {
                // With ISIN checking and a client code, every scrip reachable through that
                // client's demat accounts in the firm is returned, and tcIsincode and tcStkcode
                // are not used. A blank or whitespace-only client code falls through to the next
                // branch.
                if (!string.IsNullOrWhiteSpace(tcClientcode))
                {
                    // The columns are aliased to Stkcode, Isincode and Stkname, so all three
                    // branches return the same shape to callers.
                    lcsql = @" Select sc.scripcode as Stkcode, es.Isincode,sc.Stkname  " +
                        " from eqmastter es, Scriptable sc,Asfile ,Tsfile ,userfirms where " +
                        " es.scripcode=sc.scripcode and sc.F_Companycode = userfirms.companycode and " +
                        " Asfile.debmatacctno=tsfile.debmatacctno and  " +
                        "  tsfile.benaccno=asfile.benaccno and userfirms.firmnumber=tsfile.firmnumber and tsfile.firmnumber=asfile.firmnumber " +
                        " and userfirms.firmnumber=asfile.firmnumber and " +
                        " Asfile.clicode='" + EscapeSqlValue(tcClientcode) + "' " +
                        " and userfirms.firmnumber=" + ldclibrary.gcFirmnumber + @" ";
                }
                else
                {
                    // Both the ISIN and the scrip code must match here. Oracle treats '' as NULL,
                    // so an empty value for either makes the comparison false and returns no row.
                    lcsql = @" Select sc.scripcode As Stkcode, es.Isincode,sc.Stkname" +
                        " from Eqmastter es, Scriptable sc , userfirms where es.scripcode=sc.scripcode and sc.F_Companycode = userfirms.companycode  " +
                        "  and es.Isincode='" + EscapeSqlValue(tcIsincode) + "' and sc.scripcode='" + EscapeSqlValue(tcStkcode) + "' and userfirms.firmnumber=" + ldclibrary.gcFirmnumber + @" ";
                }
            }
            lodbmethod = db.GetSqlStringCommand(lcsql);
            // DBHelper.AddCursor is applied to every SQL text command built here before it runs.
            DBHelper.AddCursor(ref lodbmethod, DBHelper.CursorField);
            loDs = db.ExecuteDataSet(lodbmethod);

            return loDs.Tables[0];
        }
        #endregion GETTING THE STOCK DETAIL TABLE


        #region GET REGULAR BONUSALLOCATION
        /// <summary>
        /// Computes the allocation grid for a split, a bonus, or a bonus by quantity, chosen by
        /// strOption and tblAllocatebyqty. Every branch receives tcxmlFilename.
        /// </summary>
        public DataTable GetBonusallocation(string tcExchange, string tcBooktypecode, int tnSettlement, string tcscripcode, int tnStartratio, int tnEndration, DateTime tdUptodt, string tcxmlFilename, int tnAvoidfraction, string strOption, bool tblAllocatebyqty, bool tlPoastock, int tnPoolaccount, DateTime tdStartdate, DateTime tdEnddate, bool tlOnlyPOA, int tnAngleselection)
        {
            try
            {
                DataTable dtDividendallocation = new DataTable();
                CorporateBenefits.DividendAllocation loDividendallocation = new CorporateBenefits.DividendAllocation();
                // The option is compared exactly, case included, and SPLITS is tested first, so
                // tblAllocatebyqty has no effect on splits. tnAvoidfraction reaches only the split
                // calculation. tnPoolaccount, tdStartdate and tdEnddate reach only the bonus
                // calculation.
                if (strOption == "SPLITS")
                {
                    dtDividendallocation = loDividendallocation.getSplitshares(ldclibrary, 0, tcExchange, tcBooktypecode, tnSettlement, tcscripcode, tnStartratio, tnEndration, tdUptodt, tcxmlFilename, new AldeRia.ldclasslibrary(), tnAvoidfraction, tlPoastock, tlOnlyPOA);
                }
                else if (!tblAllocatebyqty)
                {
                    dtDividendallocation = loDividendallocation.getBonusallocation(ldclibrary, 0, tcExchange, tcBooktypecode, tnSettlement, tcscripcode, tnStartratio, tnEndration, tdUptodt, tcxmlFilename, new AldeRia.ldclasslibrary(), tlPoastock, tnPoolaccount, tdStartdate, tdEnddate, tlOnlyPOA, tnAngleselection);
                }
                else
                {
                    // Allocation by quantity passes only the scrip, the date, the start ratio
                    // converted to double, the file name, the quantity flag and the angle
                    // selection. Exchange, book type, settlement, end ratio and the POA flags are
                    // not passed.
                    CorporateBenefits.DividendAllocation loBnsallocation = new CorporateBenefits.DividendAllocation();

                    dtDividendallocation = loBnsallocation.getBeneficiaryDivAllocation(ldclibrary, tcscripcode, tdUptodt, Convert.ToDouble(tnStartratio), 0, tcxmlFilename, tblAllocatebyqty, tnAngleselection);
                }

                // The called library reports failure by setting gcErrormessage on ldclibrary. The
                // message is read after the call and raised as an exception so it reaches the
                // caller.
                gcErrormessage = ldclibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                return dtDividendallocation;
            }
            finally
            {
                // Kill runs in finally, so it happens both on success and when the error check
                // throws.
                DBConnection.Kill(ldclibrary);
            }
        }
        #endregion GET REGULAR BONUSALLOCATION


        #region SAVE BONUSALLOCATION

        /// <summary>
        /// Saves a computed split or bonus allocation from the XML file and returns the transaction
        /// number produced by the save.
        /// </summary>
        public string GetBonusallocationsaved(string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdUpdate, string tcFilepath, string tcXmlFile, string tcScripcode, string tcTranBooktypecode, DateTime tdTransactiondate, DateTime tdDematdate, string tcNewScripcode, string tcNewScripname, string tcNewIsincode, string strOption, double tnBonusRate, bool tlAllocateasperqty, bool tlPOAStock, bool tlOnlypoa, string tcPOABooktypecode, string tcClearexchcode, string tcClearbooktypecode, int tnClearSettlement, DateTime tdEntrydate)
        {
            try
            {
                CorporateBenefits.DividendAllocation loBonsAlloc = new CorporateBenefits.DividendAllocation();
                string lctranno = string.Empty;

                // SPLITS goes to the split save, and every other option goes to the bonus save.
                // The bonus save gets true for its depository argument only when the option is
                // exactly "SECURITIES TAKEN BY DEPOSITORY". tdUpdate is forwarded by neither
                // branch.
                if (strOption == "SPLITS")
                {
                    lctranno = loBonsAlloc.SaveSplitshares(ldclibrary, tcExchcode, tcBooktypecode, tnSettlement, tcScripcode, tdTransactiondate, tdDematdate, tcTranBooktypecode, tcNewScripcode, tcNewScripname, tcNewIsincode, tcFilepath, tcXmlFile, tlPOAStock, tlOnlypoa, new AldeRia.ldclasslibrary(), tcPOABooktypecode);
                }
                else
                {
                    // tnBonusRate, the quantity flag, the clearing exchange, book type and
                    // settlement, and the entry date reach only the bonus save.
                    lctranno = loBonsAlloc.SaveBonusallocation(ldclibrary, tcExchcode, tcBooktypecode, tnSettlement, tcScripcode, tdDematdate, tcTranBooktypecode, tcFilepath, tcXmlFile, tnBonusRate, tlAllocateasperqty, new AldeRia.ldclasslibrary(), tlPOAStock, strOption == "SECURITIES TAKEN BY DEPOSITORY" ? true : false, tlOnlypoa, tcPOABooktypecode, tcClearexchcode, tcClearbooktypecode, tnClearSettlement, tdEntrydate);
                }

                gcErrormessage = ldclibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }

                return lctranno;
            }
            finally
            {
                DBConnection.Kill(ldclibrary);
            }
        }

        #endregion SAVE BONUSALLOCATION


        #region SCRIPDERGER ALLOCATION
        /// <summary>
        /// Computes the demerger allocation for a scrip up to tdUptodt, passing
        /// tlMaincompanyclosure and the POA flags to the calculation as given.
        /// </summary>
        public DataTable getScripDemerger(string tcScripcode, string tcExchange, string tcBooktypecode, int tnSettlement, DateTime tdUptodt, bool tlMaincompanyclosure, string tcxmlFilename, bool tlPoastock, bool tlOnlyPOA)
        {
            try
            {
                DataTable dtdemerger = new DataTable();
                CorporateBenefits.DividendAllocation loDemerger = new CorporateBenefits.DividendAllocation();
                dtdemerger = loDemerger.getScripdemerger(ldclibrary, 0, tcScripcode, tcExchange, tcBooktypecode, tnSettlement, tdUptodt, tlMaincompanyclosure, tcxmlFilename, new AldeRia.ldclasslibrary(), tlPoastock, tlOnlyPOA);
                gcErrormessage = ldclibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return dtdemerger;
            }
            finally
            {
                DBConnection.Kill(ldclibrary);
            }
        }

        /// <summary>
        /// Saves a demerger in three steps, in this order: export the scrip's earlier transactions,
        /// read the scrip's master row for its file path, then save. The transaction number from
        /// the save is returned.
        /// </summary>
        public string getScripDemergerSave(DateTime tdUpdate, string tcExchcode, string tcBooktypecode, string tcTranBooktypecode, int tnSettlement, string tcScripcode, string tcFilepath, string tcDemergefile, int tnMaincompanyclose, string tcPOABooktypecode, bool tlPoastock, DateTime tdEntrydate, string tcNewscripfile)
        {
            try
            {
                string tcTran_no = string.Empty;
                // The earlier transactions are exported before the demerger is saved, and the
                // export path reaches SaveScripdemerge as lcFromEachTran. When there are none,
                // lcFromEachTran is null, and geteachTran has already set gcErrormessage and
                // closed the connection.
                string lcFromEachTran = geteachTran(tcScripcode, ldclibrary, tdUpdate);
                string lc_scripsql = string.Empty;
                DataTable loDtscrip = new DataTable();
                lc_scripsql = " Select *  " +
                         " from Eqmastter es, Scriptable sc , userfirms where  " +
                         " es.scripcode=sc.scripcode and sc.F_Companycode = userfirms.companycode  " +
                         " and sc.scripcode='" + EscapeSqlValue(tcScripcode) + "' and userfirms.firmnumber=" + ldclibrary.gcFirmnumber + @" ";

                // If geteachTran closed gcConn, Fill opens the connection for this query and
                // closes it again, because a DataAdapter restores the connection state it found.
                // The adapter is stored on the shared library object, replacing any earlier one.
                ldclibrary.moDataadapter = new OracleDataAdapter(lc_scripsql, ldclibrary.gcConn);
                ldclibrary.moDataadapter.Fill(loDtscrip);
                string lcFilepath = string.Empty;
                // FILEPATH is read from the first matching row only. When the scrip is not found,
                // lcFilepath stays empty and is still passed to the save.
                if (loDtscrip != null && loDtscrip.Rows.Count > 0)
                {
                    lcFilepath = Convert.ToString(loDtscrip.Rows[0]["FILEPATH"]);


                }

                CorporateBenefits.DividendAllocation loBonsAlloc = new CorporateBenefits.DividendAllocation();
                tcTran_no = loBonsAlloc.SaveScripdemerge(ldclibrary, tdUpdate, tcExchcode, tcBooktypecode, tcTranBooktypecode, tnSettlement, tcScripcode, tcFilepath, tcDemergefile, tnMaincompanyclose, new AldeRia.ldclasslibrary(), tcPOABooktypecode, tlPoastock, tdEntrydate, tcNewscripfile, lcFromEachTran, lcFilepath);
                gcErrormessage = ldclibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return tcTran_no;
            }
            finally
            {
                DBConnection.Kill(ldclibrary);
            }
        }

        #endregion SCRIPDERGER ALLOCATION

        #region LIQUIDBEES ALLOCATION

        /// <summary>
        /// Computes the liquid-fund allocation for a scrip up to tdUptodate. Any error message set
        /// by the calculation becomes an exception.
        /// </summary>
        public DataTable getLiquidBeesdetails(string tcScripcode, string tcExchnage, string tcBooktypecode, int tnSettlement, DateTime tdUptodate, string tcXmlFilename)
        {
            try
            {
                DataTable dtLiquidbeesallocation = new DataTable();
                CorporateBenefits.DividendAllocation loLiquidbees = new CorporateBenefits.DividendAllocation();
                dtLiquidbeesallocation = loLiquidbees.getLiquidbeesallocation(ldclibrary, 0, tcScripcode, tcExchnage, tcBooktypecode, tnSettlement, tdUptodate, tcXmlFilename, new AldeRia.ldclasslibrary());
                gcErrormessage = ldclibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return dtLiquidbeesallocation;
            }
            finally
            {
                DBConnection.Kill(ldclibrary);
            }
        }

        /// <summary>
        /// Saves the liquid-fund allocation from the XML file and returns the transaction number
        /// from the save.
        /// </summary>
        public string saveLiquidbees(DateTime tdUpdate, string tcExchcode, string tcBooktypecode, string tcTranBooktypecode, int tnSettlement, string tcScripcode, string tcFilepath, string tcxmlfilename, string tcClearexchcode, string tcClearbooktypecode, int tnClearSettlement)
        {
            try
            {
                String tcTran_no = string.Empty;
                CorporateBenefits.DividendAllocation loLiquidbees = new CorporateBenefits.DividendAllocation();
                tcTran_no = loLiquidbees.SaveLiquidbeesallocation(ldclibrary, tcExchcode, tcTranBooktypecode, tnSettlement, tcScripcode, tcxmlfilename, tcFilepath, tcTranBooktypecode, tdUpdate, new AldeRia.ldclasslibrary(), tcClearexchcode, tcClearbooktypecode, tnClearSettlement);
                gcErrormessage = ldclibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                return tcTran_no;
            }
            finally
            {
                DBConnection.Kill(ldclibrary);
            }
        }
        #endregion
        public DataTable getClearingExchsett(string tcExchcode, string tcBooktypecode, int tnvallan)
        {
            string lcsql = string.Empty;
            DbCommand lodbmethod = null;
            DataSet loDs = null;

            // Returns the distinct settlement numbers in Hdchange for the firm, limited to entity
            // names NSE and BSE, the EQ segment, and the given exchange, book type and settlement
            // group.
            lcsql = @"Select distinct Hdchange.Settno From Hdchange,Exchsegbook,Companymaster,Userfirms ";
            lcsql += @" where Userfirms.Firmnumber = Companymaster.F_Firmnumber ";
            lcsql += @" and Hdchange.Entityname in ('NSE','BSE') and Hdchange.Exchcode=Exchsegbook.Exch_cd ";
            lcsql = lcsql + @" and Companymaster.F_Firmnumber =" + ldclibrary.gcFirmnumber + @"";
            lcsql = lcsql + @" and Exch = '" + EscapeSqlValue(tcExchcode) + @"'";
            lcsql = lcsql + @" and Segment='EQ' ";
            lcsql = lcsql + @" and Booktype= '" + EscapeSqlValue(tcBooktypecode) + @"'";
            // tnvallan is an int, so it is appended as a number without quotes.
            lcsql = lcsql + @" and Settlementgroup= " + tnvallan;
            lodbmethod = db.GetSqlStringCommand(lcsql);
            DBHelper.AddCursor(ref lodbmethod, DBHelper.CursorField);
            loDs = db.ExecuteDataSet(lodbmethod);
            return loDs.Tables[0];
        }




        /// <summary>
        /// Exports every earlier transaction of a scrip for the firm into an XML file under the
        /// download path and returns that file's path. Rows come from table1, ldhparchive and
        /// ldhistory. Firm, user, security flag and connection come from the library object passed
        /// in, not from the class field.
        /// </summary>
        public string geteachTran(string tcScripcode, Ldcommon.ldclasslibrary loldclasslibrary, DateTime tdUptodate)
        {
            DataTable loDtbl = new DataTable();
            String strOracleString = String.Empty;
            string lcdwnloadpath = String.Empty;
            try
            {
                // Only day, month name and year are written, so the cutoff is midnight at the
                // start of tdUptodate, and rows dated that day are kept by the >= tests. MMM takes
                // the month abbreviation from the current thread culture, while to_date with Mon
                // reads it in the Oracle session language. The two must agree for the conversion
                // to succeed.
                string lcrelease_dates = " to_date('" + tdUptodate.ToString("dd/MMM/yyyy") + "','dd/Mon/yyyy') ";

                strOracleString = " Select ";
                // The column names of a UNION come from its first SELECT, so this alias is what
                // names the Tran_no column in the exported file.
                strOracleString += " Tran_no ||'/ ' as Tran_no,";
                strOracleString += " Trantable, ";
                strOracleString += " F_userid,";
                strOracleString += " F_Firmnumber ,";
                strOracleString += " Tran_category,";
                strOracleString += " Message_no,";
                strOracleString += " Status,";
                strOracleString += " Direction,";
                strOracleString += " Released,";
                strOracleString += " Rel_dt,";
                strOracleString += " Sett_no,";
                strOracleString += " Sett_type,";
                strOracleString += " Exch,";
                strOracleString += " Segment,";
                strOracleString += " Trdacct,";
                strOracleString += " Trdcode,";
                strOracleString += " Clicode,";
                strOracleString += " Custodian,";
                strOracleString += " Isin,";
                strOracleString += " Scripname,";
                strOracleString += " Type,";
                strOracleString += " Trano,";
                strOracleString += " Tran_date,";
                strOracleString += " recd_del,";
                strOracleString += " Qty,";
                strOracleString += " Rate,";
                strOracleString += " Brok_chgs,";
                strOracleString += " Exctrano,";
                strOracleString += " Clering_exch,";
                strOracleString += " Clering_booktype,";
                strOracleString += " Clering_settlement,";
                strOracleString += " Clteg,";
                strOracleString += " Settflag,";
                strOracleString += " Displayflag,";
                strOracleString += " Paidamt,";
                strOracleString += " Paiddate,";
                strOracleString += " Dispname,";
                strOracleString += " Socno,";
                strOracleString += " Sosrlno,";
                strOracleString += " Internalaccount,";
                strOracleString += " Dpid,";
                strOracleString += " Ubo,";
                strOracleString += " Userid,";
                strOracleString += " firmnumber,";
                strOracleString += " Entrydate,";
                strOracleString += " Exported,";
                strOracleString += " Exportdt,";
                strOracleString += " Settlementcode,";
                strOracleString += " Level_id,";
                strOracleString += " Printstatus,";
                strOracleString += " Printdate,";
                strOracleString += " Taxamount,";
                strOracleString += " Debitcredit,";
                strOracleString += " Rootclicode,";
                strOracleString += " Tradeorg ,";
                strOracleString += " Jobcode,";
                strOracleString += " Bankcode,";
                strOracleString += " Bankaccountno,";
                strOracleString += " Mode_of_pay,";
                strOracleString += " Clearingbankaccountno,";
                strOracleString += " Fromdp,";
                strOracleString += " Todp,";
                strOracleString += " Fromclid,";
                strOracleString += " Toclid,";
                strOracleString += " Fromeffectflag,";
                strOracleString += " Frometrtranno,";
                strOracleString += " Toetrtranno,";
                strOracleString += " Pl_type1,";
                strOracleString += " Pl_amt1,";
                strOracleString += " Pl_type2,";
                strOracleString += " Pl_amt2,";
                strOracleString += " Pl_type3,";
                strOracleString += " Pl_amt3,";
                strOracleString += " Pl_type4,";
                strOracleString += " Pl_amt4,";
                strOracleString += " Pl_type5,";
                strOracleString += " Pl_amt5,";
                strOracleString += " Pl_type6,";
                strOracleString += " Pl_amt6,";
                strOracleString += " Rateindicator,";
                strOracleString += " Markettype,";
                strOracleString += " Markettime ";
                strOracleString += " From table1 ";
                strOracleString += " Where F_firmnumber = " + loldclasslibrary.gcFirmnumber + @" ";
                strOracleString += " and Scripcode = '" + EscapeSqlValue(tcScripcode) + @"' ";
                strOracleString += " and Rel_dt >= " + lcrelease_dates;

                // A WHERE clause binds only to its own SELECT, so the user filter is appended once
                // per branch. With glEnablesecurity false, the rows of every user in the firm are
                // exported.
                if (loldclasslibrary.glEnablesecurity == true)
                {
                    strOracleString += " and F_userid= " + loldclasslibrary.gcUserid + @"";
                }
                strOracleString += " and ( Rate_indicator = 1 and Rate <> 0 ) ";
                strOracleString += " and ( brok_chgs = 0 or brok_chgs is null  ) ";
                strOracleString += " and ( Setttype is not  null) ";
                strOracleString += " Union all ";
                strOracleString += " Select ";
                strOracleString += " Tran_no ,";
                strOracleString += " Trantable, ";
                strOracleString += " F_userid,";
                strOracleString += " F_Firmnumber ,";
                strOracleString += " Tran_category,";
                strOracleString += " Message_no,";
                strOracleString += " Status,";
                strOracleString += " Direction,";
                strOracleString += " Released,";
                strOracleString += " Rel_dt,";
                strOracleString += " Sett_no,";
                strOracleString += " Sett_type,";
                strOracleString += " Exch,";
                strOracleString += " Segment,";
                strOracleString += " Trdacct,";
                strOracleString += " Trdcode,";
                strOracleString += " Clicode,";
                strOracleString += " Custodian,";
                strOracleString += " Isin,";
                strOracleString += " Scripname,";
                strOracleString += " Type,";
                strOracleString += " Trano,";
                strOracleString += " Tran_date,";
                strOracleString += " recd_del,";
                strOracleString += " Qty,";
                strOracleString += " Rate,";
                strOracleString += " Brok_chgs,";
                strOracleString += " Exctrano,";
                strOracleString += " Clering_exch,";
                strOracleString += " Clering_booktype,";
                strOracleString += " Clering_settlement,";
                strOracleString += " Clteg,";
                strOracleString += " Settflag,";
                strOracleString += " Displayflag,";
                strOracleString += " Paidamt,";
                strOracleString += " Paiddate,";
                strOracleString += " Dispname,";
                strOracleString += " Socno,";
                strOracleString += " Sosrlno,";
                strOracleString += " Internalaccount,";
                strOracleString += " Dpid,";
                strOracleString += " Ubo,";
                strOracleString += " Userid,";
                strOracleString += " firmnumber,";
                strOracleString += " Entrydate,";
                strOracleString += " Exported,";
                strOracleString += " Exportdt,";
                strOracleString += " Settlementcode,";
                strOracleString += " Level_id,";
                strOracleString += " Printstatus,";
                strOracleString += " Printdate, ";
                strOracleString += " Taxamount ,";
                strOracleString += " Debitcredit,";
                strOracleString += " Rootclicode,";
                strOracleString += " Tradeorg ,";
                strOracleString += " Jobcode,";
                strOracleString += " Bankcode,";
                strOracleString += " Bankaccountno,";
                strOracleString += " Mode_of_pay,";
                strOracleString += " Clearingbankaccountno,";
                strOracleString += " Fromdp,";
                strOracleString += " Todp,";
                strOracleString += " Fromclid,";
                strOracleString += " Toclid,";
                strOracleString += " Fromeffectflag,";
                strOracleString += " Frometrtranno,";
                strOracleString += " Toetrtranno,";
                strOracleString += " Pl_type1,";
                strOracleString += " Pl_amt1,";
                strOracleString += " Pl_type2,";
                strOracleString += " Pl_amt2,";
                strOracleString += " Pl_type3,";
                strOracleString += " Pl_amt3,";
                strOracleString += " Pl_type4,";
                strOracleString += " Pl_amt4,";
                strOracleString += " Pl_type5,";
                strOracleString += " Pl_amt5,";
                strOracleString += " Pl_type6,";
                strOracleString += " Pl_amt6,";
                strOracleString += " Rateindicator,";
                strOracleString += " Markettype,";
                strOracleString += " Markettime ";
                strOracleString += " From table1 ";
                strOracleString += " Where F_firmnumber = " + loldclasslibrary.gcFirmnumber + @" ";
                strOracleString += " and Scripcode = '" + EscapeSqlValue(tcScripcode) + @"' ";
                strOracleString += " and Rel_dt >= " + lcrelease_dates;
                if (loldclasslibrary.glEnablesecurity == true)
                {
                    strOracleString += " and F_userid= " + loldclasslibrary.gcUserid + @"";
                }
                strOracleString += " and ( Rate_indicator = 1 and Rate <> 0 ) ";
                strOracleString += " and ( brok_chgs = 0 or brok_chgs is null  ) ";
                strOracleString += " and ( Setttype is not  null) ";
                strOracleString += " Union all ";
                strOracleString += " Select ";
                strOracleString += " Tran_no ,";
                strOracleString += " Trantable, ";
                strOracleString += " F_userid,";
                strOracleString += " F_Firmnumber ,";
                strOracleString += " Tran_category,";
                strOracleString += " Message_no,";
                strOracleString += " Status,";
                strOracleString += " Direction,";
                strOracleString += " Released,";
                strOracleString += " Rel_dt,";
                strOracleString += " Sett_no,";
                strOracleString += " Sett_type,";
                strOracleString += " Exch,";
                strOracleString += " Segment,";
                strOracleString += " Trdacct,";
                strOracleString += " Trdcode,";
                strOracleString += " Clicode,";
                strOracleString += " Custodian,";
                strOracleString += " Isin,";
                strOracleString += " Scripname,";
                strOracleString += " Type,";
                strOracleString += " Trano,";
                strOracleString += " Tran_date,";
                strOracleString += " recd_del,";
                strOracleString += " Qty,";
                strOracleString += " Rate,";
                strOracleString += " Brok_chgs,";
                strOracleString += " Exctrano,";
                strOracleString += " Clering_exch,";
                strOracleString += " Clering_booktype,";
                strOracleString += " Clering_settlement,";
                strOracleString += " Clteg,";
                strOracleString += " Settflag,";
                strOracleString += " Displayflag,";
                strOracleString += " Paidamt,";
                strOracleString += " Paiddate,";
                strOracleString += " Dispname,";
                strOracleString += " Socno,";
                strOracleString += " Sosrlno,";
                strOracleString += " Internalaccount,";
                strOracleString += " Dpid,";
                strOracleString += " Ubo,";
                strOracleString += " Userid,";
                strOracleString += " firmnumber,";
                strOracleString += " Entrydate,";
                strOracleString += " Exported,";
                strOracleString += " Exportdt,";
                strOracleString += " Settlementcode,";
                strOracleString += " Level_id,";
                strOracleString += " Printstatus,";
                strOracleString += " Printdate, ";
                strOracleString += " Taxamount ,";
                strOracleString += " Debitcredit,";
                strOracleString += " Rootclicode,";
                strOracleString += " Tradeorg ,";
                strOracleString += " Jobcode,";
                strOracleString += " Bankcode,";
                strOracleString += " Bankaccountno,";
                strOracleString += " Mode_of_pay,";
                strOracleString += " Clearingbankaccountno,";
                strOracleString += " Fromdp,";
                strOracleString += " Todp,";
                strOracleString += " Fromclid,";
                strOracleString += " Toclid,";
                strOracleString += " Fromeffectflag,";
                strOracleString += " Frometrtranno,";
                strOracleString += " Toetrtranno,";
                strOracleString += " Pl_type1,";
                strOracleString += " Pl_amt1,";
                strOracleString += " Pl_type2,";
                strOracleString += " Pl_amt2,";
                strOracleString += " Pl_type3,";
                strOracleString += " Pl_amt3,";
                strOracleString += " Pl_type4,";
                strOracleString += " Pl_amt4,";
                strOracleString += " Pl_type5,";
                strOracleString += " Pl_amt5,";
                strOracleString += " Pl_type6,";
                strOracleString += " Pl_amt6,";
                strOracleString += " Rateindicator,";
                strOracleString += " Markettype,";
                strOracleString += " Markettime ";
                strOracleString += " From ldhparchive ";
                strOracleString += " Where F_firmnumber = " + loldclasslibrary.gcFirmnumber + @" ";
                strOracleString += " and Scripcode = '" + EscapeSqlValue(tcScripcode) + @"' ";
                // The archive and history branches test Dlvry_dt against the cutoff, while the
                // table1 branches test Rel_dt.
                strOracleString += " and Dlvry_dt >= " + lcrelease_dates;
                if (loldclasslibrary.glEnablesecurity == true)
                {
                    strOracleString += " and F_userid= " + loldclasslibrary.gcUserid + @"";
                }
                strOracleString += " and ( Rate_indicator = 1 and Rate <> 0 ) ";
                strOracleString += " and ( brok_chgs = 0 or brok_chgs is null  ) ";
                strOracleString += " and ( Setttype is not  null) ";
                strOracleString += " Union all ";
                strOracleString += " Select";
                strOracleString += " Tran_no ,";
                strOracleString += " Trantable, ";
                strOracleString += " F_userid,";
                strOracleString += " F_Firmnumber ,";
                strOracleString += " Tran_category,";
                strOracleString += " Message_no,";
                strOracleString += " Status,";
                strOracleString += " Direction,";
                strOracleString += " Released,";
                strOracleString += " Rel_dt,";
                strOracleString += " Sett_no,";
                strOracleString += " Sett_type,";
                strOracleString += " Exch,";
                strOracleString += " Segment,";
                strOracleString += " Trdacct,";
                strOracleString += " Trdcode,";
                strOracleString += " Clicode,";
                strOracleString += " Custodian,";
                strOracleString += " Isin,";
                strOracleString += " Scripname,";
                strOracleString += " Type,";
                strOracleString += " Trano,";
                strOracleString += " Tran_date,";
                strOracleString += " recd_del,";
                strOracleString += " Qty,";
                strOracleString += " Rate,";
                strOracleString += " Brok_chgs,";
                strOracleString += " Exctrano,";
                strOracleString += " Clering_exch,";
                strOracleString += " Clering_booktype,";
                strOracleString += " Clering_settlement,";
                strOracleString += " Clteg,";
                strOracleString += " Settflag,";
                strOracleString += " Displayflag,";
                strOracleString += " Paidamt,";
                strOracleString += " Paiddate,";
                strOracleString += " Dispname,";
                strOracleString += " Socno,";
                strOracleString += " Sosrlno,";
                strOracleString += " Internalaccount,";
                strOracleString += " Dpid,";
                strOracleString += " Ubo,";
                strOracleString += " Userid,";
                strOracleString += " firmnumber,";
                strOracleString += " Entrydate,";
                strOracleString += " Exported,";
                strOracleString += " Exportdt,";
                strOracleString += " Settlementcode,";
                strOracleString += " Level_id,";
                strOracleString += " Printstatus,";
                strOracleString += " Printdate, ";
                strOracleString += " Taxamount ,";
                strOracleString += " Debitcredit,";
                strOracleString += " Rootclicode,";
                strOracleString += " Tradeorg ,";
                strOracleString += " Jobcode,";
                strOracleString += " Bankcode,";
                strOracleString += " Bankaccountno,";
                strOracleString += " Mode_of_pay,";
                strOracleString += " Clearingbankaccountno,";
                strOracleString += " Fromdp,";
                strOracleString += " Todp,";
                strOracleString += " Fromclid,";
                strOracleString += " Toclid,";
                strOracleString += " Fromeffectflag,";
                strOracleString += " Frometrtranno,";
                strOracleString += " Toetrtranno,";
                strOracleString += " Pl_type1,";
                strOracleString += " Pl_amt1,";
                strOracleString += " Pl_type2,";
                strOracleString += " Pl_amt2,";
                strOracleString += " Pl_type3,";
                strOracleString += " Pl_amt3,";
                strOracleString += " Pl_type4,";
                strOracleString += " Pl_amt4,";
                strOracleString += " Pl_type5,";
                strOracleString += " Pl_amt5,";
                strOracleString += " Pl_type6,";
                strOracleString += " Pl_amt6,";
                strOracleString += " Rateindicator,";
                strOracleString += " Markettype,";
                strOracleString += " Markettime ";
                strOracleString += " From ldhparchive ";
                strOracleString += " Where F_firmnumber = " + loldclasslibrary.gcFirmnumber + @" ";
                strOracleString += " and Scripcode = '" + EscapeSqlValue(tcScripcode) + @"' ";
                strOracleString += " and Dlvry_dt >= " + lcrelease_dates;
                if (loldclasslibrary.glEnablesecurity == true)
                {
                    strOracleString += " and F_userid= " + loldclasslibrary.gcUserid + @"";
                }

                strOracleString += " and ( Rate_indicator = 1 and Rate <> 0 ) ";
                strOracleString += " and ( brok_chgs = 0 or brok_chgs is null  ) ";
                strOracleString += " and ( Setttype is not  null) ";

                strOracleString += " Union all ";
                strOracleString += " Select ";
                strOracleString += " Tran_no ,";
                strOracleString += " Trantable, ";
                strOracleString += " F_userid,";
                strOracleString += " F_Firmnumber ,";
                strOracleString += " Tran_category,";
                strOracleString += " Message_no,";
                strOracleString += " Status,";
                strOracleString += " Direction,";
                strOracleString += " Released,";
                strOracleString += " Rel_dt,";
                strOracleString += " Sett_no,";
                strOracleString += " Sett_type,";
                strOracleString += " Exch,";
                strOracleString += " Segment,";
                strOracleString += " Trdacct,";
                strOracleString += " Trdcode,";
                strOracleString += " Clicode,";
                strOracleString += " Custodian,";
                strOracleString += " Isin,";
                strOracleString += " Scripname,";
                strOracleString += " Type,";
                strOracleString += " Trano,";
                strOracleString += " Tran_date,";
                strOracleString += " recd_del,";
                strOracleString += " Qty,";
                strOracleString += " Rate,";
                strOracleString += " Brok_chgs,";
                strOracleString += " Exctrano,";
                strOracleString += " Clering_exch,";
                strOracleString += " Clering_booktype,";
                strOracleString += " Clering_settlement,";
                strOracleString += " Clteg,";
                strOracleString += " Settflag,";
                strOracleString += " Displayflag,";
                strOracleString += " Paidamt,";
                strOracleString += " Paiddate,";
                strOracleString += " Dispname,";
                strOracleString += " Socno,";
                strOracleString += " Sosrlno,";
                strOracleString += " Internalaccount,";
                strOracleString += " Dpid,";
                strOracleString += " Ubo,";
                strOracleString += " Userid,";
                strOracleString += " firmnumber,";
                strOracleString += " Entrydate,";
                strOracleString += " Exported,";
                strOracleString += " Exportdt,";
                strOracleString += " Settlementcode,";
                strOracleString += " Level_id,";
                strOracleString += " Printstatus,";
                strOracleString += " Printdate, ";
                strOracleString += " Taxamount ,";
                strOracleString += " Debitcredit,";
                strOracleString += " Rootclicode,";
                strOracleString += " Tradeorg ,";
                strOracleString += " Jobcode,";
                strOracleString += " Bankcode,";
                strOracleString += " Bankaccountno,";
                strOracleString += " Mode_of_pay,";
                strOracleString += " Clearingbankaccountno,";
                strOracleString += " Fromdp,";
                strOracleString += " Todp,";
                strOracleString += " Fromclid,";
                strOracleString += " Toclid,";
                strOracleString += " Fromeffectflag,";
                strOracleString += " Frometrtranno,";
                strOracleString += " Toetrtranno,";
                strOracleString += " Pl_type1,";
                strOracleString += " Pl_amt1,";
                strOracleString += " Pl_type2,";
                strOracleString += " Pl_amt2,";
                strOracleString += " Pl_type3,";
                strOracleString += " Pl_amt3,";
                strOracleString += " Pl_type4,";
                strOracleString += " Pl_amt4,";
                strOracleString += " Pl_type5,";
                strOracleString += " Pl_amt5,";
                strOracleString += " Pl_type6,";
                strOracleString += " Pl_amt6,";
                strOracleString += " Rateindicator,";
                strOracleString += " Markettype,";
                strOracleString += " Markettime ";
                strOracleString += " From ldhistory ";
                strOracleString += " Where F_firmnumber = " + loldclasslibrary.gcFirmnumber + @" ";
                strOracleString += " and Scripcode = '" + EscapeSqlValue(tcScripcode) + @"' ";
                strOracleString += " and Dlvry_dt >= " + lcrelease_dates;
                if (loldclasslibrary.glEnablesecurity == true)
                {
                    strOracleString += " and F_userid= " + loldclasslibrary.gcUserid + @"";
                }
                strOracleString += " and ( Rate_indicator = 1 and Rate <> 0 ) ";
                strOracleString += " and ( brok_chgs = 0 or brok_chgs is null  ) ";
                strOracleString += " and ( Setttype is not  null) ";
                strOracleString += " Union all ";
                strOracleString += " Select";
                strOracleString += " Tran_no ,";
                strOracleString += " Trantable, ";
                strOracleString += " F_userid,";
                strOracleString += " F_Firmnumber ,";
                strOracleString += " Tran_category,";
                strOracleString += " Message_no,";
                strOracleString += " Status,";
                strOracleString += " Direction,";
                strOracleString += " Released,";
                strOracleString += " Rel_dt,";
                strOracleString += " Sett_no,";
                strOracleString += " Sett_type,";
                strOracleString += " Exch,";
                strOracleString += " Segment,";
                strOracleString += " Trdacct,";
                strOracleString += " Trdcode,";
                strOracleString += " Clicode,";
                strOracleString += " Custodian,";
                strOracleString += " Isin,";
                strOracleString += " Scripname,";
                strOracleString += " Type,";
                strOracleString += " Trano,";
                strOracleString += " Tran_date,";
                strOracleString += " recd_del,";
                strOracleString += " Qty,";
                strOracleString += " Rate,";
                strOracleString += " Brok_chgs,";
                strOracleString += " Exctrano,";
                strOracleString += " Clering_exch,";
                strOracleString += " Clering_booktype,";
                strOracleString += " Clering_settlement,";
                strOracleString += " Clteg,";
                strOracleString += " Settflag,";
                strOracleString += " Displayflag,";
                strOracleString += " Paidamt,";
                strOracleString += " Paiddate,";
                strOracleString += " Dispname,";
                strOracleString += " Socno,";
                strOracleString += " Sosrlno,";
                strOracleString += " Internalaccount,";
                strOracleString += " Dpid,";
                strOracleString += " Ubo,";
                strOracleString += " Userid,";
                strOracleString += " firmnumber,";
                strOracleString += " Entrydate,";
                strOracleString += " Exported,";
                strOracleString += " Exportdt,";
                strOracleString += " Settlementcode,";
                strOracleString += " Level_id,";
                strOracleString += " Printstatus,";
                strOracleString += " Printdate, ";
                strOracleString += " Taxamount ,";
                strOracleString += " Debitcredit,";
                strOracleString += " Rootclicode,";
                strOracleString += " Tradeorg ,";
                strOracleString += " Jobcode,";
                strOracleString += " Bankcode,";
                strOracleString += " Bankaccountno,";
                strOracleString += " Mode_of_pay,";
                strOracleString += " Clearingbankaccountno,";
                strOracleString += " Fromdp,";
                strOracleString += " Todp,";
                strOracleString += " Fromclid,";
                strOracleString += " Toclid,";
                strOracleString += " Fromeffectflag,";
                strOracleString += " Frometrtranno,";
                strOracleString += " Toetrtranno,";
                strOracleString += " Pl_type1,";
                strOracleString += " Pl_amt1,";
                strOracleString += " Pl_type2,";
                strOracleString += " Pl_amt2,";
                strOracleString += " Pl_type3,";
                strOracleString += " Pl_amt3,";
                strOracleString += " Pl_type4,";
                strOracleString += " Pl_amt4,";
                strOracleString += " Pl_type5,";
                strOracleString += " Pl_amt5,";
                strOracleString += " Pl_type6,";
                strOracleString += " Pl_amt6,";
                strOracleString += " Rateindicator,";
                strOracleString += " Markettype,";
                strOracleString += " Markettime ";
                strOracleString += " From ldhistory ";
                strOracleString += " Where F_firmnumber = " + loldclasslibrary.gcFirmnumber + @" ";
                strOracleString += " and Scripcode = '" + EscapeSqlValue(tcScripcode) + @"' ";
                strOracleString += " and Dlvry_dt >= " + lcrelease_dates;
                if (loldclasslibrary.glEnablesecurity == true)
                {
                    strOracleString += " and F_userid= " + loldclasslibrary.gcUserid + @"";
                }

                strOracleString += " and ( Rate_indicator = 1 and Rate <> 0 ) ";
                strOracleString += " and ( brok_chgs = 0 or brok_chgs is null  ) ";
                strOracleString += " and ( Setttype is not  null) ";

                // UNION ALL pairs columns by position, not by name, so all six SELECT lists must
                // keep the same number of columns in the same order. A column added, removed or
                // moved in one branch has to change in every branch, or Oracle rejects the
                // statement.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(strOracleString, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loDtbl);
                // No rows means no file. The message is left in gcErrormessage, the connection is
                // closed and null is returned in place of a path, so callers have to expect null.
                if (loDtbl.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "No Records Found!";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // DataTable.WriteXml throws for a table with no name, and the name also becomes
                // the row element in the file.
                loDtbl.TableName = "Alloc_Table";
                // A fresh GUID per call keeps concurrent exports from writing to the same file.
                // The name has no extension, and the file is not removed here.
                lcdwnloadpath = bllBase.getDownloadPath() + @"\" + Guid.NewGuid().ToString();
                // WriteSchema embeds the column definitions, so a reader can reload the rows with
                // their column types.
                loDtbl.WriteXml(lcdwnloadpath, XmlWriteMode.WriteSchema);

            }
            catch (Exception err)
            {

                // The SQL text is logged along with the stack trace. The exception raised next
                // carries only the message, so the original exception type and stack survive only
                // in this log.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, err.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, strOracleString);
                throw new Exception(err.Message);
            }
            return lcdwnloadpath;
        }



    }




}
