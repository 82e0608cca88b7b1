/*
 * Builds the DataTables behind the outsource static and outsource summary reports for one firm.
 * Each constructor creates an ldclasslibrary context, initialises the user's connection against it
 * through DBConnection.Initconnection and then takes an Enterprise Library Database from DBHelper.
 * The report methods first write an option-history entry. Some then re-initialise the connection
 * under the requested firm number. The rest of the work either runs SQL composed here through db
 * or is handed to dalvezo.rel methods that receive ldLB. Errors from those handed-off calls are
 * read back from ldLB.gcErrormessage and raised as exceptions, and every public method calls
 * DBConnection.Kill(ldLB) in a finally block.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// DAL class for Outsource such like (Dispatch Static, etc)
    /// </summary>
    public class DALOutSourceStatic : DalDispose
    {
        /// <summary>
        /// Runs only the SQL built inside this class; the dalvezo.rel calls work through ldLB
        /// instead.
        /// </summary>
        private Database db = null;
        /// <summary>
        /// Connection context shared by every call on this instance; its gcErrormessage is where
        /// failures of the dalvezo.rel calls surface.
        /// </summary>
        private Ldcommon.ldclasslibrary ldLB = null;
        private modUser currentUser = null;        
        /// <summary>
        /// Second ldclasslibrary, passed to the dalvezo.rel methods next to ldLB and kept for the
        /// life of the instance.
        /// </summary>
        private Ldcommon.ldclasslibrary _ldAdd = null;

        public DALOutSourceStatic(modUser currUser)
        {
            ldLB = new Ldcommon.ldclasslibrary();
            currentUser = currUser;
            // Initconnection must run before the Database is fetched, because it prepares ldLB for
            // this user.
            string rcDbConnection = DBConnection.Initconnection(currUser, ldLB);
            db = DBHelper.GetDatabase(currentUser);
            _ldAdd = new Ldcommon.ldclasslibrary();
        }

        /// <summary>
        /// Returns up to ten transaction_date values for the firm, taken from rows created on the
        /// same calendar day as tdfromdate whose transaction_date falls before that day, newest
        /// first.
        /// </summary>
        public DataTable getTransactiondate(string tcfirmnumber, DateTime tdfromdate)
        {
            DataSet dsResult = new DataSet();
            DataTable ObjResult = new DataTable();
            DbCommand dbCmd = null;
            string ErrMsg = ldLB.gcErrormessage;
            try
            {
                ObjResult = null;
                try
                {
                    string strQuery = "";
                    try
                    {
                        DateTime dateTemp;
                        // Formatting to "yyyy-MM-dd" and parsing back drops the time of day, so a
                        // value of 14:30 on some day becomes midnight of that day.
                        dateTemp = DateTime.ParseExact(tdfromdate.ToString("yyyy-MM-dd")
                               , "yyyy-MM-dd", new System.Globalization.CultureInfo("en-US"));
                        // The date goes into the SQL as "MMM dd yyyy" text and is compared by
                        // calendar day with datediff, while the firm number is sent as a bound
                        // parameter.
                        strQuery = strQuery + @" select top 10 transaction_date From firmdb..ldtransactiondetails where datediff(day,creation_date,convert(datetime,'" + dateTemp.ToString("MMM dd yyyy") + "'))=0 and";
                        // Because dateTemp is midnight, the strict less-than keeps only
                        // transaction dates from earlier days, never the same day.
                        strQuery = strQuery + " company_code=" + db.BuildParameterName("firmnumber") + " and transaction_date<'" + dateTemp.ToString("MMM dd yyyy") + "' order by transaction_date desc";
                        dbCmd = db.GetSqlStringCommand(strQuery);
                        db.AddInParameter(dbCmd, "firmnumber", DbType.String, tcfirmnumber);
                        DBHelper.AddCursor(ref dbCmd, "OraReader");
                        dsResult = db.ExecuteDataSet(dbCmd);
                        ObjResult = dsResult.Tables[0];
                    }
                    catch (Exception Err)
                    {
                        // Callers receive a plain Exception that carries only the message of the
                        // original failure.
                        throw new Exception(Err.Message);
                    }
                    return ObjResult;
                }
                finally
                {
                    DBConnection.Kill(ldLB);
                    DBCmdDispose(ref dbCmd);
                }
            }
            finally
            {
                DBConnection.Kill(ldLB);
            }
        }

        /// <summary>
        /// Runs an exception query first and calls dalvezo.rel.Outsourcestatic only when it finds
        /// rows; otherwise it returns the query's own empty table.
        /// </summary>
        public DataTable getOutSourceStatic(string tcfirmnumber, DateTime tdfromdate, DateTime tdtodate,
                    int tnDatasessionid, int tncommodity, string tcImportClientList)
        {
            DbCommand dbCmd = null;
            try
            {
                DataSet dsResult = new DataSet();
                DataTable ObjResult = new DataTable();
                DataTable Objresult1 = new DataTable();

                string ErrMsg = ldLB.gcErrormessage;                
                ObjResult = null;
                Objresult1 = null;
                string strQuery = "";
                var dbAccess = new dalLDClassLibrary(currentUser);
                var logParams = "FromDate=" + tdfromdate.ToString("yyyy-MM-dd") + ", ToDate=" + tdtodate.ToString("yyyy-MM-dd");
                // Logs the access with the date range before any firm switch or query runs.
                dbAccess.OptionHistory("OutsourceStatic",
                            logParams, 2076,
                            "Form Accessed",
                "", "", 0, true);
                dalvezo.rel objOutSource = new dalvezo.rel();
                
                // The firm numbers are compared after trimming, so surrounding spaces never
                // trigger the switch.
                if (tcfirmnumber.Trim() != currentUser.FirmNumber.Trim())
                {
                    // p_User refers to the same object as currentUser, so currentUser.FirmNumber
                    // really changes during Initconnection; the finally block puts it back even if
                    // that call throws.
                    Model.modUser p_User = currentUser;
                    string lcOrigFirmNumber = p_User.FirmNumber;
                    p_User.FirmNumber = tcfirmnumber;
                    try { string rcDbConnection1 = DBConnection.Initconnection(p_User, ldLB); }
                    finally { p_User.FirmNumber = lcOrigFirmNumber; }
                }
                
                string fromdt;
                string todt;
                // Both dates are put into the SQL as "MMM dd yyyy" text and matched against
                // creation_date by calendar day.
                fromdt = tdfromdate.ToString("MMM dd yyyy");
                todt = tdtodate.ToString("MMM dd yyyy");
                try
                {
                    string firmParameter = db.BuildParameterName("firmnumber");
                    // Two grouped selects joined with union all: the first reads rows created on
                    // the to-date's day, and the second reads rows created on the from-date's day.
                    // Both keep only the four shortage and settlement error descriptions, matched
                    // in upper case.
                    strQuery =  "	Select isnull(firm_number,'') as firm_number, isnull(firm_name,'') as firm_name,transaction_type, client_code,segment_type,instrument_type from 	( select company_code as firm_number,company_name as firm_name,client_code,segment_type,instrument_type,transaction_type,adjusted_amount";
                    strQuery += " From firmdb..ldtransactiondetails where upper(ERROR_DESCRIPTION)  in('SHORTAGE IN CHEQUE','SHORTAGE OF PAYIN','SHORT AMT DEBITED','IRREGULAR SETTLEMENT') ";
                    strQuery = strQuery + " and datediff(day,creation_date,'" + todt + "')=0 ";
                    strQuery = strQuery + " and company_code=" + firmParameter + " ";
                    // A tncommodity of 0 selects EQCASH and any other value selects COMMODITY. The
                    // EQCASH half also needs exactly 4 rows per group for transaction_type 'S' and
                    // 3 for any other type.
                    if (tncommodity == 0)
                    {
                        strQuery += " and segment_indicator='EQCASH') A group by isnull(firm_number,''), isnull(firm_name,''),transaction_type, client_code,segment_type,instrument_type having sum(isnull(adjusted_amount,0)) > 0 and count(*) =case when transaction_type='S' then 4 else 3 end ";
                    }
                    else
                    {
                        // The commodity version of the first half drops the row-count test and
                        // keeps only the requirement of a positive adjusted_amount sum.
                        strQuery += " and segment_indicator='COMMODITY') A group by isnull(firm_number,''), isnull(firm_name,''),transaction_type, client_code,segment_type,instrument_type having sum(isnull(adjusted_amount,0)) > 0 ";
                    }
                    strQuery += " union all  ";
                    strQuery +=  "	Select isnull(firm_number,'') as firm_number, isnull(firm_name,'') as firm_name,transaction_type, client_code,segment_type,instrument_type from 	( select company_code as firm_number,company_name as firm_name,client_code,segment_type,instrument_type,transaction_type,adjusted_amount";
                    strQuery += " From firmdb..ldtransactiondetails where upper(ERROR_DESCRIPTION)  in('SHORTAGE IN CHEQUE','SHORTAGE OF PAYIN','SHORT AMT DEBITED','IRREGULAR SETTLEMENT') ";
                    strQuery = strQuery + " and datediff(day,creation_date,'" + fromdt + "')=0 ";
                    // Only this from-date half leaves out clients of the same firm whose
                    // client_type is 'TO DELETE' in base_clientmaster.
                    strQuery = strQuery + " and company_code=" + firmParameter + " and client_code not in(select client_code from base_clientmaster where firm_number=company_code and upper(client_type)='TO DELETE') ";
                    if (tncommodity == 0)
                    {
                        // The ORDER BY closing the second select sorts the whole union result.
                        strQuery += " and segment_indicator='EQCASH') A group by isnull(firm_number,''), isnull(firm_name,''),transaction_type, client_code,segment_type,instrument_type having sum(isnull(adjusted_amount,0)) > 0 order by firm_number,firm_name,transaction_type,instrument_type,segment_type ";
                    }
                    else
                    {
                        // This commodity half has no HAVING clause, so its groups are kept even
                        // when their sum is zero or negative.
                        strQuery += " and segment_indicator='COMMODITY') A group by isnull(firm_number,''), isnull(firm_name,''),transaction_type, client_code,segment_type,instrument_type order by firm_number,firm_name,transaction_type ";
                    }

                    dbCmd = db.GetSqlStringCommand(strQuery);
                    db.AddInParameter(dbCmd, "firmnumber", DbType.String, tcfirmnumber);
                    DBHelper.AddCursor(ref dbCmd, "OraReader");
                    dsResult = db.ExecuteDataSet(dbCmd);
                    ObjResult = dsResult.Tables[0];
                }
                catch (Exception Err)
                {
                    throw new Exception(Err.Message);
                }
                // The query only decides whether the report runs at all. Outsourcestatic gets
                // neither tcfirmnumber nor tncommodity, so its output does not come from these
                // rows.
                if (ObjResult.Rows.Count > 0)
                {
                    Objresult1 = objOutSource.Outsourcestatic(tdfromdate, tdtodate, ldLB, tnDatasessionid, tcImportClientList, _ldAdd);
                    ErrMsg = ldLB.gcErrormessage;
                    // ErrorHelper.HasError decides whether the text left in gcErrormessage counts
                    // as a failure.
                    if (ErrorHelper.HasError(ErrMsg)) throw new Exception(ErrMsg);
                    return Objresult1;
                }
                else
                {
                    return ObjResult;
                }
            }
            finally
            {
                DBConnection.Kill(ldLB);
                DBCmdDispose(ref dbCmd);
            }
        }
        /// <summary>
        /// Picks one dalvezo.rel builder. It treats only a tncommodity of exactly 1 as commodity,
        /// and any other value falls through to the equity builder. FileFormat is compared with
        /// "GST" case-sensitively.
        /// </summary>
        public DataTable getOutSourceStaticwithnewformat(string tcfirmnumber, DateTime tdfromdate, DateTime tdtodate,
                 int tnDatasessionid, int tncommodity, string tcImportClientList, int tnBounceContract, string FileFormat)
        {
            DataTable ObjResult1 = new DataTable();
            dalvezo.rel objOutSource = new dalvezo.rel();
            try
            {
                var dbAccess = new dalLDClassLibrary(currentUser);
                var logParams = "FromDate=" + tdfromdate.ToString("yyyy-MM-dd") + ", ToDate=" + tdtodate.ToString("yyyy-MM-dd") + ", Format=" + FileFormat;
                dbAccess.OptionHistory("OutsourceStatic",
                            logParams, 2076,
                            "Form Accessed",
                "", "", 0, true);

                if (tncommodity == 1)
                {
                    if (FileFormat == "GST")
                        ObjResult1 = objOutSource.CommodityOutsourcestaticwithnewformat_gst(tdfromdate, tdtodate, ldLB, tnDatasessionid, tcImportClientList, _ldAdd, tnBounceContract);
                    else
                        ObjResult1 = objOutSource.CommodityOutsourcestaticwithnewformat(tdfromdate, tdtodate, ldLB, tnDatasessionid, tcImportClientList, _ldAdd, tnBounceContract);
                }
                else
                {
                    ObjResult1 = objOutSource.Outsourcestaticwithnewformat(tdfromdate, tdtodate, ldLB, tnDatasessionid, tcImportClientList, _ldAdd, tnBounceContract);
                }

                string ErrMsg = ldLB.gcErrormessage;
                if (ErrorHelper.HasError(ErrMsg)) throw new Exception(ErrMsg);
            }
            finally
            {
               // The finally block runs before the return below, but ObjResult1 has already been
               // assigned and is still returned.
               DBConnection.Kill(ldLB);
                ((IDisposable)objOutSource).Dispose();                
                objOutSource = null;
            }
            return ObjResult1;
        }

    }

    /// <summary>
    /// DAL class for get Outsource summary
    /// </summary>
    public class DALOutSourceSummary : DalDispose
    {
        /// <summary>
        /// Same connection and error context as in DALOutSourceStatic, without a second library
        /// field.
        /// </summary>
        private Database db = null;
        private Ldcommon.ldclasslibrary ldLB = null;
        private modUser currentUser = null;

        public DALOutSourceSummary(modUser currUser)
        {
            ldLB = new Ldcommon.ldclasslibrary();
            currentUser = currUser;
            string rcDbConnection = DBConnection.Initconnection(currUser, ldLB);
            db = DBHelper.GetDatabase(currentUser);
        }

        /// <summary>
        /// Delegates the summary to dalvezo.rel according to the format and commodity flag.
        /// tdLessdate is logged as ToDate and passed only to the new-format builders.
        /// </summary>
        public DataTable getOutSourceSummary(string tcfirmnumber, DateTime tdfromdate, int tnDatasessionid, DateTime tdLessdate,
                string tcFileformat, int tnCommodity)
        {
            DataTable TableResult = new DataTable();
            string ErrMsg = ldLB.gcErrormessage;
            dalvezo.rel objOutSource = new dalvezo.rel();
            // Left null so that a commodity request with an unrecognised format returns null
            // instead of a table.
            TableResult = null;
            try
            {
                try
                {
                    string logParams = "FromDate=" + tdfromdate.ToString("yyyy-MM-dd") + ", ToDate=" + tdLessdate.ToString("yyyy-MM-dd") + ", Format=" + tcFileformat;
                    // Logs under the same form name as the static report but with a different
                    // option number.
                    new dalLDClassLibrary(currentUser).OptionHistory("OutsourceStatic",
                        logParams, 2081,
                        "Form Accessed", "", "", 0, true);
                    // Switches firms the same way as getOutSourceStatic, temporarily changing and
                    // then restoring currentUser.FirmNumber.
                    if (tcfirmnumber.Trim() != currentUser.FirmNumber.Trim())
                    {
                        Model.modUser p_User = currentUser;
                        string lcOrigFirmNumber = p_User.FirmNumber;
                        p_User.FirmNumber = tcfirmnumber;
                        try { string rcDbConnection1 = DBConnection.Initconnection(p_User, ldLB); }
                        finally { p_User.FirmNumber = lcOrigFirmNumber; }
                    }
                    // A fresh ldclasslibrary is created on each call here, unlike the long-lived
                    // _ldAdd field of the static class.
                    var ldAdd = new Ldcommon.ldclasslibrary()
                    ;
                    // The formats are compared after upper-casing, so "OutsourceSummary" also
                    // matches. This branch ignores both tnCommodity and tdLessdate.
                    if (tcFileformat.ToUpperInvariant().Equals("OUTSOURCESUMMARY"))
                    {
                        TableResult = objOutSource.OutsourcestaticSummary(tdfromdate, ldLB, tnDatasessionid, ldAdd);
                    }
                    else
                    {
                        // A tnCommodity of 1 accepts only "COMMODITYOUTSOURCE" or "GST", and every
                        // other value goes to the equity new-format summary.
                        if (tnCommodity == 1)
                        {
                            if (tcFileformat.ToUpperInvariant().Equals("COMMODITYOUTSOURCE"))
                                TableResult = objOutSource.Commodity_Outsourcestaticsummary_newformat(tdfromdate, tdLessdate,
                                    ldLB, tnDatasessionid, ldAdd);
                            else if (tcFileformat.ToUpperInvariant().Equals("GST"))
                                TableResult = objOutSource.Commodity_Outsourcestaticsummary_newformat_gst(tdfromdate, tdLessdate,
                                   ldLB, tnDatasessionid, ldAdd);
                        }
                        else
                        {
                            TableResult = objOutSource.Outsourcestaticsummarynewformat(tdfromdate, tdLessdate, ldLB, tnDatasessionid, ldAdd);
                        }
                    }

                    ErrMsg = ldLB.gcErrormessage;
                    if (ErrorHelper.HasError(ErrMsg)) throw new Exception(ErrMsg);
                }
                catch (Exception Err)
                {
                    // Every failure, including the one raised from gcErrormessage, reaches the
                    // caller as a plain Exception with the message only.
                    throw new Exception(Err.Message);
                }
            }
            finally
            { 
                // Kill and the disposal of objOutSource run on both the success and the failure
                // path.
                DBConnection.Kill(ldLB);
                ((IDisposable)objOutSource).Dispose();
                objOutSource = null;
               
            }           
            return TableResult;
        }
    }
}
