/*
 * Loads one client's stored details from the data-access layer, turns each returned DataTable into
 * a typed list and packs the lists into a compressed clsZipFile for the caller. getEditRec
 * resolves the client's codes, runs dozens of queries in a fixed order, serializes every list with
 * Compressor.ExeByte, bundles them with AddCollection and compresses the bundle with Execute. The
 * smaller methods run a single lookup, either for duplicates by code, terminal or PanCardNo or for
 * one KRA detail set, and compress that one converted list. Each method that uses the shared
 * clientInfoDal field assigns a new dalClientInformation to it and calls ReleaseDal in a finally
 * block, while getScanImage reads an image through a separate DAL class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL;
using Model;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Builds the full edit payload for one client. The codes come from LoadClientCodeDetails,
        /// and Clientcode is passed to it without ref, so this method never reassigns the caller's
        /// variable. Any query or conversion that throws ends the method before the zip is built,
        /// and ReleaseDal still runs.
        /// </summary>
        public clsZipFile getEditRec(int RecordNo, ref string Clientcode)
        {
            string ClientCode = String.Empty;
            string TerminalCode = String.Empty;
            string TMCode = String.Empty;

            // clientInfoDal is replaced with a fresh instance before every query below, each built
            // from CurrUserObj, so each call works on its own DAL object.
            clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
            DataTable dt = new DataTable();
            List<ListContainer> lstListContainer = new List<ListContainer>();
            try
            {
                // Sets ClientCode, TerminalCode and TMCode, which every query below uses. Some
                // queries take only the first two.
                LoadClientCodeDetails(RecordNo, Clientcode, out ClientCode, out TerminalCode, out TMCode);

                // Computed once. It is passed only to the converters that accept a flag (billing,
                // bank, nominee, guardian, joint holders, central KYC and client master). The
                // other lists are converted without it.
                bool unmaskrole = checkUnmaskedrole();
                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.OtherDetails(ClientCode, TerminalCode, TMCode);
                List<OtherDetailsSC> OtherDetailsSC = ConvertToOtherDetailsList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.OtherIncomeDetails(ClientCode, TerminalCode, TMCode);
                List<OtherIncomeDetailsSC> OtherIncomeDetailsSC = ConvertToOtherIncomeDetailsByDate(dt);
                // Takes the first four characters of FinancialYear as an integer. If FinancialYear
                // starts with "2023", fyear is 2023. The call throws if the string is shorter than
                // four characters or those characters are not digits.
                int fyear = Convert.ToInt32(CurrUserObj.FinancialYear.Substring(0, 4));
                if (OtherIncomeDetailsSC != null && OtherIncomeDetailsSC.Count > 0)
                {
                    // Pads the income list with empty rows up to fyear, starting from the year
                    // after the last row's Cyear. If the last Cyear is "2020" and fyear is 2023,
                    // rows with only Cyear set are added for 2021, 2022 and 2023. If the last
                    // Cyear is already at or past fyear, the loop does not run.
                    for (int i = Convert.ToInt32(OtherIncomeDetailsSC[OtherIncomeDetailsSC.Count - 1].Cyear) + 1; i <= fyear; i++)
                    {
                        // This reads the current last element, which becomes each newly added row.
                        // If the original last year is above 2004, every later check passes
                        // because the years only rise. If it is 2004 or lower, the first check
                        // fails, the last element never changes, and no row is added at all.
                        if (Convert.ToInt32(OtherIncomeDetailsSC[OtherIncomeDetailsSC.Count - 1].Cyear) > 2004)
                            OtherIncomeDetailsSC.Add(new OtherIncomeDetailsSC() { Cyear = i.ToString() });
                    }
                }

                // Cyear is a string, so the sort is by text. For four-digit years this matches
                // numeric order, newest first, which places the padded years at the top.
                OtherIncomeDetailsSC = OtherIncomeDetailsSC.OrderByDescending(z => z.Cyear).ToList();
                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.BillingDetails(ClientCode, TerminalCode);
                List<BillDetailsSC> BillDetailsSC = ConvertToBillDetailsList(dt, unmaskrole);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.RemissierDetails(ClientCode, TerminalCode, TMCode);
                List<RemissierDetailSC> RemissierDetailSC = ConvertToRemissierDetailList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.RemissierExchDetails(ClientCode, TerminalCode, TMCode);
                List<RemissierExchDetailSC> RemissierExchDetailSC = ConvertToRemissierExchDetailList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.Remissier1Details(ClientCode, TerminalCode, TMCode);
                List<RemissierDetail1SC> RemissierDetail1SC = ConvertToRemissierDetail1List(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.SegmentActivationDetails(ClientCode, TerminalCode, TMCode);
                List<SegmentActivationDetailsSC> SegmentActivationDetailsSC = ConvertToSegmentActivationDetailsList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.ProductActicaionDetails(ClientCode, TerminalCode, TMCode);
                List<ProductActivationDetailsSC> ProductActivationDetailsSC = ConvertToProductActivationDetailsList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.ExtraDetails(ClientCode, TerminalCode);
                List<ExtraDetailsSC> ExtraDetailsSC = ConvertToExtraDetailsList(dt);
                // A single ExtraDetails table feeds three separate lists. The converters read
                // different parts of the same rows, so dt must not be replaced between these
                // calls.
                List<WapServiceDetailsSC> WapServiceDetailsSC = ToWapServiceDetails(dt);
                List<ClientAccessPasswordSC> ClientAccessPasswordSC = ToClientAccessPasswords(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.GroupingDetails(ClientCode, TerminalCode);
                List<getGroupMasterSC> gMaster = ToGroupMasters(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.KRADetailsI(ClientCode, TerminalCode);
                List<KraClientDetailsSC> KRADetailsISC = FillKRADetailsISC(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.KRADetailsII(ClientCode, TerminalCode, TMCode);
                List<KraClientDetailsIISC> KRADetailsIISC = ConvertToKraDetailsII(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.BankDetails(ClientCode, TerminalCode, TMCode);
                List<BankDetailsSC> BankDetailsSC = ConvertToBankDetails(dt, unmaskrole);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                // The two empty strings are passed as the last two arguments. The resulting list
                // is the full DP set that goes into the payload.
                dt = clientInfoDal.DPDetails(ClientCode, TerminalCode, TMCode, "", "");
                List<DPDetailsSC> DPDetailsSC = ConvertToDpDetails(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.BankandDPDetails(ClientCode, TerminalCode);
                List<BankandDpOtherDetailsSC> BankandDpOtherDetailsSC = ConvertToBankAndDpOtherDetails(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.ContractParameterGrid(ClientCode, TerminalCode, TMCode);
                List<ContractParameterSC> ContractParameterSC = ConvertToContractParameters(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.InstitutionParameter(ClientCode, TerminalCode);
                List<InstitutionalParameterSC> InstitutionalParameterSC = ConvertToInstitutionalParameters(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.MinorandNomineeDetails(ClientCode, TerminalCode, TMCode);
                // The minor/nominee table also yields the guardian list on the next line. Both
                // converters receive the unmask flag.
                List<MinorandNomineeDetailsSC> MinorandNomineeDetailsSC = ConvertToMinorAndNomineeDetails(dt, unmaskrole);
                List<MinorGuardianDetailsSC> MinorGuardianDetailsSC = ConvertToMinorGuardianDetails(dt, unmaskrole);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                // The same LD_Const.Unavailable value is passed to the jobbing, delivery,
                // turnover, carry-forward and extra-levies queries.
                dt = clientInfoDal.JobbingBrokDetails(ClientCode, TerminalCode, TMCode, LD_Const.Unavailable);
                List<JobbingBrokSC> JobbingBrokSC = ConvertToJobbingBrokers(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.DeliveryBrokDetails(ClientCode, TerminalCode, TMCode, LD_Const.Unavailable);
                List<DeliveryBrokSC> DeliveryBrokSC = ConvertToDeliveryBrokList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.TurnoverBrokDetails(ClientCode, TerminalCode, TMCode, LD_Const.Unavailable);
                List<TurnoverBrokSC> TurnoverBrokSC = ConvertToTurnoverBrokList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.CarryforwarBrokDetails(ClientCode, TerminalCode, TMCode, LD_Const.Unavailable);
                List<CarryForwardBrokSC> CarryForwardBrokSC = ConvertToCarryForwardBrokList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.ExtraLeviesDetails(ClientCode, TerminalCode, TMCode, LD_Const.Unavailable);
                List<ExtraLeviesChargesSC> ExtraLeviesChargesSC = ConvertToExtraLeviesChargesList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.ExtraChargesDetails(ClientCode, TerminalCode, TMCode);
                List<ExtraChargesSC> ExtraChargesSC = ConvertToExtraChargesList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.SmsDetails(ClientCode, TerminalCode);
                List<SmsDetailsSC> SmsDetailsSC = ConvertToSmsDetailsList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.UserdefineDetails(ClientCode, TerminalCode, TMCode);
                List<UserdefinedDetailsSC> UserdefinedDetailsSC = ConvertToUserdefinedDetailsList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.SecondHolderDetails(ClientCode, TerminalCode, TMCode);
                List<SejointHolderDetailsSC> SejointHolderDetailsSC = ToSejointHolderDetails(dt, unmaskrole);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.ThirdHolderDetails(ClientCode, TerminalCode, TMCode);
                List<ThirdJointHolderDetailsSC> ThirdJointHolderDetailsSC = ToThirdJointHolderDetails(dt, unmaskrole);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.FatcaDetails(ClientCode, TerminalCode);
                List<FatcaDetailsSC> FatcaDetailsSC = ToFatcaDetailsList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.FatcaDetailsI(ClientCode, TerminalCode);
                List<FatcaDetailsISC> FatcaDetailsISC = ToFatcaDetailsIsicList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.SecondHolderFatcaDetails(ClientCode, TerminalCode);
                List<SecondHolderFatcaDetailsSC> SecondHolderFatcaDetailsSC = ToSecondHolderFatcaList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.ThirdHolderFatcaDetails(ClientCode, TerminalCode);
                List<ThirdHolderFatcaDetailsSC> ThirdHolderFatcaDetailsSC = ToThirdHolderFatcaList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.NonIndFatcaDetails(ClientCode, TerminalCode);
                List<NonIndFatcaDetailsSC> NonIndFatcaDetailsSC = ToNonIndFatcaList(dt);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.CentralKycDetail(ClientCode, TerminalCode);
                List<CentralKycDetailsSC> CentralKycDetailsSC = FillCentralKycDetailsSC(dt, unmaskrole);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.SecondNomineeDetails(ClientCode, TerminalCode, TMCode);
                // Both the second nominee list and its guardian list come from this one table, as
                // do the third nominee and guardian lists below.
                List<SecondndNomineeDetailsSC> SecondNomineeDetailsSC = ConvertToSecondNomineeDetails(dt, unmaskrole);
                List<SecondGuardiandetail> jointGuardiandetailsSC = ConvertToSecondGuardianDetails(dt, unmaskrole);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.ThirdNomineeDetails(ClientCode, TerminalCode, TMCode);
                List<ThirdNomineeDetailsSC> ThirdNomineeDetailsSC = ConvertToThirdNomineeDetails(dt, unmaskrole);
                List<ThirdGuardiandetails> Thirdguardiandetails = ConvertToThirdGuardianDetails(dt, unmaskrole);

                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                dt = clientInfoDal.GetClientGuardianDetails(ClientCode, TerminalCode, TMCode);
                List<ClientguardianSC> ClientguardianSC = ToClientGuardianList(dt, unmaskrole);

                int totrows = 0;
                DataSet ds = new DataSet();
                clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
                // Only Tables[0] of the returned DataSet is used. The totrows output is read
                // nowhere after this call.
                ds = clientInfoDal.ClientInformation(0, ClientCode, out totrows, "Edit");
                List<ClientInformationSC> ClientInformationSC = FillClientMasterSC(ds.Tables[0], unmaskrole);

                // The order of the arrays fixes the order of the containers that AddCollection
                // produces. The containers carry no names here, so adding, removing or reordering
                // an entry changes the layout that whatever unpacks the zip must expect. ExeByte
                // serializes each list to a byte array at this point.
                lstListContainer = Compressor.AddCollection(new byte[][]{
                        Compressor.ExeByte(OtherDetailsSC),Compressor.ExeByte(OtherIncomeDetailsSC)
                    ,Compressor.ExeByte(BillDetailsSC),Compressor.ExeByte(RemissierDetailSC),Compressor.ExeByte(RemissierExchDetailSC)
                    ,Compressor.ExeByte(RemissierDetail1SC),Compressor.ExeByte(SegmentActivationDetailsSC),Compressor.ExeByte(ProductActivationDetailsSC)
                    ,Compressor.ExeByte(ExtraDetailsSC),Compressor.ExeByte(WapServiceDetailsSC),Compressor.ExeByte(ClientAccessPasswordSC)
                    ,Compressor.ExeByte(gMaster),Compressor.ExeByte(KRADetailsISC),Compressor.ExeByte(KRADetailsIISC)
                    ,Compressor.ExeByte(BankDetailsSC),Compressor.ExeByte(DPDetailsSC),Compressor.ExeByte(BankandDpOtherDetailsSC)
                    ,Compressor.ExeByte(ContractParameterSC),Compressor.ExeByte(InstitutionalParameterSC),Compressor.ExeByte(MinorandNomineeDetailsSC)
                    ,Compressor.ExeByte(MinorGuardianDetailsSC),Compressor.ExeByte(JobbingBrokSC),Compressor.ExeByte(DeliveryBrokSC)
                    ,Compressor.ExeByte(TurnoverBrokSC),Compressor.ExeByte(CarryForwardBrokSC),Compressor.ExeByte(ExtraLeviesChargesSC)
                    ,Compressor.ExeByte(ExtraChargesSC),Compressor.ExeByte(SmsDetailsSC),Compressor.ExeByte(UserdefinedDetailsSC)
                    ,Compressor.ExeByte(SejointHolderDetailsSC),Compressor.ExeByte(ThirdJointHolderDetailsSC),Compressor.ExeByte(FatcaDetailsSC)
                    ,Compressor.ExeByte(FatcaDetailsISC),Compressor.ExeByte(SecondHolderFatcaDetailsSC),Compressor.ExeByte(ThirdHolderFatcaDetailsSC)
                    ,Compressor.ExeByte(NonIndFatcaDetailsSC),Compressor.ExeByte(CentralKycDetailsSC),Compressor.ExeByte(ClientInformationSC)
                    ,Compressor.ExeByte(SecondNomineeDetailsSC),Compressor.ExeByte(jointGuardiandetailsSC),Compressor.ExeByte(ThirdNomineeDetailsSC)
                    ,Compressor.ExeByte(Thirdguardiandetails),Compressor.ExeByte(ClientguardianSC)});
                // Compresses the bundle. The bundle was built from byte arrays already produced by
                // ExeByte, so disposing the source lists afterwards does not touch the zip
                // contents.
                clsZipFile ZipfileExe = Compressor.Execute(lstListContainer);

                // These calls run only on the success path. If an exception is thrown, the lists
                // are left for the garbage collector.
                DisposeGenericList(ref OtherDetailsSC);
                DisposeGenericList(ref OtherIncomeDetailsSC);
                DisposeGenericList(ref BillDetailsSC);
                DisposeGenericList(ref RemissierDetailSC);
                DisposeGenericList(ref RemissierExchDetailSC);
                DisposeGenericList(ref RemissierDetail1SC);
                DisposeGenericList(ref SegmentActivationDetailsSC);
                DisposeGenericList(ref ProductActivationDetailsSC);
                DisposeGenericList(ref ExtraDetailsSC);
                DisposeGenericList(ref WapServiceDetailsSC);
                DisposeGenericList(ref ClientAccessPasswordSC);
                DisposeGenericList(ref gMaster);
                DisposeGenericList(ref KRADetailsISC);
                DisposeGenericList(ref KRADetailsIISC);
                DisposeGenericList(ref BankDetailsSC);
                DisposeGenericList(ref DPDetailsSC);
                DisposeGenericList(ref BankandDpOtherDetailsSC);
                DisposeGenericList(ref ContractParameterSC);
                DisposeGenericList(ref InstitutionalParameterSC);
                DisposeGenericList(ref MinorandNomineeDetailsSC);
                DisposeGenericList(ref MinorGuardianDetailsSC);
                DisposeGenericList(ref JobbingBrokSC);
                DisposeGenericList(ref DeliveryBrokSC);
                DisposeGenericList(ref TurnoverBrokSC);
                DisposeGenericList(ref CarryForwardBrokSC);
                DisposeGenericList(ref ExtraLeviesChargesSC);
                DisposeGenericList(ref ExtraChargesSC);
                DisposeGenericList(ref SmsDetailsSC);
                DisposeGenericList(ref UserdefinedDetailsSC);
                DisposeGenericList(ref SejointHolderDetailsSC);
                DisposeGenericList(ref ThirdJointHolderDetailsSC);
                DisposeGenericList(ref FatcaDetailsSC);
                DisposeGenericList(ref FatcaDetailsISC);
                DisposeGenericList(ref SecondHolderFatcaDetailsSC);
                DisposeGenericList(ref ThirdHolderFatcaDetailsSC);
                DisposeGenericList(ref NonIndFatcaDetailsSC);
                DisposeGenericList(ref CentralKycDetailsSC);
                DisposeGenericList(ref ClientInformationSC);
                DisposeGenericList(ref SecondNomineeDetailsSC);
                DisposeGenericList(ref jointGuardiandetailsSC);
                DisposeGenericList(ref ThirdNomineeDetailsSC);
                DisposeGenericList(ref Thirdguardiandetails);
                DisposeGenericList(ref ClientguardianSC);

                return ZipfileExe;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on both success and failure, after the return value or the exception has
                // been determined.
                ReleaseDal();
            }
        }

        /// <summary>
        /// Looks for existing clients with the given client code by passing an empty terminal code
        /// to getDuplicateCode. The result is converted with ToClientDetailsUnmasked, the same
        /// converter the terminal lookup uses.
        /// </summary>
        public clsZipFile getDuplicateDetails(string ClientCode, string TerminalCode)
        {
            clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
            List<ListContainer> lstListContainer = new List<ListContainer>();
            DataTable dt = new DataTable();
            try
            {
                // Only the client code is sent to the query, so the TerminalCode argument has no
                // effect on the result.
                dt = clientInfoDal.getDuplicateCode(ClientCode, string.Empty);
                clsZipFile ZipfileExe = Compressor.Execute(ToClientDetailsUnmasked(dt));
                return ZipfileExe;
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                DisposeGenericList(ref lstListContainer);
                // dt is disposed only after Execute has finished reading it, because the return
                // value is evaluated before finally runs.
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }

        /// <summary>
        /// Checks whether PanCardNo already belongs to a client. Unlike the code and terminal
        /// lookups, it converts rows with ToClientDetails rather than ToClientDetailsUnmasked.
        /// </summary>
        public clsZipFile getDuplicatePan(string PanCardNo)
        {
            clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
            List<ListContainer> lstListContainer = new List<ListContainer>();
            DataTable dt = new DataTable();
            try
            {
                dt = clientInfoDal.CheckDuplicatePanCard(PanCardNo);
                clsZipFile ZipfileExe = Compressor.Execute(ToClientDetails(dt));
                return ZipfileExe;
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                DisposeGenericList(ref lstListContainer);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }

        /// <summary>
        /// The terminal-code counterpart of getDuplicateDetails. The client code is sent as empty,
        /// so only TerminalCode filters the duplicates, and the ClientCode argument is not used.
        /// </summary>
        public clsZipFile getDuplicateTerminal(string ClientCode, string TerminalCode)
        {
            clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
            List<ListContainer> lstListContainer = new List<ListContainer>();
            DataTable dt = new DataTable();
            try
            {
                dt = clientInfoDal.getDuplicateCode(string.Empty, TerminalCode);
                clsZipFile ZipfileExe = Compressor.Execute(ToClientDetailsUnmasked(dt));
                return ZipfileExe;
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                DisposeGenericList(ref lstListContainer);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }

        /// <summary>
        /// Returns only the first KRA detail set, converted by the same FillKRADetailsISC call that
        /// getEditRec uses. The list is handed straight to Execute rather than going through
        /// ExeByte and AddCollection.
        /// </summary>
        public clsZipFile getKRADetailsI(int RecordNo, ref string Clientcode)
        {
            string ClientCode = String.Empty;
            string TerminalCode = String.Empty;
            string TMCode = String.Empty;

            // This call sits before the try block, so if it throws, neither DisposeDataTable nor
            // ReleaseDal runs for this call.
            LoadClientCodeDetails(RecordNo, Clientcode, out ClientCode, out TerminalCode, out TMCode);

            clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
            DataTable dt = new DataTable();
            try
            {
                dt = clientInfoDal.KRADetailsI(ClientCode, TerminalCode);
                clsZipFile ZipfileExe = Compressor.Execute(FillKRADetailsISC(dt));
                return ZipfileExe;
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                DisposeDataTable(ref dt);
                ReleaseDal();
            }

        }

        /// <summary>
        /// Same pattern as getKRADetailsI, but for the second KRA set. This query also needs
        /// TMCode, which LoadClientCodeDetails provides.
        /// </summary>
        public clsZipFile getKRADetailsII(int RecordNo, ref string Clientcode)
        {
            string ClientCode = String.Empty;
            string TerminalCode = String.Empty;
            string TMCode = String.Empty;

            LoadClientCodeDetails(RecordNo, Clientcode, out ClientCode, out TerminalCode, out TMCode);

            clientInfoDal = new DAL.dalClientInformation(CurrUserObj);
            DataTable dt = new DataTable();
            try
            {
                // ConvertToKraDetailsII is the converter getEditRec uses for its KRADetailsIISC
                // entry, so both paths shape the rows the same way.
                dt = clientInfoDal.KRADetailsII(ClientCode, TerminalCode, TMCode);
                clsZipFile ZipfileExe = Compressor.Execute(ConvertToKraDetailsII(dt));
                return ZipfileExe;
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                DisposeDataTable(ref dt);
                ReleaseDal();
            }

        }

        /// <summary>
        /// Reads a stored scan image for the client and this user's FirmNumber. The raw bytes are
        /// returned in a clsZipFile without passing through Compressor.
        /// </summary>
        public clsZipFile getScanImage(string ClientCode)
        {
            byte[] img = null;
            DataTable dt = new DataTable();
            // The SQL is built by string concatenation. A null ClientCode becomes empty, and each
            // single quote is doubled so that a code like O'Neil stays inside the quoted literal.
            // FirmNumber is appended unquoted. Trim is applied to the stored column, so padded
            // codes in the table still match.
            dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(@"SELECT Images FROM [dbo].ClientScanning  WITH (NOLOCK) WHERE  Trim(ClientCode) = '" + (ClientCode ?? string.Empty).Replace("'", "''") + "' and FirmNumber = " + CurrUserObj.FirmNumber + "", true);
            clsZipFile ZipfileExe = new clsZipFile();
            // Each row overwrites img, so if several rows match, the image from the last row
            // returned wins.
            foreach (DataRow Rows in dt.Rows)
            {
                img = (byte[])(Rows["Images"]);
            }
            // If no row matched, img is still null and ZipStream is set to null.
            ZipfileExe.ZipStream = img;
            return ZipfileExe;
        }

        /// <summary>
        /// Returns the value at column index strName of the first row, or null when the table has
        /// no rows. The as cast also yields null when that cell is not a byte array, for example
        /// when it holds DBNull.
        /// </summary>
        private byte[] ExtractFirstRowBytes(DataTable tabName, int strName)
        {
            if (tabName.Rows.Count == 0)
                return null;
            else
                return tabName.Rows[0][strName] as byte[];
        }
    }
}
