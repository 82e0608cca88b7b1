using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// To get Book wise report details
    /// </summary>
    public partial class DALBookTypeTotTurn
    {
        private Model.modUser _currUser;
        /// <summary>
        /// Created at field initialisation so it already exists when the constructor passes it to
        /// Initconnection.
        /// </summary>
        Ldcommon.ldclasslibrary clsObj = new Ldcommon.ldclasslibrary();
        private string lcErrMsg = string.Empty;
        private DbCommand lodbConnCommand = null;
        Microsoft.Practices.EnterpriseLibrary.Data.Database _ldDb = null;

        #region Constructor calls
        /// <summary>
        /// Creates main constructor with current user session
        /// </summary>
        /// <param name="User">Current User session</param>
        public DALBookTypeTotTurn(Model.modUser User)
        {
            CurrUser = User;
            string lcIntStatus = DBConnection.Initconnection(CurrUser, clsObj, "");
            // Two handles are kept: clsObj for the lower-level turnover query and _ldDb for the
            // direct query in getExchForBooktype.
            _ldDb = DBHelper.GetDatabase(CurrUser);
        }

        /// <summary>
        /// Gets and sets current user session
        /// </summary>
        private Model.modUser CurrUser
        {
            get { return _currUser; }
            set { _currUser = value; }
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Get Exchange for selection for Booktype tot turn report
        /// </summary>
        /// <returns>Datatable</returns>
        public System.Data.DataTable getExchForBooktype()
        {
            System.Data.DataSet tblBrokDetails = new System.Data.DataSet();
            string lcSqlStmt = string.Empty;

            try
            {
                // The command is a field, so it is cleared first; otherwise a failure before the
                // new command is built would make finally dispose a command left over from an
                // earlier call.
                lodbConnCommand = null;
                lcSqlStmt += " SELECT Distinct lccode ";
                lcSqlStmt += " FROM bookdtl ";
                // The firm number sits inside a quoted literal, so its quotes are doubled.
                lcSqlStmt += " WHERE firmno = '" + EscapeSql(CurrUser.FirmNumber) + "'";

                lodbConnCommand = _ldDb.GetSqlStringCommand(lcSqlStmt);
                tblBrokDetails = _ldDb.ExecuteDataSet(lodbConnCommand);
            }
            finally
            {
                if (lodbConnCommand != null)
                    lodbConnCommand.Dispose();
                // The clsObj connection from the constructor is released here too, even though
                // this query ran through _ldDb.
                DBConnection.Kill(clsObj);
            }


            // The single SELECT yields one table of distinct lccode values. It is empty, not
            // missing, when the firm has no bookdtl rows.
            return tblBrokDetails.Tables[0];
        }

        /// <summary>
        /// Gets Booktype turnover report 
        /// </summary>
        /// <param name="tcExchBooktypeFilter">Exchange and Booktype filter</param>
        /// <param name="tnEntiredate">Entire date</param>
        /// <param name="tdStartdate">Start date</param>
        /// <param name="tdEnddate">End date</param>
        /// <param name="tnIgnorefirmnumber">Ignore firm number</param>
        /// <param name="tcFirmfilter">Firm filter</param>
        /// <param name="tnEntireproduct">Entire product</param>
        /// <param name="tnProductcode">Product code</param>
        /// <param name="tnOptTurn">Option 1 turn</param>
        /// <param name="tcMainstring">Main string</param>
        /// <param name="tcSubstring">Sub string</param>
        /// <returns>Datatable</returns>
        public System.Data.DataTable getBooktypeTurn(string tcExchBooktypeFilter, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, string tcFirmfilter, int tnEntireproduct, int tnProductcode, int tnOptTurn, string tcMainstring, string tcSubstring)
        {
            System.Data.DataTable tblBrokDetails = new System.Data.DataTable();
            try
            {
                #region Queries
                string lcHistorydetails = "Booktype Tot Turn Report";
                dalLDClassLibrary dalLDClass = new dalLDClassLibrary(CurrUser);
                dalLDClass.OptionHistory("Booktype Tot Turn", lcHistorydetails, 1720, "L", "", "", 0, true);
                brokerage.brokqry objbrokqry = new brokerage.brokqry();

                tblBrokDetails = objbrokqry.getBooktypeTurn(tcExchBooktypeFilter, tnEntiredate, tdStartdate, tdEnddate, tnIgnorefirmnumber, tcFirmfilter, tnEntireproduct, tnProductcode, tnOptTurn, tcMainstring, tcSubstring, clsObj);
                // Errors come back in gcErrormessage rather than as exceptions, so they are
                // checked and raised here, before the table is returned.
                lcErrMsg = clsObj.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg, out lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }
                #endregion
            }
            finally
            {
                DBConnection.Kill(clsObj);
            }
            return tblBrokDetails;
        }
        #endregion

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Null stays null. For example a'b becomes a''b, which the database reads back as a'b.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
