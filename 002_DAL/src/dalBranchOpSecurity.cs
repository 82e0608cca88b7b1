/*
 * Holds the connection plumbing and most reads and writes of dalBranchOpSecurity for operator
 * branches, brokers, sub-branches, machine details and user parameters. The constructor sets db
 * and prepares the oldclasslibrary instance that the FTP and Oracle-transaction path in
 * Getantivirusfromftpserver uses later. Most read methods build SQL text scoped to
 * m_currUser.FirmNumber, pass it through DBHelper.QueryCreator and AddCursor, switch Oracle
 * commands to bind by name, and bind the operator once as :tcoperator. The three update methods
 * reassign db, write an option-history entry, run a MERGE, a DELETE or a stored procedure, and
 * return "Updated" or the exception message.
 */
using ftpservertransfer;
using System;
using System.Data;
using System.Data.SqlClient;
using Ldcommon;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.Sql;
using System.Data.SqlTypes;
using System.ServiceModel;
using System.IO;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalBranchOpSecurity : DalDispose
    {
        /// <summary>
        /// Enterprise Library database on which the SQL and stored-procedure commands are created;
        /// the update methods replace it with a fresh DBHelper.GetDatabase result.
        /// </summary>
        private Database db;
        /// <summary>
        /// Last error text copied from oldclasslibrary.gcErrormessage during the FTP steps; it
        /// becomes an exception message whenever ErrorHelper.HasError accepts it.
        /// </summary>
        private string _sErrMsg;
        /// <summary>
        /// Shared helper instance. It is passed to Initconnection, to the FTP helpers and to
        /// Branchsecurity, and its gcErrormessage and gcConn are read after those calls.
        /// </summary>
        ldclasslibrary oldclasslibrary = null;
        private modUser m_currUser = null;
        #region Constructor
        /// <summary>
        /// The same ldclasslibrary instance is given to DBConnection.Initconnection here and kept
        /// in oldclasslibrary, whose gcConn later carries the transaction in
        /// Getantivirusfromftpserver.
        /// </summary>
        public dalBranchOpSecurity(modUser m_currUser)
        {
            oldclasslibrary = new ldclasslibrary();
            this.m_currUser = m_currUser;
            db = DBHelper.GetDatabase(m_currUser);
            string connectionString = DBConnection.Initconnection(m_currUser, oldclasslibrary);
        }
        #endregion

        /// <summary>
        /// Hides a logged value while still showing whether one was given. Null and "" come back
        /// unchanged; any other text, for example "PC-7" or even a single space, becomes "****".
        /// </summary>
        private static string MaskValue(string value)
        {
            return string.IsNullOrEmpty(value) ? value : "****";
        }

        /// <summary>
        /// Oracle commands bind parameters by position unless BindByName is set. The queries here
        /// repeat :tcoperator but add it only once, and IeuserUpdate adds its parameters in a
        /// different order than they appear in the text, so name binding is what lines them up.
        /// Commands of other providers are left untouched.
        /// </summary>
        private static void SetBindByName(DbCommand dbCommand)
        {
            OracleCommand oracleCommand = dbCommand as OracleCommand;
            if (oracleCommand != null)
            {
                oracleCommand.BindByName = true;
            }
        }

        public DataSet GetDBAUsers()
        {
            DataSet dsTemp = new DataSet();
            DbCommand dbCommand = null;
            string query = string.Empty;

            try
            {
                // The left outer joins keep every clusersmst row, with a null cuseralias or
                // ccounterdescription when no matching cltusermst or cltcountermst row exists for
                // the same firm. No firm condition is applied, so rows of every firm in clusersmst
                // are returned.
                query = @"Select a.*, b.cuseralias, c.ccounterdescription From clusersmst a Left Outer Join cltusermst b On a.cfirmnumber = b.cfirmnumber And a.cluserid = b.cluserid 
                            Left Outer Join cltcountermst c On a.cfirmnumber = c.cfirmnumber And a.ccounterid = c.ccounterid";
                // Rows without an alias sort after all aliased rows, because Oracle places nulls
                // last in ascending order.
                query += @" Order By b.cuseralias, a.creportdescription, c.ccounterdescription";

                string lcQuery = DBHelper.QueryCreator(query);
                dbCommand = db.GetSqlStringCommand(lcQuery);
                DBHelper.AddCursor(ref dbCommand, "rCursor");
                dsTemp = db.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return dsTemp;
        }

        public DataTable GetDBAUserDetails(string tcFirmnumber,string tcOperator)
        {
            DataTable dsTemp = new DataTable();
            DbCommand dbCommand = null;
            string query = string.Empty;

            try
            {
                // No DbCommand is created here. The table comes from Branchsecurity on a new
                // Ldcommon.ldclasslibrary that receives the field instance, and the error text is
                // read back from that field instance.
                string lcErrMsg = DBConnection.Initconnection(m_currUser, oldclasslibrary);
                Ldcommon.ldclasslibrary ldclasslibrary = new Ldcommon.ldclasslibrary();
                dsTemp = ldclasslibrary.Branchsecurity(tcFirmnumber, "", oldclasslibrary);
                lcErrMsg = oldclasslibrary.gcErrormessage;
                // A null table becomes a FaultException carrying gcErrormessage, which a WCF
                // client receives as a fault; an empty but non-null table is returned as is.
                if (dsTemp == null)
                {
                    throw new FaultException(oldclasslibrary.gcErrormessage);
                }
                return dsTemp;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }
        }

        public DataSet GetSoftwarType()
        {
            DataSet dsTemp = new DataSet();
            DbCommand dbCommand = null;
            string query = string.Empty;

            try
            {
                // The session user only gates the result. The innermost scalar subquery yields the
                // UserId when that user exists in the firm, and the next yields the firm number.
                // The software-type list then comes from every CLUSERMST row of that firm whose
                // CCATEGORY is not 'I'. If the user row is missing, the scalar is NULL, = NULL
                // matches nothing, and the DataSet is empty. Rows with a NULL CCATEGORY drop out
                // as well, since NOT IN is unknown for NULL. Every returned code is marked
                // CSELECTED 'Y'.
                query = @"SELECT DISTINCT CDESCRIPTION,CCATEGORY,CCODE,CROWID, 'Y' AS CSELECTED FROM LDCOMMON.GENCODEMST WHERE CFIELDNAME='LDSOFTWARETYPE' AND CDATATYPE='C' AND CCODE IN ";
                query += @"(SELECT CSOFTWARETYPE FROM CLUSERMST WHERE CCATEGORY NOT IN ('I') AND CFIRMNUMBER = ";
                query += @"(SELECT DISTINCT CFIRMNUMBER FROM CLUSERMST WHERE CFIRMNUMBER  IN ('" + m_currUser.FirmNumber + "') AND CLUSERID = ";
                query += @"(SELECT DISTINCT CLUSERID FROM CLUSERMST WHERE CFIRMNUMBER = '" + m_currUser.FirmNumber + "' AND CLUSERID = '" + m_currUser.UserId + "'";
                query += @")))";

                string lcQuery = DBHelper.QueryCreator(query);
                dbCommand = db.GetSqlStringCommand(lcQuery);
                DBHelper.AddCursor(ref dbCommand, "rCursor");
                dsTemp = db.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return dsTemp;
        }

        public DataSet GetIeBranch(string lcOperator)
        {
            DataSet dsTemp = new DataSet();
            DbCommand dbCommand = null;
            string query = string.Empty;

            try
            {
                // subbroker is '1' when some clbrokmst row names this row's cubranchmst branch as
                // its cbrokgroup, other than 'CASH'. The rownum=1 test keeps the scalar subquery
                // to one row, so several matches raise no error. With no cubranchmst match,
                // c.cbranchcode is NULL and the value is '0'.
                query = @"select a.cbranchcode, a.cname,a.crelationshipcode,u.cltype,u.cname2,csalescode,clduserid,  case 
                            when (select 1 from clbrokmst where c.cfirmnumber='" + m_currUser.FirmNumber + @"' and c.cbranchcode=cbrokgroup and cbrokgroup not in ('CASH') and rownum=1) = 1 then '1' else '0'
                            end as subbroker 
                            from clbrokmst a ,iesubbranchmst i,cltandbmst u,cubranchmst c where 
                            a.cbranchcode=i.cbranchcode(+) and u.cltcode(+)=a.cbranchcode and c.cbranchcode(+)=a.cbranchcode";
                // These tests carry no (+), so they filter after the outer joins. A branch needs
                // an iesubbranchmst row for the operator and a cltandbmst row of type 'I' to
                // appear.
                query += @" and  a.cfirmnumber='" + m_currUser.FirmNumber + @"' and i.cloginid=:tcoperator and u.cltype='I'  Union ";
                // UNION, unlike UNION ALL, removes rows produced by both halves, and the final
                // order by cname2 sorts the combined result.
                query += @"Select a.cbranchcode cbranchcode, a.cname, a.crelationshipcode,u.cltype cltype,u.cname2,csalescode,clduserid,  case 
                            when (select 1 from clbrokmst where c.cfirmnumber='" + m_currUser.FirmNumber + @"' and c.cbranchcode=cbrokgroup and cbrokgroup not in ('CASH') and rownum=1) = 1 then '1' else '0'
                            end as subbroker  From clbrokmst a ,iesubbranchmst i,cltandbmst u,cubranchmst c where ";
                query += @"a.cfirmnumber='" + m_currUser.FirmNumber + @"' and i.cloginid=:tcoperator and i.cbranchcode(+)='000' and u.cltcode(+)=a.cbranchcode and u.cltype='I' and c.cbranchcode(+)=a.cbranchcode  order by cname2";

                string lcQuery = DBHelper.QueryCreator(query);
                dbCommand = db.GetSqlStringCommand(lcQuery);
                DBHelper.AddCursor(ref dbCommand, "rCursor");
                SetBindByName(dbCommand);
                // One parameter feeds both :tcoperator occurrences; this works because
                // SetBindByName ran first.
                db.AddInParameter(dbCommand, "tcoperator", DbType.String, lcOperator);
                dsTemp = db.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return dsTemp;
        }

        public DataSet GetIeBrok(string lcOperator)
        {
            DataSet dsTemp = new DataSet();
            DbCommand dbCommand = null;
            string query = string.Empty;

            try
            {
                // The first half returns active brokers (cactivestatus 'Y') that have an iebrokmst
                // assignment for the operator. editable is '', which Oracle evaluates as NULL.
                query = @"select i.cfirmnumber,i.cbrokcode,c.cname as cbrokname,i.cloginid,''as editable,c.cactivestatus as cactivestatus  from iebrokmst i,clbrokmst c
                            where i.cfirmnumber(+)=c.cfirmnumber and i.cbrokcode(+)=c.cbranchcode and
                            c.cfirmnumber='" + m_currUser.FirmNumber + "' and i.cloginid=:tcoperator and c.cactivestatus='Y'";
                // The second half adds the operator's inactive brokers, except those whose code is
                // a cubranchmst branch with cchargelocked 0, 2 or 3. The halves split on 'Y'
                // versus <>'Y', so no broker appears in both, and a broker with NULL cactivestatus
                // appears in neither.
                query += @" UNION ALL select i.cfirmnumber, i.cbrokcode, c.cname as cbrokname, i.cloginid, ''as editable, c.cactivestatus as cactivestatus from iebrokmst i, clbrokmst c 
                            where i.cfirmnumber(+) = c.cfirmnumber and i.cbrokcode(+) = c.cbranchcode and c.cfirmnumber = '" + m_currUser.FirmNumber + "' and i.cloginid = :tcoperator and c.cactivestatus<>'Y' and i.cbrokcode is not null ";
                // The trailing order by cbrokcode sorts the whole UNION ALL, not just the second
                // half.
                query += @" and c.cbranchcode not in (select u.cbranchcode From cubranchmst u Where CFIRMNUMBER = '" + m_currUser.FirmNumber + "' and cchargelocked in ('0','2','3') ) order by cbrokcode ";

                string lcQuery = DBHelper.QueryCreator(query);
                dbCommand = db.GetSqlStringCommand(lcQuery);
                DBHelper.AddCursor(ref dbCommand, "rCursor");
                SetBindByName(dbCommand);
                db.AddInParameter(dbCommand, "tcoperator", DbType.String, lcOperator);
                dsTemp = db.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return dsTemp;
        }

        public DataSet GetBrokMast(string lcOperator)
        {
            DataSet dsTemp = new DataSet();
            DbCommand dbCommand = null;
            string query = string.Empty;

            try
            {
                // Each literal-only arm emits one fixed row per clusersmst record of this firm and
                // operator that passes its test. Each arm tests a flag column and, in some arms,
                // also uses strpos to find a comma-wrapped code in csubbranchmanger or
                // cuserbranch. Labels and codes are literals carried straight into the result.
                query = @"select ' ' as cbranchname,' ' as cactivestatus,'     Level-3[ID:500]       Survillence' as cname,'057999' as cbranchcode,' ' as cnsdlparty,' ' as cdpparty, '0' as csystemhold,   '0' as cusedispinst,'0' as cusedispinstphysical,'Y' as cfirstattach
                            from clusersmst where cfirmnumber = '" + m_currUser.FirmNumber + @"' and cluserid = :tcoperator and (ntaskmanagerprofitlossaccess =1  and strpos(csubbranchmanger,',057999,')>0)";
                query += @" union all
                             select ' ' as cbranchname,' ' as cactivestatus,'Level-1[ID:456]    Per Trade Brokerage,Profit/Loss(MTM),Zone-wise Analyser' as cname,'056999' as cbranchcode,' ' as cnsdlparty,' ' as cdpparty,'0' as csystemhold, '0' as cusedispinst,'0' as cusedispinstphysical,'Y' as cfirstattach
                             from clusersmst where cfirmnumber = '" + m_currUser.FirmNumber + @"' and cluserid = :tcoperator and ( NFUTURESPERTRADEBROKEAGEMARGIN =1)";
                query += @" union all
                             select ' ' as cbranchname,' ' as cactivestatus,'Level-2[ID:456]    Per Trade Brokerage,Profit/Loss(MTM),Zone-wise Analyser' as  cname,'056999' as cbranchcode,' ' as cnsdlparty,' ' as cdpparty, '0' as csystemhold, '0' as cusedispinst,'0' as cusedispinstphysical,'Y' as cfirstattach
                             from clusersmst where cfirmnumber = '" + m_currUser.FirmNumber + @"' and cluserid = :tcoperator and ( NFUTURESPERTRADEBROKEAGEMARGIN =1  and strpos(cuserbranch,',056999,')>0)";
                query += @" union all
                             select ' ' as cbranchname,' ' as cactivestatus,'Level-3[ID:2739]  On Actual Ledger: Newco Account' as  cname,'2736999' as cbranchcode ,' ' as cnsdlparty,' ' as cdpparty, '0' as csystemhold, '0' as cusedispinst,'0' as cusedispinstphysical,'Y' as cfirstattach
                             from clusersmst where cfirmnumber = '" + m_currUser.FirmNumber + @"' and cluserid = :tcoperator and ( (ncomplianceofficer =0 or ncomplianceofficer=2)  and strpos(csubbranchmanger,',2736999,')>0)";
                query += @" union all
                            select ' ' as cbranchname,' ' as cactivestatus,'Level-1[ID:181]    BOD Client-Horizon Group-Super Access' as  cname,'181060' as cbranchcode  ,' ' as cnsdlparty,' ' as cdpparty,'0' as csystemhold, '0' as cusedispinst,'0' as cusedispinstphysical,'Y' as cfirstattach
                             from clusersmst where cfirmnumber = '"+m_currUser.FirmNumber+@"' and cluserid = :tcoperator and (cbodreportsmodify = 1)";
                query += @" union all
                            select ' ' as cbranchname,' ' as cactivestatus,'Level-2[ID:181]    BOD Client-Horizon Group-Super Access' as  cname,'181060' as cbranchcode,' ' as cnsdlparty,' ' as cdpparty, '0' as csystemhold, '0' as cusedispinst,'0' as cusedispinstphysical,'Y' as cfirstattach
                             from clusersmst where cfirmnumber = '" + m_currUser.FirmNumber + @"' and cluserid = :tcoperator and ( cbodreportsmodify = 1 and strpos(cuserbranch,',181060,')>0)";
                query += @" union all
                          select ' ' as cbranchname,' ' as cactivestatus,'Level-1[ID:3]       Consolidated Statement To Brokers' as cname,'003999' as cbranchcode,' ' as cnsdlparty, ' ' as cdpparty, '0' as csystemhold,  '0' as cusedispinst,'0' as cusedispinstphysical,'Y' as cfirstattach
                            from clusersmst where cfirmnumber = '" + m_currUser.FirmNumber + @"' and cluserid = :tcoperator and (ngroupcosting = 1  and strpos(cuserbranch,',181060,')>0)";
                query += @" union all
                          select ' ' as cbranchname,' ' as cactivestatus,'Level-2[ID:3]       Consolidated Statement To Brokers' as  cname,'003999' as cbranchcode,' ' as cnsdlparty,' ' as cdpparty,'0' as csystemhold,  '0' as cusedispinst,'0' as cusedispinstphysical,'Y' as cfirstattach
                            from clusersmst where cfirmnumber = '" + m_currUser.FirmNumber + @"' and cluserid = :tcoperator and (ngroupcosting = 1 and strpos(cuserbranch,',056999,')>0)";
                query += @" union all
                             select ' ' as cbranchname,' ' as cactivestatus,'Level-4[ID:73]      Error In Settlement' as  cname,'057999' as cbranchcode,' ' as cnsdlparty,' ' as cdpparty,'0' as csystemhold,   '0' as cusedispinst,'0' as cusedispinstphysical,'Y' as cfirstattach from clusersmst
                            where cfirmnumber = '" + m_currUser.FirmNumber + @"' and cluserid = :tcoperator and (nexposuremarginreport =3 and strpos(csubbranchmanger,',057999,')>0)";
                query += @" union all
                            select ' ' as cbranchname,' ' as cactivestatus,'Level-5[ID:19]      Equity Spot Profit/Loss' as cname,'036999' as cbranchcode,' ' as cnsdlparty,' ' as cdpparty,'0' as csystemhold, '0' as cusedispinst,'0' as cusedispinstphysical,'Y' as cfirstattach
                             from clusersmst where cfirmnumber='"+ m_currUser.FirmNumber +@"' and cluserid = :tcoperator and ( ncomplianceofficer = 2  and strpos(csubbranchmanger,',036999,')>0)";
                query += @" union all
                           select ' ' as cbranchname,' ' as cactivestatus,'Level-1[ID:40]      Branch[SP]-Analysis Reports Modify' as cname,'040999' as cbranchcode ,' ' as cnsdlparty,' ' as cdpparty, '0' as csystemhold, '0' as cusedispinst,'0' as cusedispinstphysical,'Y' as cfirstattach
                             from clusersmst where cfirmnumber = '" + m_currUser.FirmNumber + @"' and cluserid = :tcoperator and ( cbranchreportspro=1)";
                query += @" union all
                            select ' ' as cbranchname,'Y' as cactivestatus,'Level-2[ID:40]      Branch[SP]-Analysis Reports Modify' as cname,'040999' as cbranchcode ,' ' as cnsdlparty,' ' as cdpparty, '0' as csystemhold, '0' as cusedispinst,'0' as cusedispinstphysical,'Y' as cfirstattach
                            from clusersmst where cfirmnumber = '" + m_currUser.FirmNumber + @"' and cluserid = :tcoperator and (cbranchreportspro=1 and strpos(cuserbranch,',040999,')>0)";
                query += @" union all select ' ' as cbranchname, (case when(case when t.cactivestatus='Y' then 1 else 2 end)>cactivestatus then 'Z' else t.cactivestatus end) as cactivestatus, ";

                // The derived rows encode activity as '1' when cubranchmst.cactivestatus is 'Y'
                // and '2' otherwise, and format cname as the group-limit name followed by its code
                // in brackets.
                query += @" t.cname||' ['||nvl(iebrokmst.cbrokcode,t.cbranchcode)||']' as cname,t.cbranchcode,t.cnsdlparty,t.cdpparty,csystemhold,0 as cusedispinst,0 as cusedispinstphysical,'Y' as cfirstattach 
                            from(select clgrplmt.cname || ' [' || cubranchmst.cgrouplimitcode || ']' as cname,cubranchmst.cbranchcode,cubranchmst.cnsdlparty,cubranchmst.cdpparty,(case when cubranchmst.cactivestatus='Y' then '1' else '2' end) as cactivestatus,cubranchmst.csystemhold from cubranchmst,clgrplmt where ";

                query += @" cubranchmst.cgrouplimitcode=clgrplmt.cgrouplimitcode and cubranchmst.cfirmnumber='" + m_currUser.FirmNumber + @"' and clgrplmt.cfirmnumber=cubranchmst.cfirmnumber

                            and (clgrplmt.cgrouplimitcode) IN (Select cgrouplimitcode cgrouplimitcode FROM clgrplmt WHERE
                            (cgrouplimitcode) IN (Select DISTINCT (CCOMPANYPARTY) cgrouplimitcode FROM cldptygrplst WHERE CFIRMNUMBER='" + m_currUser.FirmNumber + @"' 
                            AND CGROUPCODE IN (Select CGROUPCODE FROM cldptygrplst WHERE CFIRMNUMBER='" + m_currUser.FirmNumber + "' AND CCOMPANYPARTY IN ";

                // A TradeAllow of at most two characters selects the fixed company-party list
                // ('000054'). A longer value is turned into an IN condition by
                // DBHelper.addSqlINString. The same length test recurs in the later arms, so all
                // of them follow one choice. A null TradeAllow throws NullReferenceException here,
                // before any query runs.
                if (m_currUser.TradeAllow.Length <= 2)
                {
                    query += @"('000054'))) AND CFIRMNUMBER='" + m_currUser.FirmNumber + "') AND CFIRMNUMBER='" + m_currUser.FirmNumber + @"') and ";
                }
                else
                {
                    string tradeBranch = DBHelper.addSqlINString(m_currUser.TradeAllow);
                    query += @"(" + tradeBranch + @")))) AND CFIRMNUMBER='" + m_currUser.FirmNumber + "') AND CFIRMNUMBER='" + m_currUser.FirmNumber + @"') and ";
                }

                // A group limit passes when it has no relationship code, or when its
                // CRELATIONSHIPCODES equals the operator's non-blank CRELATIONSHIPCODE. That
                // subquery must return at most one row, or Oracle raises an error.
                query += @" (clgrplmt.CRELATIONSHIPCODES=(Select CRELATIONSHIPCODE from clusersmst where cluserid=:tcoperator and cfirmnumber='" + m_currUser.FirmNumber + "' and trim(CRELATIONSHIPCODE) is not null)";
                query += @" OR clgrplmt.CRELATIONSHIPCODES IS NULL OR clgrplmt.CRELATIONSHIPCODES='') ";

                query += @" union all
                            select clgrplmt.cname || ' [' || cubranchmst.cgrouplimitcode || ']' as cname,cubranchmst.cbranchcode,cubranchmst.cnsdlparty,cubranchmst.cdpparty,

                            (case when cubranchmst.cactivestatus='Y' then '1' else '2' end) as cactivestatus,cubranchmst.csystemhold from cubranchmst,clgrplmt where";

                // This derived arm takes group limits linked to the operator through
                // ccndycloginlmt rows with colmheadingcode '000054' or through cldptylogin rows
                // with that company party. The UNION inside the subquery merges the two sources.
                query += @" cubranchmst.cgrouplimitcode=clgrplmt.cgrouplimitcode and cubranchmst.cfirmnumber='" + m_currUser.FirmNumber + @"' and clgrplmt.cfirmnumber=cubranchmst.cfirmnumber
                            
                            and (clgrplmt.cgrouplimitcode) IN (Select cgrouplimitcode cgrouplimitcode FROM clgrplmt WHERE (cgrouplimitcode) IN (Select DISTINCT (ccompanyparty) cgrouplimitcode FROM ccndycloginlmt WHERE cfirmnumber='" + m_currUser.FirmNumber + "' and cloginid = :tcoperator AND colmheadingcode='000054'";

                query += @" UNION Select DISTINCT (ccompanyparty) cgrouplimitcode FROM cldptylogin WHERE cfirmnumber='" + m_currUser.FirmNumber + "' and cloginid = :tcoperator AND ccompanyparty in ('000054')))";

                if (m_currUser.TradeAllow.Length > 2)
                { 
                    // Replace rewrites cbranchcode in the generated IN text to
                    // clgrplmt.cgrouplimitcode, so the same TradeAllow list filters group-limit
                    // codes; a short TradeAllow adds no filter here.
                    string tradeBranch = DBHelper.addSqlINString(m_currUser.TradeAllow).Replace("cbranchcode", "clgrplmt.cgrouplimitcode");
                    query += @" AND (" + tradeBranch + "))";
                }

                // Branches that the operator holds in cldptylogin for company party '000054', but
                // not in cldppylogin, are excluded through NOT IN over the MINUS result.
                query += @" AND clgrplmt.cfirmnumber='" + m_currUser.FirmNumber + "' and cubranchmst.cbranchcode NOT IN (select cbranchcode from ";
                query += @" (Select cbranchcode from cldptylogin where cfirmnumber='" + m_currUser.FirmNumber + "' and cloginid=:tcoperator and ccompanyparty='000054' ";
                query += @" MINUS select cbranchcode from cldppylogin where cfirmnumber='" + m_currUser.FirmNumber + "' and cloginid=:tcoperator))";
                query += @" and ((clgrplmt.CRELATIONSHIPCODES=(Select CRELATIONSHIPCODE from clusersmst where cluserid=:tcoperator and cfirmnumber='" + m_currUser.FirmNumber + "' and trim(CRELATIONSHIPCODE) is not null)";
                query += @" OR clgrplmt.CRELATIONSHIPCODES IS NULL OR clgrplmt.CRELATIONSHIPCODES=''))";


                query += @" union all";
                // The next arm lists brokers from ccndycloginlmt for company party '000054', with
                // the code in brackets and the same '1'/'2' activity encoding; DISTINCT drops
                // repeats across logins.
                query += @" select distinct clbrokmst.cname || ' [' || ccndycloginlmt.cbranchcode|| ']' as cname,  ccndycloginlmt.cbranchcode,' ' as cnsdlparty,' ' as cdpparty, (case when clbrokmst.cactivestatus='Y' then '1' else '2' end) as cactivestatus, '0' as csystemhold from ccndycloginlmt,clbrokmst where";
                query += @" clbrokmst.cbranchcode=ccndycloginlmt.cbranchcode and ccndycloginlmt.ccompanyparty='000054' ";
                query += @" and ccndycloginlmt.cfirmnumber='" + m_currUser.FirmNumber + @"' and clbrokmst.cfirmnumber=ccndycloginlmt.cfirmnumber and ccndycloginlmt.cbranchcode is not null";

                // With a short TradeAllow, this arm yields rows only when the operator's
                // clusersmst cname is 'Master' or 'Administrator'. With a longer one, it yields
                // rows only when cname is neither, and the TradeAllow list, retargeted to
                // ccndycloginlmt.cbranchcode, also applies.
                if (m_currUser.TradeAllow.Length <= 2)
                {
                    query += @" AND (select count('X') from clusersmst where cfirmnumber='" + m_currUser.FirmNumber + @"' and cluserid=:tcoperator and cname in ('Master','Administrator'))> 0 and ";
                }
                else
                {
                    query += @" AND (select count('X') from clusersmst where cfirmnumber='" + m_currUser.FirmNumber + @"' and cluserid=:tcoperator and cname not in ('Master','Administrator'))> 0 and ";
                    string tradeBranch = DBHelper.addSqlINString(m_currUser.TradeAllow).Replace("cbranchcode", "ccndycloginlmt.cbranchcode");
                    query += @"(" + tradeBranch + ") and ";
                }

                // Rows belonging to the operator, or to any user listed in csubbrokermst for the
                // firm, qualify.
                query += @" (ccndycloginlmt.cloginid = :tcoperator or ccndycloginlmt.cloginid in (select cluserid from csubbrokermst where cfirmnumber='" + m_currUser.FirmNumber + @"') )";

                query += @" union all";
                // The last arm repeats this pattern over brokpermission, joined to clbrokmst by
                // firm and branch and to ccndycloginlmt only through the shared company party.
                query += @" select distinct clbrokmst.cname || ' [' || brokpermission.cbranchcode|| ']' as cname,  brokpermission.cbranchcode,' ' as cnsdlparty,' ' as cdpparty, (case when clbrokmst.cactivestatus='Y' then '1' else '2' end) as cactivestatus, '0' as csystemhold from ccndycloginlmt,clbrokmst,brokpermission where";
                query += @" clbrokmst.cfirmnumber=brokpermission.cfirmnumber and clbrokmst.cbranchcode=brokpermission.cbranchcode and brokpermission.ccompanyparty='000054'  and ccndycloginlmt.ccompanyparty=brokpermission.ccompanyparty  ";
                query += @" and brokpermission.cfirmnumber='" + m_currUser.FirmNumber + @"' ";

                if (m_currUser.TradeAllow.Length <= 2)
                {
                    query += @" AND (select count('X') from clusersmst where cfirmnumber='" + m_currUser.FirmNumber + @"' and cluserid=:tcoperator and cname in ('Master','Administrator'))> 0 and ";
                }
                else
                {
                    query += @" AND (select count('X') from clusersmst where cfirmnumber='" + m_currUser.FirmNumber + @"' and cluserid=:tcoperator and cname not in ('Master','Administrator'))> 0 and ";
                    string tradeBranch = DBHelper.addSqlINString(m_currUser.TradeAllow).Replace("cbranchcode", "brokpermission.cbranchcode");
                    query += @"(" + tradeBranch + ") and ";
                }
                query += @" (brokpermission.cloginid = :tcoperator or brokpermission.cloginid in (select cluserid from csubbrokermst where cfirmnumber='" + m_currUser.FirmNumber + @"'))";

                // Applies to the whole union, so fixed rows and branch rows are sorted together by
                // cname.
                query += @" order by cname";

                string lcQuery = DBHelper.QueryCreator(query);
                dbCommand = db.GetSqlStringCommand(lcQuery);
                DBHelper.AddCursor(ref dbCommand, "rCursor");
                SetBindByName(dbCommand);
                // Every :tcoperator in this text binds to this single parameter through name
                // binding.
                db.AddInParameter(dbCommand, "tcoperator", DbType.String, lcOperator);
                dsTemp = db.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return dsTemp;
        }

        public DataSet GetIeSubBranch(string lcOperator)
        {
            DataSet dsTemp = new DataSet();
            DbCommand dbCommand = null;
            string query = string.Empty;

            try
            {
                // Both halves need an iesubbranchmst row for the operator, since the cloginid test
                // has no (+). The first half returns all of them with editable '' (NULL in
                // Oracle); the second returns only branch '000', with editable '0'. UNION compares
                // whole rows, so a '000' row matched in clbrokmst comes back twice, once with each
                // editable value.
                query = @"Select i.cfirmnumber,i.cbranchcode,cname as cbranchname,i.cloginid,'' as editable from iesubbranchmst i,clbrokmst c 
                            Where i.cfirmnumber(+) = c.cfirmnumber and i.cbranchcode(+) = c.cbranchcode
                            and c.cfirmnumber = '" + m_currUser.FirmNumber + "' and i.cloginid=:tcoperator Union ";
                query += @" Select i.cfirmnumber,i.cbranchcode,cname as cbranchname,i.cloginid,'0' as editable from iesubbranchmst i,clbrokmst c 
                            Where i.cfirmnumber(+) = c.cfirmnumber and i.cbranchcode(+) = c.cbranchcode and c.cfirmnumber = '" + m_currUser.FirmNumber + "' ";
                query += @" And i.cloginid=:tcoperator And i.cbranchcode='000'";

                string lcQuery = DBHelper.QueryCreator(query);
                dbCommand = db.GetSqlStringCommand(lcQuery);
                DBHelper.AddCursor(ref dbCommand, "rCursor");
                SetBindByName(dbCommand);
                db.AddInParameter(dbCommand, "tcoperator", DbType.String, lcOperator);
                dsTemp = db.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return dsTemp;
        }

        private void Getantivirusfromftpserver(string fileName, GetDirPath ToutputLocation)
        {
            // The string is split on '|', and only the first piece is used, both as the upload
            // name and as TCPATH; for example, "Antivirus.zip|x" uses "Antivirus.zip".
            string[] filename = fileName.Split('|');
            // The upload source is the download path plus that name. A failure reported through
            // gcErrormessage stops the method before any database work.
            WebRequestput.Serverfileupload("", bllBase.getDownloadPath() + filename[0], filename[0], oldclasslibrary);
            _sErrMsg = oldclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(_sErrMsg))
                throw new Exception(_sErrMsg);

            string lcErrMsg;
            string lcfilepath;
            string lcfilename;
            // The transaction runs on the connection held by oldclasslibrary, not on db.
            OracleTransaction tran = oldclasslibrary.gcConn.BeginTransaction();
            OracleCommand cmd = oldclasslibrary.gcConn.CreateCommand();
            cmd.CommandText = "LD.GETANTIVIRUSRECORD";
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Transaction = tran;
                     
            cmd.Parameters.Add(new OracleParameter("TCFIRMNO", OracleDbType.NVarchar2)).Value = m_currUser.FirmNumber;
            // Only the first four characters of FinancialYear are sent; a shorter value throws
            // ArgumentOutOfRangeException before the procedure runs.
            cmd.Parameters.Add(new OracleParameter("TCYEAR", OracleDbType.NVarchar2)).Value = m_currUser.FinancialYear.Substring(0, 4);
            cmd.Parameters.Add(new OracleParameter("TCPATH", OracleDbType.NVarchar2)).Value = filename[0];
            cmd.Parameters.Add(new OracleParameter("TCLOCATION", OracleDbType.NVarchar2)).Value = ToutputLocation.DirPath;
           
            OracleParameter lcFileName1 = new OracleParameter();
            OracleParameter lcFilePath = new OracleParameter();

            // lcFileName1 holds output TCFILENAME2 and lcFilePath holds TCFILENAME1, so lcfilepath
            // below comes from TCFILENAME1 and lcfilename from TCFILENAME2. Sizes of 2000 and 100
            // characters bound what the procedure can return.
            lcFileName1 = new OracleParameter("TCFILENAME2", OracleDbType.NVarchar2, 2000);
            lcFileName1.Direction = ParameterDirection.Output;
            OracleParameter lcFilename2file = cmd.Parameters.Add(lcFileName1);
            lcFilePath = new OracleParameter("TCFILENAME1", OracleDbType.NVarchar2, 2000);
            lcFilePath.Direction = ParameterDirection.Output;
            OracleParameter lcFilename1file = cmd.Parameters.Add(lcFilePath);          
            OracleParameter lcError = cmd.Parameters.Add(new OracleParameter("TCOUTPUTERR", OracleDbType.NVarchar2, 100));
            lcError.Direction = ParameterDirection.Output;
          
            int i = cmd.ExecuteNonQuery();
            // The commit happens right after execution, before TCOUTPUTERR is read, so the
            // procedure's changes stay committed even when it reports an error.
            tran.Commit();

            lcfilepath = Convert.ToString(lcFilePath.Value).Trim();
            lcfilename = Convert.ToString(lcFileName1.Value).Trim();
            lcErrMsg = Convert.ToString(lcError.Value).Trim();

            // A blank TCFILENAME1 means nothing is downloaded. Otherwise the first file is
            // fetched, and the second only when gcErrormessage afterwards starts with "SC". Any
            // other outcome of the first download, including an empty message, skips the second
            // file without throwing.
            if (!string.IsNullOrWhiteSpace(lcfilepath))
            {
                WebRequestput.Serverfiledownload("", lcfilepath, "", bllBase.getDownloadPath() + lcfilepath, oldclasslibrary);
                _sErrMsg = oldclasslibrary.gcErrormessage;
                if (!string.IsNullOrWhiteSpace(_sErrMsg) && _sErrMsg.Substring(0, 2) == "SC")
                {
                    WebRequestput.Serverfiledownload("", lcfilename, "", bllBase.getDownloadPath() + lcfilename, oldclasslibrary);
                    _sErrMsg = oldclasslibrary.gcErrormessage;                      
                    if (ErrorHelper.HasError(_sErrMsg))
                        throw new Exception(_sErrMsg);
                }
                else
                    lcfilepath = "";
            }
            // The procedure's own error text is checked last, after any downloads, and raised as a
            // plain Exception.
            if (ErrorHelper.HasError(lcErrMsg))
                throw new Exception(lcErrMsg);
        }

        /// <summary>
        /// An operator string containing "Antivirus" first runs the FTP and procedure step, and any
        /// exception there ends the call before the query. The same whole string, separators
        /// included, is then bound as :tcoperator.
        /// </summary>
        public DataSet GetMachconfigure(string lcOperator, GetDirPath tcOutputLocation)
        {
            if (lcOperator.Contains("Antivirus"))
            {
                Getantivirusfromftpserver(lcOperator, tcOutputLocation);
            }
            DataSet dsTemp = new DataSet();
            DbCommand dbCommand = null;
            string query = string.Empty;
            try
            {
                string view_Operatoridmanagement = "View";
                int Option = 849;
                // History is recorded as a "View" entry before the query runs, so a failing query
                // still leaves one.
                new dalLDClassLibrary(m_currUser).OptionHistory(m_currUser.FirmNumber, view_Operatoridmanagement, Option, m_currUser.IpAddress, "", "", 0, true, 1);

                // Returns every IEMACHINFO column for the firm and login, the same row that
                // IeuserUpdate's MERGE writes.
                query = @"SELECT * FROM IEMACHINFO WHERE CFIRMNUMBER ='" + m_currUser.FirmNumber + "'";
                query += @" AND CLOGINID = :tcoperator";

                string lcQuery = DBHelper.QueryCreator(query);
                dbCommand = db.GetSqlStringCommand(lcQuery);
                DBHelper.AddCursor(ref dbCommand, "rCursor");
                SetBindByName(dbCommand);
                db.AddInParameter(dbCommand, "tcoperator", DbType.String, lcOperator);
                dsTemp = db.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return dsTemp;
        }

        public DataSet GetSubCodesDetails(string lcOperator)
        {
            DataSet dsTemp = new DataSet();
            DbCommand dbCommand = null;
            string query = string.Empty;

            try
            {
                // Only subgroup codes 004, 005, 007 and 008 are read. CSELECTED is 'Y' for rows
                // whose cloginid equals the operator and 'N' for all others, including a NULL
                // cloginid, so other logins' rows still come back. flag is the upper-cased first
                // character of CCODEDESCRIP, NULL when that column is NULL.
                query = @" SELECT style,family, subfamily, level1name, level2name, systemdays, cloginid, CSELECTED, UPPER(SUBSTR(T2.CCODEDESCRIP,1,1)) AS flag FROM";
                query += @" (SELECT CARCHIVEPATH AS style,cgrpcode AS family , csubgrpcode AS subfamily , cgrpname AS level1name,  csubname AS level2name,NSETTLEMENT AS systemdays, cloginid, (CASE WHEN cloginid = :tcoperator THEN 'Y' ELSE 'N' END) CSELECTED  FROM SUBGROUPMST";
                query += @" WHERE csubgrpcode IN ('004','005','007','008')  AND cfirmnumber = '" + m_currUser.FirmNumber + "' ORDER BY CCLASSIFICATIONID ) T1 , GENCODEMST T2";
                query += @" WHERE T1.CARCHIVEPATH = T2.CCODE(+) AND CFIELDNAME = 'LDSOFTWARETYPE' and t2.cfirmnumber(+)='" + m_currUser.FirmNumber + "'";

                string lcQuery = DBHelper.QueryCreator(query);
                dbCommand = db.GetSqlStringCommand(lcQuery);
                DBHelper.AddCursor(ref dbCommand, "rCursor");
                SetBindByName(dbCommand);
                db.AddInParameter(dbCommand, "tcoperator", DbType.String, lcOperator);
                dsTemp = db.ExecuteDataSet(dbCommand);

            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return dsTemp;
        }

        public string IeuserUpdate(Machconfigure vUserBranchParm, string lcOperator)
        {
            string returnValue = null;
            db = DBHelper.GetDatabase(m_currUser);
            DbCommand dbCommand = null;
            string query = string.Empty;

            try
            {
                // The inner try turns every failure, from the history call or the MERGE, into the
                // returned message; the outer finally only disposes the command.
                try
                {
                    // Chooses CPRODUCT: a fixed tag when the operator's CLUSERMST row has the
                    // tested product code and sysdate falls inside its licence dates, bounds
                    // included; otherwise '', which Oracle treats as NULL. No matching row also
                    // gives ''. More than one row raises an error that the catch returns as the
                    // message.
                    string IGATEPROD = @"(case when
                    (SELECT case when sysdate >=clicensestartdate and sysdate <=clicenseexpirydate and cproductcode = 'IGATE_PRODUCT' then 1 else 2 end
                    FROM CLUSERMST WHERE CFIRMNUMBER ='" + m_currUser.FirmNumber+ @"' AND  CLOGINID=:tcoperator) =1 then 'IGATE' else '' end)";

                    // The MERGE keys on firm number and login. An existing IEMACHINFO row has its
                    // hardware columns overwritten; otherwise a new row is inserted. CPRODUCT is
                    // set only on insert and kept on update, and clicensenumber is always a single
                    // space.
                    query = @" Merge Into IEMACHINFO D Using (Select :tcfirmnumber cfirmnumber,";
                    query += @" :tcoperator cloginid,:tccomputername ccomputername,' ' clicensenumber,";
                    query += @":tcdnsserveripaddress CDNSSERVERIPADDRESS,:tcmacaddress CMACADDRESS,";
                    query += @":tcfloppydriveno CFLOPPYDRIVENO,:tnprocessorspeed NPROCESSORSPEED,";
                    query += @":tcnetworkcarddescription CNETWORKCARDDESCRIPTION, :tnlargediskspace NLARGEDISKSPACE,:tnmemorysize NMEMORYSIZE,";
                    query += @":tnostype NOSTYPE,:tnosversion NOSVERSION,:tnosbuild NOSBUILD,:tndrivecapacity NDRIVECAPACITY,";
                    query += @":tnlogicaldrivecapacity NLOGICALDRIVECAPACITY,:tncdrompresent NCDROMPRESENT,:tcbiosversion CBIOSVERSION,";
                    query += @":tcbiosvendor CBIOSVENDOR,:tcbiosdate CBIOSDATE,:tcipaddress CIPADDRESS,";
                    query += @":tcmotherboardmanufacturer CMOTHERBOARDMANUFACTURER,:tcmainboardname CMAINBOARDNAME,:tcmainboardversion CMAINBOARDVERSION, ";
                    query += @":tcmainboardserialno CMAINBOARDSERIALNO," + IGATEPROD + " AS CPRODUCT  " + @" From Dual) F On ";
                    query += @"(D.cfirmnumber = F.cfirmnumber And D.cloginid = F.cloginid) When Matched Then";
                    query += @" Update Set ccomputername = F.ccomputername,clicensenumber = F.clicensenumber,CDNSSERVERIPADDRESS = F.CDNSSERVERIPADDRESS,";
                    query += @"CMACADDRESS = F.CMACADDRESS, CFLOPPYDRIVENO = F.CFLOPPYDRIVENO,NPROCESSORSPEED = F.NPROCESSORSPEED,CNETWORKCARDDESCRIPTION = F.CNETWORKCARDDESCRIPTION,";
                    query += @"NLARGEDISKSPACE = F.NLARGEDISKSPACE, NMEMORYSIZE = F.NMEMORYSIZE,NOSTYPE = F.NOSTYPE,NOSVERSION = F.NOSVERSION,NOSBUILD = F.NOSBUILD,";
                    query += @"NDRIVECAPACITY = F.NDRIVECAPACITY,NLOGICALDRIVECAPACITY = F.NLOGICALDRIVECAPACITY,NCDROMPRESENT = F.NCDROMPRESENT,CBIOSVERSION = F.CBIOSVERSION,";
                    query += @"CBIOSVENDOR = F.CBIOSVENDOR,CBIOSDATE = F.CBIOSDATE,CIPADDRESS = F.CIPADDRESS,CMOTHERBOARDMANUFACTURER = F.CMOTHERBOARDMANUFACTURER,";
                    query += @"CMAINBOARDNAME = F.CMAINBOARDNAME,CMAINBOARDVERSION = F.CMAINBOARDVERSION,CMAINBOARDSERIALNO = F.CMAINBOARDSERIALNO WHEN NOT Matched Then Insert";
                    query += @"(cfirmnumber,cloginid,ccomputername,clicensenumber,CDNSSERVERIPADDRESS,CMACADDRESS,CFLOPPYDRIVENO,NPROCESSORSPEED,";
                    query += @"CNETWORKCARDDESCRIPTION,NLARGEDISKSPACE,NMEMORYSIZE,NOSTYPE,NOSVERSION,NOSBUILD,NDRIVECAPACITY,NLOGICALDRIVECAPACITY,NCDROMPRESENT,CBIOSVERSION,";
                    query += @"CBIOSVENDOR,CBIOSDATE,CIPADDRESS,CMOTHERBOARDMANUFACTURER,CMAINBOARDNAME,CMAINBOARDVERSION,CMAINBOARDSERIALNO,CPRODUCT) Values(F.cfirmnumber,F.cloginid,F.ccomputername,";
                    query += @"F.clicensenumber,F.CDNSSERVERIPADDRESS,F.CMACADDRESS,F.CFLOPPYDRIVENO,F.NPROCESSORSPEED,F.CNETWORKCARDDESCRIPTION,F.NLARGEDISKSPACE,F.NMEMORYSIZE,";
                    query += @"F.NOSTYPE,F.NOSVERSION,F.NOSBUILD,F.NDRIVECAPACITY,F.NLOGICALDRIVECAPACITY,F.NCDROMPRESENT,F.CBIOSVERSION,F.CBIOSVENDOR,F.CBIOSDATE,F.CIPADDRESS,";
                    query += @"F.CMOTHERBOARDMANUFACTURER,F.CMAINBOARDNAME,F.CMAINBOARDVERSION,F.CMAINBOARDSERIALNO,F.CPRODUCT) ";

                    dbCommand = db.GetSqlStringCommand(query);
                    SetBindByName(dbCommand);
                    db.AddInParameter(dbCommand, "tcoperator", DbType.String, lcOperator);
                    // The firm comes from the model's CFIRMNUMBER, whereas the CPRODUCT subquery
                    // uses m_currUser.FirmNumber.
                    db.AddInParameter(dbCommand, "tcfirmnumber", DbType.String, Convert.ToString(vUserBranchParm.CFIRMNUMBER));
                    db.AddInParameter(dbCommand, "tccomputername", DbType.String, Convert.ToString(vUserBranchParm.CCOMPUTERNAME));
                    db.AddInParameter(dbCommand, "tcdnsserveripaddress", DbType.String, Convert.ToString(vUserBranchParm.CDNSSERVERIPADDRESS));
                    db.AddInParameter(dbCommand, "tcmacaddress", DbType.String, Convert.ToString(vUserBranchParm.CMACADDRESS));
                    db.AddInParameter(dbCommand, "tcfloppydriveno", DbType.String, Convert.ToString(vUserBranchParm.CFLOPPYDRIVENO));
                    // Numeric fields are sent as their ToString text with DbType.String, leaving
                    // any conversion to the column type to the database.
                    db.AddInParameter(dbCommand, "tnprocessorspeed", DbType.String, vUserBranchParm.NPROCESSORSPEED.ToString());
                    db.AddInParameter(dbCommand, "tcnetworkcarddescription", DbType.String, Convert.ToString(vUserBranchParm.CNETWORKCARDDESCRIPTION));
                    db.AddInParameter(dbCommand, "tnlargediskspace", DbType.String, vUserBranchParm.NLARGEDISKSPACE.ToString());
                    db.AddInParameter(dbCommand, "tnmemorysize", DbType.String, vUserBranchParm.NMEMORYSIZE.ToString());
                    db.AddInParameter(dbCommand, "tnostype", DbType.String, vUserBranchParm.NOSTYPE.ToString());
                    db.AddInParameter(dbCommand, "tnosversion", DbType.String, vUserBranchParm.NOSVERSION.ToString());
                    db.AddInParameter(dbCommand, "tnosbuild", DbType.String, vUserBranchParm.NOSBUILD.ToString());
                    db.AddInParameter(dbCommand, "tndrivecapacity", DbType.String, vUserBranchParm.NDRIVECAPACITY.ToString());
                    db.AddInParameter(dbCommand, "tnlogicaldrivecapacity", DbType.String, vUserBranchParm.NLOGICALDRIVECAPACITY.ToString());
                    db.AddInParameter(dbCommand, "tncdrompresent", DbType.String, vUserBranchParm.NCDROMPRESENT.ToString());
                    db.AddInParameter(dbCommand, "tcbiosversion", DbType.String, Convert.ToString(vUserBranchParm.CBIOSVERSION));
                    db.AddInParameter(dbCommand, "tcbiosvendor", DbType.String, Convert.ToString(vUserBranchParm.CBIOSVENDOR));
                    db.AddInParameter(dbCommand, "tcbiosdate", DbType.String, Convert.ToString(vUserBranchParm.CBIOSDATE));
                    db.AddInParameter(dbCommand, "tcipaddress", DbType.String, Convert.ToString(vUserBranchParm.CIPADDRESS));
                    db.AddInParameter(dbCommand, "tcmotherboardmanufacturer", DbType.String, Convert.ToString(vUserBranchParm.CMOTHERBOARDMANUFACTURER));
                    db.AddInParameter(dbCommand, "tcmainboardname", DbType.String, Convert.ToString(vUserBranchParm.CMAINBOARDNAME));
                    db.AddInParameter(dbCommand, "tcmainboardversion", DbType.String, Convert.ToString(vUserBranchParm.CMAINBOARDVERSION));
                    db.AddInParameter(dbCommand, "tcmainboardserialno", DbType.String, Convert.ToString(vUserBranchParm.CMAINBOARDSERIALNO));
                    string view_Operatoridmanagement = "Delete";
                    int Option = 849;
                    // History is written with the action text "Delete" before the MERGE executes,
                    // so it is recorded even if the MERGE fails.
                    new dalLDClassLibrary(m_currUser).OptionHistory(m_currUser.FirmNumber, view_Operatoridmanagement, Option, m_currUser.IpAddress, "", "", 0, true, 1);

                    int lnResult = db.ExecuteNonQuery(dbCommand);
                    // Returns "Updated" whether the MERGE updated a row or inserted one.
                    returnValue = "Updated";
                }
                catch (Exception ex)
                {
                    returnValue = ex.Message;
                }
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return returnValue;
        }

        public string IeSubBranchUpdate(string lcOperator, string lcBranchcode, string lcAllowldlogin)
        {
            string returnValue = null;
            db = DBHelper.GetDatabase(m_currUser);
            DbCommand dbCommand = null;
            string query = string.Empty;

            try
            {
                try
                {

                    // Removes the operator's assignment to one branch in the session firm, from
                    // the same table that GetIeSubBranch reads.
                    query = @"Delete From IESUBBRANCHMST Where CFIRMNUMBER = '" + m_currUser.FirmNumber + @"'";
                    query += @" And CLOGINID = :tcoperator And CBRANCHCODE = :tcbranchcode";

                    dbCommand = db.GetSqlStringCommand(query);
                    SetBindByName(dbCommand);
                    db.AddInParameter(dbCommand, "tcoperator", DbType.String, lcOperator);
                    db.AddInParameter(dbCommand, "tcbranchcode", DbType.String, lcBranchcode);
                    string view_Operatoridmanagement = "Delete";
                    int Option = 849;
                    // The history entry precedes the delete; if it throws, the catch returns its
                    // message and no row is removed.
                    new dalLDClassLibrary(m_currUser).OptionHistory(m_currUser.FirmNumber, view_Operatoridmanagement, Option, m_currUser.IpAddress, "", "", 0, true, 1);
                    int lnResult = db.ExecuteNonQuery(dbCommand);

                    // Returns "Updated" even when no row matched and nothing was deleted.
                    returnValue = "Updated";
                }
                catch (Exception ex)
                {
                    returnValue = ex.Message;
                }
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return returnValue;
        }

        public string UserBranchParm(string tcOperator, string tcAccountcodeprefix, int tnAllowldlogin, string tcBiosvendor, string tcBiosversion,
            int tnEntirebranch, string tcBranchcode, string tcComputername, string tcDnsserveripaddress, string tcFileextension, string tcFloppydriveno,
            string tcIpaddress, int tnIpfilter, string tcLogincreatedby, string tcMacaddress, string tcMainboardname, string tcMainboardserialno, string tcMainboardversion,
            string tcMotherboardmanufacturer, string tcNetworkcarddescription, int tnVpnLogin, string tcVpnLogin, DateTime tdBiosdate, int tnCdrompresent, int tnDealer,
            int tnDrivecapacity, int tnFamily, int tnIntroducer, int tnLargediskspace, int tnLddiet, int tnLogicaldrivecapacity, int tnMemorysize, int tnOsbuild,
            int tnOstype, int tnOsversion, int tnProcessorspeed, int tnRelationshipcode, int tnSubfamily, int tnSubho, int tnTeamleader, int tnStandardversion, string tcSoftwareType,
            string tcString, string tcString2, string tcFirmFilter, string tcBrokString, string tcEmail, string tcMobileno, string tcEmailpdf, string tcWhatsappPdf, int tnDealeraccesscontrol)
        {
            string returnValue = null;
            db = DBHelper.GetDatabase(m_currUser);
            DbCommand dbCommand = null;
            // The caller's tcLogincreatedby is replaced by the session UserName before logging and
            // binding.
            tcLogincreatedby=m_currUser.UserName;
            try
            {
                try
                {
                    string view_Operatoridmanagement = "Add Operators id ";
                    int Option = 849;
                    // The history entry comes first; if it throws, the catch returns its message
                    // and neither the log nor the procedure runs.
                    new dalLDClassLibrary(m_currUser).OptionHistory(m_currUser.FirmNumber, view_Operatoridmanagement, Option, m_currUser.IpAddress, "", "", 0, true, 1);

                    // Appends to logger.txt in the application base directory. MaskValue hides
                    // operator, computer name, IP, creator, MAC, mobile and email, while the other
                    // values are written as given. A logging failure is returned as the message,
                    // and the procedure is then not called.
                    using (StreamWriter sw = new StreamWriter(string.Format(@"{0}logger.txt", AppDomain.CurrentDomain.BaseDirectory), true))
                    {
                        sw.WriteLine("FirmFilter " + tcFirmFilter);
                        sw.WriteLine("Operator   " + MaskValue(tcOperator));
                        sw.WriteLine("Accountcodeprefix " + tcAccountcodeprefix);
                        sw.WriteLine("Allowldlogin " + tnAllowldlogin.ToString());
                        sw.WriteLine("ComputerName " + MaskValue(tcComputername));
                        sw.WriteLine("Fileextension " + tcFileextension);
                        sw.WriteLine("Ipaddress " + MaskValue(tcIpaddress));
                        sw.WriteLine("Ipfilter " + tnIpfilter.ToString());
                        sw.WriteLine("Logincreatedby " + MaskValue(tcLogincreatedby));
                        sw.WriteLine("Macaddress " + MaskValue(tcMacaddress));
                        sw.WriteLine("VpnLogin " + tnVpnLogin.ToString());
                        sw.WriteLine("VpnLoginBranch " + tcVpnLogin);
                        sw.WriteLine("standardversion " + tnStandardversion.ToString());
                        sw.WriteLine("software " + tcSoftwareType);
                        sw.WriteLine("string " + tcString);
                        sw.WriteLine("string2 " + tcString2);
                        sw.WriteLine("Broker " + tcBrokString);
                        sw.WriteLine("Mobileno " + MaskValue(tcMobileno));
                        sw.WriteLine("cEmail " + MaskValue(tcEmail));
                    }
                    dbCommand = db.GetStoredProcCommand("LDCommon.iduserbranchparminsertion");
                    // TCFIRMNUMBER takes tcFirmFilter, so the row can be saved under a firm other
                    // than the session's.
                    db.AddInParameter(dbCommand, "TCFIRMNUMBER", DbType.String, tcFirmFilter);
                    db.AddInParameter(dbCommand, "TCLOGINID", DbType.String, tcOperator);
                    db.AddInParameter(dbCommand, "TCACCOUNTCODEPREFIX", DbType.String, tcAccountcodeprefix);
                    db.AddInParameter(dbCommand, "TNALLOWLDLOGIN", DbType.Int32, tnAllowldlogin);
                    db.AddInParameter(dbCommand, "TCCOMPUTERNAME", DbType.String, tcComputername);
                    db.AddInParameter(dbCommand, "TCFILEEXTENSION", DbType.String, tcFileextension);
                    db.AddInParameter(dbCommand, "TCIPADDRESS", DbType.String, tcIpaddress);
                    db.AddInParameter(dbCommand, "TNIPFILTER", DbType.Int32, tnIpfilter);
                    db.AddInParameter(dbCommand, "TCLOGINCREATEDBY", DbType.String, tcLogincreatedby);
                    db.AddInParameter(dbCommand, "TCMACADDRESS", DbType.String, tcMacaddress);
                    // TCVPNLOGIN carries the integer flag, while TCVPNLOGINBRANCH carries the
                    // string tcVpnLogin.
                    db.AddInParameter(dbCommand, "TCVPNLOGIN", DbType.Int32, tnVpnLogin);
                    db.AddInParameter(dbCommand, "TCVPNLOGINBRANCH", DbType.String, tcVpnLogin);
                    db.AddInParameter(dbCommand, "TNSTANDARDVERSION", DbType.Int32, tnStandardversion);
                    db.AddInParameter(dbCommand, "TCSOFTWARETYPE", DbType.String, tcSoftwareType);
                    db.AddInParameter(dbCommand, "TCSTRING", DbType.String, tcString);
                    db.AddInParameter(dbCommand, "TCSTRING2", DbType.String, tcString2);
                    db.AddInParameter(dbCommand, "TCBROKSTRING", DbType.String, tcBrokString);
                    db.AddInParameter(dbCommand, "TNSUBHO", DbType.Int32, tnSubho);
                    // Blank or whitespace-only mobile and email values are sent as "NA": "  "
                    // becomes "NA", while "x@y" is sent unchanged.
                    db.AddInParameter(dbCommand, "TCMOBILENO", DbType.String, string.IsNullOrWhiteSpace(tcMobileno) ? "NA" : tcMobileno);
                    db.AddInParameter(dbCommand, "TCEMAIL", DbType.String, !string.IsNullOrWhiteSpace(tcEmail) ? tcEmail : "NA");
                    db.AddInParameter(dbCommand, "TCEMAILPDF", DbType.String, tcEmailpdf);
                    db.AddInParameter(dbCommand, "TCWHATSAPPPDF", DbType.String, tcWhatsappPdf);
                    // The caller's dealer access value is sent only when the session firm number
                    // equals "000MU" exactly (ordinal, case-sensitive); every other firm sends 0.
                    db.AddInParameter(dbCommand, "TNDEALERACCESSCONTROL", DbType.Int32, m_currUser.FirmNumber.Equals("000MU") ? tnDealeraccesscontrol : 0);

                    int lnResult = db.ExecuteNonQuery(dbCommand);
                    // Returns "Updated" once ExecuteNonQuery returns, without looking at its row
                    // count.
                    returnValue = "Updated";
                }
                catch (Exception ex)
                {
                    returnValue = ex.Message;
                }
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return returnValue;
        }
    }
}
