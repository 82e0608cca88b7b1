/*
 * Reads client holder details and lookup lists for the current user by two routes. Per-client
 * tables come from ldkraclass over the shared ldclasslibrary connection, and lookup sets come from
 * batched SQL run on the Enterprise Library Database. The constructor stores the user, then
 * resolves the Database and opens the ldclasslibrary connection from it. Each table method copies
 * the helper's status text into gcErrormessage and throws it as an Exception unless it reads as
 * success, killing the connection in a finally block. The DataSet methods register one cursor
 * parameter per statement and dispose their command when done.
 */
using DAL;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public class dalKRADetails : DalDispose
    {
        //database object
        private Database Database;
        //currentUser object - to get the current user details
        private Model.modUser m_CurrUserObj;
        //variable used to hold the error messages.
        private string gcErrormessage;
        /// <summary>
        /// Created once in the constructor, passed to every ldkraclass call, and killed at the end
        /// of each table method; its gcErrormessage carries the last call's status.
        /// </summary>
        ldclasslibrary ldcommon = null;


        /// <summary>
        /// The user must be set before GetDatabase and Initconnection read it through CurrUserObj.
        /// </summary>
        public dalKRADetails(Model.modUser vCurrUserObj)
        {
            ldcommon = new ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            this.Database = DBHelper.GetDatabase(CurrUserObj);
            string connectionString = DBConnection.Initconnection(this.CurrUserObj, this.ldcommon, "");
        }

        private Model.modUser CurrUserObj
        {
            //currentuserobj holds the current user's details.
            get { return m_CurrUserObj; }
            set { m_CurrUserObj = value; }
        }

        #region First Holder

        /// <summary>
        /// Fetches the first holder table, then checks the status text left on ldcommon before
        /// returning; an error raised here still passes through the finally block, so the
        /// connection is killed on every path.
        /// </summary>
        public System.Data.DataTable FirstHolderDetail(string tcClientCode)
        {
            DataTable loDataTable = null;
            try
            {
                loDataTable = new DataTable();

                ldkraclass ldcom = new ldkraclass();

                loDataTable = ldcom.getFirstHolder(tcClientCode, this.ldcommon);

                //Return the procedure variables
                gcErrormessage = ldcommon.gcErrormessage;

                // A message beginning with the exact text "Record Retrieved Sucessfully" is never
                // thrown; any other text is thrown only if ErrorHelper.HasError reports it. The
                // message must be non-null here, since StartsWith is called on it.
                if (!gcErrormessage.StartsWith("Record Retrieved Sucessfully") && ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return loDataTable;
            }
            finally
            {
                DBConnection.Kill(this.ldcommon);
            }
        }
        #endregion
        #region Second Holder
        /// <summary>
        /// Same flow as FirstHolderDetail, using getSecondHolder and the same status check.
        /// </summary>
        public System.Data.DataTable SecondHolderDetail(string tcClientCode)
        {
            DataTable loDataTable = null;
            try
            {
                loDataTable = new DataTable();

                ldkraclass ldcom = new ldkraclass();

                loDataTable = ldcom.getSecondHolder(tcClientCode, this.ldcommon);

                //Return the procedure variables
                gcErrormessage = ldcommon.gcErrormessage;

                if (!gcErrormessage.StartsWith("Record Retrieved Sucessfully") && ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return loDataTable;
            }
            finally
            {
                DBConnection.Kill(this.ldcommon);
            }
        }
        #endregion
        #region Third Holder
        /// <summary>
        /// Same flow as FirstHolderDetail, using getThirdHolder.
        /// </summary>
        public System.Data.DataTable ThirdHolderDetail(string tcClientCode)
        {
            DataTable loDataTable = null;
            try
            {
                loDataTable = new DataTable();

                ldkraclass ldcom = new ldkraclass();

                loDataTable = ldcom.getThirdHolder(tcClientCode, this.ldcommon);

                //Return the procedure variables
                gcErrormessage = ldcommon.gcErrormessage;

                if (!gcErrormessage.StartsWith("Record Retrieved Sucessfully") && ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return loDataTable;
            }
            finally
            {
                DBConnection.Kill(this.ldcommon);
            }
        }
        #endregion
        #region AdditionalInformation
        /// <summary>
        /// Same flow, using getAdditionalInformation; gcErrormessage keeps the status of whichever
        /// method ran last.
        /// </summary>
        public System.Data.DataTable GetAdditionalInformation(string tcClientCode)
        {
            DataTable loDataTable = null;
            try
            {
                loDataTable = new DataTable();

                ldkraclass ldcom = new ldkraclass();

                loDataTable = ldcom.getAdditionalInformation(tcClientCode, this.ldcommon);

                //Return the procedure variables
                gcErrormessage = ldcommon.gcErrormessage;

                if (!gcErrormessage.StartsWith("Record Retrieved Sucessfully") && ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return loDataTable;
            }
            finally
            {
                DBConnection.Kill(this.ldcommon);
            }
        }
        #endregion
        /// <summary>
        /// Merges seventeen statements with DBHelper.QueryCreator into one command and registers
        /// seventeen cursors, so all lookup tables return in one DataSet from a single execution.
        /// </summary>
        public DataSet getLookupTables()
        {
            DataSet ds = new DataSet();
            DbCommand dbCommand = null;
            string s1 = string.Empty;
            string s2 = string.Empty;
            string s3 = string.Empty;
            string s4 = string.Empty;
            string s5 = string.Empty;
            string s6 = string.Empty;
            string s7 = string.Empty;
            string s8 = string.Empty;
            string s9 = string.Empty;
            string s10 = string.Empty;
            string s11 = string.Empty;
            string s12 = string.Empty;
            string s13 = string.Empty;
            string s14 = string.Empty;
            string s15 = string.Empty;
            string s16 = string.Empty;
            string s17 = string.Empty;
            string sqr = string.Empty;
            try
            {
                // s1 to s15 read whole master tables with select *, so their columns follow the
                // table definitions.
                s1 = "select * from occupation_master;";

                s2 = "select * from income_master;";

                s3 = "select * from Remuneration_Master;";

                s4 = "select * from wealth_master;";

                s5 = "select * from nomination_mast;";

                s6 = "select * from SecondQualification_master;";

                s7 = "select * from maritalstatus_master;";

                s8 = "select * from RESIDENTIAL_STATUS_MASTER;";

                s9 = "select * from dividedend_master;";

                s10 = "SELECT * from first_holder_master;";

                s11 = "select * from title_mast;";

                s12 = "select * from GENDER_MASTER;";
                s13 = "select * from nationality_master;";

                s14 = "select * from holder_categorymaster";

                s15 = "select * from catgmaster;";

                // In MySQL, FIELD(branch_cd, 999) gives 1 for branch 999 and 0 for all others, so
                // ascending order puts 999 last; only branches whose exchange row has check_yn =
                // 'N' are listed.
                s16 = "select branch_cd from branch_Mast inner join exchange_mast on branch_Mast.exch = exchange_mast.exch and branch_Mast.exch_segment = exchange_mast.exch_segment where exchange_mast.check_yn = 'N' order by field(branch_cd,  999)";

                // Change dates come back oldest first.
                s17 = "select gch_BRANCH_CHANGE_DATE from gchangetable order by gch_BRANCH_CHANGE_DATE";

                sqr = DBHelper.QueryCreator(new string[] { s1, s2, s3, s4, s5, s6, s7, s8, s9, s10, s11, s12, s13, s14, s15, s16, s17 });

                dbCommand = Database.GetSqlStringCommand(sqr);
                // Seventeen cursors for seventeen statements; nothing in this method ties a cursor
                // name to a particular statement, only count and order.
                DBHelper.AddCursor(ref dbCommand, "guTmpQuery");
                DBHelper.AddCursor(ref dbCommand, "guTmpQuery1");
                DBHelper.AddCursor(ref dbCommand, "DatabaseName");
                DBHelper.AddCursor(ref dbCommand, "OCCUPATION");
                DBHelper.AddCursor(ref dbCommand, "INCOME");
                DBHelper.AddCursor(ref dbCommand, "REMUNERATION");
                DBHelper.AddCursor(ref dbCommand, "POLITICALLY_OPENLY");
                DBHelper.AddCursor(ref dbCommand, "NOMINATE_CD");
                DBHelper.AddCursor(ref dbCommand, "SECOND_QUALIFICATION_CD");
                DBHelper.AddCursor(ref dbCommand, "MARITAL_STATUS_CD");
                DBHelper.AddCursor(ref dbCommand, "RESIDENT_STATUS_CODE");
                DBHelper.AddCursor(ref dbCommand, "DIVIDENT_NOM_CODE");
                DBHelper.AddCursor(ref dbCommand, "FIRST_HOLDER");
                DBHelper.AddCursor(ref dbCommand, "TITLE");
                DBHelper.AddCursor(ref dbCommand, "GENDER");
                DBHelper.AddCursor(ref dbCommand, "NATIONALITY");
                DBHelper.AddCursor(ref dbCommand, "CATG_CD");

                // If execution throws, the finally block disposes the command and the exception
                // reaches the caller.
                ds = Database.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Same batching as getLookupTables with eight statements and eight cursors.
        /// </summary>
        public DataSet getAdditionalGrid()
        {
            DataSet ds = new DataSet();
            DbCommand dbCommand = null;
            string s1 = string.Empty;
            string s2 = string.Empty;
            string s3 = string.Empty;
            string s4 = string.Empty;
            string s5 = string.Empty;
            string s6 = string.Empty;
            string s7 = string.Empty;
            string s8 = string.Empty;
            string sqr = string.Empty;
            try
            {
                // This sets a session variable before the following statements run and returns no
                // rows.
                s1 = "set my.sql_mode = '';";

                s2 = "select param_nm,param_cd from Nri_tds_mast where nature_of_pay in ( 'P','U');";

                // Only clients whose cm_entity_cd matches an entity_cd in entity_mstr produce a
                // row.
                s3 = "select entity_nm from client_mstr inner join entity_mstr on cm_entity_cd = entity_cd";

                s4 = "select stam_acct_stat, stam_acct_stat_descp from status_mast order by stam_acct_stat_descp";

                // s5 is the same query as s4, so the status list appears twice in the result.
                s5 = "select stam_acct_stat, stam_acct_stat_descp from status_mast order by stam_acct_stat_descp";

                s6 = "select property_type_name, PROPERTY_TYPE_CD from property_type_master";

                // Each appended piece starts with a space so words stay apart; the full text is
                // "select dpm_dpid,dpm_excsm_id from  dp_mstr  where left(dpm_dpid,2) <> 'IN'
                // group by dpm_excsm_id".
                s7 = "select dpm_dpid,dpm_excsm_id from ";

                // Drops any DP id whose first two characters are IN.
                s7 += " dp_mstr  where left(dpm_dpid,2) <> 'IN' ";

                s7 += " group by dpm_excsm_id";

                // Active nodes are unioned with a literal ALL row; FIELD(ncm_nodecd, 'ALL') is 1
                // for ALL and 0 for real nodes, so nodes N1 and N2 come first and ALL last. The
                // derived table needs its alias a.
                s8 = "select * from ( select ncm_nodecd, ncm_nodenm from node_cd_mast";

                s8 += " where ncm_actv = true union ";

                s8 += " select 'ALL', 'ALL' )a order by field(ncm_nodecd, 'ALL')";

                // The array order is the statement order in the combined text and must stay in
                // step with the eight AddCursor calls.
                sqr = DBHelper.QueryCreator(new string[] { s1, s2, s3, s4, s5, s6, s7, s8 });

                dbCommand = Database.GetSqlStringCommand(sqr);
                DBHelper.AddCursor(ref dbCommand, "guTmpQuery");
                DBHelper.AddCursor(ref dbCommand, "guTmpQuery1");
                DBHelper.AddCursor(ref dbCommand, "DatabaseName");
                DBHelper.AddCursor(ref dbCommand, "OCCUPATION");
                DBHelper.AddCursor(ref dbCommand, "INCOME");
                DBHelper.AddCursor(ref dbCommand, "REMUNERATION");
                DBHelper.AddCursor(ref dbCommand, "POLITICALLY_OPENLY");
                DBHelper.AddCursor(ref dbCommand, "NOMINATE_CD");
                // One execution returns all eight result sets; the command is disposed in finally
                // on success or failure.
                ds = Database.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return ds;
        }
    }
}
