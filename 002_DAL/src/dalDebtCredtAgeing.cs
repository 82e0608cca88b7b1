/*
 * Runs a debit and credit ledger balance ageing report and saves selected rows of it to an upload
 * table. The constructor resolves a Database and opens a connection held by the shared ldlibAddon
 * object. getDebtCredtAnalysis passes that object to Ageingdetails, which does the calculation. It
 * then writes a non-empty result as an XML file with schema to the download path and returns the
 * table. DebtCrdtSave copies rows picked by "@@"-separated keys from a temporary table into the
 * upload table inside one transaction. Both public methods log an option history entry first and
 * call DBConnection.Kill on ldlibAddon in their finally block.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Web;
using Model;
using Ageing;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace DAL
{
    public partial class dalDebtCredtAgeing
    {
        private Database Database;
        private modUser _CurrUserObj;
        /// <summary>
        /// Shared by both methods: it carries the connection (gcConn) used by DebtCrdtSave and the
        /// error text (gcErrormessage) set during the ageing run.
        /// </summary>
        Ldcommon.ldclasslibrary ldlibAddon = null;
        public dalDebtCredtAgeing(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;

            Database = DBHelper.GetDatabase(CurrUserObj);
            ldlibAddon = new Ldcommon.ldclasslibrary();
            // Sets up the connection on ldlibAddon that later calls use through gcConn.
            string lcError = DBConnection.Initconnection(CurrUserObj, ldlibAddon, "");
        }
        public modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        /// <summary>
        /// getDebtCredtAnalysis
        /// This class check  Debt, Credit and Overdues
        /// </summary>
        /// <param name="tnDatasessionid"></param>
        /// <param name="tdTransactiondate"></param>
        /// <param name="tcDatacriteria"></param>
        /// <param name="tnTotaldays1"></param>
        /// <param name="tnTotaldays2"></param>
        /// <param name="tnTotaldays3"></param>
        /// <param name="tcDbfalias"></param>
        /// <param name="tnAngleselection"></param>
        /// <param name="tnAmount"></param>
        /// <param name="tcBackend"></param>
        /// <param name="tnIgnorefirmnumber"></param>
        /// <param name="tcMainstring"></param>
        /// <param name="tcSubstring"></param>
        /// <param name="tnTotaldays4"></param>
        /// <param name="tnTotaldays5"></param>
        /// <param name="tnTotaldays6"></param>
        /// <param name="tnTotaldays7"></param>
        /// <param name="tnTotaldays8"></param>
        /// <param name="p_Error"></param>
        /// <param name="lcXmlFileName"></param>
        /// <param name="tcSebiageingdate"></param>
        /// <returns></returns>
        public DataTable getDebtCredtAnalysis(int tnDatasessionid, DateTime tdTransactiondate, string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias, int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber, string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, DateTime tdMarketDate, DateTime tdPoadate,int tnAgeingasperLD, string tcFirmfilter,string tcActiveClients , ref string p_Error, out string lcXmlFileName, out string tcSebiageingdate)
        {
            DataTable lcTable = new DataTable();
            lcXmlFileName = string.Empty;
            try
            {
                string optEntryDate = "12/30/1899";
                // for options activity

                new dalLDClassLibrary(CurrUserObj).OptionHistory("Debit and Credit Ledger Balance Ageing file", optEntryDate, 2125, "P", "", "", 0, true);

                Ldcommon.ldclasslibrary addonLibrary = new Ldcommon.ldclasslibrary();

                Ageingdetails ageingdetails = new Ageingdetails();

                lcTable = ageingdetails.Debtcredageing(tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2,
                    tnTotaldays3, tcDbfalias, tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring,
                    tcSubstring, tnTotaldays4, tnTotaldays5, tnTotaldays6, tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10
                    , tnTotaldays11, tnTotaldays12, tnAgeingasperLD, tcFirmfilter, ldlibAddon, out tcSebiageingdate);
                // The ageing call reports errors through ldlibAddon.gcErrormessage rather than by
                // throwing, so the text is copied to p_Error and raised here when
                // ErrorHelper.HasError finds one.
                p_Error = ldlibAddon.gcErrormessage;

                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }

                // An empty result counts as failure, so no file is written and lcXmlFileName stays
                // empty.
                if (lcTable.Rows.Count <= 0)
                    throw new Exception("Error: Debit/Credit balance for SEBI data not found");
                else
                {
                    // The GUID suffix gives each export its own file. lcXmlFileName is returned
                    // without path or ".xml", so the caller must add both.
                    string xmlFileName = "Debit_and_Credit_Ledger_Balance_Ageing_file_" + Guid.NewGuid().ToString();
                    string _path = bllBase.getDownloadPath();
                    // WriteXml needs a table name; this one becomes the element name in the file.
                    lcTable.TableName = "Debit_N_Credit";
                    // WriteSchema embeds the schema so the file can be read back into a DataTable
                    // with its column types.
                    lcTable.WriteXml(_path + xmlFileName + ".xml", XmlWriteMode.WriteSchema);
                    lcXmlFileName = xmlFileName;
                    return lcTable;
                }
            }
            catch (Exception ex)
            {
                // Callers receive only the message text; the original exception type and stack
                // trace are not carried.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldlibAddon);
            }
        }
        /// <summary>
        /// Returns p_Error, which is cleared after each successful insert or set to the exception
        /// message. If no key is processed, it keeps the value passed in.
        /// </summary>
        public string DebtCrdtSave(string p_Str, ref string p_Error)
        {
            string gcsql = "";
            string optEntryDate = "12/30/1899";
            new dalLDClassLibrary(CurrUserObj).OptionHistory("Debit and Credit Ledger Balance Ageing file", optEntryDate, 2125, "P", "", "", 0, true);
            OracleTransaction Trans = null;
            // The transaction starts outside the try, so a failure here reaches the caller without
            // the rollback or Kill in finally.
            Trans = ldlibAddon.gcConn.BeginTransaction();
            OracleCommand Command = ldlibAddon.gcConn.CreateCommand();
            Command.CommandType = CommandType.Text;
            Command.Transaction = Trans;
            // Parameters are bound by name, so the order of the Add calls below does not matter.
            Command.BindByName = true;
            try
            {
                string[] _CodeArr = p_Str.Split(new string[] { "@@" }, StringSplitOptions.None);

                // The bound of Length - 2 skips the last segment, so p_Str must end with "@@". For
                // example, "K1@@K2@@" splits into ["K1","K2",""], and rows are inserted for K1 and
                // K2 only.
                for (int lnCount = 0; lnCount <= _CodeArr.Length - 2; lnCount++)
                {

                    // The NOT IN subquery skips rows whose firm, company, period, broker and
                    // account already exist in the upload table for this firm, so repeating a key
                    // adds no duplicates.
                    gcsql = " INSERT INTO LD_DATA_OWN.LLATYDC_DATA_APP_UPLOAD(firmnum,company_code,Entryfrom,EntryTo,Bcode,PCODE,Accountno,Firstally,Secondally,Bdebit,Bcredit,Cur_Close_Bal,Clbalance,Status) Select :firmnum,company_code,From_Period,To_Period,Broker_Code,Broker_Code,account_no,First_alley,Second_alley,LD_debit,LD_credit,LD_balance,Client_CLBalance,DETAIL_RESULT FRom  LD.LLTYDC_TEMP WHERE  "
                          + " (firmnum,company_code,Entryfrom,EntryTo,Broker_Code ,Accountno ) NOT IN (select firmnum,Company_code,Entryfrom ,EntryTo ,Bcode ,Accountno  from LD_DATA_OWN.LLATYDC_DATA_APP_UPLOAD where FIRMNUM=:firmfilter)";
                    gcsql = gcsql + " AND Mykey= :mykey";

                    Command.CommandText = gcsql;
                    // The same command object is reused for each key, so the previous key's
                    // parameters are removed first.
                    Command.Parameters.Clear();
                    Command.Parameters.Add("firmnum", CurrUserObj.FirmNumber);
                    Command.Parameters.Add("firmfilter", CurrUserObj.FirmNumber);
                    Command.Parameters.Add("mykey", _CodeArr[lnCount]);
                    int nRows = Command.ExecuteNonQuery();
                    p_Error = "";
                }

                // Commits only after every key succeeds, so either all inserts persist or none do.
                Trans.Commit();
                Command.Dispose();
                Command = null;

            }
            catch (Exception ex)
            {
                // Errors are returned through p_Error instead of thrown. A failing rollback is
                // swallowed so the original message is kept.
                p_Error = ex.Message;
                try
                {
                    Trans.Rollback();
                }
                catch (Exception)
                {
                }

            }
            finally
            {
                if (Command != null)
                    Command.Dispose();
                Trans.Dispose();
                DBConnection.Kill(ldlibAddon);
            }

            return p_Error;
        }
    }
}
