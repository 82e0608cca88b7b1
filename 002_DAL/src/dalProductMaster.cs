/*
 * Loads and saves product master rows in OCX.LDProductMaster for the firm of the user given to the
 * constructor, which resolves one database handle from that user for both methods.
 * GetFullProductMaster returns one of three views: a full list for the current financial year, a
 * list capped at 100 rows with a serial number and total column, or a single product. It returns
 * the result as a DataSet. SetProductMaster records a history entry, then runs a stored procedure
 * for action "E" or "D" or a parameterised UPDATE for action "I". It returns a message string,
 * turning exceptions from the write into their message text.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
namespace DAL
{
    /// <summary>
    /// Each instance is bound to one user, which is set only by the constructor and used for the
    /// firm number in every query.
    /// </summary>
    public class dalProductMaster : DalDispose
    {
        #region Constructors (1)

        /// <summary>
        /// CurrUserObj Constructor
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public dalProductMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            // The user is assigned first because this lookup reads it back through CurrUserObj.
            MyDatabase = DBHelper.GetDatabase(CurrUserObj);
        }

        #endregion Constructors

        #region Fields (2)

        /// <summary>
        /// Resolved once from the current user and reused by every command; commands are disposed
        /// per call, but this handle is not.
        /// </summary>
        private Database MyDatabase;
        private modUser _CurrUserObj;
        private string _MyQry;

        #endregion Fields

        #region Properties (2)
        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }
        #endregion Properties

        #region Methods (3)
        // Public Methods (3)

        public DataSet GetFullProductMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {

            DataSet dsProductMaster = new DataSet();
            DbCommand cmdProductMaster = null;
            string SQLProductProspClientQuery = string.Empty;

            try
            {
                // Count is only ever set to zero here; in the capped list the total travels in the
                // TotalRecords column instead.
                Count = 0;
                if (AllRecords)
                {
                    SQLProductProspClientQuery = "SELECT nProductCode , cProductDescription , ";
                    SQLProductProspClientQuery += "cFTFrontEndProdCode , cProdType , cAsianProfile , ";
                    SQLProductProspClientQuery += "nAsianSuffix , nAsianDRBalance , cTradeSuffix , nEquateFrontEndCode  , cSegment ";
                    // The financial year is not a parameter: the subquery reads the value stored
                    // under FINYEAR in ldplatform.ldparameters, so rows of other years are
                    // excluded.
                    SQLProductProspClientQuery = SQLProductProspClientQuery + "FROM OCX.LDProductMaster WHERE nfirmno=" + CurrUserObj.FirmNumber + " and cFinancialyear = (select cvalue from ldplatform.ldparameters where cparameterfield = 'FINYEAR')";
                    // The second string passed to QueryCreator is a firm filter fragment, not a
                    // complete query.
                    SQLProductProspClientQuery = DBHelper.QueryCreator(new string[] { SQLProductProspClientQuery, "cfirmno = '" + CurrUserObj.FirmNumber + "'" });
                }
                else
                {
                    SQLProductProspClientQuery = "SELECT  rownum as slno, nProductCode , cProductDescription , ";
                    SQLProductProspClientQuery += "cFTFrontEndProdCode , cProdType , cAsianProfile , ";
                    // count(*) over() repeats the number of matching rows on every row. Analytic
                    // functions are evaluated after the WHERE clause, so it counts the rows left
                    // after the rownum cap and is at most 100 in the capped list.
                    SQLProductProspClientQuery += "nAsianSuffix , nAsianDRBalance , cTradeSuffix , nEquateFrontEndCode  ,count(*) over() TotalRecords ,cSegment , lenAsianSuffix  FROM OCX.LDProductMaster  ";
                    if(!vRecordnumber .HasValue )
                    { 
                        SQLProductProspClientQuery = SQLProductProspClientQuery + " where nfirmno=" + CurrUserObj.FirmNumber + " and cFinancialyear = (select cvalue from ldplatform.ldparameters where cparameterfield = 'FINYEAR') ";
                        // This sits in the branch where AllRecords is false, so the cap applies
                        // whenever no record number is given. With 250 matching rows, 100 come
                        // back, numbered 1 to 100 in slno.
                        if(!AllRecords)
                        { 
                        SQLProductProspClientQuery += " AND rownum <= 100";
                        }
                        SQLProductProspClientQuery = DBHelper.QueryCreator(new string[] { SQLProductProspClientQuery, "cfirmno = '" + CurrUserObj.FirmNumber + "'" });
                    }                         
                    else
                    {
                        // A record number selects that single product code for the firm, without
                        // the financial year subquery and without QueryCreator.
                        SQLProductProspClientQuery = SQLProductProspClientQuery + " where nfirmno=" + CurrUserObj.FirmNumber + " AND nProductCode=" + vRecordnumber;
                    }
                }

                cmdProductMaster = MyDatabase.GetSqlStringCommand(SQLProductProspClientQuery);
                // Both cursor names are registered on every path, whichever query text was built.
                DBHelper.AddCursor(ref cmdProductMaster, "cDetails");
                DBHelper.AddCursor(ref cmdProductMaster, "cUserName");
                dsProductMaster = MyDatabase.ExecuteDataSet(cmdProductMaster);
            }
            finally
            {
                if (cmdProductMaster != null)
                    cmdProductMaster.Dispose();
            }
            return dsProductMaster;
        }

        public string SetProductMaster(GetProductMaster vProductMasterParam, string UserAction)
        {

            string strMessage = null;
            string sqlEx = string.Empty;
            DbCommand cmdProductMaster = null;
            // For product code 42 and action "E" this gives "Txn Date :42 Modify Product Master";
            // any action other than "E" or "I" is worded as Delete.
            string strnote = "Txn Date :" + vProductMasterParam.NPRODUCTCODE.ToString().Trim()+" " +(UserAction=="E" ?"Modify" : UserAction=="I"? "AddNew": "Delete") + " Product Master";
            
            string txndate = "Masters";
            int txnreferencenumber = 1876;
            // Written before the try block, so the history row is stored even if the write fails.
            // An exception thrown here propagates instead of becoming the returned message.
            new dalLDClassLibrary(CurrUserObj). OptionHistory(txndate, strnote, txnreferencenumber, "0", "", "", 0, true, 1);
            try
            {
                // "E" passes every column, including CFINANCIALYEAR and CSEGMENT, to the update
                // procedure, which runs in the shared execution step below.
                if (UserAction == "E")
                {
                    cmdProductMaster = MyDatabase.GetStoredProcCommand("SP_LD_UPDATE_PRODUCTMASTER");

                    MyDatabase.AddInParameter(cmdProductMaster, "CFIRMNUMBER", DbType.String, vProductMasterParam.CFIRMNUMBER);
                    MyDatabase.AddInParameter(cmdProductMaster, "CFINANCIALYEAR", DbType.String, vProductMasterParam.CFINANCIALYEAR);
                    MyDatabase.AddInParameter(cmdProductMaster, "NPRODUCTCODE", DbType.Int32, vProductMasterParam.NPRODUCTCODE);
                    MyDatabase.AddInParameter(cmdProductMaster, "CPRODUCTDESCRIPTION", DbType.String, vProductMasterParam.CPRODUCTDESCRIPTION);
                    MyDatabase.AddInParameter(cmdProductMaster, "CSEGMENT", DbType.String, vProductMasterParam.CSEGMENT);
                    MyDatabase.AddInParameter(cmdProductMaster, "CFTFRONTENDPRODCODE", DbType.String, vProductMasterParam.CFTFRONTENDPRODCODE);
                    MyDatabase.AddInParameter(cmdProductMaster, "CPRODTYPE", DbType.String, vProductMasterParam.CPRODTYPE);
                    MyDatabase.AddInParameter(cmdProductMaster, "CASIANPROFILE", DbType.String, vProductMasterParam.CASIANPROFILE);
                    MyDatabase.AddInParameter(cmdProductMaster, "NASIANSUFFIX", DbType.String, vProductMasterParam.NASIANSUFFIX);
                    MyDatabase.AddInParameter(cmdProductMaster, "NASIANDRBALANCE", DbType.String, vProductMasterParam.NASIANDRBALANCE);
                    MyDatabase.AddInParameter(cmdProductMaster, "CTRADESUFFIX", DbType.String, vProductMasterParam.CTRADESUFFIX);
                    MyDatabase.AddInParameter(cmdProductMaster, "NEQUATEFRONTENDCODE", DbType.String, vProductMasterParam.NEQUATEFRONTENDCODE);
                }
                else if (UserAction == "I")
                {
                    // "I" binds to a plain statement keyed on cfirmnumber and nproductcode, so it
                    // can only change a row that already exists; the command is created once sqlEx
                    // is complete.
                    sqlEx = "UPDATE LDPRODUCTMASTER SET cProductDescription = :CPRODUCTDESCRIPTION , ";
                    sqlEx = sqlEx + "cFTFrontEndProdCode = :CFTFRONTENDPRODCODE , ";
                    sqlEx = sqlEx + "cProdType = :CPRODTYPE , ";
                    sqlEx = sqlEx + "cAsianProfile = :CASIANPROFILE , ";
                    sqlEx = sqlEx + "nAsianSuffix = :NASIANSUFFIX , ";
                    sqlEx = sqlEx + "nAsianDRBalance = :NASIANDRBALANCE , ";
                    sqlEx = sqlEx + "cTradeSuffix = :CTRADESUFFIX , ";
                    sqlEx = sqlEx + "nEquateFrontEndCode = :NEQUATEFRONTENDCODE ";
                    sqlEx = sqlEx + " where cfirmnumber = :CFIRMNUMBER and nproductcode = :NPRODUCTCODE ";
                }
                else if (UserAction == "D")
                {
                    cmdProductMaster = MyDatabase.GetStoredProcCommand("SP_LD_DELETE_PRODUCTMASTER");
                    MyDatabase.AddInParameter(cmdProductMaster, "CFIRMNUMBER", DbType.String, vProductMasterParam.CFIRMNUMBER);
                    MyDatabase.AddInParameter(cmdProductMaster, "CFINANCIALYEAR", DbType.String, vProductMasterParam.CFINANCIALYEAR);
                    MyDatabase.AddInParameter(cmdProductMaster, "NPRODUCTCODE", DbType.String, vProductMasterParam.NPRODUCTCODE);
                    // The success text is set before the procedure runs; if execution throws, the
                    // catch block replaces it.
                    strMessage = "Successfully Record " + UserAction + "ed";
                }

                if (UserAction != "I")
                {
                    // "E" and "D" share this call, and their affected row count is not inspected.
                    int Resp = MyDatabase.ExecuteNonQuery(cmdProductMaster);
                }
                else
                {
                    cmdProductMaster = MyDatabase.GetSqlStringCommand(Convert.ToString(sqlEx));
                    MyDatabase.AddInParameter(cmdProductMaster, "CPRODUCTDESCRIPTION", DbType.String, vProductMasterParam.CPRODUCTDESCRIPTION);
                    MyDatabase.AddInParameter(cmdProductMaster, "CFTFRONTENDPRODCODE", DbType.String, vProductMasterParam.CFTFRONTENDPRODCODE);
                    MyDatabase.AddInParameter(cmdProductMaster, "CPRODTYPE", DbType.String, vProductMasterParam.CPRODTYPE);
                    MyDatabase.AddInParameter(cmdProductMaster, "CASIANPROFILE", DbType.String, vProductMasterParam.CASIANPROFILE);
                    // Numeric values are converted to strings before binding so they match the
                    // DbType.String declared for them.
                    MyDatabase.AddInParameter(cmdProductMaster, "NASIANSUFFIX", DbType.String, vProductMasterParam.NASIANSUFFIX.ToString());
                    MyDatabase.AddInParameter(cmdProductMaster, "NASIANDRBALANCE", DbType.String, vProductMasterParam.NASIANDRBALANCE.ToString());
                    MyDatabase.AddInParameter(cmdProductMaster, "CTRADESUFFIX", DbType.String, vProductMasterParam.CTRADESUFFIX);
                    MyDatabase.AddInParameter(cmdProductMaster, "NEQUATEFRONTENDCODE", DbType.String, vProductMasterParam.NEQUATEFRONTENDCODE.ToString());
                    MyDatabase.AddInParameter(cmdProductMaster, "CFIRMNUMBER", DbType.String, vProductMasterParam.CFIRMNUMBER);
                    MyDatabase.AddInParameter(cmdProductMaster, "NPRODUCTCODE", DbType.String, vProductMasterParam.NPRODUCTCODE.ToString());
                    int ResponseError = MyDatabase.ExecuteNonQuery(cmdProductMaster);
                    // One changed row counts as success, giving "Successfully Record Ied". Zero
                    // rows, as when the firm and product code match nothing, return "Record Not
                    // Inserted".
                    if (ResponseError == 1)
                    {
                        strMessage = "Successfully Record " + UserAction + "ed";
                    }
                    else
                    {
                        strMessage = "Record Not Inserted";
                    }
                }
                // Supplies the success message for "E", which sets none in its branch.
                strMessage = strMessage ?? "Successfully Record " + UserAction + "ed";
            }
            catch (Exception ex)
            {
                // Database errors are returned as their message text, so callers must compare the
                // string to tell success from failure.
                strMessage = ex.Message;
            }
            finally
            {
                if (cmdProductMaster != null)
                    cmdProductMaster.Dispose();
            }

            return strMessage;
        }
        #endregion Methods
    }
}
