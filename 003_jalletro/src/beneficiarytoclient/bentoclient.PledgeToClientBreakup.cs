/*
 * Builds beneficiary-to-client breakup report data for one firm from an XML upload file and the
 * open Oracle connection held by the shared ldclasslibrary object. The method checks the
 * connection and the file, then reads each XML row into parallel column lists. It array-binds
 * those lists into HEAD23_tmp inside a transaction, runs a DDL statement on that table, and builds
 * branch and filter IN-lists from the session's branch fields. Finally it fills two tables,
 * HEAD3AA and HEAD3AB, with firm details from OPMST and returns them in one DataSet. Every failure
 * path sets gcErrormessage, closes the shared connection when it is open, and returns null, so
 * callers must check for null and read the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Ldcommon;
using System.Windows.Forms;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
#region References

using System.IO;
#endregion
namespace beneficiarytoclient
{
   public partial class bentoclient
    {
        /// <summary>
        /// Takes the shared library object, whose gcConn must already be open, and the full path of
        /// the XML file. On success it returns the DataSet and leaves gcConn open; on any failure
        /// it returns null with the reason in gcErrormessage.
        /// </summary>
        public DataSet Pledgetoclientbreakup(Ldcommon.ldclasslibrary loLdcommon, string tcXmlFile)// Beneficiary to ClientWise Breakup Reports
        {
            // dataSmall and dataBig receive the two header result sets, and sa collects them as
            // HEAD3AA and HEAD3AB.
            DataTable dataSmall = new DataTable();
            DataTable dataBig = new DataTable();
            DataSet sa=new DataSet();
            // The command is created from the shared connection before the checks, so the same
            // object can run both the array insert and the later DDL statement.
            OracleCommand lcSqlcmd = loLdcommon.gcConn.CreateCommand();
            string lcSqlStatement = String.Empty;
            try
            {
                // The connection is checked first and left untouched when it is not open, since
                // there is nothing to close; the caller gets null.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Data Connection Error";//1.Data Connection Error                    
                    return null;
                }
                else if (System.IO.File.Exists(tcXmlFile) == false)
                {

                    // A missing file closes the connection before returning null, so a later call
                    // must reopen gcConn.
                    loLdcommon.gcErrormessage = "No Data File with the Path -" + tcXmlFile + " or File Not found ";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return default(DataSet);
                }
                else
                {

                    DataTable lodatatableUploadFile = new DataTable();
                    // The file's rows load into an untyped DataTable; the returned read mode is
                    // not used further.
                    System.Data.XmlReadMode loReadmode = lodatatableUploadFile.ReadXml(tcXmlFile);
                    // Five parallel lists hold one entry per XML row at the same index, which is
                    // what lets them be array-bound together. A missing column name, or a
                    // noofmembers value that cannot be converted to double, throws and is handled
                    // by the catch block.
                    List<string> lsVarnumber = new List<string>();
                    List<string> lsVarBranchid = new List<string>();
                    List<string> lsVarBranchcode = new List<string>();
                    List<string> lsVarClientid = new List<string>();
                    List<double> lsNoofmembers = new List<double>();
                    int lDbCounter = 0;
                    for (lDbCounter = 0; lDbCounter <= lodatatableUploadFile.Rows.Count - 1; lDbCounter++)
                    {
                        lsVarnumber.Add(Convert.ToString(lodatatableUploadFile.Rows[lDbCounter]["Varnumber"]));
                        lsVarBranchid.Add(Convert.ToString(lodatatableUploadFile.Rows[lDbCounter]["varbranchid"]));
                        lsVarBranchcode.Add(Convert.ToString(lodatatableUploadFile.Rows[lDbCounter]["varbranchcode"]));
                        lsVarClientid.Add(Convert.ToString(lodatatableUploadFile.Rows[lDbCounter]["varclientid"]));
                        lsNoofmembers.Add(Convert.ToDouble(lodatatableUploadFile.Rows[lDbCounter]["noofmembers"]));
                    }

                    // An XML file with no rows yields empty lists, and this branch reports that
                    // instead of running an insert with a bind count of zero.
                    if (lsVarnumber.Count() == 0)
                    {
                        loLdcommon.gcErrormessage = "Records are not Found";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return default(DataSet);
                    }
                    else
                    {
                        var luTransaction = default(OracleTransaction);
                        // The insert runs inside its own transaction on the shared connection and
                        // is committed before the next statement runs.
                        luTransaction = loLdcommon.gcConn.BeginTransaction();
                        lcSqlcmd.Transaction = luTransaction;
                        // The four text parameters are Char of size 10 and noofmembers is Double,
                        // matching the element types of the arrays assigned below.
                        var lnVarnumberparam = new OracleParameter("varnumber", OracleDbType.Char, 10, ParameterDirection.Input);
                        var lnVarBranchcodeparam = new OracleParameter("varbranchcode", OracleDbType.Char, 10, ParameterDirection.Input);
                        var lnVarBenifeciaryclparam = new OracleParameter("varbenfclient", OracleDbType.Char, 10, ParameterDirection.Input);
                        var lnVarClientIdparam = new OracleParameter("varclientid", OracleDbType.Char, 10, ParameterDirection.Input);
                        var lnVarnoofmembers = new OracleParameter("noofmembers", OracleDbType.Double);
                        // In this statement, :varnumber fills the varbranchid column and
                        // :varbenfclient fills varbenfclient, which is why the arrays assigned
                        // below cross over.
                        lcSqlStatement = "INSERT INTO HEAD23_tmp (varbranchid,varbranchcode,varbenfclient,varclientid,noofmembers)" + "VALUES (:varnumber,:varbranchcode,:varbenfclient,:varclientid,:noofmembers)";
                        lcSqlcmd.CommandText = lcSqlStatement;
                        lcSqlcmd.CommandType = CommandType.Text;
                        // BindByName matches parameters to placeholders by name, so the order in
                        // which they are added to the collection does not matter.
                        lcSqlcmd.BindByName = true;
                        // ArrayBindCount tells the provider that each parameter value is an array
                        // of this length, and the insert runs once per element in one round trip.
                        // For an upload of 3 rows, each array has 3 entries and ExecuteNonQuery
                        // reports 3 rows.
                        lcSqlcmd.ArrayBindCount = Convert.ToInt32(lsVarnumber.Count());
                        // The varnumber parameter takes the branch id list and the varbenfclient
                        // parameter takes the Varnumber list. Each XML Varnumber therefore lands
                        // in varbenfclient, and each varbranchid lands in varbranchid.
                        lnVarnumberparam.Value = lsVarBranchid.ToArray();
                        lnVarBranchcodeparam.Value = lsVarBranchcode.ToArray();                       
                        lnVarBenifeciaryclparam.Value = lsVarnumber.ToArray();
                        lnVarClientIdparam.Value = lsVarClientid.ToArray();                        
                        lnVarnoofmembers.Value = lsNoofmembers.ToArray();
                        // Clearing first removes any parameters left on the command before the
                        // five array parameters are attached.
                        lcSqlcmd.Parameters.Clear();
                        OracleParameter lnrefnumberparam = lcSqlcmd.Parameters.Add(lnVarnumberparam);
                        OracleParameter lnbranchcodeparam = lcSqlcmd.Parameters.Add(lnVarBranchcodeparam);                        
                        OracleParameter lnbenfparam = lcSqlcmd.Parameters.Add(lnVarBenifeciaryclparam);
                        OracleParameter lnclientidparam = lcSqlcmd.Parameters.Add(lnVarClientIdparam);                       
                        OracleParameter lnqtypledgedparam = lcSqlcmd.Parameters.Add(lnVarnoofmembers);
                        int lnnumberofrows = lcSqlcmd.ExecuteNonQuery();
                        if (luTransaction != null)
                        {
                            luTransaction.Commit();
                        }

                        // Default Drop
                        lcSqlcmd.CommandText = "drop table HEAD23_tmp";
                        // Parameters are cleared and ArrayBindCount is reset to 0 so the DDL
                        // statement runs once, without the previous arrays bound to it.
                        lcSqlcmd.Parameters.Clear();
                        lcSqlcmd.ArrayBindCount = 0;
                        lcSqlcmd.CommandType = CommandType.Text;
                        int lnrows1 = lcSqlcmd.ExecuteNonQuery();

                        string lcBranchcondition = string.Empty;
                        string lcFiltercondition = string.Empty;

                        // Branch restrictions apply only when the session's branch id starts with
                        // H and is not HO. An empty gcBranchid makes Substring throw, which lands
                        // in the catch block and returns null.
                        if (loLdcommon.gcBranchid.Substring(0, 1) == "H")
                        {
                            if (loLdcommon.gcBranchid != "HO")
                            {
                                // With gnSubho set to 1, the list is built from gaSubbranchho;
                                // otherwise only the session's own gcBranchcode is used.
                                if (loLdcommon.gnSubho == 1)
                                {
                                    int lnCount = 1;
                                    lcBranchcondition = " and a.varbranchcode in (";
                                    // Entries are appended quoted and comma-separated until the
                                    // next entry is blank, where the list is closed with a
                                    // parenthesis and the loop stops. For gaSubbranchho
                                    // {"B1","B2"," "}, the result is " and a.varbranchcode in
                                    // ('B1','B2')".
                                    for (lnCount = 0; lnCount <= loLdcommon.gaSubbranchho.Length - 1; lnCount++)
                                    {
                                        lcBranchcondition = lcBranchcondition + "'" + loLdcommon.gaSubbranchho[lnCount] + "'";
                                        if (lnCount + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                        {
                                            if (loLdcommon.gaSubbranchho[lnCount + 1].Trim() != String.Empty)
                                            {
                                                lcBranchcondition += ",";
                                            }
                                            else
                                            {
                                                lcBranchcondition += ")";
                                                break;
                                            }
                                        }

                                    }

                                    // The filter list is built when any one of the seven filter
                                    // flags equals 1.
                                    if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        lnCount = 0;
                                        lcFiltercondition = lcFiltercondition + " and a.varbranchcode in (";
                                        for (lnCount = 0; lnCount <= loLdcommon.gaSubbranchcode.Length - 1; lnCount++)
                                        {
                                            // Every arm of this chain appends the same quoted
                                            // gaSubbranchcode entry, so which flag is set does not
                                            // change the text produced.
                                            if (loLdcommon.gnFamilyfilter == 1)
                                            {
                                                lcFiltercondition = lcFiltercondition + "'" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                            }
                                            else if (loLdcommon.gnSubFamilyfilter == 1)
                                            {
                                                lcFiltercondition = lcFiltercondition + "'" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                            }
                                            else if (loLdcommon.gnDealerfilter == 1)
                                            {
                                                lcFiltercondition = lcFiltercondition + "'" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                            }
                                            else if (loLdcommon.gnCurDealerfilter == 1)// 28/11/2020.Currentdealerfilter heading
                                            {
                                                lcFiltercondition = lcFiltercondition + "'" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                            }
                                            else if (loLdcommon.gnTeamleaderfilter == 1)
                                            {
                                                lcFiltercondition = lcFiltercondition + "'" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                            }
                                            else if (loLdcommon.gnIntroducerfilter == 1)
                                            {
                                                lcFiltercondition = lcFiltercondition + "'" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                            }
                                            else
                                            {
                                                lcFiltercondition = lcFiltercondition + "'" + loLdcommon.gaSubbranchcode[lnCount] + "'";
                                            }

                                            // Same termination rule as the sub-branch list: a
                                            // comma when the next code is non-blank, and a closing
                                            // parenthesis plus a break when it is blank.
                                            if (lnCount + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                            {
                                                if (loLdcommon.gaSubbranchcode[lnCount + 1].Trim() != String.Empty)
                                                {
                                                    lcFiltercondition += ",";
                                                }
                                                else
                                                {
                                                    lcFiltercondition += ")";
                                                    break;
                                                }
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    // In the single-branch case the condition lists only the
                                    // session's branch code; for example, gcBranchcode "B7" gives
                                    // " and a.varbranchcode in ('B7')".
                                    lcBranchcondition = " and a.varbranchcode in (" + "'" + loLdcommon.gcBranchcode + "'" + ")";
                                }
                            }
                        }
                        lcSqlStatement = String.Empty;

                        // The header query returns one row per OPMST record for the firm. Firm
                        // columns come from OPMST, and every branch column is returned as an empty
                        // string so the result has the full column set.
                        lcSqlStatement += " SELECT OPMST.facaname, ";
                        lcSqlStatement += " OPMST.staddress1, ";
                        lcSqlStatement += " OPMST.staddress2, ";
                        lcSqlStatement += " OPMST.staddress3, ";
                        lcSqlStatement += " OPMST.pincode, ";
                        lcSqlStatement += " OPMST.email, ";
                        lcSqlStatement += " OPMST.website, ";
                        lcSqlStatement += " OPMST.stdcode, ";
                        lcSqlStatement += " OPMST.facsimile, ";
                        lcSqlStatement += " OPMST.panno, ";
                        lcSqlStatement += " OPMST.tanno, ";
                        lcSqlStatement += " OPMST.servicetaxno, ";
                        lcSqlStatement += " OPMST.vatno, ";
                        lcSqlStatement += " '' as branchname, ";
                        lcSqlStatement += " '' as branchstaddress1, ";
                        lcSqlStatement += " '' as branchstaddress2, ";
                        lcSqlStatement += " '' as branchstaddress3, ";
                        lcSqlStatement += " '' as branchpincode, ";
                        lcSqlStatement += " '' as branchemail, ";
                        lcSqlStatement += " '' as branchwebsite, ";
                        lcSqlStatement += " '' as branchphone, ";
                        lcSqlStatement += " '' as branchfax, ";
                        lcSqlStatement += " '' as branchpan, ";
                        lcSqlStatement += " '' as branchtanno, ";
                        lcSqlStatement += " '' as servicetaxno, ";
                        lcSqlStatement += " '' as branchvatno, ";
                        lcSqlStatement += " '' as BRCD, ";
                        lcSqlStatement += " OPMST.scheme as FIRMSCHEME,";
                        lcSqlStatement += " '' as branchscheme,";
                        lcSqlStatement += " OPMST.stmsgfrom, ";                        
                        lcSqlStatement += " OPMST.pinkslip_reprint as firm_reprint,";
                        lcSqlStatement += " '' as Branch_reprint,";
                        lcSqlStatement += " OPMST.is_isin_available as firm_isin_avl,";
                        // cmreftodate is the latest customerstartdate among clientmaster rows not
                        // marked deleted, parsed with the yyyy-mm-dd format. A stored value in
                        // another format makes to_date raise an Oracle error, which the catch
                        // block handles.
                        lcSqlStatement += " (select max(to_date(customerstartdate,'yyyy-mm-dd')) from clientmaster where date_deleted is null) as cmreftodate,";
                        lcSqlStatement += " '' as BRNSTMSGFROM,";
                        lcSqlStatement += " OPMST.printemail as Firmprintemail,";
                        lcSqlStatement += " '' as Branchprintemail FROM OPMST where OPMST.firmnumber = :firmnumber";
                        // The select uses a separate command, so the insert command's settings do
                        // not carry over; :firmnumber is bound by name from gcFirmnumber.
                        OracleCommand loSelectcmd = loLdcommon.gcConn.CreateCommand();
                        loSelectcmd.CommandText = lcSqlStatement;
                        loSelectcmd.CommandType = CommandType.Text;
                        loSelectcmd.BindByName = true;
                        loSelectcmd.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                        // The adapter is stored on the shared library object, replacing any
                        // adapter it held before.
                        loLdcommon.moDataadapter = new OracleDataAdapter(loSelectcmd);
                        int lnrows = loLdcommon.moDataadapter.Fill(dataSmall);
                        // The table is named after filling and before adding, so the caller can
                        // find it in the DataSet by the name HEAD3AA.
                        dataSmall.TableName = "HEAD3AA";
                        sa.Tables.Add(dataSmall);

                        lcSqlStatement = String.Empty;

                        // The second statement has the same text as the first and reuses the
                        // command with its bound firmnumber parameter, so HEAD3AB receives the
                        // same columns and rows as HEAD3AA.
                        lcSqlStatement += " SELECT OPMST.facaname, ";
                        lcSqlStatement += " OPMST.staddress1, ";
                        lcSqlStatement += " OPMST.staddress2, ";
                        lcSqlStatement += " OPMST.staddress3, ";
                        lcSqlStatement += " OPMST.pincode, ";
                        lcSqlStatement += " OPMST.email, ";
                        lcSqlStatement += " OPMST.website, ";
                        lcSqlStatement += " OPMST.stdcode, ";
                        lcSqlStatement += " OPMST.facsimile, ";
                        lcSqlStatement += " OPMST.panno, ";
                        lcSqlStatement += " OPMST.tanno, ";
                        lcSqlStatement += " OPMST.servicetaxno, ";
                        lcSqlStatement += " OPMST.vatno, ";
                        lcSqlStatement += " '' as branchname, ";
                        lcSqlStatement += " '' as branchstaddress1, ";
                        lcSqlStatement += " '' as branchstaddress2, ";
                        lcSqlStatement += " '' as branchstaddress3, ";
                        lcSqlStatement += " '' as branchpincode, ";
                        lcSqlStatement += " '' as branchemail, ";
                        lcSqlStatement += " '' as branchwebsite, ";
                        lcSqlStatement += " '' as branchphone, ";
                        lcSqlStatement += " '' as branchfax, ";
                        lcSqlStatement += " '' as branchpan, ";
                        lcSqlStatement += " '' as branchtanno, ";
                        lcSqlStatement += " '' as servicetaxno, ";
                        lcSqlStatement += " '' as branchvatno, ";
                        lcSqlStatement += " '' as BRCD, ";
                        lcSqlStatement += " OPMST.scheme as FIRMSCHEME,";
                        lcSqlStatement += " '' as branchscheme,";
                        lcSqlStatement += " OPMST.stmsgfrom, ";
                        lcSqlStatement += " OPMST.pinkslip_reprint as firm_reprint,";
                        lcSqlStatement += " '' as Branch_reprint,";
                        lcSqlStatement += " OPMST.is_isin_available as firm_isin_avl,";
                        lcSqlStatement += " (select max(to_date(customerstartdate,'yyyy-mm-dd')) from clientmaster where date_deleted is null) as cmreftodate,";
                        lcSqlStatement += " '' as BRNSTMSGFROM,";
                        lcSqlStatement += " OPMST.printemail as Firmprintemail,";
                        lcSqlStatement += " '' as Branchprintemail FROM OPMST where OPMST.firmnumber = :firmnumber";
                        loSelectcmd.CommandText = lcSqlStatement;
                        // A new adapter is created around the same command, so Fill runs the
                        // reassigned text into the second table.
                        loLdcommon.moDataadapter = new OracleDataAdapter(loSelectcmd);
                        int lnrows2 = loLdcommon.moDataadapter.Fill(dataBig);
                        dataBig.TableName = "HEAD3AB";
                        // Adding dataBig under a different name keeps both tables in sa, since a
                        // DataSet rejects two tables with the same name.
                        sa.Tables.Add(dataBig);
                    }
                }
                // On success the connection stays open and the insert is already committed; the
                // caller receives a DataSet holding HEAD3AA and HEAD3AB.
                return sa;

            }
            catch (Exception e)
            {
                // The line number is taken from the first "line N" text in the stack trace. It
                // stays 0 when the trace has no digits, when its first digit is at position 0, or
                // when there is no "line" match, because TryParse of an empty group sets it to 0.
                int lnLineNumber = 0;
                if (Regex.IsMatch(e.StackTrace, @"\d+") == true)
                {
                    if (Regex.Match(e.StackTrace, @"\d+").Index > 0)
                    {
                        int.TryParse(Regex.Match(e.StackTrace, @"line (\d+)").Groups[1].Value, out lnLineNumber);
                    }
                }
                loLdcommon.gcErrormessage = "Msource:  -" + e.Message + Environment.NewLine + "File Name:" + MethodBase.GetCurrentMethod().Name + ".dll" + " on line " + lnLineNumber;


                // lcSqlStatement holds the last SQL text assigned to it. For a failure in the DDL
                // step it still holds the insert text, because that statement is set on the
                // command directly.
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcSqlStatement);

                // Closing here means the next call of this method fails at the connection check
                // until gcConn is reopened.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return default(DataSet);
            }

        }


    }
}
