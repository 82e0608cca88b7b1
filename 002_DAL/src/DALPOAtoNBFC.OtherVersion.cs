/*
 * Generates and updates POA-to-NBFC and POA-off-to-beneficiary instructions by delegating to
 * Poatoobligation.poainstructions, and looks up DP details and firm numbers for the current user.
 * The constructor stores the user, picks the database and initializes the connection on
 * ObjGDclass. Every poainstructions call then receives ObjGDclass, plus ObjGaddon and ObjGmasters
 * except in poaofftonbfcUpdation, and reports failure through ObjGDclass.gcErrormessage, which
 * ErrorHelper.HasError turns into an exception. getFirmNumber and the duplicate check in
 * poaofftobeninstruction build SQL text, escaping quotes with EscapeSql, and run it on ObjDatabase
 * through the shared ObjDbcommand field. The four instruction and updation methods each write an
 * option history entry.
 */
using System;
using System.Data;
using Ldcommon;
using Ldmasters;
using Model;

namespace DAL
{
    public class DALPOAtoNBFC
    {
        #region Variable Declaration
        /// <summary>
        /// Holds the text read from ObjGDclass after each delegated call, and is then overwritten
        /// by the out value of ErrorHelper.HasError before being thrown.
        /// </summary>
        private string lcerrormessage;
        private modUser lcbuser;
        Microsoft.Practices.EnterpriseLibrary.Data.Database ObjDatabase = null;
        /// <summary>
        /// Shared by every method that runs SQL, so each one sets it to null first and its finally
        /// block disposes only a command created in that same call.
        /// </summary>
        System.Data.Common.DbCommand ObjDbcommand = null;

        /// <summary>
        /// ObjGDclass carries the connection set up in the constructor and is where the delegated
        /// routines leave their error text; ObjGaddon and ObjGmasters are passed beside it, in
        /// positions that differ between the instruction and updation calls.
        /// </summary>
        Ldcommon.ldclasslibrary ObjGDclass = new Ldcommon.ldclasslibrary();
        Ldcommon.ldclasslibrary ObjGmasters = new Ldcommon.ldclasslibrary();
        Ldcommon.ldclasslibrary ObjGaddon = new Ldcommon.ldclasslibrary();
        #endregion

        #region Constructor
        /// <summary>
        /// lcbuser is stored first because both the database lookup and the connection setup read
        /// it; the connection is initialized through ObjGDclass, which every later method hands on.
        /// </summary>
        public DALPOAtoNBFC(modUser currUser)
        {
            lcbuser = currUser;
            //for the type of database its got to be sql or oracle
            ObjDatabase = DBHelper.GetDatabase(lcbuser);
            DBConnection.Initconnection(lcbuser, ObjGDclass, "");
        }
        #endregion

        #region Methods
        public DataTable poatonbfcinstruction(int tnDatasessionid, DateTime tdPoadate, string tcTransfercritieria, DateTime tdExecutiondate, string tcExchangecode, 
            string tcBooktypecode, int tnSettlement, int tnBenapprovedscrips,string tcBendpid,string tcBendpcode,string tcSecuritiesFirmnumber,double tnMarketcap)
        {
            // The option history entry is written before any work, so it is recorded even when
            // generation later fails; the user number and option text are fixed values.
            int lcusersno=1464;
            string lcoption="POA Execution.";
            dalLDClassLibrary lodallib = new dalLDClassLibrary(lcbuser);
            lodallib.OptionHistory(" Option Started ", lcoption, lcusersno, "", "", "", 0, true);

            DataTable lc_dt1 = new DataTable();
            Poatoobligation.poainstructions objpoainstruction = new Poatoobligation.poainstructions();
            lc_dt1 = objpoainstruction.poatonbfcinstruction(tnDatasessionid, tdPoadate, tcTransfercritieria, tdExecutiondate, tcExchangecode,
                                                            tcBooktypecode, tnSettlement, ObjGDclass, ObjGaddon, ObjGmasters, tnBenapprovedscrips, tcBendpid, tcBendpcode,
                                                            tcSecuritiesFirmnumber, tnMarketcap);
            // Errors from poainstructions are read back from ObjGDclass rather than caught;
            // HasError decides whether that text is an error and yields the message to throw,
            // otherwise the table is returned.
            lcerrormessage = ObjGDclass.gcErrormessage;

            if (ErrorHelper.HasError(lcerrormessage, out lcerrormessage))  //for error handling
                throw new Exception(lcerrormessage);

            return lc_dt1;
        }

