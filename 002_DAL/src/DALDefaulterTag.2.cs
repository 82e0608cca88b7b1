using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using Ldcommon;
using strings = ajaysharegroup.Commons.Constants.Global;


namespace DAL
{
    /// <summary>
    /// Fetches clients that defaulted on a trade date and tags listed clients as defaulters. Each
    /// method logs its menu action before touching data.
    /// </summary>
    public partial class DALDefaulterTag:DalDispose
    {
        private Database GlobDatabase;
        string errorMessage;
        private ldclasslibrary objclsMember = null;
        private modUser objCurrUser = null;
        /// <summary>
        /// Opens the connection on objclsMember that both methods use. Each method calls Kill on it
        /// in its finally block.
        /// </summary>
        public DALDefaulterTag(modUser currUser)
        {
            objclsMember = new ldclasslibrary();
            objCurrUser = currUser;
            GlobDatabase = Ldcommon.DBHelper.GetDatabase(objCurrUser);
            string connectionResult = Ldcommon.DBConnection.Initconnection(currUser, objclsMember, "");
        }
        public DataTable getClientdefaulter(DateTime dtTrDate)
        {
            int gnMenuId = 2385;
            string ssCodeText = "5E16AAB328242BACbfe6288e53a37fdd2fadd5e4a8eeefbcafce1d8c983a2be4a7ce6b47eaa82b020BCCD08A308B7290D7B";
            // The menu action is logged before the fetch, so it is recorded even when the fetch
            // fails.
            new dalLDClassLibrary(objCurrUser).OptionHistory(strings.AppName, ssCodeText, gnMenuId, strings.CharMinusOne, "", "", 0, true, 1);
            DataTable dtTable = new DataTable();
              dalvezo.rel objRelDalvezo = new dalvezo.rel();
            try
            {
                dtTable = objRelDalvezo.getClientdefaulter(objclsMember, dtTrDate);
                errorMessage = objclsMember.gcErrormessage;
                // The fetch reports failure through gcErrormessage rather than by throwing, so the
                // message is checked after the call.
                if (ErrorHelper.HasError(errorMessage))
                    throw new Exception(errorMessage);
                return dtTable;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            
            finally
            {
                // Runs on success and on failure, so the connection and the fetch object are
                // released either way.
                Ldcommon.DBConnection.Kill(objclsMember);
                ((BLL.BllDisposable)objRelDalvezo).Dispose();
                objRelDalvezo = null;
            }
            
        }
        public string updateDefTag(List<string> lstDefaulter)
        {
            var command = objclsMember.gcConn.CreateCommand();
            string sqlQuery =string.Empty;
            List<string> nseInvestList = new List<string>();
            List<string> firmNoList= new List<string>();
            List<string> finYearList = new List<string>();
             
            try
            {
                int gnMenuId = 2385;
                string ssCodeText = "5E16AAB328242BACbfe6288e53a37fdd2fadd5e4a8eeefbcafce1d8c983a2be4a7ce6b47eaa82b02DFF601C6D1218A391DC635F1F4ABB98C51BB107714F8493D3F777F4B4D89596E.KA.N.AA.OSR";
                new dalLDClassLibrary(objCurrUser).OptionHistory(strings.AppName, ssCodeText, gnMenuId, strings.CharMinusOne, "", "", 0, true, 1);
                ////DataBound Parameter
                var NSEINVEST = new OracleParameter("F48F07281CCB96B8F9CCB12BBF6C65AEFD212BC1C01E5F445ECCBD3424E139D5", OracleDbType.Char, 10);
                var SSFIRMNO = new OracleParameter("5E16AAB328242BACbfe6284eb7f67c280ceb109d719bea29d87f35adf08ea6321c7962e2f1201bd5", OracleDbType.Char, 10);
                var WSFINYEAR = new OracleParameter("5E16AAB328242BACbfe6284eb7f67c280ceb109d719bea29d2f108236E7304C02C5B9DFC9087D1", OracleDbType.Char, 10);
                // Builds the three arrays in step, one slot per client code, with the same firm
                // number and year repeated. For example, 3 codes give three arrays of length 3.
                // Array binding needs every bound array to match ArrayBindCount.
                foreach (string item in lstDefaulter)
                {
                    nseInvestList.Add(item);
                    firmNoList.Add(objCurrUser.FirmNumber);
                    // Only the first four characters of FinancialYear are bound. A value shorter
                    // than four characters throws ArgumentOutOfRangeException here.
                    finYearList.Add(objCurrUser.FinancialYear.Substring(0, 4));
                }
                sqlQuery = "5E16AAB328242BACbfe6288e53a37fdd2fadd5e4a8eeefbcafce1d8c983a2be4a7ce6b47eaa82b0256B9B2C5BF5CB26FCB8673F598FC683C8552091A223C5BA12334E1F0618FCFC4DC28BF41943CB162";
                sqlQuery += "5E16AAB328242BACbfe6288e53a37fdd2fadd5e4a8eeefbcafce1d8c983a2be4a7ce6b47eaa82b02D135D2A3F777E56BBB120DB67F0E9A3C133A2C45BEB36AC0EC08ED08F651741D1777C55BBF9021CA33C9C95FFC727528";
                sqlQuery += "5E16AAB328242BACbfe6288e53a37fdd2fadd5e4a8eeefbcafce1d8c983a2be4a7ce6b47eaa82b02CAC396D2FF08EAC4A95E9F06B24F5FBF5B940B96D410C5FBCDCB247D795C33FE84977F8B565039E8A6F2058F";
                
                command.CommandText = sqlQuery;
                command.CommandType = CommandType.Text;
                // Parameters are matched by name, so the order they are added in below does not
                // matter.
                command.BindByName = true;
                // Convert.ToInt16 throws OverflowException for more than 32767 entries.
                command.ArrayBindCount = Convert.ToInt16(nseInvestList.Count());

                ////// Bind the  field,FIRMNO,WSFINYEAR
                WSFINYEAR.Value = finYearList.ToArray();
                SSFIRMNO.Value = firmNoList.ToArray();
                NSEINVEST.Value = nseInvestList.ToArray();
                // Ensures only the three parameters below are bound to this command.
                command.Parameters.Clear();
                command.Parameters.Add(SSFIRMNO);

                var finYearParameter = command.Parameters.Add(WSFINYEAR);
                var nseInvestParameter = command.Parameters.Add(NSEINVEST);

                // One round trip runs the statement once per array element.
                int rowsAffected = command.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                string errorText = string.Empty;
                // Only errors that HasError recognises are rethrown, using the text it returns.
                if (ErrorHelper.HasError(ex.Message, out errorText))
                    throw new Exception(errorText);
            }
            finally
            {
                Ldcommon.DBConnection.Kill(objclsMember);
            }
            // Every path that does not throw returns this same fixed text.
            return "5E16AAB328242BACbfe621e3b7c2ccce11e2c89d2c1720305b1eece4e0434facd2c5c66b841e1d";


        }
    }
}
