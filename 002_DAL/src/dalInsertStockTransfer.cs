/*
 * Loads a stock transfer from two XML files and writes it to an Oracle staging table as one
 * array-bound insert. The constructor fixes the current user, a database handle and a per-instance
 * ldclasslibrary whose connection and error text every later call shares. Savestocktransfer
 * signals failure by setting gcErrormessage and returning null rather than throwing. The public
 * wrappers read that message after each call and throw it when ErrorHelper.HasError reports an
 * error. Rows are built in about thirty parallel lists, one entry per row, and each list is bound
 * as an array so a single ExecuteNonQuery inserts all rows inside a transaction that is committed
 * at the end or rolled back in the catch.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Data.OleDb;

using System.Xml;
using System.Xml.Serialization;
using Oracle.ManagedDataAccess.Client;
using DAL;

namespace DAL
{
    /// <summary>
    /// Each instance owns its own ldclasslibrary, so connection state and error text are not shared
    /// between instances. The public methods rely on the constructor having already passed that
    /// object through DBConnection.Initconnection.
    /// </summary>
    public class dalInsertStockTransfer
    {
        /// <summary>
        /// Declarations
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database ldbTemp;       
        /// <summary>
        /// Copy of the library's gcErrormessage taken after each call. ErrorHelper.HasError decides
        /// from it whether to throw, and its text becomes the exception message.
        /// </summary>
        private String lsErrorMessage;        
        private Model.modUser _CurrUserObj;       
        /// <summary>
        /// Shared state for every call on this instance. Savestocktransfer reads its connection
        /// gcConn, firm number, user id and login address, and writes gcErrormessage, which the
        /// public wrappers then inspect.
        /// </summary>
        Ldcommon.ldclasslibrary loldclasslibrary = null;

        /// <summary>
        /// Constructor for dalInsertStockTransfer
        /// </summary>
        public dalInsertStockTransfer(Model.modUser vCurrUserObj)
        {
            // The property is set first because DBHelper.GetDatabase and
            // DBConnection.Initconnection both read CurrUserObj.
            CurrUserObj = vCurrUserObj;
            ldbTemp = DBHelper.GetDatabase(CurrUserObj);
            loldclasslibrary = new Ldcommon.ldclasslibrary();
            // Initconnection receives the user and the library object created just above, so it
            // must run after both assignments.
            String lscmdText=DBConnection.Initconnection(CurrUserObj, loldclasslibrary, "");


        }

        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Asks HoldandIntersettle.MainualIntersettlementinstruction for the exchange in
        /// param.ExchCode, passing 0 as the first argument and the shared library. The returned
        /// table is handed back as is, unless the library's error text signals a failure, in which
        /// case that text is thrown as an Exception.
        /// </summary>
        public DataTable getInsertStockDetails(Model.InsertStockTransferparam param)
        {
            Intersettle.HoldandIntersettle objdalBse = new Intersettle.HoldandIntersettle();
            DataTable dt = objdalBse.MainualIntersettlementinstruction(0, param.ExchCode, loldclasslibrary);
            // The callee reports problems through the shared library rather than by throwing, so
            // the message is read straight after the call.
            lsErrorMessage = loldclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(lsErrorMessage))
                throw new Exception(lsErrorMessage);
            return dt;

        }

        public string SaveInsertStockDetails(string tcSummXmlFilename, string tcStockxmlfile, Model.InsertStockTransferparam param)
        {
            Intersettle.HoldandIntersettle objdalBse = new Intersettle.HoldandIntersettle();
            string dt = string.Empty;
            // When Savestocktransfer fails it sets gcErrormessage and returns null, so the check
            // below is what turns that failure into an exception for the caller.
            dt = Savestocktransfer(loldclasslibrary, tcSummXmlFilename, tcStockxmlfile, Convert.ToDateTime(param.TransDate), param.SelectedBseEXchItem.EXCHCODE, param.SelectedBseEXchItem.GROUPNAME, param.SelectedBseEXchItem.GROUPCODE, Convert.ToInt32(param.SelectedBseEXchItem.VALLAN),Convert.ToDouble(param.Qty));
             lsErrorMessage = loldclasslibrary.gcErrormessage;
            if (ErrorHelper.HasError(lsErrorMessage))
                throw new Exception(lsErrorMessage);
            return dt;
        }

        /// <summary>
        /// Checks the connection, the process bitness and both file arguments, then reads the
        /// summary XML into loDataSets and the detail XML into loXmldt. Only row 0 of the summary
        /// is used. Its NGIVQTY is compared with tnQtytobesplit to choose which summary rows come
        /// first, and each detail row then adds one more row. Returns "Data Saved" after commit, or
        /// null with gcErrormessage set on any failure; the failure paths close the connection if
        /// it is open.
        /// </summary>
        public string Savestocktransfer(Ldcommon.ldclasslibrary loldclasslibrary, string tcSummXmlFilename, string tcStockxmlfile, DateTime tdTransferdate, string tcTrfExchange, string tcTrfBooktype, string tcTrfBooktypecode, int tnTrfSettlment, double tnQtytobesplit)
        {
            String lsSql = String.Empty; String lsErrString = String.Empty;
            OracleTransaction loOraTrans1 = null;
            // The command is created from gcConn before the open-state check and outside the try,
            // so a null gcConn raises an exception straight to the caller instead of setting
            // gcErrormessage.
            OracleCommand loOraCmd = loldclasslibrary.gcConn.CreateCommand();
            System.Data.DataTable loDataSets = new System.Data.DataTable();
            System.Data.DataTable loXmldt = new System.Data.DataTable();
            // Each list is one column of the insert, and entry k of every list describes row k.
            // Every branch below must add one entry to each list per row, so that all arrays match
            // lcDpId.Count, which becomes ArrayBindCount.
            List<string> lcDpId, lcClientId;
            List<int> lcquantity;
            List<long> lcTrfStkTrNo, lcTrfStkDpId;
            List<string> lcTrfFromISIN, lcTrfHolder, lcTrfPkey, lcrefno;
            List<double> lcCalQty, lcReceivepos;
            List<string> lcTrfBookType,
            lcTrfToISIN,
            lcTrnsstatus,
            lcTrfAccountno,
            lcTrfStkClientId,
            lcTrfCommIssueid,
            lcTrfdpName,
            lcTrfStkErrorString;
            List<int> lcTrfBeneficiarygname, lcTrfBeneficiaryhname;
            List<long> lcTrfToStkTrNo, lcTrfToStkDpId;
            List<string> Tradeexch, lcTrfToBooktypecode;
            List<int> lcTrfSettlement;
            List<string> lcTrnsdate, lcTrfTransDate, instruction;

            try
            {

                // Failure is reported through the message and a null result, not an exception. The
                // public wrapper turns the message into one.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "Database connection not Available";
                    return null;
                }
                // Only a 32-bit process on a 64-bit OS is refused. A 32-bit OS or a 64-bit process
                // passes this check.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {

                    loldclasslibrary.gcErrormessage = "Please change Platform target to x64 in Properties->Build->Platform target to x64 ";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                // The summary path is tested only for null or empty, whereas the detail path below
                // is tested with File.Exists. A summary file that does not exist surfaces as an
                // exception from XmlReader.Create and ends in the catch.
                if (string.IsNullOrEmpty(tcSummXmlFilename))
                {
                    loldclasslibrary.gcErrormessage = "Transfer Summary Table is empty";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                if (!File.Exists(tcStockxmlfile))
                {
                    loldclasslibrary.gcErrormessage = "Transfer Detail file is not exists";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                if (string.IsNullOrEmpty(tcSummXmlFilename))
                {
                    loldclasslibrary.gcErrormessage = "Transfer Summary Table is empty";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }
                if (!File.Exists(tcStockxmlfile))
                {
                    loldclasslibrary.gcErrormessage = "Transfer Detail file is not exists";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                // DTDs are ignored and the resolver is null, so reading either file pulls in no
                // external entities or referenced documents.
                XmlReaderSettings loXmlSettings = new XmlReaderSettings();
                loXmlSettings.DtdProcessing = DtdProcessing.Ignore;
                loXmlSettings.XmlResolver = null;
                XmlReadMode loReadMode;
                XmlReadMode loReadMode1;
                using (XmlReader loSummReader = XmlReader.Create(tcSummXmlFilename, loXmlSettings))
                {
                    // ReadXml infers the columns from the file. Every column named below, such as
                    // NGIVQTY, NTRANSACTION or CALLOCCODE, must exist in the matching file, or the
                    // DataRow indexer throws and control goes to the catch.
                    loReadMode = loDataSets.ReadXml(loSummReader);
                }
                using (XmlReader loStockReader = XmlReader.Create(tcStockxmlfile, loXmlSettings))
                {
                    loReadMode1 = loXmldt.ReadXml(loStockReader);
                }
                // Both tables need at least one row. Row 0 of the summary drives every branch
                // below, and the detail loop needs rows to add the transfer instructions.
                if (loDataSets.Rows.Count == 0 || loXmldt.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "Transfer Summary Table has no Stock";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    return null;
                }

                lcDpId = new List<string>();
                lcClientId = new List<string>();
                lcquantity = new List<int>();
                lcTrfStkTrNo = new List<long>();
                lcTrfStkDpId = new List<long>();
                lcTrfFromISIN = new List<string>();
                lcTrfHolder = new List<string>();
                lcTrfPkey = new List<string>();
                lcrefno = new List<string>();
                lcCalQty = new List<double>();
                lcReceivepos = new List<double>();
                lcTrfBookType = new List<string>();
                lcTrfToISIN = new List<string>();
                lcTrnsstatus = new List<string>();
                lcTrfAccountno = new List<string>();
                lcTrfStkClientId = new List<string>();
                lcTrfCommIssueid = new List<string>();
                lcTrfdpName = new List<string>();
                lcTrfStkErrorString = new List<string>();
                lcTrfBeneficiarygname = new List<int>();
                lcTrfBeneficiaryhname = new List<int>();
                lcTrfToStkTrNo = new List<long>();
                lcTrfToStkDpId = new List<long>();
                Tradeexch = new List<string>();
                lcTrfToBooktypecode = new List<string>();
                lcTrfSettlement = new List<int>();
                lcTrnsdate = new List<string>();
                lcTrfTransDate = new List<string>();
                instruction = new List<string>();
                // Running total of the detail quantities, summed in the loop below.
                double lnTrfQty = 0;

                System.Data.DataTable loDataSets1 = new System.Data.DataTable();
                // Only the first row of this query's result is read, as pqty. That value fills the
                // stock DP id slots of the "I" rows. If the query returns no row, Rows[0] throws
                // and the method ends in the catch.
                lsSql = "select ab.pqty from dp_mstr abs, dp_hdr a where a.accntflag=0  and a.expired ='0'  and a.emslevel_code<900 and a.dpam_id=abs.dpam_id and a.matchdpm_id=abs.matchdpm_id and abs.expired='0'";
                loldclasslibrary.moDataadapter = new OracleDataAdapter(lsSql, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loDataSets1);


                // Three cases compare the summary's NGIVQTY with the requested quantity. With
                // NGIVQTY 100 and tnQtytobesplit 40, two rows are added: an "S" row with receive
                // position 100 - 40 = 60, then an "I" row with 40. With 100 or 150, only one "I"
                // row is added, and its receive position is 100.
                if (Convert.ToDouble(loDataSets.Rows[0]["NGIVQTY"]) > tnQtytobesplit)
                {
                    lcTrfStkTrNo.Add(Convert.ToInt64(loDataSets.Rows[0]["NTRANSACTION"]));
                    lcTrfStkDpId.Add(Convert.ToInt64(loDataSets.Rows[0]["NSUBTRANS"]));
                    lcDpId.Add(Convert.ToString(loDataSets.Rows[0]["CDPCode"]));
                    lcClientId.Add(Convert.ToString(loDataSets.Rows[0]["CDPID"]));
                    // NGIVQTY is read as Int32. A value outside that range throws and ends in
                    // the catch, and the transfer beneficiary fields read as Int16 behave the same
                    // way.
                    lcquantity.Add(Convert.ToInt32(loDataSets.Rows[0]["NGIVQTY"]));
                    lcTrfFromISIN.Add(Convert.ToString(loDataSets.Rows[0]["CISINCODE"]));
                    lcTrfHolder.Add(Convert.ToString(loDataSets.Rows[0]["CCLIENTNAME"]));
                    lcrefno.Add(Convert.ToString(loDataSets.Rows[0]["CODE"]));
                    // A blank DTOFTRAN becomes an empty string instead of failing in
                    // Convert.ToDateTime. Dates are formatted as dd-MMM-yyyy HH:mm:ss, and the
                    // month abbreviation follows the current culture.
                    lcTrfTransDate.Add((string.IsNullOrWhiteSpace(Convert.ToString(loDataSets.Rows[0]["DTOFTRAN"])) ? "" : Convert.ToDateTime(loDataSets.Rows[0]["DTOFTRAN"]).ToString("dd-MMM-yyyy HH:mm:ss")));
                    lcTrfdpName.Add(Convert.ToString(loDataSets.Rows[0]["CDCNAME"]));
                    lcTrfAccountno.Add(Convert.ToString(loDataSets.Rows[0]["CDCCODE"]));
                    lcTrfStkClientId.Add(Convert.ToString(loDataSets.Rows[0]["CCLIENTCODE"]));
                    lcTrfBeneficiarygname.Add(Convert.ToInt16(loDataSets.Rows[0]["NCUSPARECORD"]));
                    lcTrfStkErrorString.Add(Convert.ToString(loDataSets.Rows[0]["CDESC"]));
                    lcTrfBeneficiaryhname.Add(Convert.ToInt16(loDataSets.Rows[0]["NORIGINATEDFROM"]));
                    lcTrfPkey.Add(Convert.ToString(loDataSets.Rows[0]["CALLOCCODE"]));
                    lcTrfCommIssueid.Add(Convert.ToString(loDataSets.Rows[0]["CSCRIPCODE"]));
                    lcTrnsdate.Add(Convert.ToDateTime(loDataSets.Rows[0]["DEXECDATE"]).ToString("dd-MMM-yyyy HH:mm:ss"));
                    lcTrfBookType.Add(Convert.ToString(loDataSets.Rows[0]["CBOOKTYPECODE"]));
                    lcTrfToISIN.Add(Convert.ToString(loDataSets.Rows[0]["CISINCODE"]));
                    lcCalQty.Add(Convert.ToDouble(loDataSets.Rows[0]["NRECQTY"]));
                    lcTrnsstatus.Add(Convert.ToString(loDataSets.Rows[0]["CFLAG"]));
                    lcReceivepos.Add(Convert.ToDouble(loDataSets.Rows[0]["NGIVQTY"]) - tnQtytobesplit);
                    // The "S" row keeps BSE as both book type code and exchange, with zero
                    // settlement and zero target numbers. Only the "I" rows carry the caller's
                    // exchange, book type code and settlement.
                    lcTrfToBooktypecode.Add("BSE");
                    Tradeexch.Add("BSE");
                    lcTrfSettlement.Add(0);
                    lcTrfToStkTrNo.Add(0);
                    lcTrfToStkDpId.Add(0);
                    // Instruction "S" marks the retained part. Every other row added by this
                    // method is "I".
                    instruction.Add("S");

                    // In the "I" row of a split, the source and target stock DP id slots take pqty
                    // from the query instead of the summary's NSUBTRANS.
                    lcTrfStkTrNo.Add(Convert.ToInt64(loDataSets.Rows[0]["NTRANSACTION"]));
                    lcTrfStkDpId.Add(Convert.ToInt64(loDataSets1.Rows[0]["pqty"]));
                    lcDpId.Add(Convert.ToString(loDataSets.Rows[0]["CDPCode"]));
                    lcClientId.Add(Convert.ToString(loDataSets.Rows[0]["CDPID"]));
                    lcquantity.Add(Convert.ToInt32(loDataSets.Rows[0]["NGIVQTY"]));
                    lcTrfFromISIN.Add(Convert.ToString(loDataSets.Rows[0]["CISINCODE"]));
                    lcTrfHolder.Add(Convert.ToString(loDataSets.Rows[0]["CCLIENTNAME"]));
                    lcrefno.Add(Convert.ToString(loDataSets.Rows[0]["CODE"]));
                    lcTrfTransDate.Add((string.IsNullOrWhiteSpace(Convert.ToString(loDataSets.Rows[0]["DTOFTRAN"])) ? "" : Convert.ToDateTime(loDataSets.Rows[0]["DTOFTRAN"]).ToString("dd-MMM-yyyy HH:mm:ss")));
                    lcTrfdpName.Add(Convert.ToString(loDataSets.Rows[0]["CDCNAME"]));
                    lcTrfAccountno.Add(Convert.ToString(loDataSets.Rows[0]["CDCCODE"]));
                    lcTrfStkClientId.Add(Convert.ToString(loDataSets.Rows[0]["CCLIENTCODE"]));
                    lcTrfBeneficiarygname.Add(Convert.ToInt16(loDataSets.Rows[0]["NCUSPARECORD"]));
                    lcTrfStkErrorString.Add(Convert.ToString(loDataSets.Rows[0]["CDESC"]));
                    lcTrfBeneficiaryhname.Add(Convert.ToInt16(loDataSets.Rows[0]["NORIGINATEDFROM"]));
                    lcTrfPkey.Add(Convert.ToString(loDataSets.Rows[0]["CALLOCCODE"]));
                    lcTrfCommIssueid.Add(Convert.ToString(loDataSets.Rows[0]["CSCRIPCODE"]));
                    lcTrnsdate.Add(Convert.ToDateTime(loDataSets.Rows[0]["DEXECDATE"]).ToString("dd-MMM-yyyy HH:mm:ss"));
                    lcTrfBookType.Add(Convert.ToString(loDataSets.Rows[0]["CBOOKTYPECODE"]));
                    lcTrfToISIN.Add(Convert.ToString(loDataSets.Rows[0]["CISINCODE"]));
                    // The "I" row gets status "P", while the "S" row above keeps the summary's own
                    // CFLAG.
                    lcTrnsstatus.Add("P");
                    lcCalQty.Add(Convert.ToDouble(loDataSets.Rows[0]["NRECQTY"]));
                    // The "I" row of a split receives exactly the quantity being transferred, 40
                    // in the example above.
                    lcReceivepos.Add(tnQtytobesplit);
                    lcTrfToBooktypecode.Add(tcTrfBooktypecode);
                    Tradeexch.Add(tcTrfExchange);
                    lcTrfSettlement.Add(tnTrfSettlment);
                    // The target transaction number repeats the summary's NTRANSACTION, and the
                    // target DP id is the pqty value read from the query.
                    lcTrfToStkTrNo.Add(Convert.ToInt64(loDataSets.Rows[0]["NTRANSACTION"]));
                    lcTrfToStkDpId.Add(Convert.ToInt64(loDataSets1.Rows[0]["pqty"]));
                    instruction.Add("I");
                }
                else
                    if (Convert.ToDouble(loDataSets.Rows[0]["NGIVQTY"]) == tnQtytobesplit)
                {
                    lcTrfStkTrNo.Add(Convert.ToInt64(loDataSets.Rows[0]["NTRANSACTION"]));
                    lcTrfStkDpId.Add(Convert.ToInt64(loDataSets.Rows[0]["NSUBTRANS"]));
                    lcDpId.Add(Convert.ToString(loDataSets.Rows[0]["CDPCode"]));
                    lcClientId.Add(Convert.ToString(loDataSets.Rows[0]["CDPID"]));
                    lcquantity.Add(Convert.ToInt32(loDataSets.Rows[0]["NGIVQTY"]));
                    lcTrfFromISIN.Add(Convert.ToString(loDataSets.Rows[0]["CISINCODE"]));
                    lcTrfHolder.Add(Convert.ToString(loDataSets.Rows[0]["CCLIENTNAME"]));
                    lcrefno.Add(Convert.ToString(loDataSets.Rows[0]["CODE"]));
                    lcTrfTransDate.Add((string.IsNullOrWhiteSpace(Convert.ToString(loDataSets.Rows[0]["DTOFTRAN"])) ? "" : Convert.ToDateTime(loDataSets.Rows[0]["DTOFTRAN"]).ToString("dd-MMM-yyyy HH:mm:ss")));
                    lcTrfdpName.Add(Convert.ToString(loDataSets.Rows[0]["CDCNAME"]));
                    lcTrfAccountno.Add(Convert.ToString(loDataSets.Rows[0]["CDCCODE"]));
                    lcTrfStkClientId.Add(Convert.ToString(loDataSets.Rows[0]["CCLIENTCODE"]));
                    lcTrfBeneficiarygname.Add(Convert.ToInt16(loDataSets.Rows[0]["NCUSPARECORD"]));
                    lcTrfStkErrorString.Add(Convert.ToString(loDataSets.Rows[0]["CDESC"]));
                    lcTrfBeneficiaryhname.Add(Convert.ToInt16(loDataSets.Rows[0]["NORIGINATEDFROM"]));
                    lcTrfPkey.Add(Convert.ToString(loDataSets.Rows[0]["CALLOCCODE"]));
                    lcTrfCommIssueid.Add(Convert.ToString(loDataSets.Rows[0]["CSCRIPCODE"]));
                    lcTrnsdate.Add(Convert.ToDateTime(loDataSets.Rows[0]["DEXECDATE"]).ToString("dd-MMM-yyyy HH:mm:ss"));
                    lcTrfBookType.Add(Convert.ToString(loDataSets.Rows[0]["CBOOKTYPECODE"]));
                    lcTrfToISIN.Add(Convert.ToString(loDataSets.Rows[0]["CISINCODE"]));
                    lcTrnsstatus.Add("P");
                    lcCalQty.Add(Convert.ToDouble(loDataSets.Rows[0]["NRECQTY"]));
                    lcReceivepos.Add(Convert.ToDouble(loDataSets.Rows[0]["NGIVQTY"]));
                    lcTrfToBooktypecode.Add(tcTrfBooktypecode);
                    Tradeexch.Add(tcTrfExchange);
                    lcTrfSettlement.Add(tnTrfSettlment);
                    lcTrfToStkTrNo.Add(Convert.ToInt64(loDataSets.Rows[0]["NTRANSACTION"]));
                    lcTrfToStkDpId.Add(Convert.ToInt64(loDataSets1.Rows[0]["pqty"]));
                    instruction.Add("I");
                }
                else

                    if (Convert.ToDouble(loDataSets.Rows[0]["NGIVQTY"]) < tnQtytobesplit)
                {
                    lcTrfStkTrNo.Add(Convert.ToInt64(loDataSets.Rows[0]["NTRANSACTION"]));
                    lcTrfStkDpId.Add(Convert.ToInt64(loDataSets.Rows[0]["NSUBTRANS"]));
                    lcDpId.Add(Convert.ToString(loDataSets.Rows[0]["CDPCode"]));
                    lcClientId.Add(Convert.ToString(loDataSets.Rows[0]["CDPID"]));
                    lcquantity.Add(Convert.ToInt32(loDataSets.Rows[0]["NGIVQTY"]));
                    lcTrfFromISIN.Add(Convert.ToString(loDataSets.Rows[0]["CISINCODE"]));
                    lcTrfHolder.Add(Convert.ToString(loDataSets.Rows[0]["CCLIENTNAME"]));
                    lcrefno.Add(Convert.ToString(loDataSets.Rows[0]["CODE"]));
                    lcTrfTransDate.Add((string.IsNullOrWhiteSpace(Convert.ToString(loDataSets.Rows[0]["DTOFTRAN"])) ? "" : Convert.ToDateTime(loDataSets.Rows[0]["DTOFTRAN"]).ToString("dd-MMM-yyyy HH:mm:ss")));
                    lcTrfdpName.Add(Convert.ToString(loDataSets.Rows[0]["CDCNAME"]));
                    lcTrfAccountno.Add(Convert.ToString(loDataSets.Rows[0]["CDCCODE"]));
                    lcTrfStkClientId.Add(Convert.ToString(loDataSets.Rows[0]["CCLIENTCODE"]));
                    lcTrfBeneficiarygname.Add(Convert.ToInt16(loDataSets.Rows[0]["NCUSPARECORD"]));
                    lcTrfStkErrorString.Add(Convert.ToString(loDataSets.Rows[0]["CDESC"]));
                    lcTrfBeneficiaryhname.Add(Convert.ToInt16(loDataSets.Rows[0]["NORIGINATEDFROM"]));
                    lcTrfPkey.Add(Convert.ToString(loDataSets.Rows[0]["CALLOCCODE"]));
                    lcTrfCommIssueid.Add(Convert.ToString(loDataSets.Rows[0]["CSCRIPCODE"]));
                    lcTrnsdate.Add(Convert.ToDateTime(loDataSets.Rows[0]["DEXECDATE"]).ToString("dd-MMM-yyyy HH:mm:ss"));
                    lcTrfBookType.Add(Convert.ToString(loDataSets.Rows[0]["CBOOKTYPECODE"]));
                    lcTrfToISIN.Add(Convert.ToString(loDataSets.Rows[0]["CISINCODE"]));
                    lcTrnsstatus.Add("P");
                    lcCalQty.Add(Convert.ToDouble(loDataSets.Rows[0]["NRECQTY"]));
                    lcReceivepos.Add(Convert.ToDouble(loDataSets.Rows[0]["NGIVQTY"]));
                    lcTrfToBooktypecode.Add(tcTrfBooktypecode);
                    Tradeexch.Add(tcTrfExchange);
                    lcTrfSettlement.Add(tnTrfSettlment);
                    lcTrfToStkTrNo.Add(Convert.ToInt64(loDataSets.Rows[0]["NTRANSACTION"]));
                    lcTrfToStkDpId.Add(Convert.ToInt64(loDataSets1.Rows[0]["pqty"]));
                    instruction.Add("I");
                }



                // Adds one "I" row per detail row, in the order the rows appear in the detail
                // file.
                int i = 0;
                while (i <= loXmldt.Rows.Count - 1)
                {
                    // pqty is read again for every detail row after the first. It is also read for
                    // the first detail row when the split branch ran; otherwise the first detail
                    // row reuses the value already read. Clear empties the table before Fill, so
                    // Rows[0] holds the fresh result rather than an old row.
                    if (i > 0 || Convert.ToDouble(loDataSets.Rows[0]["NGIVQTY"]) > tnQtytobesplit)
                    {
                        loDataSets1.Clear();

                        lsSql = "select ab.pqty from dp_mstr abs, dp_hdr a where a.accntflag=0  and a.expired ='0'  and a.emslevel_code<900 and a.dpam_id=abs.dpam_id and a.matchdpm_id=abs.matchdpm_id and abs.expired='0'";
                        loldclasslibrary.moDataadapter = new OracleDataAdapter(lsSql, loldclasslibrary.gcConn);
                        loldclasslibrary.moDataadapter.Fill(loDataSets1);
                    }

                    lcTrfStkTrNo.Add(Convert.ToInt64(loDataSets.Rows[0]["NTRANSACTION"]));
                    lcTrfStkDpId.Add(Convert.ToInt64(loDataSets1.Rows[0]["pqty"]));
                    // In detail rows, the DpId, ClientId and quantity slots hold the caller's
                    // exchange, book type code and settlement instead of values from the file.
                    lcDpId.Add(tcTrfExchange);
                    lcClientId.Add(tcTrfBooktypecode);
                    lcquantity.Add(tnTrfSettlment);
                    lcTrfFromISIN.Add(Convert.ToString(loXmldt.Rows[i]["CISINCODE"]));
                    lcTrfHolder.Add(Convert.ToString(loXmldt.Rows[i]["CCLIENTNAME"]));
                    // The detail row's NSERIALNO fills the slot that the summary rows fill from
                    // CODE.
                    lcrefno.Add(Convert.ToString(loXmldt.Rows[i]["NSERIALNO"]));
                    lcTrfTransDate.Add((string.IsNullOrWhiteSpace(Convert.ToString(loXmldt.Rows[i]["DTRANSFERDATE"])) ? "" : Convert.ToDateTime(loXmldt.Rows[i]["DTRANSFERDATE"]).ToString("dd-MMM-yyyy HH:mm:ss")));
                    lcTrfdpName.Add(Convert.ToString(loXmldt.Rows[i]["CGIVDEPOSITORY"]));
                    lcTrfAccountno.Add(Convert.ToString(loXmldt.Rows[i]["CDPID"]));
                    lcTrfStkClientId.Add(Convert.ToString(loXmldt.Rows[i]["CCLIENTCODE"]));
                    // NSETTLEMENT is read as Int16 into the slot that summary rows fill from
                    // NCUSPARECORD. A value outside the Int16 range throws and ends in the catch.
                    lcTrfBeneficiarygname.Add(Convert.ToInt16(loXmldt.Rows[i]["NSETTLEMENT"]));
                    lcTrfStkErrorString.Add(Convert.ToString(loXmldt.Rows[i]["CTRANSFERFLAG"]));
                    lcTrfBeneficiaryhname.Add(Convert.ToInt16(loXmldt.Rows[i]["NORIGINATEDFROM"]));
                    lcTrfPkey.Add(Convert.ToString(loXmldt.Rows[i]["CALLOCCODE"]));
                    lcTrfCommIssueid.Add(Convert.ToString(loXmldt.Rows[i]["CSCRIPCODE"]));
                    // Every detail row uses the caller's transfer date as its execution date,
                    // whereas summary rows use the summary's DEXECDATE.
                    lcTrnsdate.Add(tdTransferdate.ToString("dd-MMM-yyyy HH:mm:ss"));
                    // Book type and target ISIN come from summary row 0, so every detail row is
                    // tied to the summary's security.
                    lcTrfBookType.Add(Convert.ToString(loDataSets.Rows[0]["CBOOKTYPECODE"]));
                    lcTrfToISIN.Add(Convert.ToString(loDataSets.Rows[0]["CISINCODE"]));
                    lcTrnsstatus.Add("I");
                    // The detail quantity goes into the calculated quantity slot, and the receive
                    // position is fixed at 0 for these rows.
                    lcCalQty.Add(Convert.ToDouble(loXmldt.Rows[i]["NGIVQTY"]));
                    lcReceivepos.Add(0);
                    lcTrfToBooktypecode.Add("BSE");
                    Tradeexch.Add("BSE");
                    lcTrfSettlement.Add(0);
                    lcTrfToStkTrNo.Add(0);
                    lcTrfToStkDpId.Add(0);
                    instruction.Add("I");
                    // For example, detail rows with NGIVQTY 30 and 10 leave lnTrfQty at 40.
                    lnTrfQty = lnTrfQty + Convert.ToDouble(loXmldt.Rows[i]["NGIVQTY"]);
                    i++;
                }

              
                // BindByName is set on the command below, so the order in which these parameters
                // are added does not matter. Each parameter receives one of the lists as an array.
                OracleParameter fromDpid = new OracleParameter("vdpid", OracleDbType.NChar);
                OracleParameter fromClientid = new OracleParameter("vClientid", OracleDbType.NChar);
                OracleParameter param = new OracleParameter("fromIsin", OracleDbType.Char);
                OracleParameter params1 = new OracleParameter("toIsin", OracleDbType.Char);
                OracleParameter param2 = new OracleParameter("multi", OracleDbType.NChar);
                OracleParameter param3 = new OracleParameter("params13", OracleDbType.Char);
                OracleParameter param4 = new OracleParameter("vTrfReason", OracleDbType.Char);
                OracleParameter param5 = new OracleParameter("vHolder", OracleDbType.Char);
                OracleParameter param6 = new OracleParameter("mulhold", OracleDbType.NChar);


                OracleParameter param7 = new OracleParameter("transfertype", OracleDbType.NChar);
                OracleParameter param8 = new OracleParameter("tradeexch", OracleDbType.Char);
                OracleParameter param9 = new OracleParameter("toisinpkey", OracleDbType.Char);
                OracleParameter param10 = new OracleParameter("recvposn", OracleDbType.Char);
                OracleParameter param11 = new OracleParameter("tobooktype", OracleDbType.Char);
                OracleParameter param12 = new OracleParameter("transno", OracleDbType.NChar);
                OracleParameter param13 = new OracleParameter("rejectreason", OracleDbType.NChar);
                OracleParameter param14 = new OracleParameter("stkqty", OracleDbType.Char);
                OracleParameter param15 = new OracleParameter("transtmp", OracleDbType.Char);

                OracleParameter param16 = new OracleParameter("trnsystat", OracleDbType.Char);
                OracleParameter param17 = new OracleParameter("refno", OracleDbType.Char);
                OracleParameter params18 = new OracleParameter("trnsstatus1", OracleDbType.Char);
                OracleParameter param19 = new OracleParameter("passwd", OracleDbType.Char);
                OracleParameter param20 = new OracleParameter("enccode4", OracleDbType.Char);
                OracleParameter param21 = new OracleParameter("bennhname", OracleDbType.Char);
                OracleParameter param22 = new OracleParameter("ogname", OracleDbType.NChar);
                OracleParameter param23 = new OracleParameter("dpid2", OracleDbType.NChar);

                OracleParameter param24 = new OracleParameter("cmbstfromhld", OracleDbType.NChar);
                OracleParameter param25 = new OracleParameter("clmctdpid", OracleDbType.Char);
                OracleParameter param26 = new OracleParameter("folio", OracleDbType.Char);


                // The detail table has at least one row, and each loop pass adds to lcDpId, so
                // this branch always runs once execution reaches it. Otherwise lsErrString would
                // still be empty and the method would return an empty string.
                if ((lcDpId.Count() > 0))
                {
                    String loInsertCmd = "";
                    loInsertCmd = "insert into STKtrnsfromtemp ";
                    loInsertCmd = loInsertCmd + "(clntflag4trf,transno,trnsmode,trnsstate,trnsdate,reasoncode,faname,transdpid, transclid, dpstate,  postdpid, postclientid,   holdernature, multi, selisin, rqstqty,  ShareBalance, traytyp,   hname1,  hname2, hname3, hdname1, hdname2, hdname3,  ";
                    loInsertCmd = loInsertCmd + " frmdpclid, frmdpid, byfolio, foliono, toisin, transtmp, rejectreason,stkqty, booktype, contflg, statusname,   expired,  bdid,  matchdpm_id,  firmname,marktype1,Execloc_Code,  mult_selltrf,";
                    loInsertCmd = loInsertCmd + " cerdate, transamt, tradeexch, regcharge, regadoption, attrnbr, execdt, penamt, penRs,instruction,  recvposn,  contractid,  mktType, mktLot,seltrfRefno,TFERID, tomarketdate, acctno)";
                    loInsertCmd = loInsertCmd + "  values(0,:transno,:trnsmode,'STK1',:trnsdate,:reasoncode,:faname,:transdpid, :transclid, :dpstate, :postdpid, :postclientid, 'SI', :multi,:selisin, :rqstqty, :ShareBalance, :traytyp , :BenHName2, :hname1, :hname2, :hname3, ";
                    // The firm number is written into the statement text for matchdpm_id, while
                    // every other varying value is a bind variable or a literal.
                    loInsertCmd = loInsertCmd + " :hdname1, :hdname2, :hdname3, :frmdpclid, :frmdpid, :byfolio, :foliono, :toisin, :transtmp, :rejectreason, :stkqty, :traytyp, :trnsstatus, 0, :bdid, " + loldclasslibrary.gcFirmnumber + ", :firmname,'CO', :Execloc_Code,:multisel,";
                    loInsertCmd = loInsertCmd + " :cerdate,:transamt,:tradeexch, :regcharge,:regadoption, :attrnbr,:execdt,:penamt,:penRs,:instruction1,:recvposn,:contractid,:mktType,0,:seltrfRefno, :TFERID, CURRENT_TIMESTAMP, :acctno)";
                    loOraCmd.CommandType = CommandType.Text;
                    loOraCmd.CommandText = loInsertCmd;
                    // The transaction starts only after all reads and list building. An exception
                    // before this point leaves loOraTrans1 null, so the catch skips Rollback.
                    loOraTrans1 = loldclasslibrary.gcConn.BeginTransaction();
                    loOraCmd.Transaction = loOraTrans1;
                    loOraCmd.BindByName = true;
                    // With ArrayBindCount set, one ExecuteNonQuery inserts lcDpId.Count rows,
                    // taking element k of each bound array for row k.
                    loOraCmd.ArrayBindCount = lcDpId.Count();
                    // The command is created fresh for each call, and Clear also ensures that only
                    // the parameters added below are bound.
                    loOraCmd.Parameters.Clear();
                    fromDpid.Value = lcTrfStkTrNo.ToArray();
                    fromClientid.Value = lcTrfStkDpId.ToArray();
                    param.Value = lcDpId.ToArray();
                    params1.Value = lcClientId.ToArray();
                    param2.Value = lcquantity.ToArray();
                    param3.Value = lcTrfFromISIN.ToArray();
                    params18.Value = lcTrfTransDate.ToArray();
                    param4.Value = lcTrfHolder.ToArray();
                    param5.Value = lcrefno.ToArray();
                    param6.Value = lcCalQty.ToArray();
                    param7.Value = lcReceivepos.ToArray();
                    param8.Value = lcTrfBookType.ToArray();
                    param9.Value = lcTrfToISIN.ToArray();
                    param10.Value = lcTrfAccountno.ToArray();
                    param11.Value = lcTrfStkClientId.ToArray();
                    param12.Value = lcTrfBeneficiaryhname.ToArray();
                    param14.Value = lcTrfStkErrorString.ToArray();
                    param15.Value = lcTrfCommIssueid.ToArray();
                    param16.Value = lcTrfdpName.ToArray();
                    param19.Value = lcTrnsstatus.ToArray();
                    param22.Value = lcTrfSettlement.ToArray();
                    param23.Value = lcTrfToStkTrNo.ToArray();
                    param24.Value = lcTrfToStkDpId.ToArray();
                    param20.Value = Tradeexch.ToArray();
                    param21.Value = lcTrfToBooktypecode.ToArray();
                    param17.Value = lcTrnsdate.ToArray();
                    param25.Value = lcTrfPkey.ToArray();
                    param13.Value = lcTrfBeneficiarygname.ToArray();
                    param26.Value = instruction.ToArray();
                    loOraCmd.Parameters.Add(fromDpid);
                    loOraCmd.Parameters.Add(fromClientid);
                    loOraCmd.Parameters.Add(param);
                    loOraCmd.Parameters.Add(params1);
                    loOraCmd.Parameters.Add(param2);
                    loOraCmd.Parameters.Add(param3);
                    loOraCmd.Parameters.Add(params18);
                    loOraCmd.Parameters.Add(param4);
                    loOraCmd.Parameters.Add(param5);
                    loOraCmd.Parameters.Add(param6);
                    loOraCmd.Parameters.Add(param7);
                    loOraCmd.Parameters.Add(param8);
                    loOraCmd.Parameters.Add(param9);
                    loOraCmd.Parameters.Add(param10);
                    loOraCmd.Parameters.Add(param11);
                    loOraCmd.Parameters.Add(param12);
                    loOraCmd.Parameters.Add(param13);
                    loOraCmd.Parameters.Add(param14);
                    loOraCmd.Parameters.Add(param15);
                    loOraCmd.Parameters.Add(param16);
                    loOraCmd.Parameters.Add(param19);
                    loOraCmd.Parameters.Add(param17);
                    loOraCmd.Parameters.Add(param20);
                    loOraCmd.Parameters.Add(param21);
                    loOraCmd.Parameters.Add(param22);
                    loOraCmd.Parameters.Add(param23);
                    loOraCmd.Parameters.Add(param24);
                    loOraCmd.Parameters.Add(param25);
                    loOraCmd.Parameters.Add(param26);

                    // Commit follows the array insert directly. If either the insert or the commit
                    // throws, loOraTrans1 is already set, so the catch rolls it back.
                    int ret = loOraCmd.ExecuteNonQuery();
                    loOraTrans1.Commit();
                    lsErrString = "Data Saved";
                }
                // Reached after a commit with "Data Saved". The connection is left open on this
                // path.
                return lsErrString;
            }
            catch (Exception ex)
            {
                int lnLineNo = 0;
                if (Regex.IsMatch(ex.StackTrace, "line [0-9]{1,}"))
                {
                    if (Regex.Match(ex.StackTrace, "line [0-9]{1,}").Index > 0)
                    {

                        lnLineNo = Convert.ToInt32(Regex.Match(ex.StackTrace, "line [0-9]{1,}").Value.Substring(5));
                    }
                }
                // The method name comes from reflection. This text is what the public wrapper
                // throws.
                loldclasslibrary.gcErrormessage = "Error Message :" + ex.Message + Environment.NewLine + "In Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + "LineNo.:" + lnLineNo;

                // A non-null transaction means the failure happened during the insert or the
                // commit. Rolling back discards any rows the array insert wrote.
                if (loOraTrans1 != null)
                {
                    loOraTrans1.Rollback();
                }

                // The connection is closed on every caught failure, so a later call on the same
                // instance finds gcConn not open and stops at the first check.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }


                // Logs the method name, stack trace, message and firm number, plus the user id
                // joined directly to the login IP address with no separator.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, "");

                // Null signals failure to SaveInsertStockDetails, which then throws the message
                // set above.
                return null;
            }
        }
        }
}
