using System;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public partial class dalImportHairCut : DalDispose
    {
        /// <summary>
        /// The exchange groups (book types) of the firm: runs GetExGroupMast with the firm number
        /// as its parameter and returns the rows its cursor gives.
        /// </summary>
        public DataSet GetExGroupMast()
        {
            DbCommand cmd = db.GetStoredProcCommand("GetExGroupMast");
            try
            {
                db.AddInParameter(cmd, "tcFirmnumber", DbType.String, vCurrUser.FirmNumber);
                DBHelper.AddCursor(ref cmd, "io_cursor");
                return db.ExecuteDataSet(cmd);
            }
            finally
            {
                cmd.Dispose();
            }
        }

        // getMemberShipCode and EscapeSqlLiteral of dalImportHairCut.3.cs (out: a library no file holds),
        // copied with that piece's session fields (gcUser, gcServer) named as this class's fields are.
        public DataTable getMemberShipCode(string tcExchange, ref string p_Error)
        {
            DataTable loDtable = null;
            string lcquery = string.Empty;
            try
            {


                // Escaped because tcExchange is placed inside a literal in the text saved to
                // option history.
                string query = "select 'X' from dual where '" + EscapeSqlLiteral(tcExchange) + "'='NSE'";
                dalLDClassLibrary dalsave = new dalLDClassLibrary(vCurrUser);
                dalsave.OptionHistory("OnlinetickExchange", query, 1704, "X", "", "", 0, true, 1);


                lcquery = "SELECT defaultvalue as mem_shipcode FROM truendsedefaults ";
                lcquery += "WHERE defaultgroup = 'MOD_BGRPIMPEXP' ";
                lcquery += "AND defaultcode = 'MEMBER_SHIP_CODE' ";
                lcquery += "AND UPPER (activeyn) = 'Y' ";
                lcquery += "AND (sequencenumber <> 9999 OR sequencenumber IS NULL) ";
                lcquery = lcquery + "AND firmnumber = '" + EscapeSqlLiteral(vCurrUser.FirmNumber) + "' ";
                // The caller's tcExchange is matched against the firm number and exchange joined
                // and upper-cased. For firm "F1" and exchange "NSE" it must be "F1NSE".
                lcquery = lcquery + "AND UPPER(firmnumber || exchange) = '" + EscapeSqlLiteral(tcExchange) + "' ";
                lcquery = lcquery + "AND financialyear = '" + EscapeSqlLiteral(vCurrUser.FinancialYear) + "' ";


                loDtable = vobjldclasslibrary.Ld_Datatable(lcquery);
                // p_Error is always overwritten with the server's message, which may be empty when
                // the query succeeds.
                p_Error = vobjldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }

                return loDtable;
            }
            finally
            {
                DBConnection.Kill(vobjldclasslibrary);
            }
        }

        private static string EscapeSqlLiteral(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
