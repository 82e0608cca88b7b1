/*
 * Fetches general-ledger group amounts for one date as a DataTable, through a SQL text built
 * around PROC_PSGL and run by a library object. The constructor stores the user, resolves a
 * Database through DBHelper and binds objComLib's connection with DBConnection.Initconnection.
 * getPSGLDetails chooses a branch-date condition from tcDateCheck, runs the query, throws on any
 * reported error text, and passes objComLib to DBConnection.Kill in its finally block.
 */
using System;
using System.Data;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalPSGLInterface : DAL.DalDispose
    {
        /// <summary>
        /// Hides the backing field in debugger variable windows so only the CurrUserObj property
        /// shows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Model.modUser _CurrUserObj;

        Microsoft.Practices.EnterpriseLibrary.Data.Database db;
        Ldcommon.ldclasslibrary objComLib = null;

        public dalPSGLInterface(Model.modUser vCurrUserObj)
        {
            // Set before GetDatabase and Initconnection, which read the user through the property.
            this.CurrUserObj = vCurrUserObj;

            db = DBHelper.GetDatabase(this.CurrUserObj);
         
            objComLib = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(this.CurrUserObj, objComLib, "");

        }

        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// tcDateCheck "Y" adds an ldfrombranch &lt;= date condition; any other value, including
        /// null, adds ldtobranch &gt;= date instead.
        /// </summary>
        public DataTable getPSGLDetails(string tcDateCheck, DateTime tdTransactionDate)
        {
            try
            {
                DataTable ldtbl = new DataTable();
                string strErrorMsg = "";
                string strSQLQuery = string.Empty;
                strSQLQuery = strSQLQuery + " PROC_PSGL (''";
                strSQLQuery = strSQLQuery + " ,'' ";
                strSQLQuery = strSQLQuery + " ,'') ";
                strSQLQuery = strSQLQuery + " 'BALSHEET',  ";
                // NVL gives 0.00 to ld1 groups that get no row from the ld2 totals joined below.
                strSQLQuery = strSQLQuery + " 'CODE',000,ld1.GlGrpCode,ld1.GlGrpDesc,NVL(ld2.Amount,0.00) AmtReal,  ";
                strSQLQuery = strSQLQuery + " 'GRPDETAILED','N),'BALSHEET')) ld1  ";
                strSQLQuery = strSQLQuery + " Left Outer Join  ";
                strSQLQuery = strSQLQuery + " ( ";
                strSQLQuery = strSQLQuery + " Select ";
                // Per three-character group prefix, Amount is the opening balance plus debits
                // minus the closing balance plus credits.
                strSQLQuery = strSQLQuery + " SUBSTR(GlGrpCode,1,3) GlGrpCode,GlGrp_Desc GlGrpDesc,Sum(GLGrpOpBal+Debit) - Sum(GLGrpClBal+Credit) Amount  ";
                strSQLQuery = strSQLQuery + " From LDGLGRP GL,  ";
                strSQLQuery = strSQLQuery + " ( ";
                strSQLQuery = strSQLQuery + " Select *  ";
                strSQLQuery = strSQLQuery + " From PROC_PSGL (''";
                strSQLQuery = strSQLQuery + " ,'' ";
                strSQLQuery = strSQLQuery + "  ,'') ";
                strSQLQuery = strSQLQuery + " 'GENLEDGER' ";
                strSQLQuery = strSQLQuery + " 'GLVIEW' ,000  ";
                strSQLQuery = strSQLQuery + " ,'' ,'' ,'' ,'' ,  ";
                strSQLQuery = strSQLQuery + " To_Date('','dd-Mon-yyyy'),  ";
                strSQLQuery = strSQLQuery + " To_Date('','dd-Mon-yyyy'),  ";
                strSQLQuery = strSQLQuery + "  '','','','','N'";
                strSQLQuery = strSQLQuery + "  ,100100000,'','N'  ";
                strSQLQuery = strSQLQuery + "  ,'','','','','','','','','','','','','','','','','','','','','','','','','',''  ";
                strSQLQuery = strSQLQuery + "  ) GL  ";
                // Pairs each ledger row with the group whose code equals the first three
                // characters of its account code.
                strSQLQuery = strSQLQuery + " Where substr(GL.gl_acctcode,1,3) = GL.GlGrp_Code  ";
                // Only balance types L and A count toward the totals.
                strSQLQuery = strSQLQuery + " And (GL.BalanceType = 'L' OR  GL.BalanceType = 'A')    ";
                if (tcDateCheck == "Y")
                {
                    // The date is sent as dd-MMM-yyyy text with the current culture's month
                    // abbreviation.
                    strSQLQuery = strSQLQuery + " and ldfrombranch <= '" + tdTransactionDate.ToString("dd-MMM-yyyy") + "' ";
                }
                else
                {
                    strSQLQuery = strSQLQuery + " and ldtobranch >= '" + tdTransactionDate.ToString("dd-MMM-yyyy") + "' ";
                }
                // The left outer join keeps every ld1 group, matching on the first three
                // characters of its code.
                strSQLQuery = strSQLQuery + " Group By SUBSTR(GlGrpCode,1,3),GLGRPDesc  ) ld2 ON Substr(ld1.GlGrpCode,1,3) = ld2.GlGrpCode ";
                // Failure is reported through gcErrormessage, which is checked next, not by an
                // exception from Ld_Datatable.
                ldtbl = objComLib.Ld_Datatable(strSQLQuery);
                strErrorMsg = objComLib.gcErrormessage;
                if (ErrorHelper.HasError(strErrorMsg))
                    throw new Exception(strErrorMsg);
                return ldtbl;
            }
            finally
            {
                // Runs whether the query returns or throws.
                DBConnection.Kill(objComLib);
            }
        }
    }

}
