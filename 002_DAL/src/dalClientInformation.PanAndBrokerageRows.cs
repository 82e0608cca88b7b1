/*
 * Records one PAN verification response as a row in S_PANVERIFICATION, reads the verification code
 * description table, and holds private helpers that append log text or turn DataRow results into
 * brokerage and SMS model objects. InsertPanVerification splits the response text into fixed
 * positions and binds them as named Oracle parameters on a connection opened for CurrUserObj.
 * GetPanVerificationCodeDescription instead goes through the shared _oLD helper and copies its
 * error text into the gcErrormessage field. The row mappers are static and share no state; each
 * reads columns by name through bllBase conversion helpers, mostly using column names from
 * BusConstants.
 */
using System;
using System.Data;
using System.Security;
using System.Text;
using Ldcommon;
using System.IO;
using Model;
using Oracle.ManagedDataAccess.Client;
using System.Linq;
using Microsoft.VisualBasic;

namespace DAL
{
    public partial class dalClientInformation
    {


        #region "Panverification"


        /// <summary>
        /// Splits the response on BusConstants.PAN_LEVEL_DIVIDER and inserts one row built from its
        /// first nine fields. Returns an empty string when the insert runs and the exception
        /// message when any step throws, so callers test the result for emptiness instead of
        /// catching.
        /// </summary>
        public string InsertPanVerification(string vPanVerificationResponce)
        {
            // Stays empty on success; only the catch block replaces it.
            string  functionReturnValue = string.Empty;

            try
            {
                string panverificationrspstring = vPanVerificationResponce;

                // StringSplitOptions.None keeps empty fields, so each value keeps its fixed
                // position even when blank. With nine or more pieces, indexes 0 to 8 are read and
                // any extra pieces are ignored. With eight pieces, reading index 8 throws
                // IndexOutOfRangeException, the catch returns its message, and nothing is
                // inserted.
                string[] panverificationresponsebankdetailsarray = panverificationrspstring.Split(new string[] { BusConstants.PAN_LEVEL_DIVIDER }, StringSplitOptions.None);

                if (( panverificationresponsebankdetailsarray != null) && panverificationresponsebankdetailsarray.Length > 0)
                {

                    // The PAN is taken untrimmed, unlike every other field below, and is stored in
                    // INTERNALREF.
                    string pan =panverificationresponsebankdetailsarray[0];
                    // The status stored is the BusConstants value, not a field from the response.
                    string panstatus = BusConstants.PAN_STATUS;
                    string applicantname = panverificationresponsebankdetailsarray[1].Trim();
                    string soapfault = panverificationresponsebankdetailsarray[2].Trim();
                    string transactionid = panverificationresponsebankdetailsarray[3].Trim();
                    string description = panverificationresponsebankdetailsarray[4].Trim();
                    string execptionflag = panverificationresponsebankdetailsarray[5].Trim();
                    string messagecode = panverificationresponsebankdetailsarray[6].Trim();
                    string lastupdateddate = panverificationresponsebankdetailsarray[7].Trim();
                    string messagedesc = panverificationresponsebankdetailsarray[8].Trim();

                    string connectionstring = string.Empty;

                    // Taken once before the connection opens and later bound to WORKSTATIONID as a
                    // Date value.
                    DateTime updateddateupdatetime = DateTime.Now;
                    DateTime? updateddatevalue = null;
                    // A blank or empty date leaves the parameter value null. A non-blank text that
                    // TryParse rejects still gets assigned, as the DateTime.MinValue that TryParse
                    // leaves in its out variable. The boolean result is not checked.
                    if (!string.IsNullOrWhiteSpace(lastupdateddate))
                    {
                        DateTime datevalue;
                       bool tryparsedate= DateTime.TryParse(lastupdateddate, out datevalue);
                       updateddatevalue = datevalue;
                    }

                    // The connection string depends on the current user object, so rows go to that
                    // user's database.
                    connectionstring = DBHelper.GetMyconn( CurrUserObj);

                    OracleConnection  oconn;
                    oconn = new OracleConnection(connectionstring);
                    // The using block closes and disposes the connection even when the insert
                    // throws, before the catch turns the error into the return text.
                    using (oconn)
                    {
                    oconn.Open();
                    string sqlstring;
                    OracleCommand cmd = new OracleCommand();
                    OracleParameter param =null;

                    sqlstring = "";
                    // Twelve columns are listed, but PAN_FINL_STATUS is the literal
                    // 'PANVERIFICATION', so eleven values are bound as parameters.
                    sqlstring = sqlstring + ("insert into S_PANVERIFICATION ( PAN_STATUS,PAN_VERIFICATION_ERR,PAN_FROM_SERVER,PAN_DESCRIPTION,PAN_ExceptionFlag,PAN_MESSAGECODE,PAN_LASTUPDATED_DATE,PAN_MESSAGE_DESCRIPTION,PAN_FINL_STATUS,SCROSSREF,WORKSTATIONID,INTERNALREF) VALUES ");
                    sqlstring = sqlstring + ("(:PAN_STATUS,:PAN_VERIFICATION_ERR,:PAN_FROM_SERVER,:PAN_DESCRIPTION,:PAN_ExceptionFlag,:PAN_MESSAGECODE,:PAN_LASTUPDATED_DATE,:PAN_MESSAGE_DESCRIPTION,'PANVERIFICATION',:SCROSSREF,:WORKSTATIONID,:INTERNALREF)");
                    cmd = new OracleCommand(sqlstring, oconn);
                    using (cmd)
                    {
                    // Binding by name matches each parameter to its :NAME placeholder, so the
                    // order of the Add calls below (SCROSSREF first) does not have to follow the
                    // VALUES list.
                    cmd.BindByName = true;

                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Varchar2;
                    param.ParameterName = "SCROSSREF";
                    // SCROSSREF receives the applicant name from position 1 of the response.
                    param.Value = applicantname;
                    cmd.Parameters.Add(param);

                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Varchar2;
                    param.ParameterName = "PAN_STATUS";
                    param.Value = panstatus;
                    cmd.Parameters.Add(param);

                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Varchar2;
                    param.ParameterName = "PAN_VERIFICATION_ERR";
                    param.Value = soapfault;
                    cmd.Parameters.Add(param);

                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Varchar2;
                    param.ParameterName = "PAN_FROM_SERVER";
                    // PAN_FROM_SERVER receives the transaction id from position 3.
                    param.Value = transactionid;
                    cmd.Parameters.Add(param);

                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Varchar2;
                    param.ParameterName = "PAN_DESCRIPTION";
                    param.Value = description;
                    cmd.Parameters.Add(param);

                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Varchar2;
                    param.ParameterName = "PAN_ExceptionFlag";
                    param.Value = execptionflag;
                    cmd.Parameters.Add(param);

                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Varchar2;
                    param.ParameterName = "PAN_MESSAGECODE";
                    param.Value = messagecode;
                    cmd.Parameters.Add(param);

                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Date;
                    param.ParameterName = "PAN_LASTUPDATED_DATE";
                    // Holds either null or the parsed date from the block above, typed as an
                    // Oracle DATE.
                    param.Value = updateddatevalue;
                    cmd.Parameters.Add(param);

                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Varchar2;
                    param.ParameterName = "PAN_MESSAGE_DESCRIPTION";
                    param.Value = messagedesc;
                    cmd.Parameters.Add(param);

                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Date;
                    param.ParameterName = "WORKSTATIONID";
                    param.Value = updateddateupdatetime;
                    cmd.Parameters.Add(param);

                    param = new OracleParameter();
                    param.OracleDbType = OracleDbType.Varchar2;
                    param.ParameterName = "INTERNALREF";
                    // INTERNALREF receives the untrimmed PAN from position 0.
                    param.Value = pan;
                    cmd.Parameters.Add(param);

                    // Inserts one row. Any database error, such as a value too long for its
                    // column, is caught below and returned as text.
                    cmd.ExecuteNonQuery();
                    }
                    }


                }




            }

            catch (Exception ex)
            {
                // The reason comes back in place of the empty success text, so the caller can
                // see that nothing was stored.
                functionReturnValue = ex.Message;
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Get PAN Verification CodeDescrition
        /// </summary>
        /// <returns></returns>
        public DataTable GetPanVerificationCodeDescription()
        {
            // This empty table is replaced by the result of Ld_Datatable.
            DataTable dt = new DataTable();
            StringBuilder csql = new StringBuilder();

            StringBuilder csql1 = csql.Append("Select VERIFICATION_CODE,VERIFICATION_AUTHENTICATION_CODE,VERIFICATION_DESC FROM S_VERIFICATION_CODEDESC_MAST ");
            // _oLD runs the query and reports failure through its own gcErrormessage field instead
            // of throwing. That text is copied to this class's field so callers can read it too.
            dt = _oLD.Ld_Datatable(csql.ToString());
            gcErrormessage = _oLD.gcErrormessage;
            // When ErrorHelper treats the copied text as an error, it is raised as an exception,
            // so a failed query never comes back as a table.
            if (ErrorHelper.HasErrorNoDet(gcErrormessage))
                throw new Exception(gcErrormessage);

            return dt;
        }

        #endregion

        /// <summary>
        /// Appends one line to Log.txt in the download folder. The StreamWriter is disposed after
        /// each call, so every message is flushed and the file is not held open between calls.
        /// </summary>
        private void LogMsg(string vMsg)
        {
            string filename = "Log.txt";
            // The file name is joined to getDownloadPath by plain string concatenation, so no
            // separator is added between them.
            string pathString = bllBase.getDownloadPath() + filename.ToString().Trim();
            // The true argument opens the file in append mode and creates it if it does not exist.
            using (StreamWriter sw = new StreamWriter(pathString, true))
            {
                sw.WriteLine(vMsg);
            }
        }

        #region "Bank Details"



        /// <summary>
        /// Returns true only for the combination Cdelbankflag true and Cdefault false. The other
        /// three combinations of the two flags return false.
        /// </summary>
        private static bool IsDefaultBank(BankDetailsSC Row)
        {
            if (Row.Cdelbankflag && !Row.Cdefault)
            {
                return true;
            }



            return false;
        }


        #endregion
        #region "Commission"


        /// <summary>
        /// Copies exchange, book type code, book type, product description and product code into a
        /// new object. Values go through bllBase.String and bllBase.Int32 rather than direct casts.
        /// The DataRow indexer throws ArgumentException if a named column is missing from the row's
        /// table.
        /// </summary>
        private static BrokMasterDetailSC BrokMasterDetailSC_FromDataRow(DataRow Row)
        {
            BrokMasterDetailSC objBrokMasterDetailSC = new BrokMasterDetailSC();
            objBrokMasterDetailSC.Cexchange = bllBase.String(Row[BusConstants.CEXCHANGE_COL]);
            objBrokMasterDetailSC.Cbooktypecode = bllBase.String(Row[BusConstants.CBOOKTYPECODE_COL]);
            objBrokMasterDetailSC.Cbooktype = bllBase.String(Row[BusConstants.CBOOKTYPE_COL]);
            objBrokMasterDetailSC.Cproddesc = bllBase.String(Row[BusConstants.CPRODDESC_COL]);
            objBrokMasterDetailSC.Nprodcode = bllBase.Int32(Row[BusConstants.NPRODCODE_COL]);
            return objBrokMasterDetailSC;
        }





        /// <summary>
        /// Fills only BrokCode and BrokName, reading the code from the NBROKCODE_COL column as a
        /// string.
        /// </summary>
        private static BrokCodeMasterSC BrokCodeMasterSC_fromDatarow(DataRow Row)
        {
            BrokCodeMasterSC objbrokcodemasterSC = new BrokCodeMasterSC();
            objbrokcodemasterSC.BrokCode = bllBase.String(Row[BusConstants.NBROKCODE_COL]);
            objbrokcodemasterSC.BrokName = bllBase.String(Row[BusConstants.vNAME_COL]);
            return objbrokcodemasterSC;
        }

        /// <summary>
        /// Reads the jobbing broker code and its valid-up-to date, together with the transaction
        /// number and product code that the other broker mappers also read.
        /// </summary>
        private static JobbingBrokSC JobbingBroksc_FromDataRow(DataRow Row)
        {
            JobbingBrokSC objJobbingBrokSc = new JobbingBrokSC();
            objJobbingBrokSc.Cexchange = bllBase.String(Row[BusConstants.CEXCHANGE_COL]);
            objJobbingBrokSc.Cbooktypecode = bllBase.String(Row[BusConstants.CBOOKTYPECODE_COL]);
            objJobbingBrokSc.BrokCode = bllBase.String(Row[BusConstants.CJOBBBROKCODE_COL]);
            objJobbingBrokSc.Dtjobvalidupto = bllBase.DateTime(Row[BusConstants.DTJOBVALIDUPTO_COL]);
            objJobbingBrokSc.NBroktransno = bllBase.Int32(Row[BusConstants.NBROKTRANSNO_COL]);
            objJobbingBrokSc.NProductcode = bllBase.Int32(Row[BusConstants.NPRODUCTCODE_COL]);
            return objJobbingBrokSc;
        }


        /// <summary>
        /// Reads the same five columns into the same type as BrokMasterDetailSC_FromDataRow.
        /// </summary>
        private static BrokMasterDetailSC BrokMasterDetail_FromDataRow(DataRow Row)
        {
            BrokMasterDetailSC objBrokMasterDetail = new BrokMasterDetailSC();
            objBrokMasterDetail.Cexchange = bllBase.String(Row[BusConstants.CEXCHANGE_COL]);
            objBrokMasterDetail.Cbooktypecode = bllBase.String(Row[BusConstants.CBOOKTYPECODE_COL]);
            objBrokMasterDetail.Cbooktype = bllBase.String(Row[BusConstants.CBOOKTYPE_COL]);
            objBrokMasterDetail.Cproddesc = bllBase.String(Row[BusConstants.CPRODDESC_COL]);
            objBrokMasterDetail.Nprodcode = bllBase.Int32(Row[BusConstants.NPRODCODE_COL]);
            return objBrokMasterDetail;
        }
        /// <summary>
        /// Same two columns and type as BrokCodeMasterSC_fromDatarow.
        /// </summary>
        private static BrokCodeMasterSC BrokCodeMaster_fromDatarow(DataRow Row)
        {
            BrokCodeMasterSC objbrokcodeMaster = new BrokCodeMasterSC();
            objbrokcodeMaster.BrokCode = bllBase.String(Row[BusConstants.NBROKCODE_COL]);
            objbrokcodeMaster.BrokName = bllBase.String(Row[BusConstants.vNAME_COL]);
            return objbrokcodeMaster;
        }

        /// <summary>
        /// Delivery counterpart of the jobbing mapper: it reads CDELVBROKCODE_COL and
        /// DTDELVVALIDUPTO_COL for the code and date.
        /// </summary>
        private static DeliveryBrokSC DeliveryBrok_FromDataRow(DataRow Row)
        {
            DeliveryBrokSC objDeliveryBrok = new DeliveryBrokSC();
            objDeliveryBrok.Cexchange = bllBase.String(Row[BusConstants.CEXCHANGE_COL]);
            objDeliveryBrok.Cbooktypecode = bllBase.String(Row[BusConstants.CBOOKTYPECODE_COL]);
            objDeliveryBrok.BrokCode = bllBase.String(Row[BusConstants.CDELVBROKCODE_COL]);
            objDeliveryBrok.Dtdelvalidupto = bllBase.DateTime(Row[BusConstants.DTDELVVALIDUPTO_COL]);
            objDeliveryBrok.NBroktransno = bllBase.Int32(Row[BusConstants.NBROKTRANSNO_COL]);
            objDeliveryBrok.NProductcode = bllBase.Int32(Row[BusConstants.NPRODUCTCODE_COL]);
            return objDeliveryBrok;
        }

        /// <summary>
        /// Same five columns as the other BrokMasterDetailSC mappers; only the casing of the name
        /// differs.
        /// </summary>
        private static BrokMasterDetailSC BrokMasterDetail_FromDatarow(DataRow Row)
        {
            BrokMasterDetailSC objBrokMasterDetail = new BrokMasterDetailSC();
            objBrokMasterDetail.Cexchange = bllBase.String(Row[BusConstants.CEXCHANGE_COL]);
            objBrokMasterDetail.Cbooktypecode = bllBase.String(Row[BusConstants.CBOOKTYPECODE_COL]);
            objBrokMasterDetail.Cbooktype = bllBase.String(Row[BusConstants.CBOOKTYPE_COL]);
            objBrokMasterDetail.Cproddesc = bllBase.String(Row[BusConstants.CPRODDESC_COL]);
            objBrokMasterDetail.Nprodcode = bllBase.Int32(Row[BusConstants.NPRODCODE_COL]);
            return objBrokMasterDetail;
        }

        /// <summary>
        /// Same code and name columns as the other BrokCodeMasterSC mappers.
        /// </summary>
        private static BrokCodeMasterSC BrokcodeMaster_fromDatarow(DataRow Row)
        {
            BrokCodeMasterSC objbrokcodemaster = new BrokCodeMasterSC();
            objbrokcodemaster.BrokCode = bllBase.String(Row[BusConstants.NBROKCODE_COL]);
            objbrokcodemaster.BrokName = bllBase.String(Row[BusConstants.vNAME_COL]);
            return objbrokcodemaster;
        }

        /// <summary>
        /// Turnover counterpart: it reads CTURNBROKCODE_COL and DTTURNVALIDUPTO_COL, along with
        /// exchange, book type, transaction number and product code.
        /// </summary>
        private static TurnoverBrokSC TurnOverBrok_fromDataRow(DataRow Row)
        {
            TurnoverBrokSC objTurnoverbrok = new TurnoverBrokSC();
            objTurnoverbrok.Cexchange = bllBase.String(Row[BusConstants.CEXCHANGE_COL]);
            objTurnoverbrok.Cbooktypecode = bllBase.String(Row[BusConstants.CBOOKTYPECODE_COL]);
            objTurnoverbrok.Cturnbrokcode = bllBase.String(Row[BusConstants.CTURNBROKCODE_COL]);
            objTurnoverbrok.Dtturnvalidupto = bllBase.DateTime(Row[BusConstants.DTTURNVALIDUPTO_COL]);
            objTurnoverbrok.NBroktransno = bllBase.Int32(Row[BusConstants.NBROKTRANSNO_COL]);
            objTurnoverbrok.NProductcode = bllBase.Int32(Row[BusConstants.NPRODUCTCODE_COL]);
            return objTurnoverbrok;
        }

        /// <summary>
        /// Same five columns and target type as the earlier BrokMasterDetailSC mappers.
        /// </summary>
        private static BrokMasterDetailSC BrokMasterDetail_Fromdatarow(DataRow Row)
        {
            BrokMasterDetailSC objBrokMasterDetail = new BrokMasterDetailSC();
            objBrokMasterDetail.Cexchange = bllBase.String(Row[BusConstants.CEXCHANGE_COL]);
            objBrokMasterDetail.Cbooktypecode = bllBase.String(Row[BusConstants.CBOOKTYPECODE_COL]);
            objBrokMasterDetail.Cbooktype = bllBase.String(Row[BusConstants.CBOOKTYPE_COL]);
            objBrokMasterDetail.Cproddesc = bllBase.String(Row[BusConstants.CPRODDESC_COL]);
            objBrokMasterDetail.Nprodcode = bllBase.Int32(Row[BusConstants.NPRODCODE_COL]);
            return objBrokMasterDetail;
        }

        /// <summary>
        /// Same two columns and target type as the earlier BrokCodeMasterSC mappers.
        /// </summary>
        private static BrokCodeMasterSC BrokCodeMasterr_fromdatarow(DataRow Row)
        {
            BrokCodeMasterSC objbrokcodemaster = new BrokCodeMasterSC();
            objbrokcodemaster.BrokCode = bllBase.String(Row[BusConstants.NBROKCODE_COL]);
            objbrokcodemaster.BrokName = bllBase.String(Row[BusConstants.vNAME_COL]);
            return objbrokcodemaster;
        }

        /// <summary>
        /// Carry-forward counterpart: it reads CBADLABROKCODE_COL and DTBADLAVALIDUPTO_COL into
        /// Cbadlabrokcode and Dtbadlavalidupto.
        /// </summary>
        private static CarryForwardBrokSC CarryForwardbrok_fromdataRow(DataRow Row)
        {
            CarryForwardBrokSC objCarryforwardbrok = new CarryForwardBrokSC();
            objCarryforwardbrok.Cexchange = bllBase.String(Row[BusConstants.CEXCHANGE_COL]);
            objCarryforwardbrok.Cbooktypecode = bllBase.String(Row[BusConstants.CBOOKTYPECODE_COL]);
            objCarryforwardbrok.Cbadlabrokcode = bllBase.String(Row[BusConstants.CBADLABROKCODE_COL]);
            objCarryforwardbrok.Dtbadlavalidupto = bllBase.DateTime(Row[BusConstants.DTBADLAVALIDUPTO_COL]);
            objCarryforwardbrok.NBroktransno = bllBase.Int32(Row[BusConstants.NBROKTRANSNO_COL]);
            objCarryforwardbrok.NProductcode = bllBase.Int32(Row[BusConstants.NPRODUCTCODE_COL]);
            return objCarryforwardbrok;
        }

        /// <summary>
        /// Same five columns and target type as the earlier BrokMasterDetailSC mappers.
        /// </summary>
        private static BrokMasterDetailSC BrokMasterdetail_Fromdatarow(DataRow Row)
        {
            BrokMasterDetailSC objBrokMasterDetail = new BrokMasterDetailSC();
            objBrokMasterDetail.Cexchange = bllBase.String(Row[BusConstants.CEXCHANGE_COL]);
            objBrokMasterDetail.Cbooktypecode = bllBase.String(Row[BusConstants.CBOOKTYPECODE_COL]);
            objBrokMasterDetail.Cbooktype = bllBase.String(Row[BusConstants.CBOOKTYPE_COL]);
            objBrokMasterDetail.Cproddesc = bllBase.String(Row[BusConstants.CPRODDESC_COL]);
            objBrokMasterDetail.Nprodcode = bllBase.Int32(Row[BusConstants.NPRODCODE_COL]);
            return objBrokMasterDetail;
        }
        /// <summary>
        /// Same two columns and target type as the earlier BrokCodeMasterSC mappers.
        /// </summary>
        private static BrokCodeMasterSC BrokCodeMasterSC_FromDatarow(DataRow Row)
        {
            BrokCodeMasterSC objbrokcodemaster = new BrokCodeMasterSC();
            objbrokcodemaster.BrokCode = bllBase.String(Row[BusConstants.NBROKCODE_COL]);
            objbrokcodemaster.BrokName = bllBase.String(Row[BusConstants.vNAME_COL]);
            return objbrokcodemaster;
        }

        /// <summary>
        /// Extra levies counterpart: it reads CCLIENTEXTRABROKCODE_COL and
        /// DTCLIENTEXTRAVALIDUPTO_COL. The product code goes to Nproductcode, with a lowercase p
        /// unlike the broker types.
        /// </summary>
        private static ExtraLeviesChargesSC ExtraLEviesCharges_FromDataRow(DataRow Row)
        {
            ExtraLeviesChargesSC objExtraLeviesCharges = new ExtraLeviesChargesSC();
            objExtraLeviesCharges.Cexchange = bllBase.String(Row[BusConstants.CEXCHANGE_COL]);
            objExtraLeviesCharges.Cbooktypecode = bllBase.String(Row[BusConstants.CBOOKTYPECODE_COL]);
            objExtraLeviesCharges.Clientextrabrokcode = bllBase.String(Row[BusConstants.CCLIENTEXTRABROKCODE_COL]);
            objExtraLeviesCharges.Dtclientextravalidupto = bllBase.DateTime(Row[BusConstants.DTCLIENTEXTRAVALIDUPTO_COL]);
            objExtraLeviesCharges.NBroktransno = bllBase.Int32(Row[BusConstants.NBROKTRANSNO_COL]);
            objExtraLeviesCharges.Nproductcode = bllBase.Int32(Row[BusConstants.NPRODUCTCODE_COL]);
            return objExtraLeviesCharges;
        }

        /// <summary>
        /// Fills only the report code and name; the other SmsDetailsSC members keep their default
        /// values. The column names are literals here, not BusConstants entries.
        /// </summary>
        private static SmsDetailsSC SmsDetailsSC_FromDataRow(DataRow Row)
        {
            SmsDetailsSC objSmsDetailsSc = new SmsDetailsSC();
            objSmsDetailsSc.Nreportcode = bllBase.String(Row["NREPORTCODE"]);
            objSmsDetailsSc.Creportname = bllBase.String(Row["CREPORTNAME"]);
            return objSmsDetailsSc;
        }

        /// <summary>
        /// Fills the report code and name plus the send flag, indicator and value, all converted to
        /// strings. A row used here must have all five columns.
        /// </summary>
        private static SmsDetailsSC SmsDetails_FromDataRow(DataRow Row)
        {
            SmsDetailsSC objSmsDetails = new SmsDetailsSC();
            objSmsDetails.Nreportcode = bllBase.String(Row["NREPORTCODE"]);
            objSmsDetails.Creportname = bllBase.String(Row["CREPORTNAME"]);
            objSmsDetails.Csendsms = bllBase.String(Row["CSENDSMS"]);
            objSmsDetails.Cindicator = bllBase.String(Row["CINDICATOR"]);
            // The VALUE column lands in Nvalue as a string, even though the member name starts
            // with N.
            objSmsDetails.Nvalue = bllBase.String(Row["VALUE"]);
            return objSmsDetails;
        }
        #endregion

    }

}
