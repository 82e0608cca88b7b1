/*
 * Data access for the actual demat screen. The constructor ties the current user to an Enterprise
 * Library database, loDB. It also connects a library object, pL, which later library calls use for
 * their connection and their status text. GetActualDematData writes the slip book to a GUID-named
 * XML file and passes it to deminst.DematInstruction. It turns any reported error into an
 * exception and kills pL in its finally block. GetLastSlipNumber and GetClientCode run plain SQL
 * through loDB and do not touch pL.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using dematInstructions;
using DematInsertion;
using System.Web.Configuration;

namespace DAL
{
    public partial class dalActualDematData
    {
        /// <summary>
        /// Database returned by DBHelper for the current user. GetLastSlipNumber and GetClientCode
        /// build their commands on it.
        /// </summary>
        Database loDB;
        string lcErrormessage;

        #region CurrUserObj
        Model.modUser _currUserObj;
        public Model.modUser CurrUserObj { get { return _currUserObj; } set { _currUserObj = value; } }
        #endregion

        /// <summary>
        /// Library object created and connected in the constructor. Each library call leaves its
        /// status in pL.gcErrormessage, so that text has to be read right after the call it belongs
        /// to.
        /// </summary>
        Ldcommon.ldclasslibrary pL = null;
        public dalActualDematData(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            loDB = DBHelper.GetDatabase(CurrUserObj);
            pL = new  Ldcommon.ldclasslibrary();
            // CurrUserObj is assigned first because both DBHelper.GetDatabase and Initconnection
            // read it. The returned error string stays in a local, so a failed connect shows up
            // only through later status checks.
            string error = DBConnection.Initconnection(CurrUserObj, pL, "");
        }

        /// <summary>
        /// tnOptionselected and tcParentbroker are not forwarded. DematInstruction always gets
        /// option 2, an empty parent broker, and the execution date cut to its date part.
        /// </summary>
        public System.Data.DataSet GetActualDematData(long tnLastserialno, string tcSlipbookxmlfile, string tcDpid, string tcDepository, int tnOptionselected, string tcExchangecode
            , DateTime tdExecutiondate, int tnEntireserialno, long tnStartserial, long tnEndserial, string tcParentbroker, string tcOperation, int tnReinitialize, int tnClubisin, string tcOrderby)
        {
            DataSet loCommand = null;

            try
            {
                int processId = 324; // "3.24 || Actual Demat / Conversion" 
                String StrLog = "|| DisplayClick From : (procid : 324)" + "|| Parameters : Flag -1";

                // The entry is logged under process 324 before any work, so it exists even when a
                // later step throws.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", StrLog, processId, "", "", "", 0, true);

                Ldcommon.ldclasslibrary L1 = new Ldcommon.ldclasslibrary();
                DataTable lodt1svw_slipbook = L1.getslipbook(1, 0, "", "", "", pL);
                lcErrormessage = pL.gcErrormessage;
                // Success is a status that starts with "OK". Any other text is thrown unchanged;
                // text shorter than two characters makes Substring throw instead.
                if (lcErrormessage.Substring(0, 2) != "OK")
                {
                    throw new Exception(lcErrormessage);
                }
                else
                {
                    lodt1svw_slipbook.TableName = "svw_slipbook";
                    // A new GUID per call keeps concurrent runs from writing the same file. The
                    // file is not removed here.
                    string loXmlFullPath = string.Format("{0}{1}.xml", bllBase.getDownloadPath(), Guid.NewGuid().ToString());
                    // WriteXml refuses an unnamed DataTable, which is why the name is set just
                    // above. WriteSchema stores the column types with the rows, so the file reads
                    // back with typed columns.
                    lodt1svw_slipbook.WriteXml(loXmlFullPath, XmlWriteMode.WriteSchema);
                    deminst loDeminst = new deminst();

                    loCommand = loDeminst.DematInstruction(pL, tnLastserialno, loXmlFullPath, tcDpid, tcDepository, 2, tcExchangecode, tdExecutiondate.Date, tnEntireserialno, tnStartserial, tnEndserial, "", tcOperation, tnReinitialize, tnClubisin, tcOrderby);
                    lcErrormessage = pL.gcErrormessage;
                    // After DematInstruction the check uses ErrorHelper.HasError rather than the
                    // "OK" prefix test.
                    if (ErrorHelper.HasError(lcErrormessage))
                    {
                        throw new Exception(lcErrormessage);
                    }
                    else
                    {
                        return loCommand;
                    }
                }

            }
            finally
            {
                // Runs after the return as well as after any throw.
                DBConnection.Kill(pL);
            }
        }

        public DataSet GetLastSlipNumber(string Depository, string SlipBookNumber, string Exchange)
        {
            DataSet loDs = new DataSet();
            DbCommand loCmd = null;
            String Str = string.Empty;
            try
            {
                // The anonymous block calls the packaged procedure with three positional ?
                // markers. The two inputs and the cursor added below fill them in that order;
                // SlipBookNumber is not bound.
                Str = "BEGIN \n";
                Str = Str + "ldclasslilbrary.wdprocs.prgetslipnumber(?,?";
                Str = Str + ",?); END;\n";
                loCmd = loDB.GetSqlStringCommand(Str);
                loDB.AddInParameter(loCmd, "ip_depository", DbType.String, Depository);
                loDB.AddInParameter(loCmd, "ip_exchange", DbType.String, Exchange);
                DBHelper.AddCursor(ref loCmd, "cur_output");
                loDs = loDB.ExecuteDataSet(loCmd);
            }
            finally
            {
                // The command is disposed whether execution succeeds or throws. On a throw nothing
                // is returned and the exception propagates.
                if (loCmd != null) loCmd.Dispose();
            }
            return (loDs);
        }

        //New For TO Get ClientCode
        public DataSet GetClientCode(string Exchange)
        {
            // Returns distinct npsaccno values, sorted ascending, for clients of the user's firm
            // on the given exchange whose financial-year range includes the user's year. The three
            // ? markers are bound by position: firm number, exchange, financial year.
            DataSet loDs = new DataSet();
            DbCommand loCmd = null;
            String Str = string.Empty;
            try
            {
                Str = "SELECT DISTINCT cm1.npsaccno npsaccno ";
                Str = Str + " FROM client2 cl2, client1 cm1 WHERE cl2.party_code = cm1.party_code and ";
                Str = Str + " cm1.eff_tobpcode = ? and cl2.exchange = ? and custodian_code = BRANCH_CD and ";
                Str = Str + "? BETWEEN cl2.fincyearini and cl2.fincyearend ";
                Str = Str + "ORDER BY cm1.npsaccno";
                loCmd = loDB.GetSqlStringCommand(Str);
                loDB.AddInParameter(loCmd, "ip_firmnumber", DbType.String, CurrUserObj.FirmNumber);
                loDB.AddInParameter(loCmd, "ip_exchange", DbType.String, Exchange);
                loDB.AddInParameter(loCmd, "ip_financialyear", DbType.String, CurrUserObj.FinancialYear);
                loDs = loDB.ExecuteDataSet(loCmd);
            }
            finally
            {
                if (loCmd != null) loCmd.Dispose();
            }
            return (loDs);
        }

    }
}
