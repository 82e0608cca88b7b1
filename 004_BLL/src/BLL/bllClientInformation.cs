/*
 * Saves client master records and reads client details for one user by handing the work to the
 * client-information data layer. The save path reads a compressed, serialized upload file from the
 * download folder. It unpacks the file into a fixed-order list of section objects, passes that
 * list to the data layer, and logs and rethrows any failure. The read paths look up a client's
 * codes, query the data layer and return the rows compressed. They share one data-layer field that
 * each method creates and releases in its own finally block, so these calls must not overlap on
 * one instance.
 */
using BLL;
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.IO;

namespace BLL
{
    /// <summary> 
    /// BLL for Client Information 
    /// </summary> 
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// User context set by the constructor; every data-layer object this class creates is built
        /// with it.
        /// </summary>
        private modUser currUserObj;
        /// <summary>
        /// Holds at most one data-layer object at a time. The read methods assign it, use it and
        /// release it in finally, so it is null between calls.
        /// </summary>
        private DAL.dalClientInformation clientInfoDal = null;

        public bllClientInformation(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private modUser CurrUserObj
        {
            get
            {
                return currUserObj;
            }
            set
            {
                currUserObj = value;
            }
        }

        /// <summary>
        /// The null check makes a second call, or a call when nothing was created, do nothing.
        /// Clearing the field stops later code from reaching an already disposed object.
        /// </summary>
        private void ReleaseDal()
        {
            if (clientInfoDal != null)
            {
                clientInfoDal.Dispose();
                clientInfoDal = null;
            }
        }

        #region Client_Master_Save

        /// <summary>
        /// Method for Save/Update User Request
        /// </summary>
        public string ClientMasterUpdate(string FileName, string UserAction, bool IsInstitutionMaster)
        {
            // The history title joins the success text, a word for the action and the closing
            // text. Add and Edit get their own word; every other action, SingleSave included, gets
            // the bulk-upload word.
            string Title = Convert.ToString(DynamicLib.Get(/*CLI ENTITY SAVE SUCCESS*/"26264"));
            string UserActionDone;
            if (UserAction == DatabaseActions.Add)
            {
                UserActionDone = Convert.ToString(DynamicLib.Get(/*ADD*/"1591"));
            }
            else if (UserAction == DatabaseActions.Edit)
            {
                UserActionDone = Convert.ToString(DynamicLib.Get(/*EDIT*/"1593"));
            }
            else
            {
                UserActionDone = Convert.ToString(DynamicLib.Get(/*BULK UPLOAD*/"26760"));
            }
            Title = Title + UserActionDone +Convert.ToString(DynamicLib.Get(/*SUCCESSFULLY.*/"15702"));
            int EventSlno = /*CLIENT ENTITY*/37;
            // The history entry is written before the upload file is read, so it is recorded even
            // when reading or saving fails afterwards.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(Convert.ToString(DynamicLib.Get(/*Client entity log*/"26761")), Title, EventSlno, Convert.ToString(DynamicLib.Get(/*ENTITY*/"11423")), "", "", 0, true, 1);

            // For a single save, a file named after the SingleSave action in the download folder,
            // if present, is used in place of the given file name.
            if (UserAction == DatabaseActions.SingleSave && File.Exists(bllBase.getDownloadPath("", false) + DatabaseActions.SingleSave))
                FileName = DatabaseActions.SingleSave;

            // Reading, decompressing and deserializing happen outside the try block, so failures
            // here propagate without the server log entry below. A payload that is not a
            // List<ListContainer> leaves list null through the as cast.
            byte[] CompressedbyteArray = Compressor.ConvertFileToByteArr(bllBase.getDownloadPath("", false) + FileName);
            byte[] DecompressbyteArray = Compressor.getUncompressByteArray(CompressedbyteArray, "");
            List<ListContainer> list = Serialization.Server.Deserialize(DecompressbyteArray) as List<ListContainer>;

            List<object> objlist = new List<object>();
            string Result = string.Empty;

            try
            {
                // A single save carries one section only: a ClientInformationSC at index 0.
                if (UserAction == DatabaseActions.SingleSave)
                {
                    objlist.Add(Serialization.Server.Deserialize(list[0].ListItem) as ClientInformationSC);
                }
                else
                {
                    // Other actions need at least 45 sections, at indices 0 to 44. A section of
                    // the wrong type becomes null through the as cast, and a shorter list throws,
                    // which the catch logs and rethrows. objlist keeps this order, so inserting or
                    // moving a section shifts every later position handed to the data layer.
                    objlist.Add(Serialization.Server.Deserialize(list[0].ListItem) as KraClientDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[1].ListItem) as KraClientDetailsIISC);
                    objlist.Add(Serialization.Server.Deserialize(list[2].ListItem) as List<BankDetailsSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[3].ListItem) as List<DPDetailsSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[4].ListItem) as BankandDpOtherDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[5].ListItem) as BillDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[6].ListItem) as List<JobbingBrokSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[7].ListItem) as List<DeliveryBrokSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[8].ListItem) as List<TurnoverBrokSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[9].ListItem) as List<CarryForwardBrokSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[10].ListItem) as List<ExtraLeviesChargesSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[11].ListItem) as ExtraChargesSC);
                    objlist.Add(Serialization.Server.Deserialize(list[12].ListItem) as ClientInformationSC);
                    objlist.Add(Serialization.Server.Deserialize(list[13].ListItem) as ExtraDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[14].ListItem) as List<getReferenceMasterSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[15].ListItem) as List<ContractParameterSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[16].ListItem) as InstitutionalParameterSC);
                    objlist.Add(Serialization.Server.Deserialize(list[17].ListItem) as MinorandNomineeDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[18].ListItem) as MinorGuardianDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[19].ListItem) as List<OtherIncomeDetailsSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[20].ListItem) as OtherDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[21].ListItem) as List<SegmentActivationDetailsSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[22].ListItem) as List<ProductActivationDetailsSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[23].ListItem) as List<RemissierDetailSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[24].ListItem) as List<RemissierExchDetailSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[25].ListItem) as List<SmsDetailsSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[26].ListItem) as UserdefinedDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[27].ListItem) as getGroupMasterSC);
                    objlist.Add(Serialization.Server.Deserialize(list[28].ListItem) as WapServiceDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[29].ListItem) as RemissierDetail1SC);
                    objlist.Add(Serialization.Server.Deserialize(list[30].ListItem) as ClientAccessPasswordSC);
                    objlist.Add(Serialization.Server.Deserialize(list[31].ListItem) as SejointHolderDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[32].ListItem) as ThirdJointHolderDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[33].ListItem) as FatcaDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[34].ListItem) as FatcaDetailsISC);
                    objlist.Add(Serialization.Server.Deserialize(list[35].ListItem) as SecondHolderFatcaDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[36].ListItem) as ThirdHolderFatcaDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[37].ListItem) as NonIndFatcaDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[38].ListItem) as CentralKycDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[39].ListItem) as List<CommodityitemsSC>);
                    objlist.Add(Serialization.Server.Deserialize(list[40].ListItem) as SecondndNomineeDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[41].ListItem) as SecondGuardiandetail);
                    objlist.Add(Serialization.Server.Deserialize(list[42].ListItem) as ThirdNomineeDetailsSC);
                    objlist.Add(Serialization.Server.Deserialize(list[43].ListItem) as ThirdGuardiandetails);
                    objlist.Add(Serialization.Server.Deserialize(list[44].ListItem) as ClientguardianSC);
                }
                // The data layer reports problems in the returned string as well as by throwing;
                // that string is checked after the finally block.
                Result = new DAL.dalClientInformation(CurrUserObj).ClientMasterUpdate(objlist, UserAction, IsInstitutionMaster);
            }
            catch (Exception ex)
            {
                // Logs the message with the stack trace, then throws a new exception that carries
                // only the message.
                bllBase.WriteLog(Convert.ToString(DynamicLib.Get(/*SERVER_ISSUE*/"2249")), ex.Message + Convert.ToString(DynamicLib.Get(/*#* Details -*/"9491")) + ex.StackTrace, Convert.ToString(DynamicLib.Get(/*LOG_IT_SERVER*/"13408")), true, true);
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on success and on failure, so the section list is dropped either way.
                objlist.Clear();
                objlist = null;
            }

            string setError = string.Empty;
            // A null result skips the check and returns an empty string. Otherwise
            // ErrorHelper.HasError decides; on error the raw result is logged and an exception
            // carrying the extracted message is thrown.
            if (Result != null)
            {
                if (DAL.ErrorHelper.HasError(Result, out setError))
                {
                    bllBase.WriteLog(Convert.ToString(DynamicLib.Get(/*SERVER_ISSUE*/"2249")), Result + Convert.ToString(DynamicLib.Get(/*# Details -> Message*/"17678")) + setError, Convert.ToString(DynamicLib.Get(/*LOG_IT_SERVER*/"13408")), true, true);
                    throw new Exception(setError);
                }

            }
            // Reached only when no error was found: this is whatever HasError left in setError, or
            // empty when the result was null.
            return setError;
        }
        #endregion

        #region getClientCode
        /// <summary>
        /// Returns the first three columns of the first matching row as the out values: a row (A,
        /// B, C) gives ExchangeCode A, InstCode B and TermCode C. A blank or whitespace code skips
        /// the query and returns three empty strings. A code with no rows throws the
        /// invalid-client-code message. The shared data-layer field is created here and released in
        /// finally, even when nothing is queried.
        /// </summary>
        private void LoadClientCodeDetails(int IsProspects, string ClientCode, out string ExchangeCode, out string InstCode, out string TermCode)
        {
            DataTable dt = new DataTable();
            ExchangeCode = string.Empty;
            InstCode = string.Empty;
            TermCode = string.Empty;

            clientInfoDal = new DAL.dalClientInformation(CurrUserObj);

            try
            {
                if (!string.IsNullOrWhiteSpace(ClientCode))
                {
                    dt = clientInfoDal.getClientCode(ClientCode);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Only the first row is read when several match.
                        ExchangeCode = dt.Rows[0][0].ToString();
                        InstCode = dt.Rows[0][1].ToString();
                        TermCode = dt.Rows[0][2].ToString(); ;
                    }
                    else
                        throw new Exception(Convert.ToString(DynamicLib.Get(/*INVALID_CLIENT_CODE*/"23828")));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDal();
            }
        }
        #endregion

        #region getClientCode_Term
        /// <summary>
        /// Queries by terminal code, maps the table through ToClientDetailsUnmasked and returns the
        /// result packed by Compressor.Execute. The data layer is released whether the query
        /// succeeds or throws.
        /// </summary>
        public clsZipFile getClientCodeTerm(string TerminalCode)
        {
            clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
            DataTable dt = new DataTable();
            try
            {
                dt = clientInfoDal.getClientCodeTerm(TerminalCode);
                //Model Data
                return Compressor.Execute(ToClientDetailsUnmasked(dt), true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDal();
            }
        }
        #endregion

        #region getUserdefinedModirec

        /// <summary>
        /// Returns a client's user-defined details as a packed list, resolving the given code
        /// first.
        /// </summary>
        public clsZipFile getUserdefinedModirec(string tcClientcode)
        {
            string ExchangeCode, InstrumentType, ClientCode;

            // Must run before this method creates its own data-layer object. LoadClientCodeDetails
            // assigns and then releases the same shared field, so calling it later would dispose
            // this method's object. The lookup row's third column arrives here as ClientCode and
            // is what gets queried; a blank tcClientcode leaves it empty.
            LoadClientCodeDetails(/*IsProspects*/ 0, tcClientcode, out ExchangeCode, out InstrumentType, out ClientCode);
            DataTable dt = new DataTable();
            clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
            try
            {
                // Only the third argument carries a value; the first two are passed as empty
                // strings.
                dt = clientInfoDal.UserdefineDetails("", "", ClientCode);
                // Rows are turned into UserdefinedDetailsSC items before compression, so the
                // caller receives model objects rather than the table.
                List<UserdefinedDetailsSC> result = ConvertToUserdefinedDetailsList(dt);
                return Compressor.Execute(result, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDal();
            }
        }
        #endregion
    }
}
