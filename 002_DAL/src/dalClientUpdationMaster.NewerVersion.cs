/*
 * Moves client master data from files, string arrays and DataTables into the firm's Oracle schema,
 * working through the ld object that the constructor prepares. Each method builds its SQL by
 * joining constants with ld.gcFirmnumber or muser values, and its database writes run inside one
 * OracleTransaction that is committed only after every statement succeeds and is rolled back on an
 * exception. The file-driven methods read a comma-separated file whose first line is read and
 * discarded. They then either collect values into parallel lists for array binding or execute
 * statements row by row. UpdateIncome, updateclientpanstatus, CopyToServer and
 * ImportNomineeDetails call DBConnection.Kill(ld) in their finally blocks, while UpdateHRTflag
 * does not.
 */
namespace DAL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Ldcommon;
    using Model;
    using Oracle.ManagedDataAccess.Client;

    using Constants = BRAVORIA.Constants;


    public partial class dalClientUpdationMaster : DalDispose
    {
        #region Private Variables
        /// <summary>
        /// Enterprise Library database obtained from DBHelper.GetDatabase for muser in the
        /// constructor.
        /// </summary>
        private Database _driver;
        /// <summary>
        /// Holds the shared Oracle connection (gcConn), firm number, financial year, data adapter
        /// and error message that every method below reads or reassigns.
        /// </summary>
        ldclasslibrary ld = null;
        Model.modUser muser = null;
        /// <summary>
        /// Class-level command that UpdateHRTflag's finally block disposes if it has been set.
        /// </summary>
        DbCommand cmd = null;
        #endregion
        #region Public Method
        /// <summary>
        /// Sets up the ld connection that the Oracle commands use, and a separate Enterprise
        /// Library database.
        /// </summary>
        public dalClientUpdationMaster(Model.modUser currUser)
        {
            ld = new ldclasslibrary();
            this.muser = currUser;
            // Runs with ld before anything else, and every command in the methods below is created
            // from ld.gcConn.
            string sConn = DBConnection.Initconnection(currUser, ld, "");

            this._driver = DBHelper.GetDatabase(muser);
        }
        public string Dirpath()
        {
            // Returns the fixed download directory constant without any database lookup.
            return Constants.SGDOWNLOAD;
        }

        /// <summary>
        /// Reads only the first cell of the first row. An empty table makes Rows[0] throw
        /// IndexOutOfRangeException.
        /// </summary>
        private GetDirPath GetDirPath(DataTable tblDirpath)
        {
            GetDirPath objDirpath = new GetDirPath { DirPath = tblDirpath.Rows[0][0].ToString() };
            return objDirpath;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, so O'Neil
        /// becomes O''Neil. A null input returns null, which concatenates as an empty string.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns each series entry into a series name, then runs four array-bound statements in one
        /// transaction, one execution per name each. Failures are not thrown: the exception message
        /// is returned instead of SUCCESS, so callers must compare the result.
        /// </summary>
        public string UpdateHRTflag(string[] lcline)
        {
            string result = string.Empty;
            string strSql = string.Empty;
            DataTable tbl = new DataTable();

            OracleCommand objOracleCommand = ld.gcConn.CreateCommand();
            OracleTransaction objOracleTransaction = null;
            try
            {
                List<string> lstSeriesname = new List<string>();
                // Records the start of the operation through OptionHistory before any lookup is
                // made.
                new dalLDClassLibrary(muser).OptionHistory(Constants.HRTMOVUPD, Constants.STARTED, (int)BRAVORIA.Constants.OperationID.HRTMOVEMENTUPDATION, "", "", "", 0, true);

                // Starts at index 1, so lcline[0] is never read; an array with a single element
                // produces an empty name list.
                for (int i = 1; i <= lcline.Count() - 1; i++)
                {
                    // tbl is reused across passes and cleared so that Rows[0] below is the row for
                    // this entry.
                    tbl.Clear();
                    string strSql1 = (Constants.SELSERIESDETAILS + EscapeSqlLiteral(lcline[i]) + Constants.SELSERIESDETAILS1);
                    ld.moDataadapter = new OracleDataAdapter(strSql1, ld.gcConn);
                    int lresult = ld.moDataadapter.Fill(tbl);
                    // If the lookup returns no row, Rows[0] throws. The catch then returns the
                    // message before any transaction exists.
                    string[] AvlSerieswithsector = System.Convert.ToString(tbl.Rows[0]["AvlSerieswithsector"]).Split(',');
                    int lentgh = System.Convert.ToString(AvlSerieswithsector[0]).Length;
                    // Uses only the first comma-separated item. If its first two characters equal
                    // FUTstring, the last character is dropped, so a five-character item "ABCDE"
                    // is added as "ABCD". An item shorter than two characters makes Substring
                    // throw.
                    lstSeriesname.Add((System.Convert.ToString(AvlSerieswithsector[0]).Substring(0, 2) == Constants.FUTstring) ? System.Convert.ToString(AvlSerieswithsector[0]).Substring(0, lentgh - 1) : System.Convert.ToString(AvlSerieswithsector[0]));

                }

                // One parameter object is shared by all four statements and is re-added after each
                // Parameters.Clear.
                OracleParameter p_CompName = new OracleParameter("lvc_CompName", OracleDbType.Char);
                // The transaction begins only after all lookups finish, so a lookup failure leaves
                // nothing to roll back.
                objOracleTransaction = ld.gcConn.BeginTransaction();
                objOracleCommand.Transaction = objOracleTransaction;
                objOracleCommand.CommandText = Constants.HRTMOVUPD1;
                objOracleCommand.CommandText += Constants.HRTMOVUPD2;
                // The firm number is inserted as text between HRTMOVUPD3 and a closing constant;
                // the next three statements repeat this pattern.
                objOracleCommand.CommandText = objOracleCommand.CommandText + Constants.HRTMOVUPD3 + ld.gcFirmnumber + Constants.HRTMOVUPD4;
                objOracleCommand.CommandText += Constants.HRTMOVUPD5;
                objOracleCommand.CommandType = CommandType.Text;
                objOracleCommand.BindByName = true;
                // Setting ArrayBindCount to the list length makes the string array bound to
                // lvc_CompName run the statement once per series name.
                objOracleCommand.ArrayBindCount = lstSeriesname.Count();
                objOracleCommand.Parameters.Clear();
                objOracleCommand.Parameters.Add(p_CompName).Value = lstSeriesname.ToArray();
                int result1 = objOracleCommand.ExecuteNonQuery();

                // This delete is filtered by the LDSTART literal and the firm number and receives
                // the same array binding as the other statements.
                objOracleCommand.CommandText = "DELETE FROM LDRAKSHAKTBL";
                objOracleCommand.CommandText += " WHERE LDSTART='HTRMOVUPD' AND FIRMNUMBER=";
                objOracleCommand.CommandText = objOracleCommand.CommandText + Constants.HRTMOVUPD3 + ld.gcFirmnumber + Constants.HRTMOVUPD4;
                objOracleCommand.CommandText += "";
                objOracleCommand.CommandType = CommandType.Text;
                objOracleCommand.BindByName = true;
                objOracleCommand.ArrayBindCount = lstSeriesname.Count();
                objOracleCommand.Parameters.Clear();
                objOracleCommand.Parameters.Add(p_CompName).Value = lstSeriesname.ToArray();
                int result2 = objOracleCommand.ExecuteNonQuery();

                objOracleCommand.CommandText = Constants.HRTMOVUPD6;
                objOracleCommand.CommandText += Constants.HRTMOVUPD7;
                objOracleCommand.CommandText = objOracleCommand.CommandText + Constants.HRTMOVUPD3 + ld.gcFirmnumber + Constants.HRTMOVUPD8;
                objOracleCommand.CommandText += Constants.HRTMOVUPD9;
                objOracleCommand.CommandText += Constants.HRTMOVUPD10;

                objOracleCommand.CommandText += Constants.HRTMOVUPD11;
                objOracleCommand.CommandText += Constants.HRTMOVUPD12;
                objOracleCommand.CommandText += Constants.HRTMOVUPD13;
                objOracleCommand.CommandText += Constants.HRTMOVUPD14;
                objOracleCommand.CommandText += Constants.HRTMOVUPD15;
                objOracleCommand.CommandType = CommandType.Text;
                objOracleCommand.BindByName = true;
                objOracleCommand.ArrayBindCount = lstSeriesname.Count();
                objOracleCommand.Parameters.Clear();
                objOracleCommand.Parameters.Add(p_CompName).Value = lstSeriesname.ToArray();
                objOracleCommand.ExecuteNonQuery();

                objOracleCommand.CommandText = Constants.HRTMOVHRD1;
                objOracleCommand.CommandText += Constants.HRTMOVHRD2;
                objOracleCommand.CommandText = objOracleCommand.CommandText + Constants.HRTMOVUPD3 + ld.gcFirmnumber + Constants.HRTMOVHRD3;
                objOracleCommand.CommandText += Constants.HRTMOVHRD4;
                objOracleCommand.CommandType = CommandType.Text;
                objOracleCommand.BindByName = true;
                objOracleCommand.ArrayBindCount = lstSeriesname.Count();
                objOracleCommand.Parameters.Clear();
                objOracleCommand.Parameters.Add(p_CompName).Value = lstSeriesname.ToArray();
                int result3 = objOracleCommand.ExecuteNonQuery();

                // Commit follows the fourth statement, so the update, delete and the two later
                // statements succeed or fail together.
                objOracleTransaction.Commit();
                objOracleCommand.Dispose();
                result = BRAVORIACommon.Constants.SUCCESS;

            }
            catch (Exception ex)
            {
                result = ex.Message;
                // Rollback only when the transaction has been started; earlier failures just
                // return the message.
                if (objOracleTransaction != null) objOracleTransaction.Rollback();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return result;


        }
        /// <summary>
        /// Reads an income file, maps each line's slab code to an amount and sends all lines to the
        /// database in one array-bound statement. The statement also embeds the financial year and
        /// the firm number. Errors are rethrown as a plain Exception carrying only the original
        /// message.
        /// </summary>
        public string UpdateIncome(string tcFilename)
        {
            string result = string.Empty;
            StreamReader sr = null;
            string tcLine = string.Empty;
            string sInVoiceNo = string.Empty;
            string strSql = string.Empty;
            OracleCommand objOracleCommand = ld.gcConn.CreateCommand();
            OracleTransaction tran = null;
            try
            {
                List<string> statenames = new List<string>();
                List<string> clientids = new List<string>();
                List<Double> incomeslabs = new List<Double>();
                List<Double> assesseeamts = new List<Double>();
                List<string> assntypes = new List<string>();

                // Declared outside the loop, so a line whose slab code matches none of the six
                // constants keeps the previous line's amount, or 0 on the first line.
                double incomesmin = 0;
                sr = File.OpenText(tcFilename);
                string strHeader = sr.ReadLine();
                while (!sr.EndOfStream)
                {
                    tcLine = sr.ReadLine();
                    // Fields are taken by position: 0 state name, 2 client id, 3 slab code, 4
                    // assessee amount, 5 type. A line with fewer than six fields throws
                    // IndexOutOfRangeException.
                    string[] scvallista = tcLine.Split(',');

                    // Slab amounts as computed: ONELAKH 100000, FIVELAKH 500000, ONELAC 1000000,
                    // TWOLAC 2500000, TENLAC 10000000, ONECR 10000001.
                    if (scvallista[3] == Constants.ONELAKH)
                    {
                        incomesmin = 1 * 100000;
                    }
                    else if (scvallista[3] == Constants.FIVELAKH)
                    {
                        incomesmin = 5 * 100000; ;
                    }
                    else if (scvallista[3] == Constants.ONELAC)
                    {
                        incomesmin = 10 * 100000;
                    }
                    else if (scvallista[3] == Constants.TWOLAC)
                    {
                        incomesmin = 25 * 100000;
                    }
                    else if (scvallista[3] == Constants.TENLAC)
                    {
                        incomesmin = 1 * 10000000;
                    }
                    else if (scvallista[3] == Constants.ONECR)
                    {
                        incomesmin = 1 * 10000000 + 1;
                    }

                    statenames.Add(scvallista[0]);
                    clientids.Add(scvallista[2]);
                    incomeslabs.Add(incomesmin);
                    assesseeamts.Add(Convert.ToDouble(scvallista[4]));
                    assntypes.Add(scvallista[5]);
                }

                // The transaction begins only after the whole file has been parsed, so file errors
                // never reach the database.
                tran = ld.gcConn.BeginTransaction();
                objOracleCommand.Transaction = tran;
                strSql = BRAVORIA.Constants.UPDATEINCOME1;
                strSql = strSql + BRAVORIA.Constants.UPDATEINCOME2 + ld.gnFinancialyear.ToString() + BRAVORIA.Constants.UPDATEINCOMESELECT;
                strSql += BRAVORIA.Constants.UPDATEINCOME3;
                strSql += BRAVORIA.Constants.UPDATEINCOME4;
                strSql = strSql + BRAVORIA.Constants.UPDATEINCOME5 + ld.gcFirmnumber + BRAVORIA.Constants.UPDATEINCOME6;
                strSql += BRAVORIA.Constants.UPDATEINCOME7;
                strSql += BRAVORIA.Constants.UPDATEINCOME8;
                strSql += BRAVORIA.Constants.UPDATEINCOME9;
                strSql += BRAVORIA.Constants.UPDATEINCOME10;
                strSql += BRAVORIA.Constants.UPDATEINCOME11;
                strSql += BRAVORIA.Constants.UPDATEINCOME12;
                strSql += BRAVORIA.Constants.UPDATEINCOME13;
                strSql += BRAVORIA.Constants.UPDATEINCOME14;
                strSql += BRAVORIA.Constants.UPDATEINCOME15;
                strSql += BRAVORIA.Constants.UPDATEINCOME16;
                strSql += BRAVORIA.Constants.UPDATEINCOME17;
                objOracleCommand.Parameters.Clear();
                objOracleCommand.CommandType = CommandType.Text;
                objOracleCommand.CommandText = strSql;
                objOracleCommand.BindByName = true;
                // All five lists grow by one entry per line, so they share the length used for
                // ArrayBindCount.
                objOracleCommand.ArrayBindCount = statenames.Count();
                // With BindByName set, the string names given here must match the placeholders in
                // the assembled SQL; the C# variable names do not affect binding.
                OracleParameter p_statename = objOracleCommand.Parameters.Add("lint_incomeslab", incomeslabs.ToArray());
                OracleParameter p_statecode = objOracleCommand.Parameters.Add("lint_assesseamount", assesseeamts.ToArray());
                OracleParameter p_assntype = objOracleCommand.Parameters.Add("lvc_assntype", assntypes.ToArray());
                OracleParameter p_statenames = objOracleCommand.Parameters.Add("statenames", statenames.ToArray());
                OracleParameter p_clientids = objOracleCommand.Parameters.Add("clientids", clientids.ToArray());
                int nresult = objOracleCommand.ExecuteNonQuery();

                tran.Commit();
                objOracleCommand.Dispose();
                objOracleCommand = null;
                result = BRAVORIA.Constants.SUCCESS;

                // The reader is closed here on success and in the catch block on failure.
                if (sr != null)
                    sr.Close();
            }
            catch (Exception ex)
            {
                if (tran != null)
                    tran.Rollback();
                if (sr != null)
                    sr.Close();
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on both the success and the rethrow path.
                DBConnection.Kill(ld);
            }
            return result;
        }

        /// <summary>
        /// Checks each line of a PAN status file against existing data for the firm. Matched lines
        /// are rewritten into a new temporary text file whose path is returned. Unmatched lines are
        /// added to tblremainingdata with an error message and status. The key column and output
        /// layout depend on whether tcExch is "CME".
        /// </summary>
        public string updateclientpanstatus(string tcFilename, string tcExch, out DataTable tblremainingdata)
        {
            string result = "";
            string tcLine = "";
            StreamReader sr = null;
            tblremainingdata = new DataTable();
            string tcfilepath = "";
            DataTable tbl = new DataTable();
            StreamWriter updated = null;
            try
            {
                // Path.GetRandomFileName gives each call its own output file under the download
                // path.
                tcfilepath = bllBase.getDownloadPath() + "LStempPanUpdatestatus" + Path.GetRandomFileName() + ".txt";

                updated = new StreamWriter(tcfilepath);
                sr = File.OpenText(tcFilename);
                string strHeader = sr.ReadLine();
                // In the CME layout the client key is field 0 and the member code field 1; in
                // every other layout they are fields 1 and 2.
                if (tcExch == "CME")
                {
                    while (!sr.EndOfStream)
                    {
                        tbl = new DataTable();
                        DataTable tbluncode = new DataTable();
                        tcLine = sr.ReadLine();
                        string[] scvallistl = tcLine.Split(',');
                        // The variable result holds SQL text here; the method returns tcfilepath,
                        // not result.
                        result = BRAVORIA.Constants.SELECTALLREMAININGDATA;
                        result += BRAVORIA.Constants.SELECTALLREMAININGDATA1;
                        result += BRAVORIA.Constants.SELECTALLREMAININGDATA2;
                        result += BRAVORIA.Constants.SELECTALLREMAININGDATA3;
                        result += BRAVORIA.Constants.SELECTALLREMAININGDATA4;
                        result += BRAVORIA.Constants.SELECTALLREMAININGDATA5;
                        // The file key is escaped and placed inside the WHERE literal, and the
                        // firm number is appended after it.
                        result = result + BRAVORIA.Constants.WHERECLAUSE + EscapeSqlLiteral(scvallistl[0]) + BRAVORIACommon.Constants.SELECTALLREMAININGDATA7;
                        result = result + BRAVORIA.Constants.SELECTALLREMAININGDATA6 + ld.gcFirmnumber + BRAVORIACommon.Constants.SELECTALLREMAININGDATA8;
                        ld.moDataadapter = new OracleDataAdapter(result, ld.gcConn);
                        int iCount = ld.moDataadapter.Fill(tbl);
                        if (tbl.Rows.Count != 0)
                        {
                            // Writes 0, fields 0, 2 and 4 to 8, then field 9 reformatted with
                            // DTEFORMAT and a trailing comma. This needs at least ten fields and a
                            // date that Convert.ToDateTime can parse in the current culture.
                            updated.WriteLine(0 + "," + Convert.ToString(scvallistl[0]) + "," + Convert.ToString(scvallistl[2]) + "," + Convert.ToString(scvallistl[4]) + "," + Convert.ToString(scvallistl[5]) + "," + Convert.ToString(scvallistl[6]) + "," + Convert.ToString(scvallistl[7]) + "," + Convert.ToString(scvallistl[8]) + "," + Convert.ToDateTime(scvallistl[9]).ToString(BRAVORIA.Constants.DTEFORMAT) + ",");
                        }
                        else
                        {
                            result = string.Empty;
                            string msterrormessage = BRAVORIACommon.Constants.PANSUPDT1;
                            string mstrowstatus = BRAVORIACommon.Constants.PANSUPDT2;

                            result = BRAVORIACommon.Constants.PANSUPDTINSQRY;
                            result += BRAVORIACommon.Constants.PANSUPDTINSQRY1;
                            result += BRAVORIACommon.Constants.PANSUPDTINSQRY2;
                            result += BRAVORIACommon.Constants.PANSUPDTINSQRY81;
                            result += BRAVORIACommon.Constants.PANSUPDTINSQRY5;
                            ld.moDataadapter = new OracleDataAdapter(result, ld.gcConn);
                            // The columns T1_UCCNO, T1_MEMBERCODE, ERRORMSG and STATUS must come
                            // from this query's result, because the new row below sets them by
                            // name.
                            int count1 = ld.moDataadapter.Fill(tblremainingdata);
                            DataRow dr = tblremainingdata.NewRow();
                            dr["T1_UCCNO"] = scvallistl[0];
                            dr["T1_MEMBERCODE"] = scvallistl[1];
                            dr["ERRORMSG"] = msterrormessage;
                            dr["STATUS"] = mstrowstatus;
                            tblremainingdata.Rows.Add(dr);
                        }
                    }
                }
                else
                {
                    while (!sr.EndOfStream)
                    {
                        tbl = new DataTable();
                        DataTable tbluncode = new DataTable();
                        tcLine = sr.ReadLine();
                        string[] scvallistl = tcLine.Split(',');
                        result = BRAVORIA.Constants.SELECTALLREMAININGDATA;
                        result += BRAVORIA.Constants.SELECTALLREMAININGDATA1;
                        result += BRAVORIA.Constants.SELECTALLREMAININGDATA2;
                        result += BRAVORIA.Constants.SELECTALLREMAININGDATA3;
                        result += BRAVORIA.Constants.SELECTALLREMAININGDATA4;
                        result += BRAVORIACommon.Constants.PANSUPDTSEL;
                        // Same lookup as the CME branch, but keyed on field 1 and using
                        // PANSUPDTSEL in place of SELECTALLREMAININGDATA5.
                        result = result + BRAVORIA.Constants.WHERECLAUSE + EscapeSqlLiteral(scvallistl[1]) + BRAVORIACommon.Constants.SELECTALLREMAININGDATA7;
                        result = result + BRAVORIA.Constants.SELECTALLREMAININGDATA6 + ld.gcFirmnumber + BRAVORIACommon.Constants.SELECTALLREMAININGDATA8;
                        ld.moDataadapter = new OracleDataAdapter(result, ld.gcConn);
                        int count = ld.moDataadapter.Fill(tbl);
                        if (tbl.Rows.Count != 0)
                        {
                            // A status field equal to PENDCLear is written as "1"; any other value
                            // is copied unchanged.
                            if (scvallistl[6] == Constants.PENDCLear)
                                scvallistl[6] = "1";
                            // Writes fields 1, 0, 2 and 3, the current time, field 5, the status,
                            // the current time again and an empty last column. Both dates come
                            // from DateTime.Now, not from the file.
                            updated.WriteLine(Convert.ToString(scvallistl[1]) + "," + Convert.ToString(scvallistl[0]) + "," + Convert.ToString(scvallistl[2]) + "," + Convert.ToString(scvallistl[3]) + "," + DateTime.Now.ToString(BRAVORIA.Constants.DTEFORMAT) + "," + Convert.ToString(scvallistl[5]) + "," + Convert.ToString(scvallistl[6]) + "," + DateTime.Now.ToString(BRAVORIA.Constants.DTEFORMAT) + "," + "");
                        }
                        else
                        {
                            result = string.Empty;
                            string msterrormessage = BRAVORIACommon.Constants.PANSUPDT1;
                            string mstrowstatus = BRAVORIACommon.Constants.PANSUPDT2;

                            result = BRAVORIACommon.Constants.PANSUPDTINSQRY;
                            result += BRAVORIACommon.Constants.PANSUPDTINS;
                            result += BRAVORIACommon.Constants.PANSUPDTINSQRY2;
                            result += BRAVORIACommon.Constants.PANSUPDTINSQRY4;
                            result += BRAVORIACommon.Constants.PANSUPDTINSQRY5;
                            ld.moDataadapter = new OracleDataAdapter(result, ld.gcConn);
                            int count1 = ld.moDataadapter.Fill(tblremainingdata);
                            DataRow dr = tblremainingdata.NewRow();
                            dr["T1_UCCNO"] = scvallistl[1];
                            dr["T1_MEMBERCODE"] = scvallistl[2];
                            dr["ERRORMSG"] = msterrormessage;
                            dr["STATUS"] = mstrowstatus;
                            tblremainingdata.Rows.Add(dr);
                        }
                        // In this branch only, the XML file is rewritten after every line once the
                        // table has any row, so it always reflects the rows gathered so far.
                        if (tblremainingdata.Rows.Count != 0)
                        {
                            XmlFileWriter.DataTableToXml(tblremainingdata, "Clientpanstatus.xml", true);
                        }
                    }
                }
                // Both streams are closed here before the output path is returned.
                if (sr != null)
                {
                    sr.Close();
                }
                if (updated != null)
                {
                    updated.Close();
                }
                return tcfilepath;
            }
            catch (Exception ex)
            {

                // Rethrown as a plain Exception with only the message; the finally still kills ld.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ld);
            }
        }
        /// <summary>
        /// Uploads one or more files, runs the stored procedure chosen by tcBulkUpdateOption inside
        /// a transaction, commits, and returns the rows of an error description query. On failure
        /// it returns null and sets cResult to MSGfail plus the message, so callers must check
        /// cResult rather than rely on an exception.
        /// </summary>
        public DataTable CopyToServer(string tcFileName, string tcBulkUpdateOption, GetDirPath tcOutputlocation, out string cResult, string tcSourcefile = "", int lndirectpayout = 0)
        {
            cResult = BRAVORIACommon.Constants.SUCCESS;
            string strSql = string.Empty;
            string newfilepath = string.Empty;
            DataTable dt = new DataTable();
            string lcErm = string.Empty;
            OracleTransaction objOracleTransaction = null;
            string tcFileName1 = string.Empty;
            try
            {
                // The two PAN bulk options log their own start entry before the general initiation
                // entry below.
                if (tcBulkUpdateOption == Constants.NorBSEMasbulkupdatepan)
                {
                    new dalLDClassLibrary(muser).OptionHistory(Constants.STARTED, Constants.MASPANBULKUPDATE, (int)BRAVORIA.Constants.OperationID.NSEBSENORPANMasterBulkUpdate, "", "", "", 0, true);
                }

                if (tcBulkUpdateOption == Constants.NorBSECompanymasbulkupdatepan)
                { new dalLDClassLibrary(muser).OptionHistory(Constants.STARTED, Constants.MASCOMPANYBULKUPDATE, (int)BRAVORIA.Constants.OperationID.NSEBSENORCOMPANYMasterBulkUpdate, "", "", "", 0, true); }
                new dalLDClassLibrary(muser).OptionHistory(Constants.INITIATEBULK, Constants.INITIATED + tcBulkUpdateOption + Constants.XMLExtn, (int)BRAVORIA.Constants.OperationID.OPTIONUPLOAD, "", "", "", 0, true);
                // The transaction is started before the upload; the upload itself is not part of
                // it.
                objOracleTransaction = ld.gcConn.BeginTransaction();

                // A blank source folder defaults to the download path; the folder and each file
                // name are joined by plain concatenation, so the folder needs its trailing
                // separator.
                if (string.IsNullOrWhiteSpace(tcSourcefile))
                    tcSourcefile = bllBase.getDownloadPath();

                // For NorBSEexchange, tcFileName is a semicolon list and every entry is uploaded.
                // The last entry containing "NRMASTER_BSE_PAN_" becomes the file passed to the
                // procedure, so "a.txt;NRMASTER_BSE_PAN_1.txt;" uploads two files and passes
                // "NRMASTER_BSE_PAN_1.txt". With no such entry, an empty name is passed.
                if (tcBulkUpdateOption == BRAVORIACommon.Constants.NorBSEexchange)
                {
                    char[] charSeparators = new char[] { ';' };
                    string[] tcfileanme = tcFileName.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string lcfnc in tcfileanme)
                    {
                        ftpservertransfer.WebRequestput.Serverfileupload(string.Empty, tcSourcefile + lcfnc, lcfnc, ld);
                        if (lcfnc.Contains("NRMASTER_BSE_PAN_"))
                            tcFileName1 = lcfnc;
                    }
                    tcFileName = tcFileName1;
                }
                else
                {
                    ftpservertransfer.WebRequestput.Serverfileupload(string.Empty, tcSourcefile + tcFileName, tcFileName, ld);
                }
                // Upload failures arrive through ld.gcErrormessage rather than as exceptions;
                // HasError turns them into a throw so the catch rolls back.
                lcErm = ld.gcErrormessage;
                if (ErrorHelper.HasError(lcErm))
                    throw new Exception(lcErm);

                newfilepath = tcOutputlocation.DirPath;

                // Any option not listed leaves strSql empty.
                switch (tcBulkUpdateOption)
                {
                    case BRAVORIACommon.Constants.NorNSEexchange:
                        #region
                        strSql = BRAVORIACommon.Constants.NorNSEProc;
                        #endregion 
                        break;
                    case BRAVORIACommon.Constants.NorBSEexchange:
                        #region
                        strSql = BRAVORIACommon.Constants.NorBSEProc;
                        #endregion 
                        break;
                    case BRAVORIACommon.Constants.NorMCXexchange:
                        #region

                        strSql = BRAVORIACommon.Constants.NorMCXProc;
                        #endregion 
                        break;
                    case BRAVORIACommon.Constants.NorNCDEX:
                        #region
                        strSql = BRAVORIACommon.Constants.NorNCDEXAPROC;
                        #endregion 
                        break;
                    case BRAVORIACommon.Constants.DEPOSITORY:
                        #region
                        strSql = BRAVORIACommon.Constants.PROCDEPOSITORY;
                        #endregion 
                        break;
                    case BRAVORIACommon.Constants.DEPOSITORYCONV:
                        #region
                        strSql = BRAVORIACommon.Constants.PROCDEPOSITORYCONV;
                        #endregion 
                        break;
                    case BRAVORIACommon.Constants.CLIENTBANK:                        
                        strSql = BRAVORIACommon.Constants.PROCCLIENTBANK;                        
                        break;
                    // Both PAN bulk options run the same procedure and differ only in the btsebi
                    // value passed below.
                    case Constants.NorBSEMasbulkupdatepan:
                        strSql = BRAVORIACommon.Constants.NorNSECUSTOMER;
                        break;
                    case Constants.NorBSECompanymasbulkupdatepan:
                        strSql = BRAVORIACommon.Constants.NorNSECUSTOMER;
                        break;
                    default:
                        strSql = string.Empty;
                        break;
                }

                OracleCommand cmd = ld.gcConn.CreateCommand();
                cmd.CommandText = strSql;
                // BindByName is left at its default of false, so parameters bind by position and
                // the order of the Add calls below must match the procedure's parameter order.
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = objOracleTransaction;
                cmd.Connection = ld.gcConn;

                // Gives 0 for NorBSEMasbulkupdatepan and 1 for every other option, including
                // NorBSECompanymasbulkupdatepan.
                int btsebi = tcBulkUpdateOption == Constants.NorBSEMasbulkupdatepan ? 0 : 1;
                if (strSql == BRAVORIACommon.Constants.netpositionupload || strSql == BRAVORIACommon.Constants.netpositionuploadasset)
                {
                    // For the net position procedures, the output message parameter is added
                    // first, ahead of CompanyCode.
                    OracleParameter vc_msg_return = new OracleParameter("vc_msg_return", OracleDbType.Char, 100);
                    vc_msg_return.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(vc_msg_return);
                }
                OracleParameter CompanyCode = new OracleParameter("CompanyCode", OracleDbType.Char, 10);
                cmd.Parameters.Add(CompanyCode).Value = muser.FirmNumber;

                if (strSql != BRAVORIACommon.Constants.netpositionuploadasset && strSql != BRAVORIACommon.Constants.netpositionupload)
                {
                    // FinancialYear is sent to every procedure except the two net position ones.
                    OracleParameter FinancialYear = new OracleParameter("FinancialYear", OracleDbType.Char, 9);
                    cmd.Parameters.Add(FinancialYear).Value = muser.FinancialYear;
                }
                OracleParameter FileName = new OracleParameter("FileName", OracleDbType.Char, 100);
                cmd.Parameters.Add(FileName).Value = tcFileName;

                OracleParameter FilePath = new OracleParameter("FilePath", OracleDbType.Char, 100);
                cmd.Parameters.Add(FilePath).Value = tcOutputlocation.DirPath;

                if (strSql == BRAVORIACommon.Constants.MCXAPROCMASTER || strSql == BRAVORIACommon.Constants.NorNCDEXAPROC)
                {
                    // The MCX and NCDEX procedures receive hrt_option fixed at 1 and none of the
                    // optional parameters below.
                    OracleParameter hrt_option = new OracleParameter("hrt_option", OracleDbType.Int32, 1);
                    cmd.Parameters.Add(hrt_option).Value = 1;
                }
                if (strSql != BRAVORIACommon.Constants.NorNCDEXAPROC && strSql != BRAVORIACommon.Constants.MCXAPROCMASTER)
                {
                    OracleParameter msg_option = new OracleParameter("msg_option", OracleDbType.NChar);
                    OracleParameter lndirectpayouts = new OracleParameter("lndirectpayout", OracleDbType.Char);
                    // NorBSEPAN receives only an empty lndirectpayout. NorNSECUSTOMER receives
                    // msg_option set to btsebi and then lndirectpayout from the argument. Other
                    // procedures receive neither.
                    if (strSql == BRAVORIACommon.Constants.NorBSEPAN)
                        cmd.Parameters.Add(lndirectpayouts).Value = string.Empty;
                    else if (strSql == BRAVORIACommon.Constants.NorNSECUSTOMER)
                    {
                        cmd.Parameters.Add(msg_option).Value = btsebi;
                        cmd.Parameters.Add(new OracleParameter("lndirectpayout", OracleDbType.NChar)).Value = lndirectpayout;
                    }
                }
                int x = cmd.ExecuteNonQuery();
                // Commit comes before the error description query, so procedure changes stay saved
                // even if that query fails.
                objOracleTransaction.Commit();
                lcErm = string.Empty;
                StringBuilder strSql3 = new StringBuilder();
                strSql3.Append(BRAVORIACommon.Constants.CPYERRDESC1);
                strSql3.Append(BRAVORIACommon.Constants.CPYERRDESC2);
                strSql3.Append(BRAVORIACommon.Constants.CPYERRDESC3);
                strSql3.Append(BRAVORIACommon.Constants.CPYERRDESC4);
                ld.moDataadapter = new OracleDataAdapter(strSql3.ToString(), ld.gcConn);
                ld.moDataadapter.Fill(dt);
                // The adapter's failures are also reported through ld.gcErrormessage and are
                // checked the same way as after the upload.
                lcErm = ld.gcErrormessage;
                if (ErrorHelper.HasError(lcErm))
                    throw new Exception(lcErm);
                return dt;
            }
            catch (Exception ex)
            {
                // The Connection check skips the rollback when the transaction no longer has a
                // connection.
                if (objOracleTransaction != null && objOracleTransaction.Connection != null)
                    objOracleTransaction.Rollback();
                cResult = BRAVORIACommon.Constants.MSGfail + ex.Message;
                // The raw message is appended to BulkCopyError.txt under the download path without
                // a line break.
                File.AppendAllText(bllBase.getDownloadPath() + "\\BulkCopyError.txt", ex.Message);                
                return null;
            }
            finally
            {
                DBConnection.Kill(ld);
            }
        }

        /// <summary>
        /// Writes each nominee row for its client in one transaction. Existing rows that match the
        /// client and the row's nominee serial are updated with an action code, then a new row is
        /// inserted whose serial is the client's current row count. OptionName is logged at the
        /// end, just before commit.
        /// </summary>
        public string ImportNomineeDetails(DataTable tblNomineeDtls,string OptionName)
        {
            string result = BRAVORIACommon.Constants.MSGfail;
            string strSql = string.Empty;
            string strnominee = string.Empty;
            OracleTransaction objOracleTransaction = null;
            objOracleTransaction = ld.gcConn.BeginTransaction();
            OracleCommand objOracleCommand = ld.gcConn.CreateCommand();
            objOracleCommand.CommandType = CommandType.Text;
            objOracleCommand.Transaction = objOracleTransaction;
            objOracleCommand.BindByName = true;
            try
            {
                int i = 1;
                strSql = string.Empty;
                string lcNomineeSerial = "";
                // Client codes are compared after Trim and PadRight(10), so "AB12" becomes "AB12"
                // followed by six spaces. An empty table throws here and the transaction is rolled
                // back.
                string lcOldClientUniqueCode = Convert.ToString(tblNomineeDtls.Rows[0]["CLIENTACCNUMBER"]).Trim().PadRight(10, ' ');

                // Starting at 1 forces action 1 for the first row whatever its client code; count
                // is reset to 0 on every pass.
                int count = 1;
                foreach (DataRow row in tblNomineeDtls.Rows)
                {
                    // The count runs on the transaction-bound command, so rows inserted earlier in
                    // this loop are included. A client with 2 existing rows and 2 incoming rows
                    // gets serials "2" and then "3".
                    string sqlserialcount = "SELECT TO_CHAR(COUNT(1)) SERIALNO FROM T3MCLIENTNOMINEE WHERE T3_CLIENTUNIQUECODE=:p_clientcode" +
                                             " AND T2_FIRMNUMBER=" + muser.FirmNumber + "";
                    objOracleCommand.Parameters.Clear();
                    objOracleCommand.CommandText = sqlserialcount;
                    objOracleCommand.Parameters.Add("p_clientcode", Convert.ToString(row["CLIENTACCNUMBER"]).Trim().PadRight(10, ' '));
                    DataSet dscount = new DataSet();
                    new OracleDataAdapter(objOracleCommand).Fill(dscount);
                   
                    // Tables[0] is the single result set of the count query; a COUNT query returns
                    // one row.
                    if (dscount != null && dscount.Tables[0].Rows.Count > 0)
                        lcNomineeSerial = Convert.ToString(dscount.Tables[0].Rows[0]["SERIALNO"]);


                    // The first row of each client gets action 1 and that client's later rows
                    // get action 2.
                    if (Convert.ToString(row["CLIENTACCNUMBER"]).Trim().PadRight(10, ' ') != lcOldClientUniqueCode || count == 1)
                    {
                        i = 1;
                        count = 0;
                    }
                    else
                    {
                        i = 2;
                        count = 0;
                    }
                    objOracleCommand.CommandText = "";

                    objOracleCommand.Parameters.Clear();
                    strSql = "";
                    strSql += "UPDATE T3MCLIENTNOMINEE";
                    // The action code and firm number are written into the SQL text, while the
                    // client code and serial are bound.
                    strSql = strSql + " SET T3MCH_ACTION='" + i.ToString() + "', T3MCH_ACTIONBY='" + muser.FirmNumber.Trim() + "'";
                    strSql += ",T3MCH_ACTIONDT=SYSDATE";
                    strSql = strSql + " WHERE T2_FIRMNUMBER=" + muser.FirmNumber + "";
                    strSql += " AND T3_CLIENTUNIQUECODE=:p_clientcode";
                    // Wrapping both sides in NVL with '***' lets a null serial in the table match
                    // a null or empty NOMINEE_SERIALNO from the row.
                    strSql += " AND NVL(T3_NOMINEESERIAL,'***')=NVL(:p_nomineeserial,'***')";
                    // The update and the insert below both use each row's own client code.
                    objOracleCommand.Parameters.Add("p_clientcode", Convert.ToString(row["CLIENTACCNUMBER"]).PadRight(10, ' '));
                    objOracleCommand.Parameters.Add("p_nomineeserial", Convert.ToString(row["NOMINEE_SERIALNO"]));

                    objOracleCommand.CommandText = strSql;
                    // The update uses the row's own NOMINEE_SERIALNO, whereas the insert below
                    // uses the count computed above.
                    int reult1 = objOracleCommand.ExecuteNonQuery();

                    objOracleCommand.Parameters.Clear();
                    strSql = "";
                    strSql += "INSERT INTO T3MCLIENTNOMINEE(";
                    strSql += "T3_CLIENTUNIQUECODE,T3MCH_ACTION,T3MCH_ACTIONBY,T3MCH_ACTIONDT,T2_FIRMNUMBER";
                    strSql += ",T3_NOMINEESERIAL,T3M_NOMINEE_NAME,T3M_GUARDIAN_NAME,T3M_RELATION";
                    strSql += ",T3M_PANNUMBER,T3M_ADD1,T3M_CITY,T3M_STATE,T3M_COUNTRY";
                    strSql += ",T3M_POSTALCODE,T3M_SHAREPERCENTAGE,T3M_BANK_ACC_NUM,T3M_EMAILID,T3M_MOBNO";
                    strSql += ",T3M_UID,T3M_BANK_NAME,T3M_BANK_BRNCH,T3M_DOB,T3M_GUARD_UID,T3M_GUARD_PANNO)";
                    strSql += " VALUES(";
                    strSql += ":p_clientcode,'" + i.ToString() + "','" + muser.FirmNumber.Trim() + "',SYSDATE," + muser.FirmNumber + "";
                    strSql += ",:p_nomineeserial";
                    strSql += ",:p_nomineename";
                    strSql += ",:p_guardianname";
                    strSql += ",:p_relation";

                    strSql += ",:p_pan";

                    strSql += ",:p_address";
                    strSql += ",:p_city";
                    strSql += ",:p_state";
                    strSql += ",:p_country";
                    strSql += ",:p_pincode";
                    strSql += ",:p_shareper";
                    strSql += ",:p_bankaccno";
                    strSql += ",:p_emailid";
                    strSql += ",:p_mobileno";
                    strSql += ",:p_aadhaar";
                    strSql += ",:p_bankname";
                    strSql += ",:p_branch";
                    // The date of birth must be in DD/MM/YYYY text form; any other format makes
                    // Oracle reject the insert and the whole import rolls back.
                    strSql += ",TO_DATE(:p_nomineedob,'DD/MM/YYYY')";
                    strSql += ",:p_guardianaadhar";
                    strSql += ",:p_guardianpan";
                    strSql += ")";
                    objOracleCommand.Parameters.Add("p_clientcode", Convert.ToString(row["CLIENTACCNUMBER"]).Trim().PadRight(10, ' '));
                    objOracleCommand.Parameters.Add("p_nomineeserial", lcNomineeSerial);
                    objOracleCommand.Parameters.Add("p_nomineename", Convert.ToString(row["NOMINEE_NAME"]));
                    objOracleCommand.Parameters.Add("p_guardianname", Convert.ToString(row["NOMINEE_GUARDIAN_NAME"]));
                    objOracleCommand.Parameters.Add("p_relation", Convert.ToString(row["RELATION"]));
                    objOracleCommand.Parameters.Add("p_pan", Convert.ToString(row["PAN"]));
                    // ADDRESS1 to ADDRESS3 are joined with no separator, so "12 Main" and "Rd"
                    // become "12 MainRd".
                    objOracleCommand.Parameters.Add("p_address", (!string.IsNullOrWhiteSpace(Convert.ToString(row["ADDRESS1"])) ? Convert.ToString(row["ADDRESS1"]) : "") + (!string.IsNullOrWhiteSpace(Convert.ToString(row["ADDRESS2"])) ? Convert.ToString(row["ADDRESS2"]) + "" : "") + (!string.IsNullOrWhiteSpace(Convert.ToString(row["ADDRESS3"])) ? Convert.ToString(row["ADDRESS3"]) + "" : ""));
                    objOracleCommand.Parameters.Add("p_city", (!string.IsNullOrWhiteSpace(Convert.ToString(row["CITY"])) ? Convert.ToString(row["CITY"]) + "" : ""));
                    objOracleCommand.Parameters.Add("p_state", Convert.ToString(row["STATE"]));
                    objOracleCommand.Parameters.Add("p_country", (!string.IsNullOrWhiteSpace(Convert.ToString(row["COUNTRY"])) ? Convert.ToString(row["COUNTRY"]) + "" : ""));
                    objOracleCommand.Parameters.Add("p_pincode", (!string.IsNullOrWhiteSpace(Convert.ToString(row["PINCODE"])) ? Convert.ToString(row["PINCODE"]) + "" : ""));
                    objOracleCommand.Parameters.Add("p_shareper", Convert.ToDouble(row["SHARE_PER"]).ToString());
                    objOracleCommand.Parameters.Add("p_bankaccno", Convert.ToString(row["BANK_ACCNO"]));
                    objOracleCommand.Parameters.Add("p_emailid", (!string.IsNullOrWhiteSpace(Convert.ToString(row["EMAILID"])) ? Convert.ToString(row["EMAILID"]) + "" : ""));
                    objOracleCommand.Parameters.Add("p_mobileno", Convert.ToString(row["MOBILENO"]));
                    objOracleCommand.Parameters.Add("p_aadhaar", (!string.IsNullOrWhiteSpace(Convert.ToString(row["AADHAAR"])) ? Convert.ToString(row["AADHAAR"]) + "" : ""));
                    objOracleCommand.Parameters.Add("p_bankname", (!string.IsNullOrWhiteSpace(Convert.ToString(row["BANKNAME"])) ? Convert.ToString(row["BANKNAME"]) + "" : ""));
                    objOracleCommand.Parameters.Add("p_branch", (!string.IsNullOrWhiteSpace(Convert.ToString(row["BRANCH"])) ? Convert.ToString(row["BRANCH"]) + "" : ""));
                    objOracleCommand.Parameters.Add("p_nomineedob", Convert.ToString(row["NOMINEE_DOB"]));
                    objOracleCommand.Parameters.Add("p_guardianaadhar", (!string.IsNullOrWhiteSpace(Convert.ToString(row["GUARDIAN_AADHAR"])) ? Convert.ToString(row["GUARDIAN_AADHAR"]) + "" : ""));
                    objOracleCommand.Parameters.Add("p_guardianpan", (!string.IsNullOrWhiteSpace(Convert.ToString(row["GUARDIAN_PAN"])) ? Convert.ToString(row["GUARDIAN_PAN"]) + "" : ""));
                    objOracleCommand.CommandText = strSql;
                    int result2 = objOracleCommand.ExecuteNonQuery();
                    // Saves the padded client code so the next row can tell whether it continues
                    // the same client.
                    lcOldClientUniqueCode = Convert.ToString(row["CLIENTACCNUMBER"]).Trim().PadRight(10, ' ');
                }
                
                new dalLDClassLibrary(muser).OptionHistory(Constants.OPTIONUPLOADENDED, Constants.FINAL + OptionName, (int)BRAVORIA.Constants.OperationID.OPTIONUPLOAD, "", "", "", 0, true);
                objOracleTransaction.Commit();
                objOracleCommand.Dispose();
                objOracleCommand = null;
                result = BRAVORIA.Constants.SUCCESS;

            }
            catch (Exception ex)
            {
                objOracleTransaction.Rollback();
                // A null reference message is replaced with a mapping error; every other error is
                // rethrown with its message only.
                if (ex.Message.StartsWith("Object reference not set to an instance of an object."))
                    throw new Exception("D № on MemberID Mapping is Missing or Incorrect");
                else
                    throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ld);
            }
            return result;

        }

        #endregion
    }
}
