/*
 * Reads and maintains global charge settings for the current user's firm in the ICUCHARGESDTL
 * detail table and its ICUCHARGESMST master table. The constructor gets a Database from the user
 * object. Every method then builds an Oracle SQL string or a stored procedure call on that
 * database, attaches DBHelper cursors and returns the result. The view method and the write method
 * both record an OptionHistory entry, under the same category and id, before touching the data.
 * The read methods let exceptions propagate and only dispose the command, while the write method
 * turns any exception into its returned message.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Web;
using Ldcommon;
using Model;


namespace DAL
{
    public class dalGlobalCharges
    {
        /// <summary>
        /// Created once in the constructor and shared by every method; all commands below are built
        /// and executed on it.
        /// </summary>
        private Database objDatabase;
        private string strConnectionString;
        private modUser _CurrUserObj;
        ldclasslibrary objldclasslibrary = null;
        
        /// <summary>
        /// CurrUserObj must be set before GetDatabase runs because that call reads it; every firm
        /// filter below also takes FirmNumber from this same object.
        /// </summary>
        public dalGlobalCharges(modUser vCurrUserObj)
        {
            objldclasslibrary = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            objDatabase = DBHelper.GetDatabase(this.CurrUserObj);
        }

        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
          /// <summary>
          /// Chooses one of four filters on the firm's detail rows. When AllRecords is true it
          /// returns all rows. Otherwise it returns that client's rows when tcClientcode is
          /// non-empty, only the first row when vRecordnumber is null, or the row whose NROWORDER
          /// equals vRecordnumber. Count is always 0 on return; the total is carried in the CNT
          /// column instead.
          /// </summary>
          public DataSet GetGlobalCharges(int? vRecordnumber, bool AllRecords, string tcClientcode,out int Count)
        {
            DataSet oDS = new DataSet();
            DbCommand cmd = null;
            string qry = string.Empty;
            string strlocation = string.Empty;
            string strLatlong = string.Empty;
            try
            {
                Count = 0;
                string nAction1 = "IGR Tax Rate-Global - View button";
                short nAspUniqueid = 1212;
                var lDBHelper = new dalLDClassLibrary(CurrUserObj);
                // Logs the view action before any query is built, so it runs on every call
                // whichever filter is chosen.
                lDBHelper.OptionHistory("IGR Tax Rate", nAction1, nAspUniqueid, "",     "", "", 0, true);
                if (AllRecords)
                {
                    // Count(1) Over () repeats the total number of matching rows on each row, e.g.
                    // 5 on each of 5 rows, so the total can be read from any row.
                    qry = "SELECT Count(1) Over () CNT, roworder, id, cCode, cName, ";
                    qry = qry + " cClientCode, cChargecode, cDefault, mcalcmthd, nchargedec FROM ICUCHARGESDTL ";
                    qry = qry + " WHERE CFIRMNO = '" + CurrUserObj.FirmNumber + "' ";
                    qry = DBHelper.QueryCreator(qry, " and CFIRMNO = '" + CurrUserObj.FirmNumber + "' ");
                   
                }
                else
                {
                    qry = "SELECT Count(1) Over () CNT, roworder, id, cCode, cName, ";
                    qry = qry + " cClientCode, cChargecode, cDefault, mcalcmthd, nchargedec FROM ICUCHARGESDTL ";
                        if (!string.IsNullOrEmpty(tcClientcode))
                        {
                            qry = qry + " WHERE CFIRMNO = '" + CurrUserObj.FirmNumber + "' ";
                            // Each single quote is doubled so the client code stays one SQL
                            // literal, e.g. O'N becomes O''N.
                            qry = qry + " AND cClientCode = '" + tcClientcode.Replace("'", "''") + "' ";
  
                        }
                        else
                        {
                            if (!vRecordnumber.HasValue)
                            {
                                qry = qry + " WHERE CFIRMNO = '" + CurrUserObj.FirmNumber + "'   ";
                                
                                if (!AllRecords)
                                {
                                    // This branch is reached only when AllRecords is false, so
                                    // ROWNUM <= 1 is always appended and at most one row comes
                                    // back.
                                    qry = qry + " AND ROWNUM <= " + 1;
                                }
      
                                qry = DBHelper.QueryCreator(qry, " and CFIRMNO = '" + CurrUserObj.FirmNumber + "' ");
                                
                            }
                            else
                            {

                                qry = qry + " WHERE CFIRMNO = '" + CurrUserObj.FirmNumber + "' ";
                                qry = qry + " AND NROWORDER = " + vRecordnumber + "";
                            }
                        }
                      
                    
                }
                

                // Both DBHelper cursors are attached before execution, and the finally block
                // disposes the command even when execution throws.
                cmd = objDatabase.GetSqlStringCommand(qry);
                DBHelper.AddCursor(ref cmd, DBHelper.CursorDataRead);
                DBHelper.AddCursor(ref cmd, DBHelper.CursorCount);
                oDS = objDatabase.ExecuteDataSet(cmd);

            }
            finally
            { if (cmd != null) cmd.Dispose(); }
            return oDS;
        }
        /// <summary>
        /// Builds the charge grid for one client. It returns that client's detail rows labelled
        /// from the master table, followed by one blank row for each firm master charge whose
        /// Cstatus is not 'Y' and whose nzone is 0. A null lcClientCode is treated as an empty
        /// string.
        /// </summary>
        public DataSet GetGlobalChargesGrid(string lcClientCode)
        {
            DataSet oDS = new DataSet();
            DbCommand cmd = null;
            string qry = string.Empty;
            string strlocation = string.Empty;
            string strLatlong = string.Empty;
            try
            {
                qry = "Select  Charge, Tejext, LAction, UpdatePriv, "; 
                qry=qry+" UserId, Endrem, DisApp, Cdisplay, Cchargecode, IZonEPercentage  "; 
                qry=qry+" From( "; 
                // Builds the label from the client-level name, the charge name and the rate, e.g.
                // IGST, Freight and nGST 18 give "IGST - Freight - 18 %"; when nGST is 0 or less
                // the rate part is left off.
                qry=qry+" Select icm2.cname || ' - ' || icm1.cname ||  Case"; 
                qry=qry+" When idtl.nGST > 0 Then     ' ' || '-' || ' ' || idtl.nGST || ' ' ||  '%' ";
                qry=qry+" Else '' End Charge, icm1.cname Tejext,"; 
                qry=qry+" 'U' LAction, '' UpdatePriv, '' UserId, '' Endrem, idtl.cDefault DisApp, "; 
                qry=qry+" idtl.cChargeCode Cdisplay, idtl.cChargeCode cchargecode,  "; 
                // Splits the rate by the client-level name, e.g. nGST 18 gives 18 for an IGST name
                // and 9 for CGST or SGST; any other name gives null.
                qry=qry+" Case  When Upper(icm2.cname) like '%IGST%' Then idtl.nGST"; 
                qry=qry+" When Upper(icm2.cname) like '%CGST%' Then idtl.nGST / 2 "; 
                qry=qry+" When Upper(icm2.cname) like '%SGST%' Then idtl.nGST / 2 End  IZonEPercentage,"; 
                qry=qry+" idtl.crowOrder, icm2.nOrder "; 
                qry=qry+" From ICUCHARGESDTL idtl, "; 
                qry=qry+" ICUCHARGESMST icm2, ICUCHARGESMST icm1"; 
                // icm1 supplies the charge name through cChargeCode and icm2 the client-level name
                // through cClientcode; these are inner joins, so detail rows lacking either master
                // match are dropped.
                qry=qry+" Where icm1.cCode = idtl.cChargeCode "; 
                qry=qry+" And idtl.cClientcode = icm2.cCode"; 
                qry=qry+" And idtl.cClientcode = '" + (lcClientCode ?? string.Empty).Replace("'", "''") + "' "; 
                qry=qry+" Union All"; 
                // The second branch fills only the code columns and sets crowOrder -1 and nOrder
                // 0, so these rows sort with nOrder 0 and ahead of detail rows that have the same
                // nOrder and a non-negative crowOrder.
                qry=qry+" Select '' Charge, '' Tejext , '' LAction, '' UpdatePriv, '' UserId,"; 
                qry=qry+" '' Endrem, '' DisApp, Cchargecode Cdisplay, Cchargecode cchargecode, 0 IZonEPercentage,"; 
                qry=qry+" -1 crowOrder, 0 nOrder From ICUCHARGESMST ";
                qry=qry+" Where Cstatus <> 'Y' And nzone = 0"; 
                qry=qry+" And cfirmno = '" + CurrUserObj.FirmNumber + "'  ) " ; 
                qry=qry+" ORDER BY nOrder, crowOrder "; 
                cmd = objDatabase.GetSqlStringCommand(qry);
                DBHelper.AddCursor(ref cmd, DBHelper.CursorDataRead);
                 
                oDS = objDatabase.ExecuteDataSet(cmd);

            }
            finally
            { if (cmd != null) cmd.Dispose(); }
            return oDS;
        }
       
         /// <summary>
         /// Returns one client's detail rows within the firm, joined to the master by charge code
         /// to add its CSTATUS, ordered by ROWORDER; DISTINCT collapses identical joined rows.
         /// </summary>
         public DataSet getGlobalChargesUpdateView(string lcClientCode)
        {
            DataSet oDS = new DataSet();
            DbCommand cmd = null;
            string qry = string.Empty;
            string strlocation = string.Empty;
            string strLatlong = string.Empty;
            try
            {
                qry = "SELECT DISTINCT icucharges.CCLIENTCODE client, "; 
                qry=qry+" icucharges.CCHARGECODE cchargecode, icucharges.CNAME, icucharges.CDEFAULT  ";
                qry=qry+" ,icucharges.NGST , icucharges.CDESC, "; 
                qry=qry+" icucharges.NVALUE cValue,  icucharges.NMIN cmin, icucharges.NMAX cmax  , icucharges.ROWORDER , "; 
                qry=qry+" icucharges.MCALCMTHD cCalculationMth, icucharges.NCHARGEDEC nDisplayDecimal, icuchargesmst.CSTATUS STATUS,  "; 
                qry=qry+" icucharges.CFIRMNO, icucharges.NPAISE  npaise, "; 
                // Joins client, charge, row order and value with '~' into one key, e.g. C1, TX, 2
                // and 18 give "C1~TX~2~18".
                qry=qry+" icucharges.cclientcode || '~'  || icucharges.cchargecode || '~' || icucharges.crowOrder || '~' || icucharges.nvalue ID "; 
                qry=qry+" FROM ICUCHARGESDTL icucharges, ICUCHARGESMST icuchargesmst " ;
                qry=qry+" WHERE icucharges.CCLIENTCODE =  '" + (lcClientCode ?? string.Empty).Replace("'", "''") + "' "; 
                qry=qry+" and icucharges.CFIRMNO = '" + CurrUserObj.FirmNumber + "' "; 
                qry=qry+" AND icucharges.CCHARGECODE = icuchargesmst.CCODE "; 
                qry=qry+" ORDER BY icucharges.ROWORDER ";
                cmd = objDatabase.GetSqlStringCommand(qry);
                DBHelper.AddCursor(ref cmd, DBHelper.CursorDataRead);

                oDS = objDatabase.ExecuteDataSet(cmd);

            }
            finally
            { if (cmd != null) cmd.Dispose(); }
            return oDS;
        }
        /// <summary>
        /// Returns every charge detail row of the firm with a running number, a display serial and
        /// a combined key, ordered by that running number.
        /// </summary>
        public DataSet GetGlobalSearchData(string lcClientCode)
        {
            DataSet oDS = new DataSet();
            DbCommand cmd = null;
            string qry = string.Empty;
            string strlocation = string.Empty;
            string strLatlong = string.Empty;
            try
            {
                // Builds the serial from the running number and NEXT, e.g. No 3 gives "3 N" when
                // NEXT is '0 N' and "3  0" otherwise.
                qry = "SELECT Count(1) Over () CNT, Case  When Next = '0 N' Then No||' N' Else No || '  0' End sLNO, "; 
                qry=qry+" DESCRIPTION, CCODE || ' ' || CCLIENTCODE  KEY , TEJEXT, CCODE, "; 
                qry=qry+" CCLIENTCODE , CDEFAULT  , nzone, NVALUE,"; 
                qry=qry+" NMIN  , NMAX , CCLIENTLEVEL ,"; 
                qry=qry+" MCALCMTHD , nchargedec AS NDISPLAYDECIMAL , MREFVARIABLE, CSTATUS, "; 
                qry=qry+" AGAINST , MACTUALRATEVARIABLE ,  NVL(NGST, 0) NGST, NORDER , crowOrder , npaise "; 
                qry=qry+" FROM ( "; 
                // A master name of MISC, in any case, sorts as 999999 so it falls after the normal
                // crowOrder values; ties are broken by master name.
                qry=qry+" SELECT Row_Number() Over(Order by Case when  upper(icuchargesmst.cname) = 'MISC' then 999999 else  idtl.crowOrder end, icuchargesmst.cname) No,"; 
                qry=qry+" icm1.cname Tejext, icuchargesmst.cname DESCRIPTION, "; 
                qry=qry+" idtl.cchargecode cCode, idtl.cClientCode cClientcode,"; 
                qry=qry+" idtl.cDefault, icuchargesmst.nzone, idtl.nValue,"; 
                qry=qry+" idtl.nMin, idtl.nMax, idtl.cClientLevel,"; 
                qry=qry+" idtl.mCalcMthd, idtl.nchargedec, idtl.mRefvariable,"; 
                qry=qry+" icuchargesmst.cstatus, icuchargesmst.cDesc against , idtl.mActualRateVariable,"; 
                // NEXT takes mrefvariable when MCALCMTHD is 'O' and mActualRateVariable otherwise.
                qry=qry+" idtl.nGST, icuchargesmst.NORDER, idtl.crowOrder, Case When idtl.MCALCMTHD = 'O' "; 
                qry=qry+" then idtl.mrefvariable else idtl.mActualRateVariable End NEXT, idtl.npaise"; 
                qry=qry+" FROM ICUCHARGESDTL idtl, "; 
                qry=qry+ " ICUCHARGESMST icm1, icuchargesmst";
                qry=qry+" WHERE icm1.cCode = idtl.cChargeCode"; 
                // The (+) marks Oracle outer joins, so a detail row with no matching client-level
                // master row is kept with null master columns; NVL above turns a null NGST into 0.
                qry=qry+" AND idtl.cclientcode = icuchargesmst.cCode(+)"; 
                qry=qry+" AND idtl.cfirmno = '" + CurrUserObj.FirmNumber + "'  "; 
                qry=qry+" AND idtl.cFirmno = icuchargesmst.cFirmno(+) "; 
                qry=qry+" AND( idtl.cChargeCode = icm1.cCode(+)) "; 
                qry=qry+" )  ORDER BY No ";
                cmd = objDatabase.GetSqlStringCommand(qry);
                DBHelper.AddCursor(ref cmd, DBHelper.CursorDataRead);

                oDS = objDatabase.ExecuteDataSet(cmd);

            }
            finally
            { if (cmd != null) cmd.Dispose(); }
            return oDS;
        }
        /// <summary>
        /// Lists master charges whose names do not contain GST in any case, then adds one fixed row
        /// with code GSTZ standing for all of them, sorted by name.
        /// </summary>
        public DataSet GetMasterChargesGrid()
        {
            DataSet oDS = new DataSet();
            DbCommand cmd = null;
            string qry = string.Empty;
            string strlocation = string.Empty;
            string strLatlong = string.Empty;
            try
            {
                qry = "SELECT '' Charge, CCODE, CNAME  FROM ICUCHARGESMST ";
                qry=qry+" WHERE UPPER(CNAME) NOT LIKE '%GST%' ";
                qry=qry+" UNION ALL ";
                qry=qry+"  SELECT '' Charge , 'GSTZ' CCODE,'GST CHARGE' CNAME FROM dual   ";
                qry=qry+" ORDER BY cname ";
                cmd = objDatabase.GetSqlStringCommand(qry);
                DBHelper.AddCursor(ref cmd, DBHelper.CursorDataRead);
                oDS = objDatabase.ExecuteDataSet(cmd);

            }
            finally
            { if (cmd != null) cmd.Dispose(); }
            return oDS;
        }
        /// <summary>
        /// Sends a create, modify or delete of a global charge to the DAL.PRICALC_GLOBALCHARGE
        /// procedure. It returns null on success and the exception message on any failure,
        /// including a failure while logging.
        /// </summary>
        public String GetGlobalChargeDetails(Model.getglobalcharges vGlobalChargeParam, string UserAction)
        {
            String vResult = null;
            string program = string.Empty;
            DbCommand cmd = null;
            DataSet oDs = new DataSet();
            try
            {
                // Maps ADD to Create and UPDATE to Modify; any other action, not only DELETE, is
                // logged as Delete.
                string nAction = "IGR Tax Rate- " + (UserAction == Properties.CommonResEnglish.ADD ? "Create" : (UserAction == Properties.CommonResEnglish.UPDATE ? "Modify" : "Delete")) + " - Push Button";
                string cat = "IGR Tax Rate";
                short nAspUniqueid = 1212;
                var lDBHelper = new dalLDClassLibrary(CurrUserObj);
                lDBHelper.OptionHistory( cat,nAction, nAspUniqueid, "" , "", "", 0, true);
                // The single | evaluates all three comparisons; the procedure command is built
                // only when UserAction equals one of the three resource values.
                if ((UserAction == Properties.CommonResEnglish.ADD | UserAction == Properties.CommonResEnglish.UPDATE | UserAction == Properties.CommonResEnglish.DELETE))
                {
                    cmd = objDatabase.GetStoredProcCommand("DAL.PRICALC_GLOBALCHARGE");

                    objDatabase.AddInParameter(cmd, Properties.CommonResEnglish._FIRMNO, DbType.String, CurrUserObj.FirmNumber);
                    // Passes the first four characters of FinancialYear; a shorter value throws
                    // ArgumentOutOfRangeException, which the catch below turns into the returned
                    // message.
                    objDatabase.AddInParameter(cmd, Properties.CommonResEnglish._YEAR, DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                    // The procedure's own action code comes from icuact in the parameter object,
                    // not from UserAction.
                    objDatabase.AddInParameter(cmd, Properties.CommonResEnglish._ACTION, DbType.String, vGlobalChargeParam.icuact);
                    objDatabase.AddInParameter(cmd, Properties.CommonResEnglish._CCHARGECODE, DbType.String, vGlobalChargeParam.CCHARGECODE);
                    objDatabase.AddInParameter(cmd, Properties.CommonResEnglish._CCHARGEDESC, DbType.String, vGlobalChargeParam.CCHARGEDESC);
                    objDatabase.AddInParameter(cmd, Properties.CommonResEnglish._CDEFAULT, DbType.String, vGlobalChargeParam.CDEFAULT);
                    objDatabase.AddInParameter(cmd, Properties.CommonResEnglish._ICGRIDDETAILS, DbType.String, vGlobalChargeParam.icgriddetails);

                }

                // The affected-row count is not used; success is shown only by vResult staying
                // null.
                int i = objDatabase.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                // Only the message is kept, so callers see a non-null string on failure and no
                // exception.
                vResult = ex.Message;
            }
            finally
            { if (cmd != null) cmd.Dispose(); }
            return vResult;
        }
    }
}
