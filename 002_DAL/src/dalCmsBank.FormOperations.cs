/*
 * Reads and writes the CMS bank records behind several screens, choosing tables and SQL by an
 * option name string. GetCMSBankDetails builds a SELECT for the named option and returns its rows
 * in a DataSet. Most options run through the Enterprise Library database object cmGLDatabase,
 * while the document, idea and plan options fill tables through an OracleDataAdapter on the shared
 * _ldLib connection. AddUpdateDelOperation first records an option history entry and opens a
 * transaction on that same _ldLib.gcConn connection. It then builds one INSERT, UPDATE or DELETE
 * from the modCMSBank fields and the user action, commits it and returns a status message. Both
 * methods read the firm number and financial year from CurrUserObj, so it must be set before
 * either is called, and both take the same option names.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Ldcommon;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Data access methods for CMS bank details
    /// </summary>
    public partial class dalCmsBank : DalDispose
    {
        /// <summary>
        /// Hides this field from the debugger's variable windows; it has no effect at run time.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser mCurrUserObj;
        private string lcErrorString;



        /// <summary>
        /// Getter Method For CMS Banker Details
        /// </summary>
        /// <param name="vRecordnumber">certain Record</param>
        /// <param name="AllRecords">Full Record</param>
        /// <param name="tcOptionName">Form Name</param>
        /// <param name="Count">count</param>
        /// <returns></returns>
        public DataSet GetCMSBankDetails(int? vRecordnumber, bool AllRecords, string tcOptionName, out int Count)
        {
            // Count is zeroed here and again inside the try, and no path in this method changes it
            // afterwards, so callers always receive 0.
            Count = 0;
            // Res starts as an empty DataSet, so an option that adds nothing still returns an
            // empty set rather than null; the cmGLDatabase path at the end replaces this instance
            // with the one ExecuteDataSet returns.
            DataSet Res = new DataSet();
            // Assigned only on the cmGLDatabase path; the finally block disposes it when it is
            // set.
            DbCommand DbCommand = null;
            string tcSQLSelect = string.Empty;
            StringBuilder Sb = new StringBuilder();
            try
            {
                Count = 0;
                // Option names are compared with ==, so matching is exact and case-sensitive; any
                // other value, including null, falls to the final else branch that reads owner
                // accounts.
                if (tcOptionName == "frmCmsBanker")
                {
                    // AllRecords true gives the list view with one row per owner code;
                    // vRecordnumber is ignored in this mode.
                    if (AllRecords == true)
                    {
                        Sb.Append("SELECT  B1.COWNCODE,CISINNUMBER,ICMSGROUPCODE,");
                        // LCNAME builds a display label from owner code and ISIN: NCMSTYPE 1 and 2
                        // append the company name, 3 appends fixed text, and any other type shows
                        // the group text.
                        Sb.Append("LCNAME = CASE NCMSTYPE");
                        Sb.Append("    WHEN 1 THEN B1.COWNCODE || ' /  ' || CISINNumber || ' / ' ||LCCOMPANYNAME ");
                        Sb.Append("    WHEN 2 THEN B1.COWNCODE || ' /  ' || CISINNumber || ' / ' ||LCCOMPANYNAME ");
                        Sb.Append("    WHEN 3 THEN B1.COWNCODE || ' /  ' || CISINNumber || ' / CORPORATE FIXED DEPOSIT'");
                        // NVL takes the amount from the detail table and falls back to the master
                        // minimum amount when the outer join found no detail row.
                        Sb.Append("    ELSE 'GROUP MANAGEMENT' END,NCMSTYPE,NVL(A.NAMOUNT,B1.NMINAMOUNT) as NMINAMOUNT,B1.CFIRMNUMBER,B1.CFINANCIALYEAR");
                        Sb.Append(" FROM LDINSTCLMST B1");
                        // The outer join keeps master rows that have no detail row for the same
                        // firm, year and owner code.
                        Sb.Append(" LEFT OUTER JOIN LDINSTCLDETAIL A ON (B1.CFIRMNUMBER=A.CFIRMNUMBER AND B1.CFINANCIALYEAR=A.CFINANCIALYEAR AND B1.COWNCODE=A.COWNERCODE)");
                        // The second comparison makes a bound value of '*' match every firm; any
                        // other value keeps only rows of that firm number.
                        Sb.Append(" WHERE B1.CFIRMNUMBER=:primaryfirmnumber or '*'=:primaryfirmnumber");
                        // The correlated subquery keeps only the row with the lowest ICMSGROUPCODE
                        // for each owner code, so an owner in several groups appears once. Append
                        // returns the same builder, so assigning it back to Sb changes nothing.
                        Sb = Sb.Append(" AND ICMSGROUPCODE=(SELECT MIN(ICMSGROUPCODE) FROM LDINSTCLMST WHERE COWNCODE=B1.COWNCODE AND ");
                        Sb = Sb.Append(" CFIRMNUMBER='" + CurrUserObj.FirmNumber + "') ORDER BY COWNCODE");
                        tcSQLSelect = Sb.ToString();
                        // DBHelper.QueryCreator receives the finished SQL and an extra condition
                        // string, and its result replaces tcSQLSelect; that result is the text
                        // executed at the end of the try block.
                        tcSQLSelect = DBHelper.QueryCreator(tcSQLSelect, "and  CFINANCIALYEAR='" + CurrUserObj.FirmNumber + "'");

                    }
                    else
                    {
                        // AllRecords false gives the full column list of LDINSTCLMST, as needed to
                        // fill an edit form.
                        Sb.Append("Select CFIRMNUMBER,CFINANCIALYEAR,COWNCODE,ICMSGROUPCODE,CKYCREFERENCENO,COWNERTYPE,");
                        Sb.Append(" CPANNUM,CPANEXEMPT,CSUBBROKER,CCMSBANKCODE,CBANKTYPE,CCOMPANYCODE,CBRANCH,CACCOUNTCODE,");
                        Sb.Append(" CPRODUCTCODE,ICMSBANKSRNO,NCREDITALLOWED,NMINAMOUNT,CMANDATEID,CDEPOSITNO,ILIFE,CCATEGORY,ICATEGORY,IPLANTYPE,NAMOUNT,NRATEOFINT,NRATEOFROI,CPLANFREQUENCY,");
                        Sb.Append(" CREMARK,CRELATIONTYPE,NCREDITLIMIT,NDEBITLIMIT,DISSUESDATE,DVALIDTILL,DOPENDATE,ICONTRACTUNIT,NINTEREST,NPAYOUT,RIGHTRSC,");
                        Sb.Append(" CBANKRESOLUTION,DPDC,CEMPRESOLUTION,DCLOSINGDATE,CFIRMAI,CPDCHOLDER,DLOCKIN,DELDOC,CREMARK1,CAVSBT,CDEFAULTTASC,");
                        Sb.Append(" CAUTOAPPROVED,CAUTOAPPROVEDACCNO,CLOGIN,DLOGINDATE,CLOGINTIME,CIPAUTHPOOLEDIN,CIPAUTHTRANSFERIN,CIPAUTHPOOLEDOUT,");
                        Sb.Append(" CIPAUTHTRANSFEROUT,CIPAUTHPEDGEIN,CIPAUTHREVPLE,CIPLOGIN,CIPAUTHBANKAC,CIPDPPEDGETYPE,CSCRIPCODEPOOLIN,");
                        Sb.Append(" NQTYPOOLIN,COTHERSCRIPPOOLIN,NOTHERQTYPOOLIN,CSCRIPCODETRFIN,NQTYTRFIN,COTHERSCRIPTRFIN,NOTHERQTYTRFIN,");
                        Sb.Append(" CSCRIPCODEPOOLOUT,NQTYPOOLOUT,COTHERSCRIPPOOLOUT,NOTHERQTYPOOLOUT,CSCRIPCODETRFOUT,NQTYTRFOUT,COTHERSCRIPTRFOUT,");
                        Sb.Append(" NOTHERQTYTRFOUT,CSCRIPCODEPEDGEIN,NQTYPEDGEIN,COTHERSCRIPPEDGEIN,NOTHERQTYPEDGEIN,CSCRIPPEDGEINREASON,");
                        Sb.Append(" NQTYPEDGEINREASON,COTHERSCRIPPEDGEINREASON,NOTHERQTYPEDGEINREASON,CSCRIPREVPLE,NQTYREVPLE,COTHERSCRIPREVPLE,");
                        Sb.Append(" NOTHERQTYREVPLE,CSCRIPREVPLEREASON,NQTYREVPLEREASON,COTHERSCRIPREVPLEREASON,NOTHERQTYREVPLEREASON,CSCRIPBANKAC,");
                        Sb.Append(" LFREEZE,CLOGINTYPE,LAUTOVERIFY,CSEGMENT,HHOLDERLIMIT ");
                        Sb.Append(" From ");
                        // Without a record number the query returns every row for the owner code
                        // and year prefix; with one it narrows to that single recordnumber.
                        if (vRecordnumber == null)
                        {
                            // The year filter uses only the first four characters of
                            // CurrUserObj.FinancialYear as a LIKE prefix, so FinancialYear must
                            // have at least four characters or Substring throws and the catch
                            // below rethrows its message.
                            Sb.Append(string.Format("LDINSTCLMST where COWNCODE = '{0}' and CFINANCIALYEAR like '{1}%' ", CurrUserObj.FirmNumber, CurrUserObj.FinancialYear.Substring(0, 4)));
                            Sb.Append("and CFIRMNUMBER=:primaryfirmnumber");
                            // In this branch vRecordnumber is already null and AllRecords is
                            // already false, so both checks always pass and the null path always
                            // ends with ORDER BY COWNCODE.
                            if (vRecordnumber == null)
                            {
                                if (AllRecords != true)
                                {
                                    Sb.Append(" Order By COWNCODE");
                                    tcSQLSelect = Sb.ToString();
                                }
                            }
                        }
                        else
                        {
                            // Same owner, year and firm filters as the null path, so the record
                            // number below only narrows that set.
                            Sb.Append(string.Format("LDINSTCLMST where COWNCODE = '{0}' and CFINANCIALYEAR like '{1}%' ", CurrUserObj.FirmNumber, CurrUserObj.FinancialYear.Substring(0, 4)));
                            Sb.Append("and CFIRMNUMBER=:primaryfirmnumber");
                            // vRecordnumber is formatted into the text as a plain integer; this
                            // single-record path has no ORDER BY.
                            Sb.Append(string.Format("  and recordnumber={0}", vRecordnumber));
                            tcSQLSelect = Sb.ToString();
                        }
                        // Runs for both the single-record and the all-rows paths of this else
                        // branch.
                        tcSQLSelect = DBHelper.QueryCreator(tcSQLSelect, "and  CFINANCIALYEAR='" + CurrUserObj.FirmNumber + "'");

                    }
                }
                else if (tcOptionName == "frmCMSBankDetail")
                {                     
                    // Builds the same list query as frmCmsBanker; the two options produce
                    // identical SQL in both modes.
                    if (AllRecords == true)
                    {
                        Sb.Append("SELECT  B1.COWNCODE,CISINNUMBER,ICMSGROUPCODE,");
                        Sb.Append("LCNAME = CASE NCMSTYPE");
                        Sb.Append("    WHEN 1 THEN B1.COWNCODE || ' /  ' || CISINNumber || ' / ' ||LCCOMPANYNAME ");
                        Sb.Append("    WHEN 2 THEN B1.COWNCODE || ' /  ' || CISINNumber || ' / ' ||LCCOMPANYNAME ");
                        Sb.Append("    WHEN 3 THEN B1.COWNCODE || ' /  ' || CISINNumber || ' / CORPORATE FIXED DEPOSIT'");
                        Sb.Append("    ELSE 'GROUP MANAGEMENT' END,NCMSTYPE,NVL(A.NAMOUNT,B1.NMINAMOUNT) as NMINAMOUNT,B1.CFIRMNUMBER,B1.CFINANCIALYEAR");
                        Sb.Append(" FROM LDINSTCLMST B1");
                        Sb.Append(" LEFT OUTER JOIN LDINSTCLDETAIL A ON (B1.CFIRMNUMBER=A.CFIRMNUMBER AND B1.CFINANCIALYEAR=A.CFINANCIALYEAR AND B1.COWNCODE=A.COWNERCODE)");
                        Sb.Append(" WHERE B1.CFIRMNUMBER=:primaryfirmnumber or '*'=:primaryfirmnumber");
                        Sb = Sb.Append(" AND ICMSGROUPCODE=(SELECT MIN(ICMSGROUPCODE) FROM LDINSTCLMST WHERE COWNCODE=B1.COWNCODE AND ");
                        Sb = Sb.Append(" CFIRMNUMBER='" + CurrUserObj.FirmNumber + "') ORDER BY COWNCODE");
                        tcSQLSelect = Sb.ToString();
                        tcSQLSelect = DBHelper.QueryCreator(tcSQLSelect, "and  CFINANCIALYEAR='" + CurrUserObj.FirmNumber + "'");
                    }
                    else
                    {
                        // Same columns as the frmCmsBanker edit query; only the spacing around the
                        // commas differs.
                        Sb.Append("SELECT CFIRMNUMBER ,CFINANCIALYEAR ,COWNCODE ,ICMSGROUPCODE ,CKYCREFERENCENO ,COWNERTYPE ,");
                        Sb.Append(" CPANNUM ,CPANEXEMPT ,CSUBBROKER ,CCMSBANKCODE ,CBANKTYPE ,CCOMPANYCODE ,CBRANCH ,CACCOUNTCODE ,");
                        Sb.Append(" CPRODUCTCODE ,ICMSBANKSRNO ,NCREDITALLOWED ,NMINAMOUNT ,CMANDATEID ,CDEPOSITNO ,ILIFE ,CCATEGORY ,ICATEGORY ,IPLANTYPE ,NAMOUNT ,NRATEOFINT ,NRATEOFROI ,CPLANFREQUENCY ,");
                        Sb.Append(" CREMARK ,CRELATIONTYPE ,NCREDITLIMIT ,NDEBITLIMIT ,DISSUESDATE ,DVALIDTILL ,DOPENDATE ,ICONTRACTUNIT ,NINTEREST ,NPAYOUT ,RIGHTRSC ,");
                        Sb.Append(" CBANKRESOLUTION ,DPDC ,CEMPRESOLUTION ,DCLOSINGDATE ,CFIRMAI ,CPDCHOLDER ,DLOCKIN ,DELDOC ,CREMARK1 ,CAVSBT ,CDEFAULTTASC ,");
                        Sb.Append(" CAUTOAPPROVED ,CAUTOAPPROVEDACCNO ,CLOGIN ,DLOGINDATE ,CLOGINTIME ,CIPAUTHPOOLEDIN ,CIPAUTHTRANSFERIN ,CIPAUTHPOOLEDOUT ,");
                        Sb.Append(" CIPAUTHTRANSFEROUT ,CIPAUTHPEDGEIN ,CIPAUTHREVPLE ,CIPLOGIN ,CIPAUTHBANKAC ,CIPDPPEDGETYPE ,CSCRIPCODEPOOLIN ,");
                        Sb.Append(" NQTYPOOLIN ,COTHERSCRIPPOOLIN ,NOTHERQTYPOOLIN ,CSCRIPCODETRFIN ,NQTYTRFIN ,COTHERSCRIPTRFIN ,NOTHERQTYTRFIN ,");
                        Sb.Append(" CSCRIPCODEPOOLOUT ,NQTYPOOLOUT ,COTHERSCRIPPOOLOUT ,NOTHERQTYPOOLOUT ,CSCRIPCODETRFOUT ,NQTYTRFOUT ,COTHERSCRIPTRFOUT ,");
                        Sb.Append(" NOTHERQTYTRFOUT ,CSCRIPCODEPEDGEIN ,NQTYPEDGEIN ,COTHERSCRIPPEDGEIN ,NOTHERQTYPEDGEIN ,CSCRIPPEDGEINREASON ,");
                        Sb.Append(" NQTYPEDGEINREASON ,COTHERSCRIPPEDGEINREASON ,NOTHERQTYPEDGEINREASON ,CSCRIPREVPLE ,NQTYREVPLE ,COTHERSCRIPREVPLE ,");
                        Sb.Append(" NOTHERQTYREVPLE ,CSCRIPREVPLEREASON ,NQTYREVPLEREASON ,COTHERSCRIPREVPLEREASON ,NOTHERQTYREVPLEREASON ,CSCRIPBANKAC ,");
                        Sb.Append(" LFREEZE ,CLOGINTYPE ,LAUTOVERIFY ,CSEGMENT ,HHOLDERLIMIT ");
                        Sb.Append(" From ");
                        // As in frmCmsBanker, a null record number returns all rows for the owner
                        // and year prefix, and a value narrows to one recordnumber.
                        if (vRecordnumber == null)
                        {
                            Sb.Append(string.Format("LDINSTCLMST where COWNCODE = '{0}' and CFINANCIALYEAR like '{1}%' ", CurrUserObj.FirmNumber, CurrUserObj.FinancialYear.Substring(0, 4)));
                            Sb.Append("and CFIRMNUMBER=:primaryfirmnumber");
                            // Both checks always pass here because this is the AllRecords false
                            // branch with a null record number.
                            if (vRecordnumber == null)
                            {
                                if (AllRecords != true)
                                {
                                    Sb.Append(" Order By COWNCODE");
                                    tcSQLSelect = Sb.ToString();
                                }
                            }
                        }
                        else
                        {
                            Sb.Append(string.Format("LDINSTCLMST where COWNCODE = '{0}' and CFINANCIALYEAR like '{1}%' ", CurrUserObj.FirmNumber, CurrUserObj.FinancialYear.Substring(0, 4)));
                            Sb.Append("and CFIRMNUMBER=:primaryfirmnumber");
                            Sb.Append(string.Format("  and recordnumber={0}", vRecordnumber));
                            tcSQLSelect = Sb.ToString();
                        }
                        // Applied to whichever of the two texts above was built.
                        tcSQLSelect = DBHelper.QueryCreator(tcSQLSelect, "and  CFINANCIALYEAR='" + CurrUserObj.FirmNumber + "'");

                    }
                }
                else if (tcOptionName == "LDINSTCLDOCUMENT")
                {

                    // This option does not use cmGLDatabase: it fills a DataTable through an
                    // OracleDataAdapter on _ldLib.gcConn and copies it into Res.
                    DataTable MmDt1 = new DataTable();
                    // When CLDOCFOR is null, DECODE turns the numeric CDOCFOR code into label
                    // text, with its last argument as the value for codes not listed; the raw code
                    // is also returned as CDOCFORID.
                    Sb.Append("SELECT NVL(A.CLDOCFOR,DECODE(A.CDOCFOR,1,'ID PROOF',2,'AOF',3,'PAN CARD',4,'ADDRESS PROOF',5,'BANK PROOF',6,'DEMAT PROOF',7,'CANCEL CHEQUE',10,'MSECURITIES',4)) AS CDOCFOR,");
                    Sb.Append("DDOCUMENTDT,DOCUMENTDESCRIPTION,DOCUMENTPATH,C.CCATEGORY,A.CDOCFOR CDOCFORID,A.RECORDNUMBER,LAPPROVEDDOCUMENT,LAPPROVEKYD FROM LDINSTCLDOCUMENT A");
                    // Both joins are outer, so a document row still appears when it has no master
                    // row or no category row in LDKYDDOCUMENT.
                    Sb.Append(" LEFT OUTER JOIN LDINSTCLMST  B ON A.CFINANCIALYEAR=B.CFINANCIALYEAR AND A.CFIRMNUMBER=B.CFIRMNUMBER AND A.COWNERCODE=B.COWNCODE");
                    Sb.Append(" LEFT OUTER JOIN LDKYDDOCUMENT  C ON A.CDOCFOR=C.IDOCUMENTTYPE  ");
                    // Rows are limited to _ldLib.gcFirmnumber, not CurrUserObj.FirmNumber as in
                    // the other branches, and listed with the newest document date first.
                    Sb.Append(" WHERE A.CFIRMNUMBER='" + _ldLib.gcFirmnumber + "'");
                    Sb.Append(" ORDER BY DDOCUMENTDT DESC");
                    // The adapter is stored on _ldLib.moDataadapter, replacing whatever adapter
                    // that shared object held; the row count returned by Fill is kept in i but not
                    // used.
                    _ldLib.moDataadapter = new OracleDataAdapter(Sb.ToString(), _ldLib.gcConn);
                    int i = _ldLib.moDataadapter.Fill(MmDt1);
                    // Res receives a copy of the filled table, so it is the only table returned
                    // for this option.
                    Res.Tables.Add(MmDt1.Copy());
                }
                else if (tcOptionName == "LDCMSIDEASVAL")
                {

                    // Reads idea research rows of NCMSTYPE 2 for the _ldLib firm, joined to
                    // LDKYDDOCUMENT for the category, through the same adapter pattern as the
                    // document option.
                    DataTable MmDt1 = new DataTable();
                    Sb.Append("SELECT A.NRETURNPER,A.RECORDNUMBER,A.CSCRIPCODE,A.CFILEEXTENTION,A.NSTARTENTRYPRICE,A.NENDENTRYPRICE,A.NTARGETPRICE,A.NRETURNPER,A.CREMARK,A.CREVIEWTYPE,");
                    Sb.Append(" A.CBUYSELL,A.CIDEATYPE,A.DIDEARECOMMENDDATE,A.DIDEAVALIDUPTODATE,A.CENTEREDBY,B.CCATEGORY FROM LDCMSIDEARESEARCHMST  A ");
                    Sb.Append(" LEFT OUTER JOIN LDKYDDOCUMENT  B ON A.IDOCUMENTTYPE=B.IDOCUMENTTYPE  ");
                    Sb.Append(" ORDER BY A.DIDEARECOMMENDDATE DESC");
                    Sb.Append(" WHERE A.CFIRMNUMBER='" + _ldLib.gcFirmnumber + "' AND A.NCMSTYPE=2");
                    _ldLib.moDataadapter = new OracleDataAdapter(Sb.ToString(), _ldLib.gcConn);
                    int i = _ldLib.moDataadapter.Fill(MmDt1);
                    Res.Tables.Add(MmDt1.Copy());
                }
                else if (tcOptionName == "LDSBT")
                {

                    // Delegates to genfunction.getTradingcalldetails with the shared _ldLib; a
                    // null result leaves Res empty instead of adding a table.
                    DataTable dtnse = new DataTable();
                    genericfunctions.genfunction gf = new genericfunctions.genfunction();
                    dtnse = gf.getTradingcalldetails(_ldLib);
                    if (dtnse != null) Res.Tables.Add(dtnse.Copy());

                }
                else if (tcOptionName == "LDCMSPLAN")
                {

                    // Same adapter pattern as LDCMSIDEASVAL but against the option planner master,
                    // which also returns strike price and option type.
                    DataTable MmDt1 = new DataTable();
                    Sb.Append("SELECT A.NSTRIKEPRICE, A.RECORDNUMBER,A.CSCRIPCODE,A.CFILEEXTENTION,A.COPTIONTYPE,A.NSTARTENTRYPRICE,A.NENDENTRYPRICE,A.NTARGETPRICE,");
                    Sb.Append(" A.NRETURNPER,A.CREMARK,A.CREVIEWTYPE, A.CBUYSELL,A.CIDEATYPE,A.DIDEARECOMMENDDATE,A.DIDEAVALIDUPTODATE,A.CENTEREDBY,B.CCATEGORY FROM LDCMSOPTPLANNERMST  A ");
                    Sb.Append(" LEFT OUTER JOIN LDKYDDOCUMENT  B ON A.IDOCUMENTTYPE=B.IDOCUMENTTYPE  ");
                    Sb.Append(" ORDER BY A.DIDEARECOMMENDDATE DESC");
                    Sb.Append(" WHERE A.CFIRMNUMBER='" + _ldLib.gcFirmnumber + "' AND A.NCMSTYPE=2");
                    _ldLib.moDataadapter = new OracleDataAdapter(Sb.ToString(), _ldLib.gcConn);
                    int i = _ldLib.moDataadapter.Fill(MmDt1);
                    Res.Tables.Add(MmDt1.Copy());
                }
                else
                {
                    // Any other option name reads owner CMS accounts from LDCMSOWNERMST,
                    // outer-joined through the account table, bank codes, customer branch, bank
                    // detail and instrument master.
                    if (AllRecords == true)
                    {
                        Sb.Append("SELECT B1.CMSOWNCODE,CMSAC.CCMSBANKCODE,COWNERNAME,CMSOWNCODE,CMSAC.COWNCODE,");
                        // CFINYEAR is a literal column holding the first four characters of the
                        // user's financial year, identical on every row.
                        Sb.Append(" '" + CurrUserObj.FinancialYear.Substring(0, 4) + "' AS CFINYEAR,");
                        Sb.Append(" CMSAC.CCMSBANKCODE AS CCMSBANKCODEDES,CMS.CPRODUCTCODE,CMS.CACCOUNTCODE,");
                        // NVL turns a null CBANKTYPE into 'K', which DECODE shows as KYC CMS,
                        // while other bank types pass through unchanged; NCMSTYPE 1 to 4 become
                        // labels, with 2 adding the scrip code and 3 the instrument type and
                        // series, and any other value yields NULL because this DECODE has no
                        // default.
                        Sb.Append(" decode(nvl(CBANKTYPE,'K'),'K','KYC CMS',cbanktype) as cbanktype ,decode(NCMSTYPE,1,'KYC CMS',2,'SB TAG - '||CSCRIPCODE,3,'FD       -'||instrument_type||'-'||INSTRUMENT_SERIES,4,'GROUP CMS')  AS CMSTYPE,NCMSTYPE,");
                        Sb.Append(" CBANKNAME FROM LDCMSOWNERMST B1");
                        // The firm condition sits in the ON clause of an outer join, so owners
                        // with no account for the current firm still appear with null account
                        // columns.
                        Sb.Append(" LEFT OUTER JOIN LDCMOECCMSACCOUNT CMSAC ON(B1.cmsownCODE=cmsac.cownCODE and CMSAC.CIDCODE ='" + CurrUserObj.FirmNumber + "')");
                        Sb.Append(" Left join crossmonth.ldmelnorio cms on (cmsac.ccmsbankcode=cms.ccmsbankcode and CMSAC.CIDCODE =cms.cidcode)");
                        Sb.Append(" left outer join reldatabase.customermaster c on (cms.cbranch=c.cbranch)");
                        Sb.Append(" left outer join fundsecurities.ldbankdetail bd on (cms.CAccountcode=bd.caccountcode)");
                        // The instrument master is matched on the owner's cdescription, which
                        // supplies the instrument type and series used in the CMSTYPE label.
                        Sb.Append(" left outer join contract.instrument_master  im on(b1.cdescription=im.instrument_id)");
                        tcSQLSelect = Sb.ToString();
                        // In the list view the account join has no year filter; the only
                        // year-related text added is the QueryCreator condition on CMS.
                        tcSQLSelect = DBHelper.QueryCreator(tcSQLSelect, " and CMS.CFINANCIALYEAR='" + CurrUserObj.FirmNumber + "'");
                    }
                    else
                    {
                        Sb.Append("SELECT B1.CMSOWNCODE,CMSAC.CCMSBANKCODE,COWNERNAME,CMSOWNCODE,CMSAC.COWNCODE,");
                        Sb.Append(" '" + CurrUserObj.FinancialYear.Substring(0, 4) + "' AS CFINYEAR,");
                        Sb.Append(" CMSAC.CCMSBANKCODE AS CCMSBANKCODEDES,CMS.CPRODUCTCODE,CMS.CACCOUNTCODE,");
                        Sb.Append(" decode(nvl(CBANKTYPE,'K'),'K','KYC CMS',cbanktype) as cbanktype ,decode(NCMSTYPE,1,'KYC CMS',2,'SB TAG - '||CSCRIPCODE,3,'FD       -'||instrument_type||'-'||INSTRUMENT_SERIES,4,'GROUP CMS')  AS CMSTYPE,NCMSTYPE,");
                        Sb.Append(" CBANKNAME FROM LDCMSOWNERMST B1");
                        // Unlike the list view, the account join here also restricts CMSAC to the
                        // financial year prefix.
                        if (vRecordnumber == null)
                        {
                            Sb.Append(string.Format(" LEFT OUTER JOIN LDCMOECCMSACCOUNT CMSAC ON(B1.cmsownCODE=cmsac.cownCODE and CMSAC.CIDCODE ='{0}' and CMSAC.CFINANCIALYEAR like '{1}%')", CurrUserObj.FirmNumber, CurrUserObj.FinancialYear.Substring(0, 4)));
                            Sb.Append(" Left join crossmonth.ldmelnorio cms on (cmsac.ccmsbankcode=cms.ccmsbankcode and CMSAC.CIDCODE =cms.cidcode)");
                            Sb.Append(" left outer join reldatabase.customermaster c on (cms.cbranch=c.cbranch)");
                            Sb.Append(" left outer join fundsecurities.ldbankdetail bd on (cms.CAccountcode=bd.caccountcode)");
                            Sb.Append(" left outer join contract.instrument_master  im on(b1.cdescription=im.instrument_id) ");
                            // WHERE 1=1 matches every row and gives the following clauses, which
                            // start with and or ORDER BY, a place to attach.
                            Sb.Append(" WHERE 1=1");
                            if (vRecordnumber == null)
                            {
                                if (AllRecords != true)
                                {
                                    Sb.Append(" Order By COWNCODE");
                                    tcSQLSelect = Sb.ToString();
                                }
                            }
                        }
                        else
                        {
                            // Same joins as the null path, so the record number filter below only
                            // narrows that set.
                            Sb.Append(string.Format(" LEFT OUTER JOIN LDCMOECCMSACCOUNT CMSAC ON(B1.cmsownCODE=cmsac.cownCODE and CMSAC.CIDCODE ='{0}' and CMSAC.CFINANCIALYEAR like '{1}%')", CurrUserObj.FirmNumber, CurrUserObj.FinancialYear.Substring(0, 4)));
                            Sb.Append(" Left join crossmonth.ldmelnorio cms on (cmsac.ccmsbankcode=cms.ccmsbankcode and CMSAC.CIDCODE =cms.cidcode)");
                            Sb.Append(" left outer join reldatabase.customermaster c on (cms.cbranch=c.cbranch)");
                            Sb.Append(" left outer join fundsecurities.ldbankdetail bd on (cms.CAccountcode=bd.caccountcode)");
                            Sb.Append(" left outer join contract.instrument_master  im on(b1.cdescription=im.instrument_id) ");
                            Sb.Append(" WHERE 1=1");
                            // The record number filter applies to the account table CMSAC, not to
                            // the owner master.
                            Sb.Append(string.Format("  and CMSAC.recordnumber={0}", vRecordnumber));
                            tcSQLSelect = Sb.ToString();
                        }
                        // Applied to both the single-record and the all-rows text of this branch.
                        tcSQLSelect = DBHelper.QueryCreator(tcSQLSelect, " and CMS.CFINANCIALYEAR='" + CurrUserObj.FirmNumber + "'");


                    }
                }

                // The adapter-filled and delegated options have already put their rows into Res
                // and leave tcSQLSelect empty, so they are skipped here; an option added later
                // that fills Res itself must be added to this list or its result would be
                // replaced.
                if (tcOptionName != "LDINSTCLDOCUMENT" && tcOptionName != "LDSBT" && tcOptionName != "LDCMSIDEASVAL" && tcOptionName != "LDCMSPLAN")
                {
                    // The SQL text runs through the Enterprise Library Database object, and
                    // DBHelper.AddCursor adds two cursor parameters to the command before
                    // execution.
                    DbCommand = cmGLDatabase.GetSqlStringCommand(tcSQLSelect);
                    DBHelper.AddCursor(ref DbCommand, "@pcOption");
                    DBHelper.AddCursor(ref DbCommand, "@pcFinancialYear");
                    // ExecuteDataSet returns a new DataSet that replaces the empty Res created at
                    // the start.
                    Res = cmGLDatabase.ExecuteDataSet(DbCommand);
                }
            }
            catch (Exception ex)
            {
                // A message containing ORA-12021 is replaced by the authorisation text; any other
                // error is rethrown as a new Exception carrying only the original message, so the
                // original type and stack trace are not passed on.
                if (ex.Message.ToString().Contains("ORA-12021"))
                    throw new Exception("You are not authorised to view client details. Please check with your Broker.");
                else
                    throw new Exception(ex.Message.ToString());
            }
            finally
            {
                // Only the cmGLDatabase path creates a command, so the other options reach here
                // with DbCommand still null.
                if (DbCommand != null)
                    DbCommand.Dispose();
            }
            return Res;
        }
        /// <summary>
        /// Save Methods For CMS Bank  Details
        /// </summary>
        /// <param name="mCMSData">Client Data</param>
        /// <param name="UserAction">Edit / Save / Delete</param>
        /// <param name="tcOptionName"></param>
        /// <returns>Complited Successfully Or Not</returns>
        public string AddUpdateDelOperation(modCMSBank mCMSData, string UserAction, string tcOptionName)
        {
            // Stays null until the statement commits, or until a failure other than ORA-12021 is
            // caught, when it holds the exception message.
            string lcRetvalue = null;
            // Despite its name this holds the complete SQL statement text built below, which
            // becomes the command text.
            string lcStroedProcedureName = string.Empty;
            DataSet dsMstDataSet = new DataSet();
            DbCommand DbExecuteCommand = null;
            // Receives the next record number in the add modes that look one up; it stays empty if
            // that lookup returns no rows.
            string Idno = string.Empty;

            OracleTransaction myTransaction = null;
            // The transaction is begun on the shared _ldLib.gcConn before the try block, so that
            // connection must already be open when this method is called.
            myTransaction = _ldLib.gcConn.BeginTransaction();
            OracleCommand myCommand = _ldLib.gcConn.CreateCommand();
            myCommand.CommandType = CommandType.Text;

            // Every statement built below runs on this command inside myTransaction.
            myCommand.Transaction = myTransaction;

            // BindByName makes Oracle match parameters by name rather than position, which lets
            // :pcmsbankcode appear twice in the delete text with one parameter added, and lets the
            // BDOCUMENT parameter bind to :BDOCUMENT.
            myCommand.BindByName = true;

            // Before the statement is built, each option writes an option history entry through
            // dalLDClassLibrary.OptionHistory, passing the action text, a fixed table name and its
            // own numeric identifier.
            if (tcOptionName == "frmCmsBanker")
            {
                string history = "Use Action:" + UserAction + ",Save Details";
                string vTable = "CMSCREATION";

                int i = 3079;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(vTable, history, i, "OvernightProcess", "", "", 0, true, 1);
            }
            else if (tcOptionName == "frmCMSBankDetail")
            {
                string history = "Use Action:" + UserAction + ",Save Details";
                string vTable = "CMSCREATION";

                int i = 2921;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(vTable, history, i, "OvernightProcess", "", "", 0, true, 1);
            }
            else if (tcOptionName == "LDINSTCLDOCUMENT")
            {
                string history = "Use Action:" + UserAction + ",Save Details";
                string vTable = "CMSCREATION";

                int i = 2931;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(vTable, history, i, "OvernightProcess", "", "", 0, true, 1);
            }
            else if (tcOptionName == "LDSBT")
            {
                string history = "Use Action:" + UserAction + ",Save Details";
                string vTable = "CMSCREATION";

                int i = 2932;

                // This option and LDCMSIDEASVAL pass the same identifier; the local only holds the
                // same CurrUserObj reference.
                modUser ObjCurrUserObj1 = CurrUserObj;

                new dalLDClassLibrary(ObjCurrUserObj1).OptionHistory(vTable, history, i, "OvernightProcess", "", "", 0, true, 1);
            }
            else if (tcOptionName == "LDCMSIDEASVAL")
            {
                string history = "Use Action:" + UserAction + ",Save Details";
                string vTable = "CMSCREATION";

                int i = 2932;

                modUser ObjCurrUserObj1 = CurrUserObj;

                new dalLDClassLibrary(ObjCurrUserObj1).OptionHistory(vTable, history, i, "OvernightProcess", "", "", 0, true, 1);
            }
            else if (tcOptionName == "LDCMSPLAN")
            {
                string history = "Use Action:" + UserAction + ",Save Details";
                string vTable = "CMSCREATION";

                int i = 3012;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(vTable, history, i, "OvernightProcess", "", "", 0, true, 1);
            }
            else
            {
                // The default option records the owner code and action instead of the Save Details
                // text; OOWNCODE must be non-null, because Trim is called on it here, outside the
                // try block.
                string history = "Use Action:" + mCMSData.OOWNCODE.Trim() + "//" + UserAction;
                string vTable = "CMSCREATION";

                int i = 2313;

                new dalLDClassLibrary(CurrUserObj).OptionHistory(vTable, history, i, "OvernightProcess", "", "", 0, true, 1);
            }

            int CMSBANKType = 0;
            // NCMSTYPE becomes 1 only when ncmstype is exactly "1"; null, blank or any other value
            // such as "2" gives 0. Only the owner account branch uses it.
            CMSBANKType = string.IsNullOrWhiteSpace(mCMSData.ncmstype) ? 0 : mCMSData.ncmstype == "1" ? 1 : 0;

            try
            {
                // Each option picks a table and builds a single statement for the action; an
                // action other than AddMode, EditMode or DeleteRecord leaves lcStroedProcedureName
                // empty.
                if (tcOptionName == "frmCmsBanker")
                {
                    if (UserAction == "AddMode")
                    {
                        // Dates are rendered with dd/MMM/yyyy, so the month appears as an
                        // abbreviated name under the current culture; the same rendering is used
                        // to match DIPODATE in edit and delete.
                        lcStroedProcedureName = "INSERT INTO LDINSTCLMST (CFIRMNUMBER,DIPODATE,CISINNUMBER) VALUES ('";
                        lcStroedProcedureName = lcStroedProcedureName + CurrUserObj.FirmNumber + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.DIPODATE.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.CISINNUMBER + "')";
                    }
                    else if (UserAction == "EditMode")
                    {
                        // The row is found by firm number and DIPODATE, and only CISINNUMBER is
                        // changed.
                        lcStroedProcedureName = "UPDATE LDINSTCLMST SET";
                        lcStroedProcedureName = lcStroedProcedureName + " CISINNUMBER = '" + mCMSData.CISINNUMBER + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " WHERE";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER ='" + CurrUserObj.FirmNumber + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " AND DIPODATE ='" + mCMSData.DIPODATE.ToString("dd/MMM/yyyy") + "'";
                    }
                    else if (UserAction == "DeleteRecord")
                    {
                        // Delete also requires the trimmed ISIN to match, so a date that holds
                        // several ISINs loses only the named one.
                        lcStroedProcedureName = "DELETE FROM LDINSTCLMST WHERE";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER ='" + CurrUserObj.FirmNumber + "' AND";
                        lcStroedProcedureName = lcStroedProcedureName + " DIPODATE ='" + mCMSData.DIPODATE.ToString("dd/MMM/yyyy") + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " AND CISINNUMBER ='" + mCMSData.CISINNUMBER.Trim() + "'";
                    }
                }
                else if (tcOptionName == "frmCMSBankDetail")
                {
                    // This option writes document rows into ldinstcldocument, with the file bytes
                    // bound as a BLOB parameter whose name matches the :BDOCUMENT placeholder.
                    byte[] objbyte = mCMSData.BDOCUMENT;
                    OracleParameter paramobj = new OracleParameter("BDOCUMENT", OracleDbType.Blob, ParameterDirection.Input);
                    if (UserAction == "AddMode")
                    {
                        // The next record number is one more than the current maximum, or 1 when
                        // the table is empty because NVL replaces the null maximum; for a maximum
                        // of 41, Idno becomes "42". The lookup is a separate dalLDClassLibrary
                        // query made before the insert.
                        string Paras = "select (nvl(max(recordnumber)+1,1)) as recordnumber from ldinstcldocument";

                        DataTable dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(Paras, true);

                        if (dt != null && dt.Rows.Count >= 1)
                        {
                            Idno = Convert.ToString(dt.Rows[0]["recordnumber"]);
                        }

                        lcStroedProcedureName = "insert into ldinstcldocument (CFIRMNUMBER,RECORDNUMBER,DDOCUMENTDT,CDOCUMENTDESCRIPTION,CDOCUMENTPATH,BDOCUMENT,CFILEEXTENTION,CDOCFOR) values('";
                        lcStroedProcedureName = lcStroedProcedureName + CurrUserObj.FirmNumber + "','" + Idno + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.DDOCUMENTDT.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.CDOCUMENTDESCRIPTION + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.CDOCUMENTPATH + "',:BDOCUMENT,";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.CFILEEXTENTION + "','" + mCMSData.CDOCFOR + "')";

                        // ToArray is called without a null check, so BDOCUMENT must be set in
                        // AddMode or this throws and the catch reports the message.
                        paramobj.Value = objbyte.ToArray();
                        OracleParameter param = myCommand.Parameters.Add(paramobj);
                    }
                    else if (UserAction == "EditMode")
                    {
                        // Edit keeps the stored file bytes and path, changing only the description
                        // and CDOCFOR of the row matched by firm, document date and path.
                        lcStroedProcedureName = "Update ldinstcldocument Set";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "CDOCUMENTDESCRIPTION='" + mCMSData.CDOCUMENTDESCRIPTION + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "CDOCFOR = '" + mCMSData.CDOCFOR + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " Where";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And DDOCUMENTDT='" + mCMSData.DDOCUMENTDT.ToString("dd/MMM/yyyy") + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And CDOCUMENTPATH='" + mCMSData.CDOCUMENTPATH + "'";
                    }
                    else if (UserAction == "DeleteRecord")
                    {
                        // Delete requires firm, description, date, path and CDOCFOR all to match.
                        lcStroedProcedureName = "Delete from ldinstcldocument Where";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And CDOCUMENTDESCRIPTION='" + mCMSData.CDOCUMENTDESCRIPTION + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And DDOCUMENTDT='" + mCMSData.DDOCUMENTDT.ToString("dd/MMM/yyyy") + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And CDOCUMENTPATH='" + mCMSData.CDOCUMENTPATH + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And CDOCFOR='" + mCMSData.CDOCFOR + "'";
                    }
                }
                else if (tcOptionName == "LDINSTCLDOCUMENT")
                {
                    // This option saves into the idea research master LDCMSIDEARESEARCHMST, with
                    // the file bytes going into CRESEARCHFILE through :BDOCUMENT.
                    byte[] objbyte = mCMSData.BDOCUMENT;
                    OracleParameter paramobj = new OracleParameter("BDOCUMENT", OracleDbType.Blob, ParameterDirection.Input);
                    if (UserAction == "AddMode")
                    {
                        // Same maximum-plus-one numbering as above, read from
                        // LDCMSIDEARESEARCHMST.
                        string Paras = "select (nvl(max(recordnumber)+1,1)) as recordnumber from LDCMSIDEARESEARCHMST";

                        DataTable dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(Paras, true);

                        if (dt != null && dt.Rows.Count >= 1)
                        {
                            Idno = Convert.ToString(dt.Rows[0]["recordnumber"]);
                        }

                        lcStroedProcedureName = "insert into LDCMSIDEARESEARCHMST (CFIRMNUMBER,CIDEATYPE,DIDEARECOMMENDDATE,DIDEAVALIDUPTODATE,CSCRIPCODE,CBUYSELL,NSTARTENTRYPRICE,NENDENTRYPRICE,";
                        // Prices are written as quoted text from each value's ToString, and
                        // CENTEREDDATE and CENTEREDBY come from today's date and the current user
                        // name.
                        lcStroedProcedureName = lcStroedProcedureName + "NTARGETPRICE,NRETURNPER,RECORDNUMBER,CFILEEXTENTION,CRESEARCHFILE,CREMARK,CENTEREDDATE,CENTEREDBY) values('";
                        lcStroedProcedureName = lcStroedProcedureName + CurrUserObj.FirmNumber + "','" + mCMSData.CIDEATYPE + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.DIDEARECOMMENDDATE.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.DIDEAVALIDUPTODATE.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.CSCRIPCODE + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.CBUYSELL + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.NSTARTENTRYPRICE.ToString() + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.NENDENTRYPRICE.ToString() + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.NTARGETPRICE.ToString() + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.NRETURNPER.ToString() + "','";
                        lcStroedProcedureName = lcStroedProcedureName + Idno + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.CFILEEXTENTION + "',:BDOCUMENT,";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.CREMARK + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + DateTime.Today.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + CurrUserObj.UserName + "')";
                        // As in the document option, BDOCUMENT must be set in AddMode because
                        // ToArray is called on it unchecked.
                        paramobj.Value = objbyte.ToArray();
                        OracleParameter param = myCommand.Parameters.Add(paramobj);
                    }
                    else if (UserAction == "EditMode")
                    {
                        // Edit changes validity date, prices, buy or sell side and remark of the
                        // row found by the keys in the WHERE clause.
                        lcStroedProcedureName = "Update LDCMSIDEARESEARCHMST Set";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "DIDEAVALIDUPTODATE ='" + mCMSData.DIDEAVALIDUPTODATE.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "CSCRIPCODE='" + mCMSData.CSCRIPCODE + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "CBUYSELL = '" + mCMSData.CBUYSELL + "',"; 
                        lcStroedProcedureName = lcStroedProcedureName + "NSTARTENTRYPRICE = '" + mCMSData.NSTARTENTRYPRICE.ToString() + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "NENDENTRYPRICE = '" + mCMSData.NENDENTRYPRICE.ToString() + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "NTARGETPRICE = '" + mCMSData.NTARGETPRICE.ToString() + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "NRETURNPER = '" + mCMSData.NRETURNPER.ToString() + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "CREMARK = '" + mCMSData.CREMARK + "'";
                        // The file extension and research file columns change only when
                        // CRESEARCHFILE is non-blank, and then CRESEARCHFILE is set to the fixed
                        // text in the statement; otherwise both keep their stored values.
                        if (!string.IsNullOrWhiteSpace(mCMSData.CRESEARCHFILE))
                        {
                            lcStroedProcedureName = lcStroedProcedureName + ",CFILEEXTENTION = '" + mCMSData.CFILEEXTENTION + "',";
                            lcStroedProcedureName = lcStroedProcedureName + "CRESEARCHFILE='@研报-上月(P)'";
                        }             
                        // Rows are matched by firm, idea type, recommend date and scrip code; the
                        // scrip code is both set and matched with the same value, so it acts as a
                        // key that edit cannot change.
                        lcStroedProcedureName = lcStroedProcedureName + " Where";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And CIDEATYPE='" + mCMSData.CIDEATYPE + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And DIDEARECOMMENDDATE='" + mCMSData.DIDEARECOMMENDDATE.ToString("dd/MMM/yyyy") + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And CSCRIPCODE='" + mCMSData.CSCRIPCODE + "'";
                        // The BLOB parameter is added only when bytes are supplied.
                        if (objbyte != null)
                        {
                            paramobj.Value = objbyte.ToArray();
                            myCommand.Parameters.Add(paramobj);
                        }
                    }
                    else if (UserAction == "DeleteRecord")
                    {
                        // Delete uses the same four keys as edit.
                        lcStroedProcedureName = "Delete from LDCMSIDEARESEARCHMST Where";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And CIDEATYPE='" + mCMSData.CIDEATYPE + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And DIDEARECOMMENDDATE='" + mCMSData.DIDEARECOMMENDDATE.ToString("dd/MMM/yyyy") + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And CSCRIPCODE='" + mCMSData.CSCRIPCODE + "'";
                    }
                }
                else if (tcOptionName == "LDSBT")
                {
                    // This option saves option planner rows into LDCMSOPTPLANNERMST, which add
                    // strike price and option type to the idea fields.
                    byte[] objbyte = mCMSData.BDOCUMENT;
                    OracleParameter paramobj = new OracleParameter("BDOCUMENT", OracleDbType.Blob, ParameterDirection.Input);
                    if (UserAction == "AddMode")
                    {
                        string Paras = "select (nvl(max(recordnumber)+1,1)) as recordnumber from LDCMSIDEARESEARCHMST";

                        DataTable dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(Paras, true);

                        if (dt != null && dt.Rows.Count >= 1)
                        {
                            Idno = Convert.ToString(dt.Rows[0]["recordnumber"]);
                        }

                        // Column order here must match the value order built in the following
                        // statements, from firm number through CENTEREDBY.
                        lcStroedProcedureName = "insert into LDCMSOPTPLANNERMST (CFIRMNUMBER,CIDEATYPE,DIDEARECOMMENDDATE, DIDEAVALIDUPTODATE," +
                            "CSCRIPCODE,NSTRIKEPRICE,COPTIONTYPE,CBUYSELL,NSTARTENTRYPRICE,NENDENTRYPRICE,";
                        lcStroedProcedureName = lcStroedProcedureName + "NTARGETPRICE,NRETURNPER,RECORDNUMBER,CFILEEXTENTION,CRESEARCHFILE,CREMARK," +
                            "CENTEREDDATE,CENTEREDBY) values('";
                        lcStroedProcedureName = lcStroedProcedureName + CurrUserObj.FirmNumber + "','" + mCMSData.CIDEATYPE + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.DIDEARECOMMENDDATE.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.DIDEAVALIDUPTODATE.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.CSCRIPCODE + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.NSTRIKEPRICE.ToString() + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.COPTIONTYPE + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.CBUYSELL + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.NSTARTENTRYPRICE.ToString() + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.NENDENTRYPRICE.ToString() + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.NTARGETPRICE.ToString() + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.NRETURNPER.ToString() + "','";
                        lcStroedProcedureName = lcStroedProcedureName + Idno + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.CFILEEXTENTION + "',:BDOCUMENT,";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.CREMARK + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + DateTime.Today.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + CurrUserObj.UserName + "')";
                        // BDOCUMENT must be set in AddMode because ToArray is called on it
                        // unchecked.
                        paramobj.Value = objbyte.ToArray();
                        OracleParameter param = myCommand.Parameters.Add(paramobj);
                    }
                    else if (UserAction == "EditMode")
                    {
                        // Same update shape as the idea research edit, against the planner table.
                        lcStroedProcedureName = "Update LDCMSOPTPLANNERMST Set";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "DIDEAVALIDUPTODATE ='" + mCMSData.DIDEAVALIDUPTODATE.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "CSCRIPCODE='" + mCMSData.CSCRIPCODE + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "CBUYSELL = '" + mCMSData.CBUYSELL + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "NSTARTENTRYPRICE = '" + mCMSData.NSTARTENTRYPRICE.ToString() + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "NENDENTRYPRICE = '" + mCMSData.NENDENTRYPRICE.ToString() + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "NTARGETPRICE = '" + mCMSData.NTARGETPRICE.ToString() + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "NRETURNPER = '" + mCMSData.NRETURNPER.ToString() + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "CREMARK = '" + mCMSData.CREMARK + "'";
                        // As in the idea research edit, the file columns change only when
                        // CRESEARCHFILE is non-blank.
                        if (!string.IsNullOrWhiteSpace(mCMSData.CRESEARCHFILE))
                        {
                            lcStroedProcedureName = lcStroedProcedureName + ",CFILEEXTENTION = '" + mCMSData.CFILEEXTENTION + "',";
                            lcStroedProcedureName = lcStroedProcedureName + "CRESEARCHFILE='@研报-上月(P)'";
                        }
                        // Edit also matches strike price and option type, so those two act as part
                        // of the key and are not changed here.
                        lcStroedProcedureName = lcStroedProcedureName + " Where";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " and CIDEATYPE='" + mCMSData.CIDEATYPE + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " and NSTRIKEPRICE='" + mCMSData.NSTRIKEPRICE.ToString() + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " and COPTIONTYPE='" + mCMSData.COPTIONTYPE + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And DIDEARECOMMENDDATE='" + mCMSData.DIDEARECOMMENDDATE.ToString("dd/MMM/yyyy") + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And CSCRIPCODE='" + mCMSData.CSCRIPCODE + "'";

                        // The BLOB parameter is added only when bytes are supplied.
                        if (objbyte != null)
                        {
                            paramobj.Value = objbyte.ToArray();
                            OracleParameter param = myCommand.Parameters.Add(paramobj);
                        }

                    }
                    else if (UserAction == "DeleteRecord")
                    {
                        // Delete requires all six key columns to match, strike price and option
                        // type included.
                        lcStroedProcedureName = "Delete from LDCMSOPTPLANNERMST Where";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " and CIDEATYPE='" + mCMSData.CIDEATYPE + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And DIDEARECOMMENDDATE='" + mCMSData.DIDEARECOMMENDDATE.ToString("dd/MMM/yyyy") + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " And CSCRIPCODE='" + mCMSData.CSCRIPCODE + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " and NSTRIKEPRICE='" + mCMSData.NSTRIKEPRICE.ToString() + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " and COPTIONTYPE='" + mCMSData.COPTIONTYPE + "'";
                    }
                }
                else if (tcOptionName == "LDCMSIDEASVAL")
                {
                    // err ends up in CJVNUMBER: it is the result text after its first three
                    // characters when a journal post returns a result starting with SI, and empty
                    // otherwise.
                    string err = string.Empty;

                    // A journal voucher is posted first only when a JV series is given; the plan
                    // row is written afterwards whether or not the posting succeeded.
                    if (!string.IsNullOrWhiteSpace(mCMSData.JVSearies))
                    {
                        string result = string.Empty;

                        JournalParam JVPARM = new JournalParam();

                        // Clientgstcharges returns comma-separated entries of the form
                        // account~rate, and each entry becomes one tax entry in the journal.
                        string ch = new dalCashBankPayDetails(CurrUserObj).Clientgstcharges(mCMSData.cClientcode, "");
                        string[] chsplit = ch.Split(',');
                        string entry = string.Empty;
                        double cvar = 0;
                        for (int i = 0; i < chsplit.Count(); i++)
                        {                               
                            string[] chsplit1 = chsplit[i].Split('~');                               
                            // Each tax amount is nUpfrontBrok times the rate divided by 118,
                            // rounded to two places; with nUpfrontBrok 1180 and two entries of
                            // rate 9, each entry is 90 and cvar totals 180.
                            double texbrok = Math.Round((mCMSData.nUpfrontBrok * (Convert.ToDouble(chsplit1[1]) / 118)),2);
                            cvar += texbrok;
                            string account = chsplit1[0];
                            // When an offset account is supplied, an account name containing CGST,
                            // IGST, SGST or UGST is replaced by the matching offset account.
                            if (!string.IsNullOrWhiteSpace(mCMSData.tcCgstoffsetaccount) && account.Contains("CGST"))
                                account = mCMSData.tcCgstoffsetaccount;

                            if (!string.IsNullOrWhiteSpace(mCMSData.tcIgstoffsetaccount) && account.Contains("IGST"))
                                account = mCMSData.tcIgstoffsetaccount;

                            if (!string.IsNullOrWhiteSpace(mCMSData.tcSgstoffsetaccount) && account.Contains("SGST"))
                                account = mCMSData.tcSgstoffsetaccount;

                            if (!string.IsNullOrWhiteSpace(mCMSData.tcUgstoffsetaccount) && account.Contains("UGST"))
                                account = mCMSData.tcUgstoffsetaccount;

                            // Each tax entry is account~amount~four narrations~entry number, ended
                            // by a pipe; numbering starts at 3 because entries 1 and 2 are the
                            // client and income entries.
                            entry = entry + account + "~" + texbrok.ToString() + "~" + mCMSData.JVNarr1 + "~" + mCMSData.JVNarr2 + "~" + mCMSData.JVNarr3 + "~" + mCMSData.JVNarr4 + "~"
                                + (i + 3).ToString() + "|";
                        }

                        // Entry 1 puts the full nUpfrontBrok against the client code.
                        string Parameter = mCMSData.cClientcode + "~" + mCMSData.nUpfrontBrok.ToString() + "~" + mCMSData.JVNarr1 + "~" + mCMSData.JVNarr2 + "~" + mCMSData.JVNarr3 + "~" + mCMSData.JVNarr4 + "~1|";

                        // Entry 2 puts the remainder against the income account; in the example
                        // above 1180 minus 180 gives 1000, so income plus tax entries equal the
                        // client amount.
                        string Parameter1 = mCMSData.IncomeAc + "~" + (mCMSData.nUpfrontBrok - cvar ).ToString() + "~" + mCMSData.JVNarr1 + "~" + mCMSData.JVNarr2 + "~" + mCMSData.JVNarr3 + "~" + mCMSData.JVNarr4 + "~2|";

                        // The next voucher number for this firm, year and series is read as one
                        // past the current maximum, with the database functions lpadstr and
                        // rpadstr padding the number and series.
                        string voucherSql = "Select lpadstr(max(icjournalvoucher)+1,7,'0') || ',' || max(icjournalvoucher)+1 as icjournalvoucher from ldjournalmst where icfirmnumber='" + CurrUserObj.FirmNumber + "' and icfinancialyear='" + CurrUserObj.FinancialYear + "' and icseriesname=rpadstr('" + mCMSData.JVSearies + "',7,' ') ";

                        DataTable dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(voucherSql, true);

                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // The voucher key is the series padded to seven characters with
                            // spaces, followed by the returned value left-padded to seven
                            // characters with zeros; with no rows, the voucher fields on JVPARM
                            // stay unset.
                            string itran = String.Format("{0}{1}", mCMSData.JVSearies.PadRight(7, ' '), dt.Rows[0][0].ToString().PadLeft(7, '0'));

                            JVPARM.icjournalvoucher = itran;
                            // The header holds today's date, the voucher key, a fixed narration,
                            // the branch code and an empty last field, separated by tildes.
                            JVPARM.icjournalmain = DateTime.Today.ToString("dd/MMM/yyyy") + "~" + itran + "~" + "Jv Import" + "~" + mCMSData.BranchCode + "~" + "";
                        }

                        JVPARM.Income = 1;
                        JVPARM.icfirmnumber = CurrUserObj.FirmNumber;
                        JVPARM.icfinancialyear = CurrUserObj.FinancialYear;
                        JVPARM.icuseraction = "saveasnew";
                        // The detail string is the client entry, then the income entry, then the
                        // tax entries.
                        JVPARM.icjournaldetail = Parameter + Parameter1 + entry;

                        // JVProcedure receives the assembled parameters and a relative folder for
                        // its import files; its result string decides err below.
                        string Res = new dalCashBankPayDetails(CurrUserObj).JVProcedure(JVPARM, new GetDirPath() { DirPath = @"\SettlementJVImports" });

                        result = Res;
                        // Only a result beginning with SI counts as posted, and its text from
                        // index 3 on is kept as the journal number; any other result leaves err
                        // empty.
                        if (!string.IsNullOrWhiteSpace(result) && result.Substring(0, 2) == "SI")
                        {
                            err = result.Substring(3);
                        } 
                    }

                    if (UserAction == "AddMode")
                    {
                        // The plan row stores err as CJVNUMBER, so an add without a posted journal
                        // stores an empty string there.
                        lcStroedProcedureName = "INSERT INTO LDCMSPLANMST (CFIRMNUMBER,CCLIENTCODE,NUPFRONTBROK,DPLANSTART,DPLANEND,DEXPIRY,CCLIENTSTATE,CSERVICESTATE,CJVNUMBER) VALUES('";
                        lcStroedProcedureName = lcStroedProcedureName + CurrUserObj.FirmNumber + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.cClientcode.Trim() + "','" + mCMSData.nUpfrontBrok.ToString() + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.dPlanStart.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.dPlanEnd.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.dExpiry.ToString("dd/MMM/yyyy") + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.cClientState.Trim() + "','" + mCMSData.cServiceState.Trim() + "','" + err + "')";
                    }
                    else if (UserAction == "EditMode")
                    {
                        lcStroedProcedureName = "UPDATE LDCMSPLANMST SET";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "',";
                        lcStroedProcedureName = lcStroedProcedureName + " DPLANEND='" + mCMSData.dPlanEnd.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + " NUPFRONTBROK='" + mCMSData.nUpfrontBrok.ToString() + "',";
                        lcStroedProcedureName = lcStroedProcedureName + " DEXPIRY='" + mCMSData.dExpiry.ToString("dd/MMM/yyyy") + "',";
                        lcStroedProcedureName = lcStroedProcedureName + " CCLIENTSTATE='" + mCMSData.cClientState + "',";
                        lcStroedProcedureName = lcStroedProcedureName + " CSERVICESTATE='" + mCMSData.cServiceState + "',";
                        // In edit a blank err is written as a single space, overwriting any
                        // journal number stored earlier.
                        lcStroedProcedureName = lcStroedProcedureName + " CJVNUMBER='" + (string.IsNullOrWhiteSpace(err) ? " " : err) + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " Where";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " AND CCLIENTCODE='" + mCMSData.cClientcode + "'";
                        // Rows are matched by firm, client code and plan start, so the plan start
                        // date cannot be changed through edit.
                        lcStroedProcedureName = lcStroedProcedureName + " AND DPLANSTART='" + mCMSData.dPlanStart.ToString("dd/MMM/yyyy") + "'";
                    }
                    else if (UserAction == "DeleteRecord")
                    {
                        // Delete uses the same three keys as edit.
                        lcStroedProcedureName = "DELETE FROM LDCMSPLANMST WHERE";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "' AND";
                        lcStroedProcedureName = lcStroedProcedureName + " CCLIENTCODE='" + mCMSData.cClientcode.Trim() + "' AND";
                        lcStroedProcedureName = lcStroedProcedureName + " DPLANSTART='" + mCMSData.dPlanStart.ToString("dd/MMM/yyyy") + "'";
                    }
                }
                else if (tcOptionName == "LDCMSPLAN")
                {
                    // This option writes service charge rows into LDCMSSERVICECHARGE.
                    if (UserAction == "AddMode")
                    {
                        lcStroedProcedureName = "INSERT INTO LDCMSSERVICECHARGE (CFIRMNUMBER,CMCCODE,CSEGMENT,CCLIENTCODE,NMINAMOUNT) VALUES('";
                        lcStroedProcedureName = lcStroedProcedureName + CurrUserObj.FirmNumber + "','" + mCMSData.cCmccode + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.cSegment + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.cClientcode + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "'" + mCMSData.nMinamount.ToString() + "')";
                    }
                    else if (UserAction == "EditMode")
                    {
                        lcStroedProcedureName = "Update LDCMSSERVICECHARGE Set";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "CMCCODE='" + mCMSData.cCmccode + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "CSEGMENT='" + mCMSData.cSegment + "',";
                        lcStroedProcedureName = lcStroedProcedureName + "NMINAMOUNT='" + mCMSData.nMinamount.ToString() + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " Where";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                        // Edit matches on firm and client code only, so every service charge row
                        // of that client receives the new CMC code, segment and minimum amount.
                        lcStroedProcedureName = lcStroedProcedureName + " AND CCLIENTCODE='" + mCMSData.cClientcode + "'";
                    }
                    else if (UserAction == "DeleteRecord")
                    {
                        // Delete requires all five columns to match, the minimum amount included.
                        lcStroedProcedureName = "Delete from LDCMSSERVICECHARGE Where";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " AND CMCCODE='" + mCMSData.cCmccode + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " AND CSEGMENT ='" + mCMSData.cSegment + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " AND CCLIENTCODE='" + mCMSData.cClientcode + "'";
                        lcStroedProcedureName = lcStroedProcedureName + " AND NMINAMOUNT='" + mCMSData.nMinamount.ToString() + "'";
                    }
                }
                else
                {
                    // Any other option writes owner CMS accounts into LDCMOECCMSACCOUNT.
                    if (UserAction == "AddMode")
                    {
                        lcStroedProcedureName = "INSERT INTO LDCMOECCMSACCOUNT (CFIRMNUMBER,COWNCODE,CBANKTYPE,NCMSTYPE,CCMSBANKCODE,CACCOUNTCODE,CPRODUCTCODE) VALUES('";
                        lcStroedProcedureName = lcStroedProcedureName + CurrUserObj.FirmNumber + "','";
                        lcStroedProcedureName = lcStroedProcedureName + mCMSData.OOWNCODE.Trim() + "','" + mCMSData.cbanktype.Trim() + "',";
                        // NCMSTYPE is written unquoted as the 0 or 1 derived from ncmstype;
                        // cbanktype and OOWNCODE must be non-null because Trim is called on them.
                        lcStroedProcedureName = lcStroedProcedureName + CMSBANKType.ToString() + ",'" + mCMSData.ccmsbankcode + "','" + mCMSData.cAccountcode + "','" + mCMSData.cProductcode + "')";
                    }
                    else if (UserAction == "EditMode")
                    {
                        lcStroedProcedureName = "UPDATE LDCMOECCMSACCOUNT SET";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "',";
                        lcStroedProcedureName = lcStroedProcedureName + " COWNCODE='" + mCMSData.OOWNCODE.Trim() + "',";
                        lcStroedProcedureName = lcStroedProcedureName + " CBANKTYPE='" + mCMSData.cbanktype.Trim() + "',";
                        lcStroedProcedureName = lcStroedProcedureName + " NCMSTYPE=" + CMSBANKType.ToString() + ",";
                        lcStroedProcedureName = lcStroedProcedureName + " CACCOUNTCODE='" + mCMSData.cAccountcode + "',";
                        lcStroedProcedureName = lcStroedProcedureName + " CPRODUCTCODE='" + mCMSData.cProductcode + "',";
                        lcStroedProcedureName = lcStroedProcedureName + " CCMSBANKCODE='" + mCMSData.ccmsbankcode + "' WHERE";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "' AND";
                        // Rows are matched by firm and owner code only, so every account row of
                        // that owner is overwritten with these values.
                        lcStroedProcedureName = lcStroedProcedureName + " COWNCODE='" + mCMSData.OOWNCODE + "'";
                    }
                    else if (UserAction == "DeleteRecord")
                    {
                        lcStroedProcedureName = "DELETE FROM LDCMOECCMSACCOUNT WHERE";
                        lcStroedProcedureName = lcStroedProcedureName + " CFIRMNUMBER='" + CurrUserObj.FirmNumber + "' AND";
                        lcStroedProcedureName = lcStroedProcedureName + " COWNCODE='" + mCMSData.OOWNCODE.Trim() + "' AND";
                        lcStroedProcedureName = lcStroedProcedureName + " CBANKTYPE='" + mCMSData.cbanktype.Trim() + "' AND";
                        lcStroedProcedureName = lcStroedProcedureName + " NCMSTYPE=" + CMSBANKType.ToString() + " AND";
                        // A plain equality never matches NULL in SQL, so the added IS NULL pair
                        // lets a null bank code delete rows whose CCMSBANKCODE is null.
                        lcStroedProcedureName = lcStroedProcedureName + " (CCMSBANKCODE = :pcmsbankcode OR (CCMSBANKCODE IS NULL AND :pcmsbankcode IS NULL)) AND";
                        // A null ccmsbankcode is sent as DBNull.Value, the ADO.NET value for a
                        // database null.
                        myCommand.Parameters.Add("pcmsbankcode", (object)mCMSData.ccmsbankcode ?? DBNull.Value);
                        lcStroedProcedureName = lcStroedProcedureName + " CACCOUNTCODE='" + mCMSData.cAccountcode + "' AND";
                        lcStroedProcedureName = lcStroedProcedureName + " CPRODUCTCODE='" + mCMSData.cProductcode + "'";
                    }
                }

                // The single built statement runs once and is committed at once; the affected row
                // count is not checked, so a statement that matches no row still reports success.
                myCommand.CommandText = lcStroedProcedureName;
                int Count = myCommand.ExecuteNonQuery();
                myTransaction.Commit();
                // The message repeats the action name, so EditMode gives "The Record(s) has been
                // EditMode Successfully".
                lcRetvalue = "The Record(s) has been " + UserAction + " Successfully";
                myCommand.Dispose();
                myCommand = null;
            }
            catch (Exception ex)
            {
                // A message containing ORA-12021 becomes a thrown authorisation exception; other
                // failures are logged and rolled back, and their message is returned as the result
                // rather than thrown.
                if (ex.Message.ToString().Contains("ORA-12021"))
                    throw new Exception("You are not authorised to update or add details. Please check with your Broker.");
                else
                {
                    lcRetvalue = ex.Message;
                    // The log path is relative, joined with a name from bllBase.getFileName, and
                    // the entry holds the message and the stack trace.
                    string vtfilePath = @"Error_Log\";
                    bllBase.FileWrite(vtfilePath + bllBase.getFileName(), ex.Message + " --------------- " + ex.StackTrace);
                    // Rollback comes after logging, undoing the uncommitted statement on this
                    // transaction.
                    myTransaction.Rollback();
                }

            }
            finally
            {
                if (DbExecuteCommand != null)
                    DbExecuteCommand.Dispose();
            }
            // Callers tell success from failure only by the text: the success message, an
            // exception message, or null.
            return lcRetvalue;
        }
    }
}
