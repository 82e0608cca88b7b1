/*
 * Saves brokerage code changes and extra-charge code changes for a list of clients through Oracle
 * stored procedures, with one transaction per save call. The constructor binds the instance to the
 * current user and prepares the LD holder, which supplies the connection both save methods use for
 * commands and transactions. Each save method first uploads the given file when the offset list
 * has rows, and that choice also sets the delete flag sent to the procedure. It then calls a
 * procedure for every row, or for every filled new code of a row in the brokerage case, commits,
 * and returns a status text. Errors raised inside the transaction come back as the exception's
 * message rather than as an exception, and LD is passed to DBConnection.Kill at the end of each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using System.Data.SqlClient;

namespace DAL
{
   public partial class dalBrokerageVariation : DalDispose
    {
        Database Db;
        /// <summary>
        /// Backing field for CurrUserObj; the attribute keeps it out of debugger variable windows
        /// so only the property is shown.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Model.modUser pCurrUserObj;
        /// <summary>
        /// Holds the Oracle connection (gcConn) that both save methods build commands and
        /// transactions on, plus the error text (gcErrormessage) read after a file upload.
        /// </summary>
        ldclasslibrary LD = null;
        /// <summary>
        /// Receives LD's error text right after an upload, so it reflects only the latest upload.
        /// </summary>
        string ErrorMsg = string.Empty;

        /// <summary>
        /// Stores the user first because the next two calls read CurrUserObj; the firm number and
        /// financial year sent to every procedure call also come from it.
        /// </summary>
        public dalBrokerageVariation(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            this.Db = DBHelper.GetDatabase(CurrUserObj);
            LD = new ldclasslibrary();
            // Must run before either save method, since both call CreateCommand and
            // BeginTransaction on LD.gcConn.
            DBConnection.Initconnection(CurrUserObj, LD,"");
        }

        #region "Property"
        public Model.modUser CurrUserObj
        {
            get
            {
                return this.pCurrUserObj;
            }
            set
            {
                this.pCurrUserObj = value;
            }
        }
        #endregion

        /// <summary>
        /// Writes each client's new jobbing, delivery, carry and turnover codes through
        /// PROC_BATE_BROKVARIATNINSERT, one call per filled code, all inside one transaction.
        /// Returns "Modification Successfully Saved." after commit, or the exception text if
        /// anything inside the try fails.
        /// </summary>
        public string SaveBrokVariatn(GetDirPath tcOutputlocation, modBrokerageVariation param, List<AllCode> listallcode, List<getClientlisttable> ListOffset = null, string filePath = "", string fileName = "")
        {
            OracleTransaction Trans = null;

           
            int SaveRemarks;
            // A non-empty offset list means the file is uploaded and NDELETERECORD is sent as 0; a
            // null or empty list skips the upload and sends 1.
            if (ListOffset != null && ListOffset.Count > 0)
            {
                SaveRemarks = 0;
                // The upload reports failure through LD.gcErrormessage rather than by throwing, so
                // the message is checked right after it.
                ftpservertransfer.WebRequestput.Serverfileupload("", filePath + fileName, fileName, LD);
                ErrorMsg = LD.gcErrormessage;
                // This throw happens before the try, so it reaches the caller as an exception
                // instead of a returned message, and the finally block does not run for it.
                if (ErrorHelper.HasError(ErrorMsg))
                    throw new System.Exception(ErrorMsg);
                ASCIIEncoding encoding = new ASCIIEncoding();
            }
            else
                SaveRemarks = 1;

            string lcReturnString = string.Empty;
            // Pass 0 of every row overwrites this value, so the starting value never reaches the
            // procedure on its own.
            string lcCodeType = "CJOB"; //DONT ALTER CODE TYPE
            // Stays 0, so NNEW is 0 on every call.
            int lnAll = 0;
            // Stays empty and is sent for CBROKVARIATIONREPORT, CPROCESSDT and CREPORTTYPE alike.
            string brokvariationreport = string.Empty;
            int ln = 0;
            // One command object is reused for every call; only its parameters are rebuilt each
            // pass.
            OracleCommand cmd = LD.gcConn.CreateCommand();
            try
            {
                // Every procedure call below joins this transaction, so no row is committed unless
                // all rows finish.
                Trans = LD.gcConn.BeginTransaction();

                for (int i = 0; i < listallcode.Count; i++)
                {
                    //Code culcation
                    ln = 0;
                    // ln counts the filled new codes of this row, from 0 to 4, and sets how many
                    // procedure calls the row gets; a row with all four blank gets none. The blank
                    // test matches the one used to choose the type, so each pass finds a code to
                    // send.
                    ln = string.IsNullOrWhiteSpace(listallcode[i].CNEWJOBBINGCODE) ? ln : ln + 1;
                    ln = string.IsNullOrWhiteSpace(listallcode[i].CNEWDELIVERYCODE) ? ln : ln + 1;
                    ln = string.IsNullOrWhiteSpace(listallcode[i].CNEWTURNCODE) ? ln : ln + 1;
                    ln = string.IsNullOrWhiteSpace(listallcode[i].CNEWCARRYCODE) ? ln : ln + 1;

                    // The type for pass j is the next non-blank code after the previous pass's
                    // type in the fixed order jobbing, delivery, carry, turnover. With all four
                    // filled, the passes send CJOB, CDEL, CCAR and CTUR. With only turnover
                    // filled, the single pass sends CTUR.
                    for (int j = 0; j < ln; j++)
                    {
                        //Code Type
                        if (j == 0)
                        {
                            if (!string.IsNullOrWhiteSpace(listallcode[i].CNEWJOBBINGCODE))
                                lcCodeType = "CJOB";
                            else if (!string.IsNullOrWhiteSpace(listallcode[i].CNEWDELIVERYCODE))
                                lcCodeType = "CDEL";
                            else if (!string.IsNullOrWhiteSpace(listallcode[i].CNEWCARRYCODE))
                                lcCodeType = "CCAR";
                            else if (!string.IsNullOrWhiteSpace(listallcode[i].CNEWTURNCODE))
                                lcCodeType = "CTUR";
                        }
                        if (j == 1)
                        {
                            if (lcCodeType == "CJOB" && !string.IsNullOrWhiteSpace(listallcode[i].CNEWDELIVERYCODE))
                                lcCodeType = "CDEL";
                            else if (lcCodeType != "CCAR" && !string.IsNullOrWhiteSpace(listallcode[i].CNEWCARRYCODE))
                                lcCodeType = "CCAR";
                            else if (!string.IsNullOrWhiteSpace(listallcode[i].CNEWTURNCODE))
                                lcCodeType = "CTUR";
                        }
                        if (j == 2)
                        {
                            if (lcCodeType == "CDEL" && !string.IsNullOrWhiteSpace(listallcode[i].CNEWCARRYCODE))
                                lcCodeType = "CCAR";
                            else if (!string.IsNullOrWhiteSpace(listallcode[i].CNEWTURNCODE))
                                lcCodeType = "CTUR";
                        }
                        if (j == 3)
                            if (!string.IsNullOrWhiteSpace(listallcode[i].CNEWTURNCODE))
                                lcCodeType = "CTUR";

                        // Clearing is needed because the command is reused. ODP.NET binds
                        // parameters by position unless BindByName is set, which this code does
                        // not do, so the order of the Add calls below must match the procedure's
                        // parameter order.
                        cmd.Parameters.Clear();
                        cmd.CommandText = "PROC_BATE_BROKVARIATNINSERT";
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Transaction = Trans;

                        // Sp Parameter sent
                        //Firm
                        cmd.Parameters.Add(new OracleParameter("PARAM_CFIRM_CODE", OracleDbType.Char, CurrUserObj.FirmNumber.Trim(), ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("PARAM_CYEAR_CODE", OracleDbType.Char, CurrUserObj.FinancialYear, ParameterDirection.Input));
                        // 0 when an offset list was given, 1 otherwise, as chosen before the
                        // transaction.
                        cmd.Parameters.Add(new OracleParameter("NDELETERECORD", OracleDbType.Int16, SaveRemarks, ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("NNEW", OracleDbType.Int16, lnAll, ParameterDirection.Input));

                        //From Main Form
                        OracleParameter ocffilename = cmd.Parameters.Add(new OracleParameter("CFILENAME", OracleDbType.Char, "", ParameterDirection.Input));
                        OracleParameter ocdirpath = cmd.Parameters.Add(new OracleParameter("CDIRPATH", OracleDbType.Char, "", ParameterDirection.Input));
                        OracleParameter ocbrokvariationreport = cmd.Parameters.Add(new OracleParameter("CBROKVARIATIONREPORT", OracleDbType.Char, brokvariationreport, ParameterDirection.Input));
                        OracleParameter ocprocessdt = cmd.Parameters.Add(new OracleParameter("CPROCESSDT", OracleDbType.Char, brokvariationreport, ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("CREPORTTYPE", OracleDbType.Char, brokvariationreport, ParameterDirection.Input));


                        //Single Access
                        cmd.Parameters.Add(new OracleParameter("NENTIREPRODUCTS", OracleDbType.Int16, param.nentireproducts, ParameterDirection.Input));
                        // The product code is sent only when nentireproducts is 0. For example,
                        // nentireproducts 1 with nProductCodevalue 5 sends 0.
                        cmd.Parameters.Add(new OracleParameter("NPRODUCTCODE", OracleDbType.Int16, param.nentireproducts == 0 ? param.nProductCodevalue : 0, ParameterDirection.Input));
                        // Formatting to day-month-year and parsing back drops the time part, so a
                        // value with a time of day arrives as midnight of the same day; both steps
                        // use the current culture.
                        cmd.Parameters.Add(new OracleParameter("DOLDEXPIRYDT", OracleDbType.Date, Convert.ToDateTime(param.dOldExpirydt.ToString("dd-MMM-yyyy")), ParameterDirection.Input));
                        // Client and group codes come from the row, and stay the same for every
                        // pass of that row.
                        cmd.Parameters.Add(new OracleParameter("CCLIENTCODE", OracleDbType.Char, listallcode[i].Code, ParameterDirection.Input));
                        cmd.Parameters.Add(new OracleParameter("CGROUPCODE", OracleDbType.Char, listallcode[i].GROUPCODE, ParameterDirection.Input));


                        //New Code
                        if (lcCodeType == "CJOB")
                        {
                            cmd.Parameters.Add(new OracleParameter("CNEWCODE", OracleDbType.Char, listallcode[i].CNEWJOBBINGCODE, ParameterDirection.Input));
                        }
                        else if (lcCodeType == "CDEL")
                            cmd.Parameters.Add(new OracleParameter("CNEWCODE", OracleDbType.Char, listallcode[i].CNEWDELIVERYCODE, ParameterDirection.Input));
                        else if (lcCodeType == "CCAR")
                            cmd.Parameters.Add(new OracleParameter("CNEWCODE", OracleDbType.Char, listallcode[i].CNEWCARRYCODE, ParameterDirection.Input));
                        else
                            cmd.Parameters.Add(new OracleParameter("CNEWCODE", OracleDbType.Char, listallcode[i].CNEWTURNCODE, ParameterDirection.Input));


                        // The type tells the procedure which of the four code kinds CNEWCODE and
                        // the old code refer to.
                        cmd.Parameters.Add(new OracleParameter("CODETYPE", OracleDbType.Char, lcCodeType, ParameterDirection.Input));

                        // The old code pair follows the same type. COLDBROKTYPE is 0 when the
                        // matching old code is filled and 1 when it is blank, and COLDBROKCODE is
                        // then that code or an empty string. For example, a whitespace-only old
                        // delivery code sends 1 and an empty string.
                        if (lcCodeType == "CJOB")
                        {
                            OracleParameter ocoldbroktype = cmd.Parameters.Add(new OracleParameter("COLDBROKTYPE", OracleDbType.Int32, !(string.IsNullOrWhiteSpace(listallcode[i].COLDJOBBINGCODE)) ? 0 : 1, ParameterDirection.Input));
                            OracleParameter ocoldbrokcode = cmd.Parameters.Add(new OracleParameter("COLDBROKCODE", OracleDbType.Char, !(string.IsNullOrWhiteSpace(listallcode[i].COLDJOBBINGCODE)) ? listallcode[i].COLDJOBBINGCODE : string.Empty, ParameterDirection.Input));

                        }
                        else if (lcCodeType == "CDEL")
                        {
                            OracleParameter ocoldbroktype = cmd.Parameters.Add(new OracleParameter("COLDBROKTYPE", OracleDbType.Int32, !(string.IsNullOrWhiteSpace(listallcode[i].COLDDELIVERYCODE)) ? 0 : 1, ParameterDirection.Input));
                            OracleParameter ocoldbrokcode = cmd.Parameters.Add(new OracleParameter("COLDBROKCODE", OracleDbType.Char, !(string.IsNullOrWhiteSpace(listallcode[i].COLDDELIVERYCODE)) ? listallcode[i].COLDDELIVERYCODE : string.Empty, ParameterDirection.Input));

                        }
                        else if (lcCodeType == "CCAR")
                        {
                            OracleParameter ocoldbroktype = cmd.Parameters.Add(new OracleParameter("COLDBROKTYPE", OracleDbType.Int32, !(string.IsNullOrWhiteSpace(listallcode[i].COLDCARRYCODE)) ? 0 : 1, ParameterDirection.Input));
                            OracleParameter ocoldbrokcode = cmd.Parameters.Add(new OracleParameter("COLDBROKCODE", OracleDbType.Char, !(string.IsNullOrWhiteSpace(listallcode[i].COLDCARRYCODE)) ? listallcode[i].COLDCARRYCODE : string.Empty, ParameterDirection.Input));

                        }
                        else
                        {
                            OracleParameter ocoldbroktype = cmd.Parameters.Add(new OracleParameter("COLDBROKTYPE", OracleDbType.Int32, !(string.IsNullOrWhiteSpace(listallcode[i].COLDTURNCODE)) ? 0 : 1, ParameterDirection.Input));
                            OracleParameter ocoldbrokcode = cmd.Parameters.Add(new OracleParameter("COLDBROKCODE", OracleDbType.Char, !(string.IsNullOrWhiteSpace(listallcode[i].COLDTURNCODE)) ? listallcode[i].COLDTURNCODE : string.Empty, ParameterDirection.Input));
                        }

                        //For combined process
                        OracleParameter ocdocname = cmd.Parameters.Add(new OracleParameter("PARAM_DOC_NAME", OracleDbType.Varchar2, fileName, ParameterDirection.Input));
                        // The output directory goes to REPORTDATA here, while the extra-charge
                        // method sends it as PARAM_DOC_PATH.
                        OracleParameter ocreportData = cmd.Parameters.Add(new OracleParameter("REPORTDATA", OracleDbType.Char, tcOutputlocation.DirPath, ParameterDirection.Input));
                  

                        // The row count is not checked, so only an exception stops the loop.
                        int iresult = cmd.ExecuteNonQuery();
                        // Overwritten after commit, so the caller never sees this value.
                        lcReturnString = "Success";
                        //<-------------------End of Procedure call for Modification End process---------------->//
                    }
                }

                // Commit runs once, after every row and pass has executed.
                Trans.Commit();
                lcReturnString = "Modification Successfully Saved.";
                Trans.Dispose();
                return lcReturnString;
            }
            catch (Exception ex)
            {
                // Failures inside the try return the message text, so callers tell success from
                // failure by comparing the returned string.
                return ex.Message.ToString();
            }
            finally
            {
                // Runs on success and on failure alike, after the return value has been computed.
                DBConnection.Kill(LD);
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// Writes one extra-charge change per row through PROC_BATE_EXTRAVARIATNINSERT inside one
        /// transaction, using only the jobbing code fields, plus category and state filters.
        /// Returns "Extra Charges Modification Successfully Saved." after commit, or the exception
        /// text.
        /// </summary>
        public string SaveExtraVariatn(GetDirPath tcOutputlocation, modBrokerageVariation param, List<AllCode> listextracode, List<getClientlisttable> ListOffset = null, string filePath = "", string fileName = "")
        {
            OracleTransaction Trans = null;
           
            int SaveRemarks;
            // Same rule as the brokerage save: a non-empty offset list uploads the file and sends
            // NDELETERECORD 0, otherwise 1 with no upload; an upload error throws before the try.
            if (ListOffset != null && ListOffset.Count > 0)
            {
                SaveRemarks = 0;
                ftpservertransfer.WebRequestput.Serverfileupload("", filePath + fileName, fileName, LD);
                ErrorMsg = LD.gcErrormessage;
                if (ErrorHelper.HasError(ErrorMsg))
                    throw new System.Exception(ErrorMsg);
                ASCIIEncoding encoding = new ASCIIEncoding();
            }
            else
                SaveRemarks = 1;
            DbCommand cmd = null;
            string lcReturnString = string.Empty;
            int lnAll = 0;

            // Reused for every row, with its parameter list rebuilt each time.
            OracleCommand OCmd = LD.gcConn.CreateCommand();
            try
            {
                Trans = LD.gcConn.BeginTransaction();

                // Exactly one procedure call per row, with no split by code type, so an empty list
                // commits without any calls.
                for (int i = 0; i < listextracode.Count; i++)
                {
                    // Parameters are bound by position, as in the brokerage save, so the Add order
                    // below must match the procedure; these are sent as Varchar2 where the
                    // brokerage save uses Char.
                    OCmd.Parameters.Clear();
                    OCmd.CommandText = "PROC_BATE_EXTRAVARIATNINSERT";
                    OCmd.CommandType = CommandType.StoredProcedure;
                    OCmd.Transaction = Trans;

                    // write sp parameters

                    OCmd.Parameters.Add(new OracleParameter("PARAM_CFIRM_CODE", OracleDbType.Varchar2, CurrUserObj.FirmNumber.Trim(), ParameterDirection.Input));
                    OCmd.Parameters.Add(new OracleParameter("PARAM_CYEAR_CODE", OracleDbType.Varchar2, CurrUserObj.FinancialYear, ParameterDirection.Input));
                    OCmd.Parameters.Add(new OracleParameter("NDELETERECORD", OracleDbType.Int16, SaveRemarks, ParameterDirection.Input));
                    OCmd.Parameters.Add(new OracleParameter("NNEW", OracleDbType.Int16, lnAll, ParameterDirection.Input));

                    //From Main Form
                    OracleParameter ploffile = OCmd.Parameters.Add(new OracleParameter("CFILENAME", OracleDbType.Varchar2, "", ParameterDirection.Input));
                    OracleParameter plodir = OCmd.Parameters.Add(new OracleParameter("CDIRPATH", OracleDbType.Varchar2, "", ParameterDirection.Input));
                    OracleParameter plobroktype = OCmd.Parameters.Add(new OracleParameter("CBROKTYPE", OracleDbType.Varchar2, "", ParameterDirection.Input));
                    OCmd.Parameters.Add(new OracleParameter("CPROCESSDT", OracleDbType.Varchar2, "", ParameterDirection.Input));
                    OracleParameter plobrokcode = OCmd.Parameters.Add(new OracleParameter("CBROKCODE", OracleDbType.Varchar2, "", ParameterDirection.Input));
                    //Report

                    //Group & Full firm modification button Code
                    OracleParameter plnvaluee = OCmd.Parameters.Add(new OracleParameter("NENTIREPRODUCTS", OracleDbType.Int16, param.nentireproducts, ParameterDirection.Input));
                    // Same rule as the brokerage save: the product code is sent only when
                    // nentireproducts is 0, otherwise 0.
                    OracleParameter plncount = OCmd.Parameters.Add(new OracleParameter("NPRODUCTCODE", OracleDbType.Int16, param.nentireproducts == 0 ? param.nProductCodevalue : 0, ParameterDirection.Input));
                    OCmd.Parameters.Add(new OracleParameter("DOLDEXPIRYDT", OracleDbType.Date, Convert.ToDateTime(param.dOldExpirydt.ToString("dd-MMM-yyyy")), ParameterDirection.Input));

                    OCmd.Parameters.Add(new OracleParameter("CCLIENTCODE", OracleDbType.Varchar2, listextracode[i].Code, ParameterDirection.Input));
                    // The row's BookType is sent as the category, so the same client code can be
                    // sent again under a different category.
                    OCmd.Parameters.Add(new OracleParameter("CCATEGORY", OracleDbType.Varchar2, listextracode[i].BookType, ParameterDirection.Input));
                    OCmd.Parameters.Add(new OracleParameter("CGROUPCODE", OracleDbType.Varchar2, listextracode[i].GROUPCODE, ParameterDirection.Input));
                    // The new code always comes from CNEWJOBBINGCODE, whatever other new codes the
                    // row holds.
                    OCmd.Parameters.Add(new OracleParameter("CNEWCODE", OracleDbType.Varchar2, listextracode[i].CNEWJOBBINGCODE, ParameterDirection.Input));

                    //Single Access

                    OCmd.Parameters.Add(new OracleParameter("NENTIRESTATE", OracleDbType.Int16, param.nentirestate, ParameterDirection.Input));
                    // The state is sent only when nentirestate is 0; any other value sends an
                    // empty string together with that flag.
                    OCmd.Parameters.Add(new OracleParameter("CSTATE", OracleDbType.Varchar2, (param.nentirestate == 0 ? param.cstate : string.Empty), ParameterDirection.Input));


                    //For old code

                    OracleParameter ploldcodestatus = OCmd.Parameters.Add(new OracleParameter("COLDBROKTYPE", OracleDbType.Int16, !(string.IsNullOrWhiteSpace(listextracode[i].COLDJOBBINGCODE)) ? 0 : 1, ParameterDirection.Input));
                    // Paired with COLDBROKTYPE above: a filled old jobbing code sends type 0 and
                    // the code, while a blank one sends type 1 and an empty string.
                    OracleParameter plcodeexist = OCmd.Parameters.Add(new OracleParameter("COLDBROKCODE", OracleDbType.Varchar2, !(string.IsNullOrWhiteSpace(listextracode[i].COLDJOBBINGCODE)) ? listextracode[i].COLDJOBBINGCODE : string.Empty, ParameterDirection.Input));
                    //For combined process
                    OracleParameter plocomreportname = OCmd.Parameters.Add(new OracleParameter("PARAM_DOC_NAME", OracleDbType.Varchar2, fileName, ParameterDirection.Input));
                    // The file name and output directory go with every row, so each call carries
                    // the same document details.
                    OracleParameter plocomreportpath = OCmd.Parameters.Add(new OracleParameter("PARAM_DOC_PATH", OracleDbType.Varchar2, tcOutputlocation.DirPath, ParameterDirection.Input));

                    int iresult = OCmd.ExecuteNonQuery();
                }

                // Commit follows the last row, so the whole list is saved as one unit.
                Trans.Commit();
                lcReturnString = "Extra Charges Modification Successfully Saved.";
                Trans.Dispose();
                return lcReturnString;
            }
            catch (Exception ex)
            {
                // As in the brokerage save, errors after the upload step come back as message
                // text, not as an exception.
                return ex.Message.ToString();
            }
            finally
            {
                // Runs whether the save committed or failed, once the return value is set.
                DBConnection.Kill(LD);
                if (cmd != null)
                    cmd.Dispose();
            }
        }
    }

}
