/*
 * Reads client holder details and lookup lists for one user's database connection. Four methods
 * fetch a per-client table through a new ldkraclass helper and the shared ldclasslibrary instance.
 * Two methods merge fixed SELECT statements into one command and return all result sets in a
 * DataSet. The constructor must run first, since it stores the user, resolves the Database and
 * opens the ldclasslibrary connection. No method catches exceptions, so database errors reach the
 * caller after the cleanup in each finally block.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using Model;
using Ldcommon;

namespace DAL
{
    public class dalKRADetails
    {

        /// <summary>
        /// Resolved from the user in the constructor; only getLookupTables and getAdditionalGrid
        /// use it, while the holder methods go through objLDCommon.
        /// </summary>
        private Database DB;
        string errMsg;
        private modUser _currUserObj;

        /// <summary>
        /// Created once per instance and handed to every ldkraclass call; each table method passes
        /// it to DBConnection.Kill when it finishes.
        /// </summary>
        ldclasslibrary objLDCommon = null;

        /// <summary>
        /// Order matters: the user is stored before GetDatabase and Initconnection read it, and
        /// objLDCommon exists before Initconnection receives it.
        /// </summary>
        public dalKRADetails(modUser vCurrUserObj)
        {
            objLDCommon = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            DB = DBHelper.GetDatabase(CurrUserObj);
            errMsg = DBConnection.Initconnection(CurrUserObj, objLDCommon, "");
        }

        private modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }

        /// <summary>
        /// Returns whatever getFirstHolder builds for the client code. The finally block kills the
        /// shared connection whether the call returns or throws, and Initconnection runs only in
        /// the constructor, so a second call on the same instance passes the same ldclasslibrary
        /// object again.
        /// </summary>
        public DataTable FirstHolderDetail(string tcClientCode)
        {
            DataTable ldtInputMsgTable = null;
            try
            {
                ldtInputMsgTable = new DataTable();
                ldkraclass objKRA = new ldkraclass();
                ldtInputMsgTable = objKRA.getFirstHolder(tcClientCode, objLDCommon);
                return ldtInputMsgTable;
            }
            finally
            {
                DBConnection.Kill(objLDCommon);
            }
        }

        /// <summary>
        /// Same pattern as FirstHolderDetail, using getSecondHolder; cleanup runs on return or
        /// exception.
        /// </summary>
        public DataTable SecondHolderDetail(string tcClientCode)
        {
            DataTable ldtInputMsgTable = null;
            try
            {
                ldtInputMsgTable = new DataTable();
                ldkraclass objKRA = new ldkraclass();
                ldtInputMsgTable = objKRA.getSecondHolder(tcClientCode, objLDCommon);
                return ldtInputMsgTable;
            }
            finally
            {
                DBConnection.Kill(objLDCommon);
            }
        }

        /// <summary>
        /// Same pattern as FirstHolderDetail, using getThirdHolder.
        /// </summary>
        public DataTable ThirdHolderDetail(string tcClientCode)
        {
            DataTable ldtInputMsgTable = null;
            try
            {
                ldtInputMsgTable = new DataTable();
                ldkraclass objKRA = new ldkraclass();
                ldtInputMsgTable = objKRA.getThirdHolder(tcClientCode, objLDCommon);
                return ldtInputMsgTable;
            }
            finally
            {
                DBConnection.Kill(objLDCommon);
            }
        }

        /// <summary>
        /// Same pattern, using getAdditionalInformation; the empty DataTable created first is
        /// replaced by the helper's result.
        /// </summary>
        public DataTable GetAdditionalInformation(string tcClientCode)
        {
            DataTable ldtInputMsgTable = null;
            try
            {
                ldtInputMsgTable = new DataTable();
                ldkraclass objKRA = new ldkraclass();
                ldtInputMsgTable = objKRA.getAdditionalInformation(tcClientCode, objLDCommon);
                return ldtInputMsgTable;

            }
            finally
            {
                DBConnection.Kill(objLDCommon);
            }
        }

        /// <summary>
        /// Sends seventeen fixed statements as one command text built by DBHelper.QueryCreator,
        /// with seventeen cursor parameters, so every lookup list comes back in a single
        /// ExecuteDataSet call.
        /// </summary>
        public DataSet getLookupTables()
        {
            DataSet ldsKRA = new DataSet();
            DbCommand DBCmd = null;
            string lcSQL = string.Empty;
            string lcSQL1 = string.Empty;
            string lcSQL2 = string.Empty;
            string lcSQL3 = string.Empty;
            string lcSQL4 = string.Empty;
            string lcSQL5 = string.Empty;
            string lcSQL6 = string.Empty;
            string lcSQL7 = string.Empty;
            string lcSQL8 = string.Empty;
            string lcSQL9 = string.Empty;
            string lcSQL10 = string.Empty;
            string lcSQL11 = string.Empty;
            string lcSQL12 = string.Empty;
            string lcSQL13 = string.Empty;
            string lcSQL14 = string.Empty;
            string lcSQL15 = string.Empty;
            string lcSQL16 = string.Empty;
            string lcSQLFinal = string.Empty;

            try
            {
                // The subquery must yield at most one MAXPHOTOSIZE row, or the = comparison fails;
                // matching CLIENT rows come back with the largest VALD1 first.
                lcSQL = "SELECT VALC2,VALC3 FROM SCORE_SETUP WHERE ID = 'CLIENT' AND PID = 'MSTR' AND VALL1 = (SELECT VALL1 FROM SCORE_SETUP WHERE ID = 'MAXPHOTOSIZE' AND PID = 'MSTR') ORDER BY VALD1 DESC";
                lcSQL1 = "SELECT TAXSTATUSCODE, TAXSTATUSDESC, CATEGORY FROM KRA_TAXCAT ORDER BY TAXSTATUSCODE";
                // lcSQL2 and lcSQL3 read the same columns and differ only in the fixed PROOFCODE
                // sets they accept.
                lcSQL2 = "SELECT PROOFCODE, PROOFDESC, ADDRPROOF, IDPROOF, ADDIDPROOF FROM COMM_PROOF WHERE PROOFCODE IN('03','35') ORDER BY PROOFCODE";
                lcSQL3 = "SELECT PROOFCODE, PROOFDESC, ADDRPROOF, IDPROOF, ADDIDPROOF FROM COMM_PROOF WHERE PROOFCODE IN('07','02','11','12','13','14','15','21','43') ORDER BY PROOFCODE";
                // The first OR branch is covered by ADDRPROOF = 'T', so a row passes when
                // ADDRPROOF or ADDIDPROOF is 'T', or when IDPROOF is 'T' with both others 'F'; for
                // example T/F/F passes and F/F/F does not.
                lcSQL4 = "SELECT PROOFCODE, PROOFDESC FROM COMM_PROOF WHERE ((IDPROOF='T' AND ADDRPROOF = 'T') OR (IDPROOF = 'T' AND ADDRPROOF='F' AND ADDIDPROOF = 'F') OR (ADDIDPROOF = 'T' OR ADDRPROOF = 'T')) ORDER BY PROOFCODE";
                lcSQL5 = "SELECT PROOFCODE, PROOFDESC FROM COMM_PROOF WHERE IDPROOF = 'T' ORDER BY PROOFCODE";
                lcSQL6 = "SELECT INCOMECODE, INCOMEDESC FROM KRA_INCOME ORDER BY INCOMECODE";
                lcSQL7 = "SELECT OCCUPCODE, OCCUPDESC FROM KRA_OCCUPATION ORDER BY OCCUPCODE";
                lcSQL8 = "SELECT EDUCODE, EDUDESC FROM KRA_EDUCATION ORDER BY EDUCODE";
                lcSQL9 = "SELECT KYCCODE, KYCDESC FROM KRA_KYCGROUP ORDER BY KYCCODE";
                lcSQL10 = "SELECT POLKEYCODE, POLKEYDESC FROM KRA_POLKEY ORDER BY POLKEYCODE";
                // This query has no ORDER BY, so its rows come in whatever order the database
                // returns.
                lcSQL11 = "SELECT CITIZENCODE, CITIZENDESC FROM KRA_CITIZEN WHERE ISREQUIRED = 'T'";
                lcSQL12 = "SELECT TITLECODE, TITLEDESC FROM DP_TITLE ORDER BY TITLECODE";
                // The four COMMOM_SETUP lookups share one shape, differ only in SCREENNAME and
                // FIELDNAME, and keep only ACTIVE = 'T' rows.
                lcSQL13 = "SELECT CODE, DESCRIPTION FROM COMMOM_SETUP WHERE ACTIVE = 'T' AND SCREENNAME = 'K_MF8' AND FIELDNAME = 'U_MARRIED' ORDER BY CODE";
                lcSQL14 = "SELECT CODE, DESCRIPTION FROM COMMOM_SETUP WHERE ACTIVE = 'T' AND SCREENNAME = 'K_MF8' AND FIELDNAME = 'U_BEREA' ORDER BY CODE";
                lcSQL15 = "SELECT CODE, DESCRIPTION FROM COMMOM_SETUP WHERE ACTIVE = 'T' AND SCREENNAME = 'K_MF2' AND FIELDNAME = 'U_TYPE' ORDER BY CODE";
                lcSQL16 = "SELECT CODE, DESCRIPTION FROM COMMOM_SETUP WHERE ACTIVE = 'T' AND SCREENNAME = 'K_MF8' AND FIELDNAME = 'U_GENDER' ORDER BY CODE";

                // Array order sets the statement order in the combined text; keep its length equal
                // to the AddCursor calls below (seventeen each) when adding or removing a query.
                string[] lcFinalarray = new string[] { lcSQL, lcSQL1, lcSQL2, lcSQL3, lcSQL4, lcSQL5, lcSQL6, lcSQL7, lcSQL8, lcSQL9, lcSQL10, lcSQL11, lcSQL12, lcSQL13, lcSQL14, lcSQL15, lcSQL16 };
                lcSQLFinal = DBHelper.QueryCreator(lcFinalarray);

                DBCmd = DB.GetSqlStringCommand(lcSQLFinal);

                // Two named cursors plus cursor1 to cursor15 make seventeen; AddCursor takes the
                // command by ref, so it must be created first.
                DBHelper.AddCursor(ref DBCmd, "codesc");
                DBHelper.AddCursor(ref DBCmd, "codeno");
                DBHelper.AddCursor(ref DBCmd, "cursor1");
                DBHelper.AddCursor(ref DBCmd, "cursor2");
                DBHelper.AddCursor(ref DBCmd, "cursor3");
                DBHelper.AddCursor(ref DBCmd, "cursor4");
                DBHelper.AddCursor(ref DBCmd, "cursor5");
                DBHelper.AddCursor(ref DBCmd, "cursor6");
                DBHelper.AddCursor(ref DBCmd, "cursor7");
                DBHelper.AddCursor(ref DBCmd, "cursor8");
                DBHelper.AddCursor(ref DBCmd, "cursor9");
                DBHelper.AddCursor(ref DBCmd, "cursor10");
                DBHelper.AddCursor(ref DBCmd, "cursor11");
                DBHelper.AddCursor(ref DBCmd, "cursor12");
                DBHelper.AddCursor(ref DBCmd, "cursor13");
                DBHelper.AddCursor(ref DBCmd, "cursor14");
                DBHelper.AddCursor(ref DBCmd, "cursor15");

                // If execution throws, the finally block still disposes the command and the
                // exception propagates, so the return below is skipped.
                ldsKRA = DB.ExecuteDataSet(DBCmd);
            }
            finally
            {
                if (DBCmd != null)
                {
                    DBCmd.Dispose();
                }

            }
            return ldsKRA;
        }

        /// <summary>
        /// Same batching as getLookupTables with eight statements and eight cursors: one KRADOWN
        /// code list, three contact queries, three holder-name queries and one nominee query.
        /// </summary>
        public DataSet getAdditionalGrid()
        {
            DataSet ldtInputMsgTable = new DataSet();
            DbCommand dbCmd = null;
            string lcSQL = string.Empty;
            string lcSQL1 = string.Empty;
            string lcSQL2 = string.Empty;
            string lcSQL3 = string.Empty;
            string lcSQL4 = string.Empty;
            string lcSQL5 = string.Empty;
            string lcSQL6 = string.Empty;
            string lcSQL7 = string.Empty;
            string lcSQLFinal = string.Empty;


            try
            {
                lcSQL = "SELECT CODE,DESCRIPTION FROM COMMOM_SETUP WHERE SCREENNAME = 'KRADOWN' AND ITEMNO = 'KRADOWN' ORDER BY CODE";
                lcSQL1 = "SELECT ADD1,ADD2,ADD3,CITY,STATE,COUNTRY,PIN,CONTACTPER FROM CLIENTCONTACT WHERE CLIENTCODE=";
                lcSQL2 = "SELECT ADD1,ADD2,ADD3,CITY,STATE,COUNTRY,PIN,CONTACTPER FROM CLIENTCONTACT WHERE CLIENTCODE=";
                lcSQL3 = "SELECT ADD1,ADD2,ADD3,CITY,STATE,COUNTRY,PIN,CONTACTPER FROM CLIENTCONTACT WHERE CLIENTCODE=";

                lcSQL4 = "SELECT HOLDERFNAME,HOLDERMNAME,HOLDERLNAME FROM COMD_HOLDER01 WHERE CLIENTCODE=";
                lcSQL5 = "SELECT HOLDERFNAME,HOLDERMNAME,HOLDERLNAME FROM COMD_HOLDER02 WHERE CLIENTCODE=";
                lcSQL6 = "SELECT HOLDERFNAME,HOLDERMNAME,HOLDERLNAME FROM COMD_HOLDER03 WHERE CLIENTCODE=";

                lcSQL7 = "SELECT NOMINEENAME,NOMINEEHOLDERFNAME,NOMINEEHOLDERMNAME,NOMINEEHOLDERLNAME FROM CLIENT WHERE CLIENTCODE=";

                // Eight entries, matching codesc, codeno and cursor1 to cursor6 below.
                string[] lcFinalarray = new string[] { lcSQL, lcSQL1, lcSQL2, lcSQL3, lcSQL4, lcSQL5, lcSQL6, lcSQL7 };
                lcSQLFinal = DBHelper.QueryCreator(lcFinalarray);

                dbCmd = DB.GetSqlStringCommand(lcSQLFinal);

                DBHelper.AddCursor(ref dbCmd, "codesc");
                DBHelper.AddCursor(ref dbCmd, "codeno");
                DBHelper.AddCursor(ref dbCmd, "cursor1");
                DBHelper.AddCursor(ref dbCmd, "cursor2");
                DBHelper.AddCursor(ref dbCmd, "cursor3");
                DBHelper.AddCursor(ref dbCmd, "cursor4");
                DBHelper.AddCursor(ref dbCmd, "cursor5");
                DBHelper.AddCursor(ref dbCmd, "cursor6");

                // The command is disposed in finally whether this succeeds or throws.
                ldtInputMsgTable = DB.ExecuteDataSet(dbCmd);
            }
            finally
            {
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                }

            }
            return ldtInputMsgTable;
        }

    }
}
