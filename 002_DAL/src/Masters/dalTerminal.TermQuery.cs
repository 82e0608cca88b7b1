/*
 * Builds one Oracle SELECT for the terminal master screens from an option name, then runs it
 * through LDCommon and returns the rows as a DataTable. The option string picks the table and
 * columns; the terminal code and record number only narrow the WHERE clause for some options.
 * Every query is scoped to LDCommon.gcFirmnumber. Errors are detected by reading
 * LDCommon.gcErrormessage after the call, not from a return value. DBConnection.Kill runs in
 * finally on every path.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;

using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DAL;
using Ldcommon;
namespace DAL.Masters
{
    public partial class dalTerminal : DalDispose
    {
        /// <summary>
        /// Returns the rows for option tcoptname. tcterminalcode filters only where a branch uses
        /// it, and lnRecNo is used only by UPDTRMSLBSETTING. An option that matches no branch runs
        /// no query and returns an empty DataTable with no columns.
        /// </summary>
        public DataTable getTerm(string tcterminalcode, double lnRecNo, string tcoptname)
        {
            string loSQL = string.Empty;
            string rtnErrMsg = string.Empty;
            // Created up front so the method has a table to return even when no query runs or an
            // exception is swallowed.
            DataTable ldt = new DataTable();
            // Null becomes an empty string, and each single quote is doubled so that a quote in
            // the code stays inside the SQL literal. For example, AB'C becomes AB''C.
            string lcTermCode = (tcterminalcode ?? string.Empty).Replace("'", "''");
            try
            {
                // Reads p5mastf for this firm with mf_cmmembercode equal to the terminal code. A
                // null or blank code still filters, and it matches mf_cmmembercode = ''.
                if (tcoptname == "TRMSLBBLD")
                {
                    loSQL = " Select mf_firmnumber, mf_exchange,mf_cmmembercode  ";
                    loSQL = loSQL + " , mf_clearingcode, mf_slbalbookid, mf_slexctrdalottedtrmid, mf_slexctrdrtrmid, mf_slrecaccoid ";
                    loSQL = loSQL + " , mf_slrecntrlid, mf_sllendaccoid, mf_sllendntrlid, mf_slborrowaccoid, mf_slborrowntrlid ";
                    loSQL = loSQL + " , mf_slpendalottedtrmid, mf_slpendntrlid, mf_slcollateralaccoid, mf_slcltarlid, mf_slinsttrmrecid ";
                    loSQL = loSQL + " , mf_slinsttrmpendid, mf_slinstitlendtrmid, mf_slinstitborrowtrmid, mf_sltraderlock, mf_addon ";
                    loSQL = loSQL + " , mf_adduser, mf_addbrowsername, mf_addbrowsermac, mf_addbrowserip, mf_adddatetime, mf_pinid ";
                    loSQL = loSQL + " , mf_deleteuser, mf_deletedatetime, mf_recstatus, mf_syscontrolno, mf_entryby, mf_entrydatetime ";
                    loSQL = loSQL + " , mf_sysrevise, mf_modifiedby, mf_revisedatetime, mf_sysdelete, mf_recdeleted ";
                    loSQL = loSQL + " From p5mastf ";
                    loSQL = loSQL + " Where Mf_Firmnumber = '" + LDCommon.gcFirmnumber + "' and mf_cmmembercode ='" + lcTermCode + "' ";
                }
                else if (tcoptname == "TRMFIRMMAST")
                {
                }
                else if (tcoptname == "TRMSLBSETTING")
                {
                    // Reads P5MASTQ by MQ_ISIND with no exceptions for blank or MTF codes. Unlike
                    // UPDTRMSLBSETTING, it omits Mq_Dfltsettlever and never filters by record
                    // number.
                    loSQL = " SELECT MQ_FIRMNUMBER, A.MQ_ISIND, MQ_DFLTPOSTACCOUNTS, MQ_SLDFLTCNTRLID, MQ_SLTRANTYPE, MQ_SLRECACCOCODE ";
                    loSQL = loSQL + " , MQ_SLRECNTRLCODE, MQ_SLILENDACCOCODE, MQ_SLILENDNTRLCODE, MQ_SLILBORROWACCOCODE, MQ_SLILBORROWNTRLCODE ";
                    loSQL = loSQL + " , MQ_SLPENDINGALOTEDTRMID, MQ_SLPENDINGNTRLID, MQ_SLCOLLATERALACCOCODE, MQ_SLCLTRLID, MQ_SLINSTRECID ";
                    loSQL = loSQL + " , MQ_SLINSTRECPENDID, MQ_SLINSLENDTRMID, MQ_SLINSBORROWTRMID, A.MQ_ADDON, A.MQ_ADDUSER, A.MQ_ADDBROWSERNAME ";
                    loSQL = loSQL + " , A.MQ_ADDBROWSERMAC, A.MQ_ADDBROWSERIP, A.MQ_ADDDATETIME, A.MQ_PINID, A.MQ_DELETEUSER, A.MQ_DELETEDATETIME, A.MQ_RECSTATUS ";
                    loSQL = loSQL + " , A.MQ_SYSCONTROLNO, A.MQ_ENTRYBY, A.MQ_ENTRYDATETIME, A.MQ_SYSREVISE, A.MQ_MODIFIEDBY, A.MQ_REVISEDATETIME ";
                    loSQL = loSQL + " , A.MQ_SYSDELETE, A.MQ_RECDELETED ";
                    loSQL = loSQL + " FROM P5MASTQ A ";
                    loSQL = loSQL + " WHERE A.MQ_FIRMNUMBER ='" + LDCommon.gcFirmnumber + "' AND A.MQ_ISIND ='" + lcTermCode + "' ";
                }
                else if (tcoptname == "UPDTRMSLBSETTING")
                {
                    // This variant adds Mq_Dfltsettlever, and both of its extra filters are
                    // optional.
                    loSQL = " Select Mq_Firmnumber,Mq_Isind,Mq_Dfltpostaccounts,Mq_Sldfltcntrlid,Mq_Sltrantype,Mq_Slrecaccocode ";
                    loSQL = loSQL + " ,Mq_Slrecntrlcode,Mq_Slilendaccocode,Mq_Slilendntrlcode,Mq_Slilborrowaccocode,Mq_Slilborrowntrlcode ";
                    loSQL = loSQL + " ,Mq_Slpendingalotedtrmid,Mq_Slpendingntrlid,Mq_Slcollateralaccocode,Mq_Slcltrlid,Mq_Slinstrecid ";
                    loSQL = loSQL + " ,Mq_Slinstrecpendid,Mq_Slinslendtrmid,Mq_Slinsborrowtrmid,Mq_Addon ";
                    loSQL = loSQL + " ,Mq_Adduser,Mq_Dfltsettlever,Mq_Addbrowsername,Mq_Addbrowsermac,Mq_Addbrowserip,Mq_Adddatetime,Mq_Pinid ";
                    loSQL = loSQL + " ,Mq_Deleteuser,Mq_Deletedatetime,Mq_Recstatus,Mq_Syscontrolno,Mq_Entryby,Mq_Entrydatetime ";
                    loSQL = loSQL + " ,Mq_Sysrevise,Mq_ModifiedBy,Mq_RevisedateTime,Mq_Sysdelete,Mq_Recdeleted ";
                    loSQL = loSQL + " From P5Mastq ";
                    loSQL = loSQL + " Where MQ_FIRMNUMBER ='" + LDCommon.gcFirmnumber + "' ";
                    // A blank code or the literal MTF adds no MQ_ISIND filter, so every P5Mastq
                    // row of the firm is returned. Any other code limits the rows to that
                    // MQ_ISIND.
                    if ((!(string.IsNullOrWhiteSpace(tcterminalcode))) && (tcterminalcode != "MTF") )
                        loSQL = loSQL + " and Mq_Isind ='" + lcTermCode + "' ";
                    // Zero or negative values skip the record filter. For example, lnRecNo 12
                    // appends "and mq_recno =12", which is formatted with the double's default
                    // ToString.
                    if (lnRecNo > 0)
                        loSQL = loSQL + " and mq_recno =" + lnRecNo.ToString() + " ";
                }
                else if (tcoptname == "LDDEFAULTSLBSETTING")
                {
                    // Reads no table. Selecting from dual yields exactly one row built from
                    // literals, the firm number and localtimestamp. The row carries MQ_ISIND
                    // 'MTF', the same code that the other branches treat as having no terminal
                    // filter. The terminal code and lnRecNo are not used here.
                    loSQL = " SELECT '"+ LDCommon.gcFirmnumber + "' MQ_FIRMNUMBER, 'MTF' MQ_ISIND, 'N' MQ_DFLTPOSTACCOUNTS, 'DEF' MQ_SLDFLTCNTRLID ";
                    loSQL = loSQL + " , '"+ LDCommon.gcFirmnumber + "' MQ_SLTRANTYPE, '4740001' MQ_SLRECACCOCODE ";
                    loSQL = loSQL + " , '"+ LDCommon.gcFirmnumber + "' MQ_SLRECNTRLCODE, '6240004' MQ_SLILENDACCOCODE ";
                    loSQL = loSQL + " , '"+ LDCommon.gcFirmnumber + "' MQ_SLILENDNTRLCODE, '6280060' MQ_SLILBORROWACCOCODE ";
                    loSQL = loSQL + " , '"+ LDCommon.gcFirmnumber + "' MQ_SLILBORROWNTRLCODE, '6280060' MQ_SLPENDINGALOTEDTRMID ";
                    loSQL = loSQL + " , '"+ LDCommon.gcFirmnumber + "' MQ_SLPENDINGNTRLID ";
                    loSQL = loSQL + " , '"+ LDCommon.gcFirmnumber + "' MQ_SLCOLLATERALACCOCODE, '"+ LDCommon.gcFirmnumber + "' MQ_SLCLTRLID ";
                    loSQL = loSQL + " , '"+ LDCommon.gcFirmnumber + "' MQ_SLINSTRECID, '"+ LDCommon.gcFirmnumber + "' MQ_SLINSTRECPENDID ";
                    loSQL = loSQL + " , '"+ LDCommon.gcFirmnumber + "' MQ_SLINSLENDTRMID, '"+ LDCommon.gcFirmnumber + "' MQ_SLINSBORROWTRMID, 'N' MQ_ADDON ";
                    loSQL = loSQL + " , 'N' MQ_ADDUSER, 'N' MQ_ADDBROWSERNAME ";
                    loSQL = loSQL + " , 'N' MQ_ADDBROWSERMAC, 'N' MQ_ADDBROWSERIP, localtimestamp MQ_ADDDATETIME, '1' MQ_PINID ";
                    loSQL = loSQL + " , 'N' MQ_DELETEUSER, localtimestamp MQ_DELETEDATETIME, '1' MQ_RECSTATUS, '1' MQ_SYSCONTROLNO ";
                    loSQL = loSQL + " , '1' MQ_ENTRYBY, localtimestamp MQ_ENTRYDATETIME, 'N' MQ_SYSREVISE, 'N' MQ_MODIFIEDBY, localtimestamp ";
                    loSQL = loSQL + " , 'N' MQ_SYSDELETE, '1' MQ_RECDELETED ";
                    loSQL = loSQL + " from dual ";
                }
                else if (tcoptname == "TRMFIRADMAST")
                {
                    // Returns every p5mastz row of the firm. The terminal code and record number
                    // are ignored.
                    loSQL = " Select mz_firmnumber,  mz_frmmemberproid,  mz_recno,  mz_taxtype,  mz_frmmemberstatus,  mz_frmmemillsralia,  mz_frmfileno,  mz_componname,  mz_shortname,  mz_frmcorpaddress1,  mz_frmcorpaddress2,  mz_frmcorpaddress3,  mz_frmcomregaddress1,  mz_frmcomregaddress2  ,mz_frmcomregaddress3,  mz_frmcountrycode  ,mz_frmstatecode  ,mz_frmcitycode  ,mz_frmpincode ,mz_fmofficeemail,mz_frmbussemail,mz_frmmemcempanelmentno,mz_festarteddt,mz_frmjoindt,mz_frmdiscondt,mz_frmgstno,mz_faapprovaldt,mz_frmpanno,mz_fmaadharno,mz_frmcin,mz_prefixtypecode ,mz_fmsegmentcode,mz_fmparticipantcode  ,mz_gsttermscode  ,mz_fmitemcode  ,mz_fmgstrecover  ,mz_frmmemno  ,mz_frmpanapprovalstatus,mz_fmnatureofbisiness,mz_fmfrmtraderegno,mz_fmtinno,mz_fmvatno,mz_fmlocalauthority,mz_fmapprovalorgname,mz_fmapprovalorgcode,mz_fmapprovaldate,mz_frateclasscode,mz_ftaxcode1,mz_ftaxcode2,mz_famarric,mz_fmdob,mz_fmsetmode,mz_fmnotinterest,mz_flastmodifieddate,mz_flastmodifieduser,mz_flastmodifiedterm, ";
                    loSQL = loSQL + " mz_addon, mz_adddate, mz_adduser, mz_addterm, mz_brkrecdto, mz_deleted, mz_deldate, mz_deluser, mz_delterm, mz_fmcstfileflag, mz_fmseriesflag, mz_fmdfltsertyperole, mz_fmdfltserie, mz_fmdsegmentspricst, mz_fmfatca, mz_fmmappinguser, mz_fmpoaflag, mz_fmuccfileflag, mz_fmnsenicsno, mz_fmnsenscripcode, mz_frmswiftcode, mz_iccdpid, mz_recstatus, mz_entrydatetime, mz_revisedatetime, mz_frmimppanno from p5mastz";
                    loSQL = loSQL + " Where Mz_Firmnumber = '" + LDCommon.gcFirmnumber + "' ";
                }
                else if (tcoptname == "TRMEXMAST")
                {
                    // Self-join on p5exma. Alias a gives the detail rows, and alias b gives the
                    // matching row with market code 0000, which supplies ma_exgname.
                    loSQL = " Select a.ma_firmnumber, a.ma_frmmemberproid";
                    loSQL = loSQL + " ,a.ma_exgcode, b.ma_exgname, a.ma_marketcode, a.ma_frmmemberstatus";
                    loSQL = loSQL + " from p5exma a ";
                    // The left outer join keeps a detail row even when no 0000 market row exists
                    // for its firm, member and exchange; its ma_exgname then comes back null. For
                    // example, exchange X with market 0001 takes its name from the exchange X,
                    // market 0000 row.
                    loSQL = loSQL + " left outer join p5exma b on b.ma_firmnumber = a.ma_firmnumber and b.ma_frmmemberproid = a.ma_frmmemberproid";
                    loSQL = loSQL + " and b.ma_exgcode = a.ma_exgcode and b.ma_marketcode = '0000'";
                    // Drops the rows with exchange or market code 0000, so only detail rows remain
                    // in a.
                    loSQL = loSQL + " Where a.Ma_Firmnumber = '" + LDCommon.gcFirmnumber + "'  and a.Ma_Exgcode != '0000'  and a.Ma_Marketcode != '0000' ";
                    // Same rule as UPDTRMSLBSETTING: a blank code or MTF lists the exchange rows
                    // of every member in the firm.
                    if ((!String.IsNullOrWhiteSpace(tcterminalcode)) && (tcterminalcode != "MTF"))
                        loSQL = loSQL + " and a.Ma_Frmmemberproid = '" + lcTermCode + "'";
                }
                else if(tcoptname == "TRMCOMMASTER")
                {
                    // Returns all p5expomaster rows for the firm. No terminal filter is applied.
                    loSQL = " Select M4master_Firmnumber, M4master_Secid, M4master_Secname, M4master_Isin ";
                    loSQL = loSQL + " , M4master_MktType, M4master_LotSize, M4master_Paisevalue, M4master_FV, M4master_Basket ";
                    loSQL = loSQL + " , M4master_Settelmentgrp, M4master_MSEIPrice, M4master_NSEIPrice, M4master_CircuitFrom ";
                    loSQL = loSQL + " , M4master_CircuitTo, M4master_Quoteemrg, M4master_ValueNSE, M4master_ValueBSE, M4master_Status ";
                    loSQL = loSQL + " , M4master_Bseexpdt, M4master_Nseexpdt, M4master_Addon, M4master_Addbrowsername, M4master_Addbrowserip ";
                    loSQL = loSQL + " , M4master_Addbrowsermac, M4master_Recstatus, M4master_Syscontrolno, M4master_Entryby ";
                    loSQL = loSQL + " , M4master_Entrydatetime, M4master_Sysrevise, M4master_ModifiedBy, M4master_Revisedatetime ";
                    loSQL = loSQL + " , M4master_Sysdelete, M4master_Recdeleted, M4master_Exptype ";
                    loSQL = loSQL + "  from p5expomaster ";
                    loSQL = loSQL + " where M4master_Firmnumber = '" + LDCommon.gcFirmnumber + "' ";
                }
                // Skips the database call when no branch built SQL, so ldt stays the empty table
                // from the start.
                if (loSQL != string.Empty)
                    ldt = LDCommon.Ld_Datatable(loSQL);
                // The outcome of the call is read from the shared LDCommon.gcErrormessage. The
                // check runs even when no query was executed.
                rtnErrMsg = LDCommon.gcErrormessage;
                // The exception thrown here goes straight to the catch below, which reads the same
                // message and throws it again.
                if (ErrorHelper.HasError(rtnErrMsg))
                    throw new Exception(rtnErrMsg);
                return ldt;
            }
            catch (Exception)
            {
                // If gcErrormessage holds no error, the exception is swallowed and the method
                // falls through to the final return. Otherwise a new Exception carrying that
                // message is thrown, which replaces the original exception.
                rtnErrMsg = LDCommon.gcErrormessage;
                if (ErrorHelper.HasError(rtnErrMsg))
                    throw new Exception(rtnErrMsg);
            }
            finally
            {
                // Runs after a return, a throw or a swallowed exception, so DBConnection.Kill is
                // called with LDCommon once per call to getTerm.
                DBConnection.Kill(LDCommon);
            }
            // Reached only when the catch swallowed an exception. If Ld_Datatable itself threw,
            // ldt is still the empty table created at the start.
            return ldt;
        }
    }
}