        public string poatonbfcUpdation(string tcXmlFileName, string tcFilePath, string tcIsNegligible, DateTime tdPoadate, string tcExchCode, string tcBookType, int tnVallan,
                                   DateTime tdTranDate, string tcBendpid, string tcBendpcode, double tnToBeHold, string tcSecuritiesFirm, string tcTransferType,string tcReasonForTransfer)
        {
            int lcusersno = 1464;
            string lcoption = "POA Execution.";
            dalLDClassLibrary lodallib = new dalLDClassLibrary(lcbuser);
            lodallib.OptionHistory(" Option Started ", lcoption, lcusersno, "", "", "", 0, true);

            string lcSetupno="";
            Poatoobligation.poainstructions objpoainstruction = new Poatoobligation.poainstructions();
            // The string returned by poainstructions is handed back as the setup number once the
            // error check below passes.
            lcSetupno = objpoainstruction.poatonbfcUpdation(tcXmlFileName, tcFilePath, tdPoadate, tcExchCode, tcBookType, tnVallan, tdTranDate, tcBendpid, tcBendpcode, tnToBeHold,
                                                            tcSecuritiesFirm, tcTransferType, tcReasonForTransfer, ObjGDclass, ObjGmasters, ObjGaddon);
            lcerrormessage = ObjGDclass.gcErrormessage;

            if (ErrorHelper.HasError(lcerrormessage, out lcerrormessage))  //for error handling
                throw new Exception(lcerrormessage);

            return lcSetupno;
        }

        public DataTable getDPDetails()
        {
            DataTable lc_dt1 = new DataTable();
            ObjDbcommand = null;

            try
            {
                // getBenmaster is called with the pledge constant from Constants and with
                // ObjGDclass for the connection; this method builds no SQL of its own.
                lc_dt1=ObjGaddon.getBenmaster(1,0,Constants.gclnsdlpledge,"","","0",ObjGDclass);
            }
            catch (System.Exception ex)
            {
                string lc_errormessage = string.Empty;

                // When HasError reports no error, the exception is absorbed and the empty table
                // created above is returned.
                if (ErrorHelper.HasError(ex.Message, out lc_errormessage))  //for error handling
                    throw new Exception(lc_errormessage);
            }
            finally
            {
                if (ObjDbcommand != null)
                    ObjDbcommand.Dispose();
            }

            return lc_dt1;
        }

        public DataTable getFirmNumber()
        {
            ObjDbcommand = null;
            DataSet lc_ds1 = new DataSet();
            string lc_str1 = string.Empty;

            try
            {
                // Joins DPMBATCH to Cdslexecbatch on setup and batch number and to CRMAIN on RNO,
                // keeping rows whose DPTYPE is 'N', whose CDSSLEID is set, whose status flags are
                // 'A' and whose execution type is 'R'; DISTINCT collapses repeated rows from the
                // join.
                lc_str1 = "Select Distinct b.cdssleid as cdssleid";
                lc_str1 = lc_str1 + ",C.CRREFERENCENAME AS DPNAME";
                lc_str1 = lc_str1 + ",a.dpid as dpid";
                lc_str1 = lc_str1 + ",a.DPTYPE as DPTYPE";
                lc_str1 = lc_str1 + ",A.SETUPNO as SETUPNO";
                lc_str1 = lc_str1 + " From DPMBATCH a,Cdslexecbatch b,CRMAIN c";
                lc_str1 = lc_str1 + " Where A.SETUPNO=B.BATCHNO And B.BATCHNO=C.RNO";
                lc_str1 = lc_str1 + " And a.DPTYPE = 'N' And B.CDSSLEID IS NOT NULL";
                lc_str1 = lc_str1 + " And A.CDSLTZ='A' And B.CDSLTZ='A' AND B.EXECUTIONTYPE='R'";
                // The firm number is concatenated into the text after EscapeSql doubles its
                // quotes, so a value AB'C appears as 'AB''C' in the statement.
                lc_str1 = lc_str1 + " And C.TZ='A' and C.COMPANY_ID='" + EscapeSql(lcbuser.FirmNumber) + "'";

                ObjDbcommand = ObjDatabase.GetSqlStringCommand(lc_str1);
                lc_ds1 = ObjDatabase.ExecuteDataSet(ObjDbcommand);
            }
            catch (Exception ex)
            {
                string lcerrormessage = string.Empty;

                if (ErrorHelper.HasError(ex.Message, out lcerrormessage))  //for error handling
                    throw new Exception(lcerrormessage);
            }
            finally
            {
                if (ObjDbcommand != null)
                    ObjDbcommand.Dispose();
            }

            return (lc_ds1.Tables[0]);
        }

