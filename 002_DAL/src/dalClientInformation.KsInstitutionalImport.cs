/*
 * Runs a client bank and DP import for one batch as a chain of Oracle stored procedures on the
 * shared connection held in _oLD, and separately copies contract parameter fields from two search
 * objects into one tuple. The import runs importinstclientbankdpdetails first, then
 * instclientbankimport and clientdpimport only when their flags are "1". Each of these runs in its
 * own transaction, committed before the next begins. The firm number and batch number parameters
 * are built once and cloned into the later commands. Step failures come back as a string naming
 * the step, while unexpected failures end in an exception or a null return.
 */
using System;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class dalClientInformation:DalDispose
    {
        #region "Import Client Bank and DP Detail " 

        /// <summary>
        /// Returns "Successful" only when every requested step commits. Because each step commits
        /// on its own, a later failure leaves earlier work saved. For example, with both flags "1",
        /// a clientdpimport error returns "clientdpimport Exception " after the first two
        /// procedures have already committed.
        /// </summary>
        public string importInstitutionalKsClient(string tcBatchnumber, string tnBankpush, string tnDppush)
        {
            #region "Variable"
            string Result = "";
            string ErrorMessage = "";
            #endregion

            #region "importClientBankDPDetails "
            Oracle.ManagedDataAccess.Client.OracleTransaction Trans = null;


            // Runs before the try, so an exception here reaches the caller directly, without the
            // error handling or the Kill call below.
            Trans = _oLD.gcConn.BeginTransaction();

            Oracle.ManagedDataAccess.Client.OracleCommand Cmd = new Oracle.ManagedDataAccess.Client.OracleCommand();
            Cmd.Connection = _oLD.gcConn;
            Oracle.ManagedDataAccess.Client.OracleParameter Prm = null;

            // varible 
            string cproc = MethodBase.GetCurrentMethod().Name;
            bool error = true; ;
            #endregion

            try
            {
                #region "Procedure importClientBankDPDetails"

                // Both parameter objects are created once here and reused by every step. The firm
                // number is typed Char with size 10, and the batch number is NChar.
                Oracle.ManagedDataAccess.Client.OracleParameter cgcfirmnumber = new Oracle.ManagedDataAccess.Client.OracleParameter("" + "cgcfirmnumber" + "", Oracle.ManagedDataAccess.Client.OracleDbType.Char, 10);
                Oracle.ManagedDataAccess.Client.OracleParameter cinsertbatchnumber = new Oracle.ManagedDataAccess.Client.OracleParameter("" + "cinsertbatchnumber" + "", Oracle.ManagedDataAccess.Client.OracleDbType.NChar);

                try
                {
                    Cmd.CommandText = "importinstclientbankdpdetails";
                    Cmd.CommandType = CommandType.StoredProcedure;
                    // Binds the first command to the transaction that the Commit below ends before
                    // any later step opens its own.
                    Cmd.Transaction = Trans;
                    Cmd.Parameters.Clear();
                    // The values set here travel with the Clone calls below, so the later steps
                    // get the same firm number and batch number.
                    Cmd.Parameters.Add(cgcfirmnumber).Value = _oLD.gcFirmnumber;
                    Cmd.Parameters.Add(cinsertbatchnumber).Value = tcBatchnumber;
                    CreateLogFile("importinstclientbankdpdetails commencing at " + DateTime.Now.ToString());
                    int i = Cmd.ExecuteNonQuery();
                    CreateLogFile("importinstclientbankdpdetails Completed  ");
                    Trans.Commit();
                }
                catch (Exception ex)
                {
                    // Returns a fixed string naming the failed procedure instead of throwing. The
                    // caller learns of a step failure only through this text, and the finally
                    // block still runs.
                    CreateLogFile(" Exception " + ex.InnerException + " and " + ex.StackTrace + " and " + ex.Message);
                    return "importinstclientbankdpdetails Exception ";
                }

                #endregion

                #region "Procedure clientbankimport"

                Oracle.ManagedDataAccess.Client.OracleTransaction Transoci1 = null;

                int rowsaffected1 = 0;


                // Uses an exact string comparison, so null, "0", " 1" or any value other than "1"
                // skips the bank step.
                if ((tnBankpush == "1"))
                {
                    try
                    {

                        // Opens a fresh transaction, since the first one was already committed
                        // above.
                        Transoci1 = _oLD.gcConn.BeginTransaction();

                        Oracle.ManagedDataAccess.Client.OracleCommand Cmdoci1 = new Oracle.ManagedDataAccess.Client.OracleCommand();
                        Cmdoci1.Connection = _oLD.gcConn;
                        Cmdoci1.Transaction = Transoci1;
                        Cmdoci1.CommandType = CommandType.StoredProcedure;

                        Cmdoci1.CommandText = "instclientbankimport";
                        Cmdoci1.CommandType = CommandType.StoredProcedure;

                        Cmdoci1.Parameters.Clear();

                        // Adds clones rather than the originals, which still sit in the first
                        // command's collection. This gives this command its own parameter objects
                        // that carry the same values.
                        int ioci1Pos1 = Cmdoci1.Parameters.Add(cgcfirmnumber.Clone());
                        int ioci1Pos2 = Cmdoci1.Parameters.Add(cinsertbatchnumber.Clone());

                        CreateLogFile(tcBatchnumber + "     instclientbankimport commencing at " + DateTime.Now.ToString());
                        rowsaffected1 = Cmdoci1.ExecuteNonQuery();

                        CreateLogFile(tcBatchnumber + "     instclientbankimport completed  ");

                        Transoci1.Commit();

                    }
                    catch (Exception ex)
                    {
                        CreateLogFile(" Exception " + ex.InnerException + " and " + ex.StackTrace + " and " + ex.Message);
                        return "instclientbankimport Exception ";
                    }
                }
                #endregion

                #region "Procedure clientdpimport"

                Oracle.ManagedDataAccess.Client.OracleTransaction Transoci2 = null;

                int rowsaffected2 = 0;

                // Checked independently of the bank flag. For example, tnBankpush "0" with
                // tnDppush "1" runs only the first procedure and clientdpimport.
                if ((tnDppush == "1"))
                {
                    try
                    {



                        Transoci2 = _oLD.gcConn.BeginTransaction();

                        Oracle.ManagedDataAccess.Client.OracleCommand Cmdoci2 = new Oracle.ManagedDataAccess.Client.OracleCommand();
                        Cmdoci2.Connection = _oLD.gcConn;
                        Cmdoci2.Transaction = Transoci2;
                        Cmdoci2.CommandType = CommandType.StoredProcedure;



                        Cmdoci2.CommandText = "clientdpimport";
                        Cmdoci2.CommandType = CommandType.StoredProcedure;

                        Cmdoci2.Parameters.Clear();

                        // Clones again for the same reason as the bank step, so these objects also
                        // keep the firm number and batch values set on the first command.
                        int ioci2Pos1 = Cmdoci2.Parameters.Add(cgcfirmnumber.Clone());
                        int ioci2Pos2 = Cmdoci2.Parameters.Add(cinsertbatchnumber.Clone());

                        CreateLogFile("clientdpimport commencing at " + DateTime.Now.ToString());
                        rowsaffected2 = Cmdoci2.ExecuteNonQuery();


                        CreateLogFile("clientdpimport completed  ");
                        Transoci2.Commit();

                    }
                    catch (Exception ex)
                    {

                        // Prefixes the batch number to the log line, so this failure can be traced
                        // to its batch.
                        CreateLogFile(tcBatchnumber + " Exception " + ex.InnerException + " and " + ex.StackTrace + " and " + ex.Message);

                        return "clientdpimport Exception ";
                    }
                }


                #endregion
                // Reached only after the first procedure and any flagged steps have each
                // committed.
                Result = "Successful";
                return Result;

            }
            catch (Exception ex)
            {
                int tnLinNumber = 0;

                if (Regex.IsMatch(ex.StackTrace, "line (\\d+)\\s*$"))
                {
                    Match matchResult = Regex.Match(ex.StackTrace, "line (\\d+)\\s*$");
                    // Index > 0 requires the match to sit after the start of the trace before the
                    // number is parsed from the text following "line ".
                    if (matchResult.Index > 0)
                    {
                        tnLinNumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line ", 0) + 5));
                    }
                }

                // Labels the current method's name as the file name and stores the message on
                // _oLD, where later code reads it back.
                _oLD.gcErrormessage = "Error Info :" + ex.Message
                    + System.Environment.NewLine + "File Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line No :" + tnLinNumber.ToString();

                // Closes the shared connection on any unexpected failure, so later calls that use
                // _oLD.gcConn will find it closed.
                if (_oLD.gcConn.State == ConnectionState.Open)
                    _oLD.gcConn.Close();

                string errormsg = _oLD.gcErrormessage;
                // When ErrorHelper.HasError accepts the message, the exception leaves here, and
                // the log write and null return below are reached only otherwise.
                if (ErrorHelper.HasError(errormsg)) { throw new Exception(errormsg); }

                _oLD.WriteToErrorLog("importClientBankDPDetails", ex.StackTrace, _oLD.gcErrormessage, _oLD.gcFirmnumber, _oLD.gcUserid + _oLD.gcLoginipaddress, ErrorMessage);
                return null;
            }
            finally
            {
                // Runs on every exit from the try, including the step-failure returns and the
                // rethrow above.
                Kill(_oLD);
            }
        }

        #endregion
        #region "Insert ContractParameter "

        /// <summary>
        /// Reads fields from both search objects and returns them as a 30-element tuple whose order
        /// callers depend on when deconstructing. Three of the elements are ints and the rest are
        /// strings.
        /// </summary>
        private (string exchcode, string cprintcont, string cscripcont, string cordercont, string ctrdcont,
            string cmktfourdigit, string cnetfourdigit, string cbroktwodigit, string cbrokincrementdecrement,
            string cincrmkt, string cincrnet, string cincludestt, string cincludestax, string cincludestmp,
            string cinclttchar, string cincluded1, string cincluded2, string cincluded3, string cincluded4,
            string cincludede, string cincludestock, string cincludeother, string cspanintereston, int cplanbased,
            string croundoffstamp, string cstampincdec,
            int nintrazerobrokstr, int nordminperstr, string cscriptnameformat, string ctotalbrorincdec)
            FBInsertContractParameter(Model.ContractParameterSC objSC,
            Model.RemissierExchDetailSC objRemissierExchDetailSC)
        {
            string exchcode = objSC.Exchcode;
            // The null check yields the same property on both branches, so the value passes
            // through unchanged, null included.
            string cprintcont = objSC.Cprintcont == null ? objSC.Cprintcont : objSC.Cprintcont;

            string cscripcont = objSC.Cscripcont == null ? objSC.Cscripcont : objSC.Cscripcont;

            string cordercont = objSC.Cordercont == null ? objSC.Cordercont : objSC.Cordercont;

            string ctrdcont = objSC.Ctrdcont == null ? objSC.Ctrdcont : objSC.Ctrdcont;

            string cmktfourdigit = objSC.Cmktfourdigit;
            string cnetfourdigit = objSC.Cnetfourdigit;
            string cbroktwodigit = objSC.Cbroktwodigit;
            string cbrokincrementdecrement = objSC.Cbrokincrementdecrement;
            string cincrmkt = objSC.Cincrmkt;
            string cincrnet = objSC.Cincrnet;
            string cincludestt = objSC.Cincludestt;
            string cincludestax = objSC.Cincludestax;
            string cincludestmp = objSC.Cincludestmp;
            string cinclttchar = objSC.Cinclttchar;
            // These three values and cincluded4, cincludede and cincludestock come from the
            // remissier exchange detail object, not from objSC.
            string cincluded1 = objRemissierExchDetailSC.Ccashsegmentbusiness;
            string cincluded2 = objRemissierExchDetailSC.Futuresbusiness;
            string cincluded3 = objRemissierExchDetailSC.Optionbusiness;
            string cincluded4 = objRemissierExchDetailSC.csdoNiftybaseorfloor == null ? objRemissierExchDetailSC.csdoNiftybaseorfloor : objRemissierExchDetailSC.csdoNiftybaseorfloor;

            string cincludede = objRemissierExchDetailSC.csdoBankbaseorfloor == null ? objRemissierExchDetailSC.csdoBankbaseorfloor : objRemissierExchDetailSC.csdoBankbaseorfloor;

            string cincludestock = objRemissierExchDetailSC.csdoStockBaseorfloor;
            // Defaults to "N" when the field is null, empty or whitespace. For example, "  " gives
            // "N" and "Y" stays "Y".
            string cincludeother = !string.IsNullOrWhiteSpace(objSC.Cinculdeother) ? objSC.Cinculdeother : "N";

            string cspanintereston = objSC.Cspanintereston;
            // The three int elements come from helper methods, which convert the raw objSC values.
            int cplanbased = GetPlanBasedValue(objSC.NPlanBased);
            string croundoffstamp = objSC.CRoundOffStamp;
            string cstampincdec = objSC.CStampIncDec;
            int nintrazerobrokstr = GetIntraZeroBrokValue(objSC.NINTRAZEROBROKSTR);
            int nordminperstr = GetOrdMinPerValue(objSC.NORDMINPERSTR);
            string cscriptnameformat = objSC.CSCRIPNAMEFORMAT;
            string ctotalbrorincdec = objSC.CTOTALBRINCDEC;

            // Element order must match the declared tuple, because a swap of two string fields
            // would still compile but pass values to the wrong names.
            return (exchcode, cprintcont, cscripcont, cordercont, ctrdcont,
                    cmktfourdigit, cnetfourdigit, cbroktwodigit, cbrokincrementdecrement,
                    cincrmkt, cincrnet, cincludestt, cincludestax, cincludestmp,
                    cinclttchar, cincluded1, cincluded2, cincluded3, cincluded4,
                    cincludede, cincludestock, cincludeother, cspanintereston, cplanbased,
                    croundoffstamp, cstampincdec,
                    nintrazerobrokstr, nordminperstr, cscriptnameformat, ctotalbrorincdec);
        }

        #endregion
    }
}
