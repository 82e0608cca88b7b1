/*
 * Generates and updates POA-to-NBFC and POA-off-to-beneficiary instructions on a user-specific
 * database and an ldclasslibrary connection. The constructor picks the database and initializes
 * the connection on lcl. The instruction and updation methods pass lcl, ln and ldm to
 * Poatoobligation.poainstructions, read lcl.gcErrormessage and raise it through
 * ErrorHelper.HasError, and call DBConnection.Kill on lcl in finally. getDPDetails delegates to
 * ln.getBenmaster, while getFirmNumber and the duplicate check in poaofftobeninstruction run
 * parameterized SQL through the shared command field. Those four methods each write an option
 * history entry, before the work or, for poaofftonbfcUpdation, after it succeeds.
 */
using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public class DALPOAtoNBFC : DalDispose
    {

        #region variables

        string gcErrormessage;
        Model.modUser cUser;
        /// <summary>
        /// Chosen from the user in the constructor and used only where SQL runs directly; the
        /// command field below is shared, so each such method resets it to null before building a
        /// new one and disposes it in finally.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database objSettlementTransactionDB = null;
        private DbCommand objSettlementTransactionDBCommmand = null;
        /// <summary>
        /// lcl holds the connection initialized in the constructor, receives the error text from
        /// every delegated call, and is the object DBConnection.Kill is called with; ln and ldm are
        /// passed beside it.
        /// </summary>
        readonly Ldcommon.ldclasslibrary lcl = new Ldcommon.ldclasslibrary();
        Ldcommon.ldclasslibrary ldm = new Ldcommon.ldclasslibrary();
        Ldcommon.ldclasslibrary ln = new Ldcommon.ldclasslibrary();
        #endregion

        public DALPOAtoNBFC(Model.modUser currUser)
        {
            cUser = currUser;
            objSettlementTransactionDB = DBHelper.GetDatabase(cUser);
            // The connection is initialized on lcl, which the methods below hand to
            // poainstructions and getBenmaster.
            string connectionString = DBConnection.Initconnection(cUser, lcl, "");
        }

        #region Methods

        public System.Data.DataTable poatonbfcinstruction(int tnDatasessionid, DateTime tdPoadate, string tcTransfercritieria, DateTime tdExecutiondate, string tcExchangecode, string tcBooktypecode, int tnSettlement,int tnBenapprovedscrips, string tcBendpid, string tcBendpcode, string tcSecuritiesFirmnumber,double tnMarketcap)
        {
            // The history entry is written first with the "Process" action and a text naming the
            // function, so it exists even if generation fails.
            int lnRetVal = 1464;
            string lcLogs = "Version : 1.0.0.1 | Function : poatonbfcinstruction()";
            string lcRetVal = lcLogs;
            dalLDClassLibrary logError = new dalLDClassLibrary(cUser);
            logError.OptionHistory("Process", lcRetVal, lnRetVal, "U", "", "", 0, true, 1);

            System.Data.DataTable dsPOATONBFC = new System.Data.DataTable();
            try
            {
                Poatoobligation.poainstructions lcpoainstruction = new Poatoobligation.poainstructions();
                
                // The library objects go in as lcl, ln, ldm here but as lcl, ldm, ln in the
                // updation call; each position has to match the parameter order poainstructions
                // expects.
                dsPOATONBFC = lcpoainstruction.poatonbfcinstruction(tnDatasessionid,tdPoadate,tcTransfercritieria,tdExecutiondate,tcExchangecode,tcBooktypecode,tnSettlement, lcl, ln, ldm, tnBenapprovedscrips, tcBendpid, tcBendpcode,tcSecuritiesFirmnumber,tnMarketcap);

                // poainstructions reports problems through lcl.gcErrormessage; HasError decides
                // whether that text is an error and supplies the message that is thrown.
                gcErrormessage = lcl.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage, out gcErrormessage))
                {
                    throw new System.Exception(gcErrormessage);
                }
            }
            finally
            {
                // Kill runs whether the call returned or threw, including the throw from the error
                // check above.
                DBConnection.Kill(this.lcl);
            }
            return dsPOATONBFC;
        }
        public string poatonbfcUpdation( string tcXmlFileName,string tcFilePath, string tcIsNegligible, DateTime tdPoadate, string tcExchCode, string tcBookType, int tnVallan, DateTime tdTranDate,
        string tcBendpid, string tcBendpcode, double tnToBeHold,  string tcSecuritiesFirm,string tcTransferType,string tcReasonForTransfer)
        {
            int lnRetVal = 1464;
            string lcLogs = "Version : 1.0.0.1 | Function : poatonbfcUpdation()";
            string lcRetVal = lcLogs;
            dalLDClassLibrary logError = new dalLDClassLibrary(cUser);
            logError.OptionHistory("Process", lcRetVal, lnRetVal, "U", "", "", 0, true, 1);

            string tcXmlFileName1=string.Empty;
            try
            {
                Poatoobligation.poainstructions lcpoainstruction = new Poatoobligation.poainstructions();

                // The string that comes back from poainstructions is returned to the caller
                // unchanged once the error check passes.
                tcXmlFileName1 = lcpoainstruction.poatonbfcUpdation( tcXmlFileName, tcFilePath, tdPoadate, tcExchCode, tcBookType, tnVallan, tdTranDate, tcBendpid,
  tcBendpcode, tnToBeHold, tcSecuritiesFirm,tcTransferType,tcReasonForTransfer, lcl, ldm, ln);

                gcErrormessage = lcl.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage, out gcErrormessage))
                {
                    throw new System.Exception(gcErrormessage);
                }
            }
            finally
            {
                DBConnection.Kill(this.lcl);
            }
            return tcXmlFileName1;
        }
        public System.Data.DataTable getDPDetails()
        {
            objSettlementTransactionDBCommmand = null;

            System.Data.DataSet dsFetch = new System.Data.DataSet();
            DataTable dtDPDetails =new DataTable();
            string lcErrorMessage = string.Empty;
            try
            {
                // getBenmaster gets a filter fragment keeping rows with no BendpId and an Oracle
                // DECODE expression that evaluates to 1 when b.bencode equals s.trfbankno and 2
                // otherwise, so the aliases b and s must match tables in the query getBenmaster
                // builds; lcl supplies the connection.
                dtDPDetails = ln.getBenmaster(1, 0, "And B.BendpId is null", "","", " decode(b.bencode,s.trfbankno,1,2) ", lcl);
            }
            catch (System.Exception ex)
            {

                // If HasError reports no error, the exception is absorbed and the empty table is
                // returned.
                if (ErrorHelper.HasError(ex.Message, out lcErrorMessage))
                {
                    throw new System.Exception(lcErrorMessage);
                }
            }
            finally
            {
                if (objSettlementTransactionDBCommmand != null)
                    objSettlementTransactionDBCommmand.Dispose();
            }
            return dtDPDetails;
        }
        public DataTable getFirmNumber()
        {
            objSettlementTransactionDBCommmand = null;

            System.Data.DataSet dsFetch = new System.Data.DataSet();
            string lcErrorMessage = string.Empty;
            try
            {
                string lcsql = string.Empty;
                lcsql = "  ";
                // The firm number is stored encrypted and is decrypted in the database by
                // LORVETO.GETDECRYPTED. The join uses the raw stored value.
                lcsql += " Select a.custno, LORVETO.GETDECRYPTED(b.firmno) firmno From   tblLogin a ";
                lcsql += "  Left Outer Join tblfirmdetails b on( a.firmno = b.firmno) ";
                // :firmno is a bind parameter added below, so the firm number never enters the SQL
                // text; the left outer join still returns the login row, with a null firmno, when
                // no tblfirmdetails row matches, and only logins whose ccode is 'system' are read.
                lcsql += "   Where a.ccode = 'system' and a.firmno = :firmno";

                objSettlementTransactionDBCommmand = objSettlementTransactionDB.GetSqlStringCommand(lcsql);
                objSettlementTransactionDB.AddInParameter(objSettlementTransactionDBCommmand, "firmno", DbType.String, Convert.ToString(cUser.FirmNumber));
                dsFetch = objSettlementTransactionDB.ExecuteDataSet(objSettlementTransactionDBCommmand);
            }
            catch (System.Exception ex)
            {

                if (ErrorHelper.HasError(ex.Message, out lcErrorMessage))
                {
                    throw new System.Exception(lcErrorMessage);
                }
            }
            finally
            {
                if (objSettlementTransactionDBCommmand != null)
                    objSettlementTransactionDBCommmand.Dispose();
            }
            return dsFetch.Tables[0];
        }

        public System.Data.DataTable poaofftobeninstruction(int tnDatasessionid, DateTime tdPoadate, string tcDpid, string tcDepository, string tcBackend, DateTime tdExecutiondate, string tcBendpid, string tcBendpcode, string tcSecuritiesfirmno)
        {
            int lnRetVal = 1466;
            string lcLogs = "Version : 1.0.0.1 | Function : poaofftobeninstruction()";
            string lcRetVal = lcLogs;
            dalLDClassLibrary logError = new dalLDClassLibrary(cUser);
            logError.OptionHistory("Process", lcRetVal, lnRetVal, "U", "", "", 0, true, 1);

            DataTable dsPOAOFFTOBEN = new DataTable();
            objSettlementTransactionDBCommmand = null;

            DataSet dsFetch = new DataSet();
            try
            {
                string lcsql = string.Empty;
                // Duplicate guard against tblpoaofftobeninstruction for the same firm, beneficiary
                // code and DP id, all bound as parameters; COUNT(1) yields exactly one row, so
                // Rows[0] is always present.
                lcsql = " Select Count( 1 )";
                lcsql += "  From   tblpoaofftobeninstruction";
                lcsql += "  where  securitiesfirmno = :securitiesfirmno";

                lcsql += "  and  bendpcode = :bendpcode";

                lcsql += "  and  bendpid = :bendpid";

                objSettlementTransactionDBCommmand = objSettlementTransactionDB.GetSqlStringCommand(lcsql);
                objSettlementTransactionDB.AddInParameter(objSettlementTransactionDBCommmand, "securitiesfirmno", DbType.String, tcSecuritiesfirmno);
                objSettlementTransactionDB.AddInParameter(objSettlementTransactionDBCommmand, "bendpcode", DbType.String, tcBendpcode);
                objSettlementTransactionDB.AddInParameter(objSettlementTransactionDBCommmand, "bendpid", DbType.String, tcBendpid);
                dsFetch = objSettlementTransactionDB.ExecuteDataSet(objSettlementTransactionDBCommmand);
                // The column is looked up by the name "count(1)" because the query gives no alias;
                // DataTable column lookup falls back to a case-insensitive match, so an upper-case
                // header from the provider still resolves.
                if (Convert.ToDouble(dsFetch.Tables[0].Rows[0]["count(1)"]) > 0)
                {
                    // This throw is inside the try, so Kill still runs in finally and
                    // poainstructions is never called.
                    throw new System.Exception("Already NBFC to POA Paymode Instruction is Generated");
                }

                Poatoobligation.poainstructions lcpoainstruction = new Poatoobligation.poainstructions();

                dsPOAOFFTOBEN = lcpoainstruction.poaofftobeninstruction(tnDatasessionid, tdPoadate, tcDpid, tcDepository, tcBackend, tdExecutiondate, lcl, ln, ldm, tcBendpid, tcBendpcode, tcSecuritiesfirmno);

                gcErrormessage = lcl.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage, out gcErrormessage))
                {
                    throw new System.Exception(gcErrormessage);
                }
            }
            finally
            {
                DBConnection.Kill(this.lcl);
            }
            return dsPOAOFFTOBEN;
        }
        public string poaofftonbfcUpdation(string tcXmlFileName, string tcExchCode, string tcBookType, int tnVallan, string tcTransferType, DateTime tdTranDate, string tcBendpid,
        string tcBendpcode, double tnToBeHold, string tcSecuritiesFirm)
        {
            string tcXmlFileName1 = string.Empty;
            try
            {
                Poatoobligation.poainstructions lcpoainstruction = new Poatoobligation.poainstructions();

                tcXmlFileName1 = lcpoainstruction.poaofftonbfcUpdation(tcXmlFileName, tcExchCode, tcBookType, tnVallan, tcTransferType, tdTranDate, tcBendpid, tcBendpcode,
                    tnToBeHold, tcSecuritiesFirm, lcl);

                gcErrormessage = lcl.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage, out gcErrormessage))
                {
                    throw new System.Exception(gcErrormessage);
                }
                // Logged only after the update passes the error check, so a failed update leaves
                // no history entry; Kill in finally runs either way.
                int lnRetVal = 1466;
                string lcLogs = "Version : 1.0.0.1 | Function : POAOFFTOBEN DP CSV Generation done";
                string lcRetVal = lcLogs;
                dalLDClassLibrary logError = new dalLDClassLibrary(cUser);
                logError.OptionHistory("Process", lcRetVal, lnRetVal, "U", "", "", 0, true, 1);
            }
            finally
            {
                DBConnection.Kill(this.lcl);
            }
            return tcXmlFileName1;
        }
        #endregion
    }
}
