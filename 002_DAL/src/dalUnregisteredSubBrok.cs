/*
 * Lists clients through financestmt, reads service tax journal rows from four journal tables, and
 * runs the unregistered sub-broker save through cashjournal. The constructor initialises one
 * Ldcommon.ldclasslibrary connection object for the current user. Every public method uses that
 * object, checks its gcErrormessage field after the library call, rethrows any text found there,
 * and passes the object to DBConnection.Kill in a finally block. Initconnection runs only in the
 * constructor, so each instance pairs one initialisation with the Kill of whichever method runs
 * first.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.VisualBasic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Diagnostics;

namespace DAL
{
    public class dalUnregisteredSubBrok : DalDispose
    {
        Database objDB;
        string gcErrormessage;
        /// <summary>
        /// Hides the user object from debugger variable windows. Code reads it through the private
        /// CurrUserObj property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;
        /// <summary>
        /// Connection and query helper, prepared once by the constructor. Every public method's
        /// finally block passes it to DBConnection.Kill.
        /// </summary>
        private Ldcommon.ldclasslibrary objConnection = null;
        private DbCommand dbcmd = null;
        private DataSet dsClientGroup = null;
        /// <summary>
        /// A separate library instance that is never passed to Initconnection. Its only use is as
        /// an argument to cashjournal.Unregisteredsubbroker.
        /// </summary>
        Ldcommon.ldclasslibrary objldmaster = null;


        public dalUnregisteredSubBrok(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            objConnection = new Ldcommon.ldclasslibrary();
            objldmaster = new Ldcommon.ldclasslibrary();
            // The only place in the class where objConnection is initialised.
            string returnvalue = DBConnection.Initconnection(CurrUserObj, objConnection, "");
            objDB = DBHelper.GetDatabase(CurrUserObj);
        }

        private modUser CurrUserObj
        {
            get
            { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string OrderCriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {
            DataTable dtstmt = new DataTable();
            financialstatement.financestmt objfinance = new financialstatement.financestmt();
            try
            {
                // financestmt does the listing with objConnection and reports failure through
                // objConnection.gcErrormessage, which the next line turns into an exception.
                dtstmt = objfinance.getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, OrderCriteria, tcMainstring, tcSubstring, tcBackend, objConnection);
                string gcErrormessage = objConnection.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                return dtstmt;
            }
            finally
            {
                // The connection and the financestmt helper are both released whether or not the
                // listing succeeded, with Kill running before Dispose.
                DBConnection.Kill(objConnection);
                objfinance.Dispose();
                objfinance = null;

            }
        }

        public DataTable getUnregisteredSubBrok(string Clientcode, DateTime ldStartDate, DateTime ldEndDate)
        {
            string gcErrormessage = string.Empty;
            DataTable dtDetail = new DataTable();
            string SQLSTR = string.Empty;

            try
            {
                dalLDClassLibrary optiohistory = new dalLDClassLibrary(CurrUserObj);
                // Uses the OptionHistory overload with a trailing 1 and an empty menu code.
                // Clientcode and the dates go only into this log text, not into the query.
                optiohistory.OptionHistory("Service Tax Report", "From " + Clientcode + " Date : " + ldStartDate.ToString("dd/MM/yyyy") + " To " +ldEndDate.ToString("dd/MM/yyyy") + " ", 1479, "", "", "", 0, true, 1);

                #region That For Query
                // Four SELECTs with the same column list are joined by UNION ALL, one per source
                // table: LDJOURNAL, ldemailjournal, ldchequebounce and ldjournalarc. UNION ALL
                // keeps duplicates, so an entry present in two tables appears twice. The constant
                // columns, such as billamt, billno, service and BillDt, give every row a fixed
                // shape, and all branches must keep the same column order for the union.
                SQLSTR += " Select Yr,Bn,Vt,Vn,Dt,Drcr,Amt,";
                SQLSTR += " a.clcd supp,b.pan,a.sac servicetax,0 billamt,' ' billno,";
                SQLSTR += " a.edu_cess ecess,a.high_edu_cess hecess,0 service,To_Date(Sysdate) BillDt,";
                SQLSTR += " nvl(b.gst,2) GST,nvl(b.state,' ') state,nvl(b.statecode,' ') statecode,antprd,0 billprdfrom,0 billprdto, a.hsncode hsncodes,";
                SQLSTR += " a.refclcode refsubbroker,c.ldclientnamec, d.ldclientnamec refldclientnamec,'' billproduct";
                SQLSTR += " FROM LDJOURNAL A,";
                // Subquery b supplies PAN, state and a GST flag for each CLCD: 1 when LDGSTNO is
                // set, otherwise 2. nvl(b.gst,2) also yields 2 when no client row matched.
                SQLSTR += " (Select CLCD,LDPAN PAN,LDCLIENTSTATE state,LDCLIENTSTATECODE statecode,(Case When LDGSTNO is not Null Then 1 else 2 End) GST from Ldclient where Firmnumber=" + CurrUserObj.FirmNumber + ")";
                // c and d are the same client-name lookup joined twice: c by acmembcode for
                // ldclientnamec, and d by refclcode for refldclientnamec.
                SQLSTR += " b, (Select ldclientcode,LDCLIENTNAMEC from ldclient where Firmnumber=" + CurrUserObj.FirmNumber + ")";
                SQLSTR += " c, (Select ldclientcode,LDCLIENTNAMEC from ldclient where Firmnumber=" + CurrUserObj.FirmNumber + ")";
                // The (+) marks are Oracle outer joins, so journal rows are kept even when CLCD,
                // acmembcode or refclcode has no ldclient row. In that case the looked-up columns
                // are NULL.
                SQLSTR += " d WHERE A.CLCD=B.CLCD(+)";
                SQLSTR += " AND A.acmembcode = c.ldclientcode(+) ";
                SQLSTR += " AND A.refclcode  = d.ldclientcode(+) ";
                // NOT IN ('C') also drops rows whose pass is NULL, because the comparison yields
                // unknown.
                SQLSTR += " and pass not in ('C')";
                // nvl turns a NULL narration into a space, so such rows pass these three NOT LIKE
                // tests instead of being dropped. The sac test keeps only rows where sac is set
                // and nonzero.
                SQLSTR += " and nvl(a.narration,' ') not Like '%-REV/%' ";
                SQLSTR += " and nvl(a.narration,' ') not Like '%CHQ NO.%' ";
                SQLSTR += " and nvl(a.narration,' ') not Like '%CHEQUE AMT%' ";
                SQLSTR += " and nvl(a.sac,0) <> 0";
                // The operator filter is appended to each branch separately, because every SELECT
                // has its own WHERE clause.
                SQLSTR += objConnection.Loginoperatorfilter("A", "LDOPERATOR", 1, true);
                SQLSTR += " Union All ";
                SQLSTR += " Select Yr,Bn,Vt,Vn,Dt,Drcr,Amt,";
                SQLSTR += " a.clcd supp,b.pan,a.sac servicetax,0 billamt,' ' billno,";
                SQLSTR += " a.edu_cess ecess,a.high_edu_cess hecess,0 service,To_Date(Sysdate) BillDt,";
                SQLSTR += " nvl(b.gst,2) GST,nvl(b.state,' ') state,nvl(b.statecode,' ') statecode,antprd,0 billprdfrom,0 billprdto, a.hsncode hsncodes,";
                SQLSTR += " a.refclcode refsubbroker,c.ldclientnamec, d.ldclientnamec refldclientnamec,'' billproduct";
                SQLSTR += " FROM ldemailjournal A,";
                SQLSTR += " (Select CLCD,LDPAN PAN,LDCLIENTSTATE state,LDCLIENTSTATECODE statecode,(Case When LDGSTNO is not Null Then 1 else 2 End) GST from Ldclient where Firmnumber=" + CurrUserObj.FirmNumber + ")";
                SQLSTR += " b, (Select ldclientcode,LDCLIENTNAMEC from ldclient where Firmnumber=" + CurrUserObj.FirmNumber + ")";
                SQLSTR += " c, (Select ldclientcode,LDCLIENTNAMEC from ldclient where Firmnumber=" + CurrUserObj.FirmNumber + ")";
                SQLSTR += " d WHERE A.CLCD=B.CLCD(+)";
                SQLSTR += " AND A.acmembcode = c.ldclientcode(+) ";
                SQLSTR += " AND A.refclcode  = d.ldclientcode(+) ";
                SQLSTR += " and pass not in ('C')";
                SQLSTR += " and nvl(a.narration,' ') not Like '%-REV/%' ";
                SQLSTR += " and nvl(a.narration,' ') not Like '%CHQ NO.%' ";
                SQLSTR += " and nvl(a.narration,' ') not Like '%CHEQUE AMT%' ";
                SQLSTR += " and nvl(a.sac,0) <> 0";
                SQLSTR += objConnection.Loginoperatorfilter("A", "LDOPERATOR", 1, true);
                SQLSTR += " Union All ";
                SQLSTR += " Select Yr,Bn,Vt,Vn,Dt,Drcr,Amt,";
                SQLSTR += " a.clcd supp,b.pan,a.sac servicetax,0 billamt,' ' billno,";
                SQLSTR += " a.edu_cess ecess,a.high_edu_cess hecess,0 service,To_Date(Sysdate) BillDt,";
                SQLSTR += " nvl(b.gst,2) GST,nvl(b.state,' ') state,nvl(b.statecode,' ') statecode,antprd,0 billprdfrom,0 billprdto, a.hsncode hsncodes,";
                SQLSTR += " a.refclcode refsubbroker,c.ldclientnamec, d.ldclientnamec refldclientnamec,'' billproduct";
                SQLSTR += " FROM ldchequebounce A,";
                SQLSTR += " (Select CLCD,LDPAN PAN,LDCLIENTSTATE state,LDCLIENTSTATECODE statecode,(Case When LDGSTNO is not Null Then 1 else 2 End) GST from Ldclient where Firmnumber=" + CurrUserObj.FirmNumber + ")";
                SQLSTR += " b, (Select ldclientcode,LDCLIENTNAMEC from ldclient where Firmnumber=" + CurrUserObj.FirmNumber + ")";
                SQLSTR += " c, (Select ldclientcode,LDCLIENTNAMEC from ldclient where Firmnumber=" + CurrUserObj.FirmNumber + ")";
                SQLSTR += " d WHERE A.CLCD=B.CLCD(+)";
                SQLSTR += " AND A.acmembcode = c.ldclientcode(+) ";
                SQLSTR += " AND A.refclcode  = d.ldclientcode(+) ";
                SQLSTR += " and pass not in ('C')";
                SQLSTR += " and nvl(a.narration,' ') not Like '%-REV/%' ";
                SQLSTR += " and nvl(a.narration,' ') not Like '%CHQ NO.%' ";
                SQLSTR += " and nvl(a.narration,' ') not Like '%CHEQUE AMT%' ";
                SQLSTR += " and nvl(a.sac,0) <> 0";
                SQLSTR += objConnection.Loginoperatorfilter("A", "LDOPERATOR", 1, true);
                SQLSTR += " Union All ";
                SQLSTR += " Select Yr,Bn,Vt,Vn,Dt,Drcr,Amt,";
                SQLSTR += " a.clcd supp,b.pan,a.sac servicetax,0 billamt,' ' billno,";
                SQLSTR += " a.edu_cess ecess,a.high_edu_cess hecess,0 service,To_Date(Sysdate) BillDt,";
                SQLSTR += " nvl(b.gst,2) GST,nvl(b.state,' ') state,nvl(b.statecode,' ') statecode,antprd,0 billprdfrom,0 billprdto, a.hsncode hsncodes,";
                SQLSTR += " a.refclcode refsubbroker,c.ldclientnamec, d.ldclientnamec refldclientnamec,'' billproduct";
                SQLSTR += " FROM  ldjournalarc A,";
                SQLSTR += " (Select CLCD,LDPAN PAN,LDCLIENTSTATE state,LDCLIENTSTATECODE statecode,(Case When LDGSTNO is not Null Then 1 else 2 End) GST from Ldclient where Firmnumber=" + CurrUserObj.FirmNumber + ")";
                SQLSTR += " b, (Select ldclientcode,LDCLIENTNAMEC from ldclient where Firmnumber=" + CurrUserObj.FirmNumber + ")";
                SQLSTR += " c, (Select ldclientcode,LDCLIENTNAMEC from ldclient where Firmnumber=" + CurrUserObj.FirmNumber + ")";
                SQLSTR += " d WHERE A.CLCD=B.CLCD(+)";
                SQLSTR += " AND A.acmembcode = c.ldclientcode(+) ";
                SQLSTR += " AND A.refclcode  = d.ldclientcode(+) ";
                SQLSTR += " and pass not in ('C')";
                SQLSTR += " and nvl(a.narration,' ') not Like '%-REV/%' ";
                SQLSTR += " and nvl(a.narration,' ') not Like '%CHQ NO.%' ";
                SQLSTR += " and nvl(a.narration,' ') not Like '%CHEQUE AMT%' ";
                SQLSTR += " and nvl(a.sac,0) <> 0";
                SQLSTR += objConnection.Loginoperatorfilter("A", "LDOPERATOR", 1, true);

                // The whole string runs as one statement on objConnection. Failure shows up in
                // gcErrormessage, not as an exception.
                dtDetail = objConnection.Ld_Datatable(SQLSTR);

                gcErrormessage = objConnection.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
                #endregion
            }
            finally
            {
                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                }

                // objConnection is passed to Kill on success and on failure alike.
                DBConnection.Kill(objConnection);
            }


            return dtDetail;
        }

        public DataTable SaveUnRegisteredSubBrok(DateTime tdStartdate, DateTime tdEndDate, int tnDatasessionid, string tcSeriescode, string tcSeriestag, string tcExchcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcOffsetaccount, out string tcOutputfile, int tnProductcode, string tcProducttype, string tcBackend, string tcTransferxmlfile)
        {
            DataTable tblSave = new DataTable();
            try
            {
                string Narration = "Unregistered Sub-Broker Save Between " + tdStartdate.ToString("dd/MM/yyyy") + " And " + tdEndDate.ToString("dd/MM/yyyy") + "";
                string mode = "Unregistered Sub-Broker";
                int hoscode = 1479;
                dalLDClassLibrary optiohistory = new dalLDClassLibrary(CurrUserObj);
                optiohistory.OptionHistory(mode, Narration, hoscode, "", "", "", 0, true, 1);
                tcOutputfile = string.Empty;
                string lctaxtransfersettingssavepath = string.Empty;
                lctaxtransfersettingssavepath = bllBase.getDownloadPath();
                cashandjournal.cashjournal objcashjournal = new cashandjournal.cashjournal();
                // Unregisteredsubbroker receives objConnection, the separate objldmaster instance,
                // the download path and every option unchanged. It assigns tcOutputfile through
                // its out parameter.
                tblSave = objcashjournal.Unregisteredsubbroker(tdStartdate, tdEndDate, objConnection, tnDatasessionid, lctaxtransfersettingssavepath, tcSeriescode, tcSeriestag, tcExchcode, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcOffsetaccount, out tcOutputfile, tnProductcode, tcProducttype, tcBackend, objldmaster, tcTransferxmlfile);
                gcErrormessage = objConnection.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);

                return tblSave;
            }
            finally
            {
                // Runs whether the save succeeded or threw, as the finally blocks of the other two
                // methods do.
                DBConnection.Kill(objConnection);

            }
        }
    }
}