        public DataTable poaofftobeninstruction(int tnDatasessionid, DateTime tdPoadate,string tcDpid,string tcDepository,string tcBackend, DateTime tdExecutiondate,string tcBendpid,
                                                string tcBendpcode,string tcSecuritiesfirmno)
        {
            int lcusersno = 1466;
            string lcoption = "POA(Section 10a <->Normal) for Execution.";
            dalLDClassLibrary lodallib = new dalLDClassLibrary(lcbuser);
            lodallib.OptionHistory(" Option Started ", lcoption, lcusersno, "", "", "", 0, true);

            DataTable lc_dt1 = new DataTable();
            ObjDbcommand = null;
            DataSet lc_ds1 = new DataSet();
            string lc_str1 = string.Empty;

            // Counts active rows in demattrnpoarakshak for this firm, beneficiary code and DP id;
            // COUNT(*) always yields one row, so Rows[0] exists, and any count above zero stops
            // the method before poainstructions runs.
            lc_str1 = "Select Count(*) as CNT From demattrnpoarakshak Where TZ='A'";
            lc_str1 = lc_str1 + " And SecuritiesFirmNo='"+ EscapeSql(tcSecuritiesfirmno) + "'";
            lc_str1 = lc_str1 + " And POABeneficiaryCode='"+ EscapeSql(tcBendpcode) + "'";
            lc_str1 = lc_str1 + " And DPBOID='"+ EscapeSql(tcBendpid) + "'";

            ObjDbcommand = ObjDatabase.GetSqlStringCommand(lc_str1);
            lc_ds1 = ObjDatabase.ExecuteDataSet(ObjDbcommand);

            // This check sits outside any try block, so a database failure here propagates as is
            // rather than through ErrorHelper.
            if (Convert.ToDouble(lc_ds1.Tables[0].Rows[0]["CNT"]) > 0)
                throw new Exception("POA Already Executed,Leave the Grid Empty and Update with the Required POA");

            Poatoobligation.poainstructions objpoainstruction = new Poatoobligation.poainstructions();
            lc_dt1 = objpoainstruction.poaofftobeninstruction(tnDatasessionid, tdPoadate, tcDpid, tcDepository, tcBackend, tdExecutiondate,
                                                             ObjGDclass, ObjGaddon, ObjGmasters,tcBendpid,tcBendpcode,tcSecuritiesfirmno);
            lcerrormessage = ObjGDclass.gcErrormessage;

            if (ErrorHelper.HasError(lcerrormessage, out lcerrormessage))  //for error handling
                throw new Exception(lcerrormessage);

            return lc_dt1;
        }

        public string poaofftonbfcUpdation(string tcXmlFileName, string tcExchCode, string tcBookType, int tnVallan, string tcTransferType, DateTime tdTranDate, string tcBendpid,
                                           string tcBendpcode, double tnToBeHold, string tcSecuritiesFirm)
        {
            string lcSetupno = string.Empty;
            Poatoobligation.poainstructions objpoainstruction = new Poatoobligation.poainstructions();
            lcSetupno = objpoainstruction.poaofftonbfcUpdation(tcXmlFileName, tcExchCode,  tcBookType, tnVallan, tcTransferType, tdTranDate, tcBendpid,
                                                               tcBendpcode, tnToBeHold, tcSecuritiesFirm, ObjGDclass);
            lcerrormessage = ObjGDclass.gcErrormessage;

            if (ErrorHelper.HasError(lcerrormessage, out lcerrormessage))  //for error handling
                throw new Exception(lcerrormessage);

            // The history entry is written only after the update and its error check succeed, so a
            // failed update leaves no entry.
            int lcusersno = 1466;
            string lcoption = "POA(Section 10a<->Normal) for Execution.";
            dalLDClassLibrary lodallib = new dalLDClassLibrary(lcbuser);
            lodallib.OptionHistory(" Option Started ", lcoption, lcusersno, "", "", "", 0, true);

            return lcSetupno;
        }

        private static string EscapeSql(string tcValue)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, e.g. x'y
            // becomes x''y; null is returned as null, which concatenation renders as nothing,
            // giving an empty literal.
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
        #endregion
    }
}
