/*
 * Loads client-master lookups and per-client details through dalClientInformation, maps the
 * returned DataTable rows into model lists, and packs them with Compressor into a clsZipFile for
 * the caller. Most loaders create a new dalClientInformation for each query and store it in the
 * shared clientInfoDal field, then release tables, containers and the DAL in a finally block.
 * Methods that return several lists serialize each one with Compressor.ExeByte and bundle them
 * with Compressor.AddCollection in a fixed slot order, so the receiver reads lists by position. A
 * list that is not loaded for the chosen option still fills its slot as an empty list. The last
 * methods check for duplicate mobile numbers or email IDs, read the PAN-verification setup flag
 * and look up the description for a PAN return code.
 */
using DAL;
using Model;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Builds one relationship lookup item per row from the cRelName and cRelCode columns. A
        /// null table gives an empty list rather than null, so callers can serialize the result
        /// directly.
        /// </summary>
        private List<getNomineeRelationshipLookupSc> ToNomineeRelationshipList(DataTable RetrieveGenericData)
        {
            var lstTemp = new List<getNomineeRelationshipLookupSc>();
            try
            {
                if (RetrieveGenericData != null)
                {
                    lstTemp = RetrieveGenericData.Rows.Cast<DataRow>().Select(R => new getNomineeRelationshipLookupSc
                    {
                        vRelationship = Conversions.ToString(R["cRelName"]),
                        vRelationshipCode = Conversions.ToString(R["cRelCode"])

                    })
                            .ToList();
                }
            }

            finally
            {
            }
            return lstTemp;
        }
        /// <summary>
        /// Maps each row's uc_category, uc_subcat and uc_subcatname columns into a sub-category
        /// item. As with the relationship mapper, a null table gives an empty list, never null.
        /// </summary>
        private List<ClientUccSubCategoryMasterSC> ToClientUccSubCategoryList(DataTable RetrieveGenericData)
        {
            var lstTemp = new List<ClientUccSubCategoryMasterSC>();
            try
            {
                if (RetrieveGenericData != null)
                {
                    lstTemp = RetrieveGenericData.Rows.Cast<DataRow>().Select(R => new ClientUccSubCategoryMasterSC
                    {
                        vUccCategory = Conversions.ToString(R["uc_category"]),
                        vUccSubCategory = Conversions.ToString(R["uc_subcat"]),
                        vUccSubCatName = Conversions.ToString(R["uc_subcatname"])
                    }).ToList();
                }
            }

            finally
            {
            }
            return lstTemp;
        }



        #region  GETTING Brokerage Details

        /// <summary>
        /// RecordNo selects which brokerage masters are queried. The result always has the same
        /// five slots, whichever option is chosen, so the caller decodes them by position.
        /// </summary>
        public clsZipFile getBrokerageDetails(int RecordNo)
        {
            var lstOfContainer = new List<ListContainer>();
            var lstBrokMast = new List<BrokCodeMasterSC>();
            var lstDelvBrokMast = new List<BrokCodeMasterSC>();
            var lstCarryMast = new List<BrokCarryCodeMasterSC>();
            var lstTurnMast = new List<BrokTurnCodeMasterSC>();
            var lstChargeMast = new List<BrokExtraCodeMasterSC>();
            var RetrieveGenericData = new DataTable();
            try
            {
                // Option 1 loads the brokerage, delivery brokerage, turnover and charge masters,
                // leaving carry-forward empty.
                if (RecordNo == 1)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    RetrieveGenericData = clientInfoDal.BrokMastDetail();
                    lstBrokMast = GetBrokerCodeMasters(RetrieveGenericData);

                    // Each query uses a new DAL instance. Assigning it to the shared clientInfoDal
                    // field replaces the earlier instance, so ReleaseDal in the finally block acts
                    // on the last one created.
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    RetrieveGenericData = clientInfoDal.DeliveryMastDetail();
                    lstDelvBrokMast = GetBrokerCodeMasters(RetrieveGenericData);

                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    RetrieveGenericData = clientInfoDal.TurnMastDetail();
                    lstTurnMast = ConvertToBrokTurnCodes(RetrieveGenericData);

                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    RetrieveGenericData = clientInfoDal.ChargesMasterDetail();
                    lstChargeMast = ConvertToBrokExtraCodes(RetrieveGenericData);
                }

                // Option 2 loads only the carry-forward and turnover masters.
                if (RecordNo == 2)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    RetrieveGenericData = clientInfoDal.CarryFwdBrokMastDetail();
                    lstCarryMast = GetBrokerCarryCodeMasters(RetrieveGenericData);

                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    RetrieveGenericData = clientInfoDal.TurnMastDetail();
                    lstTurnMast = ConvertToBrokTurnCodes(RetrieveGenericData);
                }

                // Option 3 loads only the charge master. Any other RecordNo loads nothing and
                // returns five empty lists.
                if (RecordNo == 3)
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    RetrieveGenericData = clientInfoDal.ChargesMasterDetail();
                    lstChargeMast = ConvertToBrokExtraCodes(RetrieveGenericData);
                }
                // The slot order is brokerage, delivery, carry-forward, turnover, charges. For
                // example, RecordNo 3 sends empty lists in slots one to four and the charge list
                // in slot five.
                lstOfContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstBrokMast, ""), Compressor.ExeByte(lstDelvBrokMast, ""), Compressor.ExeByte(lstCarryMast, ""), Compressor.ExeByte(lstTurnMast, ""), Compressor.ExeByte(lstChargeMast, "") });
                clsZipFile clsObj = Compressor.Execute<List<ListContainer>>(lstOfContainer, true, false, "");
                return clsObj;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // This runs on both success and failure. It releases the container list, the
                // DataTable currently held in RetrieveGenericData, and the DAL.
                DisposeGenericList(ref lstOfContainer);
                DisposeDataTable(ref RetrieveGenericData);
                ReleaseDal();
            }
        }
        #endregion



        #region  Grouping master
        /// <summary>
        /// Loads all eleven grouping masters on every call. cBranchcode is passed only to the
        /// family, sub-family, dealer and real-family queries; the others take no branch filter.
        /// </summary>
        public clsZipFile getGroupingMaster(string cBranchcode, string OptionName)
        {
            var lstOfContainer = new List<ListContainer>();
            var lstFamilyMast = new List<ClientFamilyMasterSC>();
            var lstSubFamMast = new List<getSubFamilySC>();
            var lstDealerMast = new List<getDealerMasterSC>();
            var lstTLdMast = new List<getTeamLeaderSC>();
            var lstIntroMast = new List<getIntroducerMasterSC>();
            var lstRelationshipMast = new List<getRelationshipGroupSC>();
            var lstPoaMast = new List<getPOACategorySC>();
            var lstReferenceMast = new List<getReferenceCodeSC>();
            var lstInvestMast = new List<getInvestorGroupSC>();
            var lstCurDealerMast = new List<getCurDealerMasterSC>();
            var lstRealFamilyMast = new List<getRealFamilyMasterSC>();

            var RetrieveGenericData = new DataTable();

            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);
                RetrieveGenericData = clientInfoDal.FamilyMasterDetail(cBranchcode);

                lstFamilyMast = GetClientFamilyMasters(RetrieveGenericData);

                clientInfoDal = new dalClientInformation(CurrUserObj);
                RetrieveGenericData = clientInfoDal.SubFamilyGroupDetail(cBranchcode);

                lstSubFamMast = ToSubFamilies(RetrieveGenericData);

                clientInfoDal = new dalClientInformation(CurrUserObj);
                RetrieveGenericData = clientInfoDal.DealerGroupDetail(cBranchcode);

                lstDealerMast = ToDealerMasters(RetrieveGenericData);

                clientInfoDal = new dalClientInformation(CurrUserObj);
                RetrieveGenericData = clientInfoDal.TeamLeaderGroupDetail();

                lstTLdMast = ToTeamLeaders(RetrieveGenericData);

                clientInfoDal = new dalClientInformation(CurrUserObj);
                RetrieveGenericData = clientInfoDal.IntroducerGroupDetail();

                lstIntroMast = GetIntroducerMasters(RetrieveGenericData);

                clientInfoDal = new dalClientInformation(CurrUserObj);
                RetrieveGenericData = clientInfoDal.RelationshipGroupDetail();

                lstRelationshipMast = GetRelationshipGroups(RetrieveGenericData);

                clientInfoDal = new dalClientInformation(CurrUserObj);
                RetrieveGenericData = clientInfoDal.InvestorGroupDetail();

                lstInvestMast = GetInvestorGroups(RetrieveGenericData);

                clientInfoDal = new dalClientInformation(CurrUserObj);
                // This repeats the dealer query with the same branch, but maps the rows through
                // ToCurDealerMasters into a different item type for its own slot.
                RetrieveGenericData = clientInfoDal.DealerGroupDetail(cBranchcode);

                lstCurDealerMast = ToCurDealerMasters(RetrieveGenericData);

                clientInfoDal = new dalClientInformation(CurrUserObj);
                RetrieveGenericData = clientInfoDal.RealFamilyGroupDetail(cBranchcode);

                lstRealFamilyMast = ToRealFamilyMasters(RetrieveGenericData);

                clientInfoDal = new dalClientInformation(CurrUserObj);
                RetrieveGenericData = clientInfoDal.PoacategoryGroupDetail();

                lstPoaMast = GetPoaCategories(RetrieveGenericData);

                clientInfoDal = new dalClientInformation(CurrUserObj);
                RetrieveGenericData = clientInfoDal.GetReferenceMasterDetail();

                lstReferenceMast = ToReferenceCodes(RetrieveGenericData);


                // Slots follow this array order, not the order of the queries above. POA and
                // reference are queried last but sit in slots seven and eight, ahead of investor,
                // current dealer and real family.
                lstOfContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstFamilyMast, "")
                                                            , Compressor.ExeByte(lstSubFamMast, "")
                                                            , Compressor.ExeByte(lstDealerMast, "")
                                                            , Compressor.ExeByte(lstTLdMast, "")
                                                            , Compressor.ExeByte(lstIntroMast, "")
                                                            , Compressor.ExeByte(lstRelationshipMast, "")
                                                            , Compressor.ExeByte(lstPoaMast, "")
                                                            , Compressor.ExeByte(lstReferenceMast, "")
                                                            , Compressor.ExeByte(lstInvestMast, "")
                                                            , Compressor.ExeByte(lstCurDealerMast, "")
                                                            , Compressor.ExeByte(lstRealFamilyMast, "")
                                                            });
                clsZipFile clsObj = Compressor.Execute<List<ListContainer>>(lstOfContainer, true, false, "");
                return clsObj;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeGenericList(ref lstOfContainer);
                DisposeDataTable(ref RetrieveGenericData);
                ReleaseDal();
            }
        }
        #endregion

        #region  FIRM BEVIOUR

        /// <summary>
        /// Returns a single list compressed directly, not a container of lists. The DAL instance
        /// here is created inline and is not stored in clientInfoDal.
        /// </summary>
        public clsZipFile GetFirmBehviour()
        {
            var RetrieveGenericData = new DataTable();

            try
            {
                RetrieveGenericData = new dalClientInformation(CurrUserObj).getFirmBehaviour();

                clsZipFile clsObj = Compressor.Execute<List<GetFirmBehaviourSC>>(ToFirmBehaviours(RetrieveGenericData), true, false, "");
                return clsObj;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeDataTable(ref RetrieveGenericData);
                ReleaseDal();
            }
        }
        #endregion

        #region  Fatca Maintenance


        /// <summary>
        /// LoadClientCodeDetails turns RecordNo and Clientcode into the branch and client codes
        /// used by every FATCA query. It runs before any table is created.
        /// </summary>
        public clsZipFile getFatcaDetails(int RecordNo, ref string Clientcode, string TabSelection)
        {
            var lstOfContainer = new List<ListContainer>();
            var lstIndFatca = new List<FatcaDetailsSC>();
            var lstIndFatcaI = new List<FatcaDetailsISC>();
            var lstIndFatca2 = new List<SecondHolderFatcaDetailsSC>();
            var lstIndFatca3 = new List<ThirdHolderFatcaDetailsSC>();
            var lstNonIndFatca = new List<NonIndFatcaDetailsSC>();
            string vBranchCode;
            string vClientCode;
            string vAccountType;
            LoadClientCodeDetails(RecordNo, Clientcode, out vBranchCode, out vClientCode, out vAccountType);

            var RetrieveGenericData = new DataTable();
            var RetrieveGenericDataI = new DataTable();
            var RetrieveGenericDataS = new DataTable();
            var RetrieveGenericDataT = new DataTable();
            var RetrieveGenericDataNI = new DataTable();

            try
            {
                // TabSelection is compared as an exact, case-sensitive string, and only the
                // matching tab is queried. An unrecognised value still returns five empty slots.
                if (TabSelection == "Individual")
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    RetrieveGenericData = clientInfoDal.FatcaDetails(vBranchCode, vClientCode);

                    lstIndFatca = ToFatcaDetailsList(RetrieveGenericData);
                }
                else if (TabSelection == "Individual II")
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    RetrieveGenericDataI = clientInfoDal.FatcaDetailsI(vBranchCode, vClientCode);

                    lstIndFatcaI = ToFatcaDetailsIsicList(RetrieveGenericDataI);
                }
                else if (TabSelection == "2nd Holder")
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    RetrieveGenericDataS = clientInfoDal.SecondHolderFatcaDetails(vBranchCode, vClientCode);

                    lstIndFatca2 = ToSecondHolderFatcaList(RetrieveGenericDataS);
                }
                else if (TabSelection == "3rd Holder")
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    RetrieveGenericDataT = clientInfoDal.ThirdHolderFatcaDetails(vBranchCode, vClientCode);

                    lstIndFatca3 = ToThirdHolderFatcaList(RetrieveGenericDataT);
                }
                else if (TabSelection == "Non Individual")
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    RetrieveGenericDataNI = clientInfoDal.NonIndFatcaDetails(vBranchCode, vClientCode);

                    lstNonIndFatca = ToNonIndFatcaList(RetrieveGenericDataNI);
                }

                // The slot order is individual, individual II, second holder, third holder,
                // non-individual. For example, "2nd Holder" fills slot three and leaves the other
                // four empty.
                lstOfContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(lstIndFatca, ""), Compressor.ExeByte(lstIndFatcaI, ""), Compressor.ExeByte(lstIndFatca2, ""), Compressor.ExeByte(lstIndFatca3, ""), Compressor.ExeByte(lstNonIndFatca, "") });
                clsZipFile clsObj = Compressor.Execute<List<ListContainer>>(lstOfContainer, true, false, "");
                return clsObj;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Every table is released, including those never filled for the chosen tab; each
                // starts as an empty DataTable.
                DisposeGenericList(ref lstOfContainer);
                DisposeDataTable(ref RetrieveGenericData);
                DisposeDataTable(ref RetrieveGenericDataI);
                DisposeDataTable(ref RetrieveGenericDataS);
                DisposeDataTable(ref RetrieveGenericDataT);
                DisposeDataTable(ref RetrieveGenericDataNI);
                ReleaseDal();
            }
        }

        #endregion

        #region  Central Kyc Detail Maintenance


        public clsZipFile getCentralKycDetails(int RecordNo, string Clientcode)
        {
            string vBranchCode;
            string vClientCode;
            string vAccountType;
            // The role check runs before the query, and its result is handed to
            // FillCentralKycDetailsSC together with the rows.
            bool HasPermissionFlag = checkUnmaskedrole();
            LoadClientCodeDetails(RecordNo, Clientcode, out vBranchCode, out vClientCode, out vAccountType);
            var RetrieveGenericData = new DataTable();

            try
            {

                clientInfoDal = new dalClientInformation(CurrUserObj);
                // The query receives both the caller's raw Clientcode and the vClientCode derived
                // by LoadClientCodeDetails.
                RetrieveGenericData = clientInfoDal.CentralKycDetail(Clientcode, vClientCode);

                List<CentralKycDetailsSC> lstCentralKycDetails = FillCentralKycDetailsSC(RetrieveGenericData, HasPermissionFlag);

                clsZipFile clsObj = Compressor.Execute<List<CentralKycDetailsSC>>(lstCentralKycDetails, true, false, "");
                return clsObj;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeDataTable(ref RetrieveGenericData);
                ReleaseDal();
            }
        }

        #endregion

        #region UpdateCluserdefined
        /// <summary>
        /// A DAL result of "done" or null counts as success and returns an empty string. Any other
        /// text goes to ErrorHelper.HasError. If that reports an error, its message is thrown as an
        /// Exception; otherwise the message it produced is returned.
        /// </summary>
        public string UpdateCluserdefined(string tcClientcode, UserdefinedDetailsSC mUserDefine)
        {

            string tcErrormsg = new dalClientInformation(CurrUserObj).updateCluserdefined(tcClientcode, mUserDefine);
            string mErrorMessage = string.Empty;

            if (tcErrormsg != null && tcErrormsg != "done")
            {
                if (DAL.ErrorHelper.HasError(tcErrormsg, out mErrorMessage))
                    throw new Exception(mErrorMessage);
            }

            return mErrorMessage;

        }

        #endregion

        #region CheckDuplicateValue
        /// <summary>
        /// vCheckFor must be exactly "MOBILE_NUMBER" or "EMAIL_ID". Any other value queries
        /// nothing, and the empty table makes the method return an empty string. An empty result
        /// always means no duplicate was found.
        /// </summary>
        public string CheckDuplicateValue(string vDuplicateValue, string vCheckFor)
        {
            string returnString = string.Empty;
            DataTable DuplicateData = new DataTable();

            if (vCheckFor == "MOBILE_NUMBER")
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);
                DuplicateData = clientInfoDal.CheckDuplicateMobileNo(vDuplicateValue);
            }
            else if (vCheckFor == "EMAIL_ID")
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);
                DuplicateData = clientInfoDal.CheckDuplicateEmailID(vDuplicateValue);
            }

            // A non-empty result starts with a header line for the kind of duplicate, followed by
            // the matching client codes.
            if (DuplicateData != null && DuplicateData.Rows.Count > 0)
            {
                if (vCheckFor == "MOBILE_NUMBER") returnString = "Below client already exists with this Mobile no.\n";
                else if (vCheckFor == "EMAIL_ID") returnString = "Below client already exists with this Email ID.\n";

                foreach (DataRow dataRow in DuplicateData.Rows)
                {
                    // Each trimmed client code is appended followed by ", ". For codes "A1 " and
                    // "B2" this builds "A1, B2, " after the header.
                    returnString = returnString + Convert.ToString(dataRow["cclientcode"]).Trim() + ", ";
                }
                // Drops the final ", ", giving "A1, B2". This is reached only when at least one
                // row exists, so the string is always long enough to cut.
                returnString = returnString.Substring(0, returnString.Length - 2);
            }

            return returnString;
        }
        #endregion

        #region Get Pan Verification
        /// <summary>
        /// Returns "T" when the setup query gives a null or empty table. Otherwise it returns the
        /// cIgnorePanVerif value from the first row for the current firm and financial year.
        /// </summary>
        public string IgnorePanVerification()
        {
            string vPanVerification = "T";
            DataTable GenericTable = new dalClientInformation(CurrUserObj).GetSetupParameters(CurrUserObj.FirmNumber,CurrUserObj.FinancialYear);
            if(GenericTable != null && GenericTable.Rows.Count > 0) vPanVerification = Convert.ToString(GenericTable.Rows[0]["cIgnorePanVerif"]); 
            return vPanVerification;
        }

        /// <summary>
        /// An empty or whitespace code returns "PAN Already Verified" without querying. Any other
        /// code returns "Invalid Code" unless a description row matches it.
        /// </summary>
        public string GetPanVerificationCodeDescription(string vVerificationReturnCode)
        {
            string vVerificationReturnCodeDescription = "PAN Already Verified";

            if (!string.IsNullOrWhiteSpace(vVerificationReturnCode))
            {
                vVerificationReturnCodeDescription = "Invalid Code";
                DataTable GenericTable = new dalClientInformation(CurrUserObj).GetPanVerificationCodeDescription();
                if (GenericTable != null && GenericTable.Rows.Count > 0)
                {
                    // The loop does not stop at the first match, so if several rows share a code,
                    // the last matching row's description is returned.
                    foreach (DataRow DataRow in GenericTable.Rows)
                    {
                        // Both sides are trimmed and then compared case-sensitively. For example,
                        // " E " matches a stored code "E" but not "e".
                        if (vVerificationReturnCode.Trim() == Convert.ToString(DataRow["cRetCode"]).Trim()) vVerificationReturnCodeDescription = Convert.ToString(DataRow["cDescription"]);
                    }
                }
            }

            return vVerificationReturnCodeDescription;
        }
        #endregion
    }
}
