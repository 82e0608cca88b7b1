/*
 * Wraps three stored procedures for the POA beneficiary stock screens behind one database handle
 * chosen for the current user. getdpmaster reads a single table through dalProcedure.Table. PoaBen
 * and setPOAStockinTransit both go through the private Run, which adds one cursor output per
 * result name plus a return-value parameter and hands back the tables in cursor order with the
 * status text. setPOAStockinTransit first serializes its request object to XML, so the whole
 * request reaches the procedure as one string parameter.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Xml.Serialization;
using Model;

namespace DAL
{
    /// <summary>
    /// The POA beneficiary stock import: the DP master, the import of the POA holding files (the
    /// tables of its result come back through the out parameters, in their order, and the
    /// procedure's status is returned), and the marking of POA stock in transit (the request goes to
    /// the database as one XML text).
    /// </summary>
    public class dalPOABeneficiaryStock : DalDispose
    {
        /// <summary>
        /// Chosen once in the constructor from the user; every procedure in this class runs against
        /// it.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;
        /// <summary>
        /// Supplies the firm number sent with every procedure and the user name sent with the two
        /// writing procedures, so callers never pass either.
        /// </summary>
        private modUser CurrUserObj;

        public dalPOABeneficiaryStock(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            moDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        /// <summary>
        /// The firm number comes from CurrUserObj rather than from the caller; the other filters
        /// are passed through as given.
        /// </summary>
        public DataTable getdpmaster(int tnDpClosed, int tnTypeofmaintainance, string tcCmclicode, string tcUserCode, string tcDpid, string tcUserpoatype)
        {
            return dalProcedure.Table(moDatabase, "USP_GET_DPMASTER",
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "INDPCLOSED", tnDpClosed, "INTYPEOFMAINTAINANCE", tnTypeofmaintainance,
                "ICCMCLICODE", tcCmclicode, "ICUSERCODE", tcUserCode, "ICDPID", tcDpid, "ICUSERPOATYPE", tcUserpoatype);
        }

        public string PoaBen(DateTime tdValuedate, string tcDepository, string tcFilename, string tcPoacode, string tcOptionName,
            string tcPOAFileType, int tnIgnoreholidays, int tnNsdledpm, out DataTable tdtCompanyDPWise, out DataTable tdtCompanyPoaWise,
            string tcMainfilename, int tnPersonalFee, string tcMarginFileName, string tcMailMarginFileName, int tnIntraday,
            int tnIgnoreinactive, out DataTable tdtFailController, out DataTable tdtFailRange, int tnDp37file, int tnIgnorenonpoa,
            int tnIncludesaturday, int tnSpeedECSV, int tnSHCILNSDLPledge, out DataTable tdtMarginBenefUpload, int tnCommonfileformat,
            int tnFastMethod, string tcBOMarginFilename, string tcPoaUploadNonPoa, string tcUnpledgecuspaFileName, string tcInvokCUSPA,
            int tnIncrementalfile, int tnBankTieUpFile, out DataTable tdtLDInclude, int tnShowFailure, int tnUseagreementno)
        {
            // The order of these names fixes which out table gets which result set: RESULT1
            // becomes tdtCompanyDPWise and RESULT6 becomes tdtLDInclude.
            string[] lcCursors = { "RESULT1", "RESULT2", "RESULT3", "RESULT4", "RESULT5", "RESULT6" };
            DataTable[] ldtTables;
            string lcResult = Run("USP_SET_POABEN", lcCursors, out ldtTables,
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "IDVALUEDATE", tdValuedate, "ICDEPOSITORY", tcDepository, "ICFILENAME", tcFilename,
                "ICPOACODE", tcPoacode, "ICOPTIONNAME", tcOptionName, "ICPOAFILETYPE", tcPOAFileType, "INIGNOREHOLIDAYS", tnIgnoreholidays,
                "INNSDLEDPM", tnNsdledpm, "ICMAINFILENAME", tcMainfilename, "INPERSONALFEE", tnPersonalFee, "ICMARGINFILENAME", tcMarginFileName,
                "ICMAILMARGINFILENAME", tcMailMarginFileName, "ININTRADAY", tnIntraday, "INIGNOREINACTIVE", tnIgnoreinactive,
                "INDP37FILE", tnDp37file, "INIGNORENONPOA", tnIgnorenonpoa, "ININCLUDESATURDAY", tnIncludesaturday, "INSPEEDECSV", tnSpeedECSV,
                "INSHCILNSDLPLEDGE", tnSHCILNSDLPledge, "INCOMMONFILEFORMAT", tnCommonfileformat, "INFASTMETHOD", tnFastMethod,
                "ICBOMARGINFILENAME", tcBOMarginFilename, "ICPOAUPLOADNONPOA", tcPoaUploadNonPoa, "ICUNPLEDGECUSPAFILENAME", tcUnpledgecuspaFileName,
                "ICINVOKCUSPA", tcInvokCUSPA, "ININCREMENTALFILE", tnIncrementalfile, "INBANKTIEUPFILE", tnBankTieUpFile,
                "INSHOWFAILURE", tnShowFailure, "INUSEAGREEMENTNO", tnUseagreementno, "ICUSER", CurrUserObj.UserName);
            // Run always returns an array as long as lcCursors, so these six indexes stay in
            // range, and a result set the procedure did not send arrives as an empty table rather
            // than null.
            tdtCompanyDPWise = ldtTables[0];
            tdtCompanyPoaWise = ldtTables[1];
            tdtFailController = ldtTables[2];
            tdtFailRange = ldtTables[3];
            tdtMarginBenefUpload = ldtTables[4];
            tdtLDInclude = ldtTables[5];
            // The raw status text is returned; unlike setPOAStockinTransit, PoaBen leaves it to
            // the caller to judge whether it is an error.
            return lcResult;
        }

        /// <summary>True when the procedure's status is a success; the stock marked and the stock refused come back as tables.</summary>
        public bool setPOAStockinTransit(POAStockinTransit vParam, out DataTable tdtSuccess, out DataTable tdtFailure)
        {
            string lcXml;
            using (StringWriter loWriter = new StringWriter())
            {
                // The XML shape follows POAStockinTransit's public members and any XML attributes
                // on them, so renaming one changes what the procedure receives.
                new XmlSerializer(typeof(POAStockinTransit)).Serialize(loWriter, vParam);
                lcXml = loWriter.ToString();
            }
            DataTable[] ldtTables;
            string lcResult = Run("USP_SET_POASTOCKINTRANSIT", new[] { "RESULT1", "RESULT2" }, out ldtTables,
                "ICFIRMNUMBER", CurrUserObj.FirmNumber, "ICXMLDATA", lcXml, "ICUSER", CurrUserObj.UserName);
            tdtSuccess = ldtTables[0];
            tdtFailure = ldtTables[1];
            // Only the status text decides the result; the two tables are handed out even when the
            // status reports an error.
            return !ErrorHelper.HasError(lcResult);
        }

        // Runs the procedure with its cursors and the status parameter: one table a cursor (an empty
        // table where none comes back) and the status text.
        private string Run(string vProcedure, string[] vCursors, out DataTable[] vTables, params object[] vParameters)
        {
            DbCommand objDbCommand = null;
            try
            {
                objDbCommand = dalProcedure.Command(moDatabase, vProcedure, vParameters);
                foreach (string lcCursor in vCursors)
                    DBHelper.AddCursor(ref objDbCommand, lcCursor);
                // Added after the cursors, so the status output is the last parameter on the
                // command.
                moDatabase.AddRetValParam(objDbCommand);
                DataSet ds = moDatabase.ExecuteDataSet(objDbCommand);
                vTables = new DataTable[vCursors.Length];
                for (int i = 0; i < vCursors.Length; i++)
                    vTables[i] = i < ds.Tables.Count ? ds.Tables[i] : new DataTable();
                return moDatabase.GetReturnValue(objDbCommand);
            }
            finally
            {
                // Runs whether execution succeeds or throws; the null check covers a failure
                // inside dalProcedure.Command before any command exists.
                if (objDbCommand != null)
                    objDbCommand.Dispose();
            }
        }
    }
}
