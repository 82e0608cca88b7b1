/*
 * Registers an uploaded DP file, runs the upload stored procedure in its own committed
 * transaction, then reads back the matching delivery records for one settlement into a DataTable.
 * Success or failure is reported through loLdcommon.gcErrormessage as "code~text", and null is
 * returned on failure. The caller must pass an already open connection in loLdcommon.gcConn. Each
 * return path inside the try block closes that connection before returning. The filter text used
 * by the procedure and by the later query both come from the result of setUserImportFilesstat.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.VisualBasic;
using System.Diagnostics;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using System.Security.Cryptography;

namespace DematInsertion
{
    public partial class DematInsert
    {
        /// <summary>
        /// Returns the delivery rows for tnSettlement and tcBooktypecode whose filter string
        /// matches the registered file's filter, or null with gcErrormessage set to the reason.
        /// </summary>
        public DataTable DirectPayoutupload(Int32 tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, string tcPayinpayoutsettlementfilter, string tcExCashsettlementfilter, Ldcommon.ldclasslibrary loLdcommon, string tcDematdetails, string tcFilename, string tcFileDirectory, Ldcommon.ldclasslibrary loAldeRia, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDepository, DateTime tdLedgerupto, string tcNodeliverysettlementfilter, string tcExchangeOperation, int tnNextSettlement, int tnSettlementtype, string tcMainFilename, DateTime tdTransactiondate, string tcFilelocation)
        {
            // A 32-bit process on a 64-bit OS is refused with code 205 and the configuration text
            // the user needs; on a 32-bit OS this check is skipped entirely.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    loLdcommon.gcErrormessage = "205~Please run the scheduler as 64 bit application. Go to LANRADEX Node folder in program files , add twoITTask.exe.config , add the below code to it" + System.Environment.NewLine + "<startup useLegacyV2RuntimeActivationPolicy=" + "\"true\"" + "><supportedRuntime version=" + "\"v4.0\"" + " sku" + "=" + "\".NETFramework,Version=v4.0\"" + "/></startup>" + System.Environment.NewLine + "<runtime><loadFromRemoteSources enabled=" + "\"true\"" + "/></runtime></configuration>";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
            }
            // The connection is never opened here, so a closed connection fails at once with code
            // 1.
            if ((loLdcommon.gcConn.State != ConnectionState.Open)) { loLdcommon.gcErrormessage = "1~ Connection can not be opened!."; return null; }

            // The file path is tcFilelocation and tcFilename joined with no separator, so the
            // location must end with one. FileInfo.Length throws for a missing file, and this call
            // sits outside the try block, so such an exception reaches the caller.
            string lcResult = loLdcommon.setUserImportFilesstat(tdTransactiondate, "DP", tcMainFilename, tcExchangecode, tcBooktypecode, tnSettlement, 0, 0, (new System.IO.FileInfo( tcFilelocation + tcFilename).Length), File.GetLastWriteTime(tcFilelocation + tcFilename)  );
          
            // Skips the first three characters of the returned string; for "abcXYZ" the filter
            // becomes "XYZ". A result shorter than three characters throws here.
            string lcFilter = lcResult.Substring(3);

           

            OracleTransaction loTxn = default(OracleTransaction);
            // The stored procedure runs inside this transaction. The transaction is committed
            // as soon as the procedure returns, before the later paths close the connection.
            loTxn = loLdcommon.gcConn.BeginTransaction();

            OracleCommand cmd = new OracleCommand();
            int m = 0;
            // The operation code is trimmed and compared case-sensitively: "NSE.CAP" gives 8, and
            // every other value gives 9. The number is sent as p_entitycompanypersontransitionid.
            if (tcExchangeOperation.Trim() == "NSE.CAP")
            {
                m = 8;
            }
            else
            {
                m = 9;
            }
            cmd.CommandText = "uftp_common_emailuploaddpfile";

            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Connection = loLdcommon.gcConn;
            cmd.Transaction = loTxn;

            // BindByName is not set on this command, so ODP.NET binds these parameters by
            // position. The order of the Add calls must therefore match the procedure's parameter
            // list.
            OracleParameter p_firmnumber = new OracleParameter("p_firmnumber", OracleDbType.Char, 10);
            p_firmnumber.Value = loLdcommon.gcFirmnumber;
            cmd.Parameters.Add(p_firmnumber);

            OracleParameter p_financialyear = new OracleParameter("p_financialyear", OracleDbType.Char, 9);
            p_financialyear.Value = loLdcommon.gcFinancialyear;
            cmd.Parameters.Add(p_financialyear);

            OracleParameter p_filename = new OracleParameter("p_filename", OracleDbType.Char, 100);
            p_filename.Value = tcFilename;
            cmd.Parameters.Add(p_filename);

            OracleParameter p_fileDirectory = new OracleParameter("p_fileDirectory", OracleDbType.Char, 100);
            p_fileDirectory.Value = tcFileDirectory;
            cmd.Parameters.Add(p_fileDirectory);

            // The file type is always sent as 0, whatever file is being uploaded.
            OracleParameter p_Filetype = new OracleParameter("p_Filetype", OracleDbType.Int16);
            p_Filetype.Value = 0;
            cmd.Parameters.Add(p_Filetype);

            OracleParameter p_entitycompanypersontransitionid = new OracleParameter("p_entitycompanypersontransitionid", OracleDbType.Int16);
            p_entitycompanypersontransitionid.Direction = ParameterDirection.Input;
            p_entitycompanypersontransitionid.Value = m;
            cmd.Parameters.Add(p_entitycompanypersontransitionid);

            OracleParameter p_exchangecode = new OracleParameter("p_exchangecode", OracleDbType.Char, 4);
            p_exchangecode.Value = tcExchangecode;
            cmd.Parameters.Add(p_exchangecode);

            OracleParameter p_settlementno = new OracleParameter("p_settlementno", OracleDbType.Int32);
            p_settlementno.Value = tnSettlement;
            cmd.Parameters.Add(p_settlementno);

            OracleParameter p_settlementtype = new OracleParameter("p_settlementtype", OracleDbType.Int32);
            p_settlementtype.Value = tnSettlementtype;
            cmd.Parameters.Add(p_settlementtype);

            // Only book type "CA" is passed through. Any other book type is sent as a single space
            // character.
            if (tcBooktypecode == "CA")
            {
                OracleParameter p_booktype = new OracleParameter("p_booktype", OracleDbType.Char, 2);
                p_booktype.Value = tcBooktypecode;
                cmd.Parameters.Add(p_booktype);
            }
            else
            {
                OracleParameter p_booktypes = new OracleParameter("p_booktype", OracleDbType.Char, 2);
                p_booktypes.Value = ' ';
                cmd.Parameters.Add(p_booktypes);
            }
            OracleParameter p_Filter = new OracleParameter("p_Filter", OracleDbType.Char);
            p_Filter.Value = lcFilter;
            cmd.Parameters.Add(p_Filter);
            // Any exception from the procedure is raised outside the try block, before Commit is
            // reached.
            int Result = cmd.ExecuteNonQuery();
            loTxn.Commit();

            DataTable dtMessage = new DataTable();
            DataTable dtSettlementmaster = new DataTable();
            string lcSqlstr = string.Empty;
            try
            {   
                int lnModuleindex = 10;
               // The module index is fixed at 10, and the current clock time is passed rather than
               // tdTransactiondate.
               dtSettlementmaster =  loAldeRia.getSettlementmaster(tnDatasessionid, lnModuleindex, tcExchangecode ,  tcBooktypecode,  tnSettlement,  DateTime.Now, loLdcommon);
               // getSettlementmaster reports through gcErrormessage. Any message that does not
               // start with "OK" is treated as a failure, and that message is left in place for
               // the caller. A message shorter than two characters throws, and the catch block
               // below handles it.
               if (loLdcommon.gcErrormessage.Substring(0,2) != "OK")
               {
                   if (loLdcommon.gcConn.State == ConnectionState.Open)
                   {
                       loLdcommon.gcConn.Close();
                   }
                   return null;
               }

                // Only the row count of the settlement master is checked. An empty table means the
                // settlement is unknown and the upload stops with code 1.
                if (dtSettlementmaster.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "1~Invalid Settlement update common - please contact admin!";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                lcSqlstr = string.Empty;
                // The settlement number is written into the text as a quoted literal, while
                // exchange code, book type, file name and filter are bind variables. The date
                // window runs from the financial-year start date to the system date.
                lcSqlstr = lcSqlstr + "Select filetypeindex From Al3Filetype     ";
                lcSqlstr = lcSqlstr + "Where importexportflag = 'I'                                                                          ";
                lcSqlstr = lcSqlstr + "And      Entitycode = :p_exchangecode                                              ";
                lcSqlstr = lcSqlstr + "AND    bookcode = :p_booktype                                                             ";
                lcSqlstr = lcSqlstr + "AND    BOSETTLEMENTNOUPLOAD = '" + tnSettlement + "'           ";
                lcSqlstr = lcSqlstr + "and M_desc = 'DEMAT'                                                                                                 ";
                lcSqlstr = lcSqlstr + "and filetypeindex<>  1916096                                                                                                                 ";
                lcSqlstr = lcSqlstr + "AND    SETTLEMENTNOUPLOAD = '" + tnSettlement + "'                                                     ";
                lcSqlstr = lcSqlstr + "and filetype not in ('CD','PD')                                                                ";
                lcSqlstr = lcSqlstr + "And (Systemdate >= " + loLdcommon.gcFinancialyeardate + " and systemdate <= " + loLdcommon.goConn.GetSqlString(loLdcommon.gdSysdate) + ")";

                // The second branch picks CD and PD file types, which carry a blank book code and
                // are matched by file name instead of by book type.
                lcSqlstr = lcSqlstr + "union all  ";
                lcSqlstr = lcSqlstr + "Select filetypeindex       ";
                lcSqlstr = lcSqlstr + "from al3filetype     ";
                lcSqlstr = lcSqlstr + "where ImportExportflag='I' and M_desc='DEMAT'   ";
                lcSqlstr = lcSqlstr + "and Entitycode = :p_exchangecode    ";
                lcSqlstr = lcSqlstr + "and bookcode=' '    ";
                lcSqlstr = lcSqlstr + "and filename= :p_filename    ";
                lcSqlstr = lcSqlstr + "and filetype in ('CD','PD')           ";
                lcSqlstr = lcSqlstr + "AND    SETTLEMENTNOUPLOAD = '" + tnSettlement + "'                                                 ";
                lcSqlstr = lcSqlstr + "and filetypeindex<>  1916096                                                               ";
                lcSqlstr = lcSqlstr + "And (Systemdate >= " + loLdcommon.gcFinancialyeardate + " and systemdate <= " + loLdcommon.goConn.GetSqlString(loLdcommon.gdSysdate) + ")";

                lcSqlstr = lcSqlstr + "order by 1                                                         ";
                lcSqlstr = lcSqlstr + " ";
                // Branch name and client name are looked up per row in al1tagvalues under the firm
                // number, which is inserted as unquoted text.
                lcSqlstr = lcSqlstr + "Select A.*,(select tagtext from al1tagvalues Where FirmNumber = " + loLdcommon.gcFirmnumber + "  AND tagname = 'BRANCHCODE' and tagtype = 'L' and tagvalue = A.branch_cd ) Branch,(select tagtext from al1tagvalues Where FirmNumber = " + loLdcommon.gcFirmnumber + "  AND tagname = 'CLIENT' and tagtype = 'L' and tagvalue = A.party_code ) clientname ";

                lcSqlstr = lcSqlstr + ",csname,fathername,dpclientid,rgtrname,register_no,trxnid,dpid,rgtrid,filetype,scripserial ";
                // BenDPID takes one DP id for the client through rownum=1. If several rows have
                // poacdsc 'DP', which one is returned is not ordered.
                lcSqlstr = lcSqlstr + ",(select dpid from DP0Customerdps where customerid=A.Party_code and poacdsc='DP' and rownum=1) as BenDPID ";
                // DRVProjectCode is blank when scripserial is 'OFS' or a single space; otherwise
                // it repeats the scrip serial.
                lcSqlstr = lcSqlstr + ",( case when scripserial in ('OFS',NULL,' ') then '' else A.scripserial end) DRVProjectCode ";

                lcSqlstr = lcSqlstr + "from al3filetype A,";
                // The inline view renames columns of TGS_DELV_TRANSFERIN and joins the CLIENT tag
                // text by party code. The left outer join keeps rows that have no tag.
                lcSqlstr = lcSqlstr + "(select party_code client,tagtext csname, F AS fathername, S as scripserial, T as dpclientid, Z as rgtrname, v as register_no,  gd_date, du_date  ";
                lcSqlstr = lcSqlstr + ",settlement_no,sett_type,filterstring from TGS_DELV_TRANSFERIN left outer join al1tagvalues on (tagname ='CLIENT' and tagvalue = party_code))A ";
                

                lcSqlstr = lcSqlstr + "WHERE A.settlement_no=  '" + tnSettlement + "' and A.sett_type =  :p_booktype  and a.SCRIP_CD is not null ";
                
                lcSqlstr = lcSqlstr + "And (A.Systemdate >= " + loLdcommon.gcFinancialyeardate + " and A.systemdate <= " + loLdcommon.goConn.GetSqlString(loLdcommon.gdSysdate) + ")";
                lcSqlstr = lcSqlstr + "AND    A.SETTLEMENTNOUPLOAD = '" + tnSettlement + "'                                                 ";
                // Dots are removed from both sides before LIKE, so any wildcards in the filter
                // still apply. For example, the filter "A.B%" becomes "AB%" and matches a filter
                // string of "A.B1", which becomes "AB1".
                lcSqlstr = lcSqlstr + "and replace(A.filterstring,'.','') like replace(:p_filter,'.','')";
                lcSqlstr = lcSqlstr + "and A.filetype not in ('CD','PD')                                                                ";
                lcSqlstr = lcSqlstr + "order by client ";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstr, loLdcommon.gcConn);
                // Binding by name lets a placeholder such as :p_exchangecode, used in more than
                // one branch, take one value regardless of the order in which parameters are
                // added.
                loLdcommon.moDataadapter.SelectCommand.BindByName = true;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("p_exchangecode", OracleDbType.Char).Value = tcExchangecode;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("p_booktype", OracleDbType.Char).Value = tcBooktypecode;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("p_filename", OracleDbType.Varchar2).Value = tcFilename;
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add("p_filter", OracleDbType.Varchar2).Value = lcFilter;
                int Testif = loLdcommon.moDataadapter.Fill(dtMessage);
                // An empty result means nothing matched the settlement, book type, date window and
                // filter, so null is returned with code 1.
                if (dtMessage.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loLdcommon.gcErrormessage = "1~No Valid parties found. Data not uploaded Check Clean Data Parameter Or Security settings";
                    return null;
                }
                // Code 30 carries the row count; 12 rows give "30~Processing Records : 12". The
                // table is already filled, so closing the connection afterwards does not affect
                // the returned rows.
                loLdcommon.gcErrormessage = "30~Processing Records : " + dtMessage.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
               return dtMessage;

            }
            catch (Exception ex)
            {
                int nlineno = 0;
                // This pulls the line number out of the stack trace text. It reads the digits
                // that follow the first "line"; if none can be read, the line number stays 0.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @"line\s+(\d+)").Groups[1].Value, out nlineno);
                    }
                }
                // GetCurrentMethod names this method, so the message reads "1~<error>" followed by
                // "Procedure : DirectPayoutupload Line : n" on a new line.
                loLdcommon.gcErrormessage = "1~" + ex.Message + System.Environment.NewLine + "Procedure : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line : " + nlineno;
                // The SQL text is logged with the error. It is empty if the failure happened
                // before the query string was built.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlstr);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // The procedure's work was committed earlier, so returning null here does not undo
                // it.
                return null;
            }
        }
    }
}
