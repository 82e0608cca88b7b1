/*
 * Builds the compressed data payloads for the tabs of a client record. Most methods follow the
 * same path. LoadClientCodeDetails turns the record number and client code into a client number,
 * master code and master type. One or more queries then run through a fresh dalClientInformation,
 * the returned DataTables are converted into model lists, and the lists are packed with
 * Compressor.ExeByte and Compressor.AddCollection. The result of Compressor.Execute is returned as
 * a clsZipFile. The methods share the class field clientInfoDal, which they reassign before each
 * query and give up through ReleaseDal in their finally blocks; some also pass the
 * checkUnmaskedrole result to converters that take it.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Compression;
using System.Linq;
namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        /// <summary>
        /// Adds POA values to a list supplied by the caller and compresses that list itself, not a
        /// container of lists. It does not call LoadClientCodeDetails: each item supplies its own
        /// client code, DP ID and DP code.
        /// </summary>
        public clsZipFile getBulkBankandDpDetails(List<CLDetMasterSC> _list)
        {
            DataTable dt = new DataTable();
            string CltNo = string.Empty;
            // The loop below still creates a fresh instance for every item, so this one is
            // replaced as soon as the list has an item.
            clientInfoDal = new dalClientInformation(CurrUserObj);
            try
            {
                // A null or empty list skips the lookups and goes straight to compression with the
                // list as it came in.
                if (_list != null && _list.Count > 0)
                {
                    foreach (var item in _list)
                    {
                        clientInfoDal = new dalClientInformation(CurrUserObj);
                        // Master code and type are passed as empty strings, so the lookup is
                        // driven only by the item's client code, DP ID and DP code.
                        dt = clientInfoDal.DPDetails(item.Clientcode, "", "", item.DPID, item.DPCode);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // Only the first returned row is read. Items whose query returns no
                            // rows keep whatever cPOA they already had.
                            item.cPOA = Convert.ToString(dt.Rows[0]["POA"]);
                        }
                    }
                }
                clsZipFile zipFile = Compressor.Execute(_list, true, false, "");
                // _list is not a ref parameter, so this reset affects only the local variable, not
                // the caller's reference.
                DisposeGenericList(ref _list);
                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on failure. Only the table from the last loop pass is still
                // held by dt here.
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }
        /// <summary>
        /// Returns the bank list, the DP list and the combined bank-and-DP list in one payload. It
        /// is the only method here that writes the resolved client number back into the caller's
        /// Clientcode.
        /// </summary>
        public clsZipFile getBankandDpDetails(int RecordNo, ref string Clientcode)
        {
            List<ListContainer> _container = new List<ListContainer>();
            DataTable dt = new DataTable();
            string CltNo = string.Empty;
            string Mastcode = string.Empty;
            string Masttype = string.Empty;
            // Evaluated once before the try. Only the bank conversion uses it; the DP conversions
            // take no masking flag.
            var IsUnMasked = checkUnmaskedrole();
            try
            {
                // Here the lookup is inside the try, so the finally block also covers a failure in
                // it.
                LoadClientCodeDetails(RecordNo, Clientcode, out CltNo, out Mastcode, out Masttype);
                // The other methods take Clientcode by ref but never assign it, so only this one
                // changes the caller's value.
                Clientcode = CltNo;
                clientInfoDal = new dalClientInformation(CurrUserObj);
                // dt is reused for every query, so the finally block disposes only the table from
                // the last query.
                dt = clientInfoDal.BankDetails(CltNo, Mastcode, Masttype);
                var _BankList = ConvertToBankDetails(dt, IsUnMasked);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.DPDetails(CltNo, Mastcode, Masttype, "", "");
                var _DPList = ConvertToDpDetails(dt);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.BankandDPDetails(CltNo, Mastcode);
                var _BankandDpOtherlist = ConvertToBankAndDpOtherDetails(dt);
                // The argument order decides the position of each list in the packed container, so
                // reordering these calls changes the payload layout.
                _container = Compressor.AddCollection(
                        Compressor.ExeByte(_BankList),
                        Compressor.ExeByte(_DPList),
                        Compressor.ExeByte(_BankandDpOtherlist)
                    );
                clsZipFile zipFile = Compressor.Execute(_container, true, false, "");
                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeGenericList(ref _container);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }
        /// <summary>
        /// Packs two lists, contract parameters and institution parameters, in that order.
        /// </summary>
        public Model.clsZipFile getInstitutionParameterDetails(int RecordNo, ref string Clientcode)
        {
            List<ListContainer> _container = new List<ListContainer>();
            DataTable dt = new DataTable();
            string CltNo = string.Empty;
            string Mastcode = string.Empty;
            string Masttype = string.Empty;
            // Runs before the try, so a failure here leaves the method before the finally block is
            // entered.
            LoadClientCodeDetails(RecordNo, Clientcode, out CltNo, out Mastcode, out Masttype);
            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.ContractParameterGrid(CltNo, Mastcode, Masttype);
                var _initialParameterList = ConvertToContractParameters(dt);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                // The institution parameter query takes only the client number and master code,
                // not the master type.
                dt = clientInfoDal.InstitutionParameter(CltNo, Mastcode);
                var _InstitutionalParameterList = ConvertToInstitutionalParameters(dt);
                _container = Compressor.AddCollection(
                      Compressor.ExeByte(_initialParameterList),
                      Compressor.ExeByte(_InstitutionalParameterList)
                  );
                clsZipFile zipFile = Compressor.Execute(_container, true, false, "");
                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeGenericList(ref _container);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }
        /// <summary>
        /// Also returns the client's name. It reads the first row's cFname from getClientCode on
        /// the unresolved Clientcode, before LoadClientCodeDetails runs. It then packs six lists:
        /// nominee and guardian pairs for the first, second and third nominee.
        /// </summary>
        public clsZipFile getMinor(int RecordNo, ref string Clientcode, out string tcClientName)
        {
            List<ListContainer> _container = new List<ListContainer>();
            DataTable dt = new DataTable();
            string CltNo = string.Empty; string Mastcode = string.Empty;
            string Masttype = string.Empty;
            // The out parameter is set before any query, so it stays empty when getClientCode
            // returns no rows or the method throws.
            tcClientName = string.Empty;
            clientInfoDal = new dalClientInformation(CurrUserObj);
            try
            {
                dt = clientInfoDal.getClientCode(Clientcode);
                if (dt != null && dt.Rows.Count > 0)
                    tcClientName = dt.Rows[0]["cFname"].ToString();
                LoadClientCodeDetails(RecordNo, Clientcode, out CltNo, out Mastcode, out Masttype);
                // Checked once and reused by all six converters, so masking is consistent across
                // every nominee and guardian list.
                bool isUnmaskedRole = checkUnmaskedrole();
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.MinorandNomineeDetails(CltNo, Mastcode, Masttype);
                // The same table feeds both the nominee list and the guardian list. The second and
                // third nominee tables below are split the same way.
                var _minorNomineeDetailsList = ConvertToMinorAndNomineeDetails(dt, isUnmaskedRole);
                var _minorGuardianDetailsList = ConvertToMinorGuardianDetails(dt, isUnmaskedRole);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                // dtJoint and dtThird are separate locals and are not passed to DisposeDataTable
                // in the finally block, which handles only dt.
                var dtJoint = clientInfoDal.SecondNomineeDetails(CltNo, Mastcode, Masttype);
                var _secondNomineeDetailsList = ConvertToSecondNomineeDetails(dtJoint, isUnmaskedRole);
                var _secondGuardianDetailsList = ConvertToSecondGuardianDetails(dtJoint, isUnmaskedRole);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                var dtThird = clientInfoDal.ThirdNomineeDetails(CltNo, Mastcode, Masttype);
                var _ThirdNomineeDetailsList = ConvertToThirdNomineeDetails(dtThird, isUnmaskedRole);
                var _ThirdGuardianDetailsList = ConvertToThirdGuardianDetails(dtThird, isUnmaskedRole);
                _container = Compressor.AddCollection(
                        Compressor.ExeByte(_minorNomineeDetailsList),
                        Compressor.ExeByte(_minorGuardianDetailsList),
                        Compressor.ExeByte(_secondNomineeDetailsList),
                        Compressor.ExeByte(_secondGuardianDetailsList),
                        Compressor.ExeByte(_ThirdNomineeDetailsList),
                        Compressor.ExeByte(_ThirdGuardianDetailsList));
                // The container is built from ExeByte output before compression, so the six source
                // lists are disposed only after Execute has run.
                clsZipFile zipFile = Compressor.Execute(_container, true, false, "");
                // These disposals run only on the success path. If an exception is thrown earlier,
                // only the container, dt and the DAL are cleaned up.
                DisposeGenericList(ref _minorNomineeDetailsList);
                DisposeGenericList(ref _minorGuardianDetailsList);
                DisposeGenericList(ref _secondNomineeDetailsList);
                DisposeGenericList(ref _secondGuardianDetailsList);
                DisposeGenericList(ref _ThirdNomineeDetailsList);
                DisposeGenericList(ref _ThirdGuardianDetailsList);
                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeGenericList(ref _container);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }
        /// <summary>
        /// Packs the second-holder list and then the third-holder list. Both conversions receive
        /// the masking flag.
        /// </summary>
        public clsZipFile getJointHolderDetail(int RecordNo, ref string Clientcode)
        {
            List<ListContainer> _container = new List<ListContainer>();
            DataTable dt = new DataTable();
            string CltNo = string.Empty;
            string Mastcode = string.Empty;
            string Masttype = string.Empty;
            LoadClientCodeDetails(RecordNo, Clientcode, out CltNo, out Mastcode, out Masttype);
            // The role check and the DAL creation run before the try, outside the finally's
            // cleanup.
            bool isUnmaskedRole = checkUnmaskedrole();
            clientInfoDal = new dalClientInformation(CurrUserObj);
            try
            {
                dt = clientInfoDal.SecondHolderDetails(CltNo, Mastcode, Masttype);
                var _secondJointHolderDetailList = ToSejointHolderDetails(dt, isUnmaskedRole);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                // The third-holder table is held in its own local, so the finally block disposes
                // only the second-holder table.
                var dtThirdHolder = clientInfoDal.ThirdHolderDetails(CltNo, Mastcode, Masttype);
                var _thirdJointHolderDetailList = ToThirdJointHolderDetails(dtThirdHolder, isUnmaskedRole);
                _container = Compressor.AddCollection(
                        Compressor.ExeByte(_secondJointHolderDetailList),
                        Compressor.ExeByte(_thirdJointHolderDetailList));
                clsZipFile zipFile = Compressor.Execute(_container, true, false, "");
                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeGenericList(ref _container);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }
        /// <summary>
        /// Packs jobbing, delivery, turnover and extra-levies lists in that order. tcUserState
        /// defaults to an empty string and is forwarded only to the jobbing and delivery queries.
        /// </summary>
        public clsZipFile getBrokerageIDetails(int RecordNo, ref string Clientcode, string tcUserState = "")
        {
            List<ListContainer> _container = new List<ListContainer>();
            DataTable dt = new DataTable();

            string CltNo = string.Empty;
            string Mastcode = string.Empty;
            string Masttype = string.Empty;
            LoadClientCodeDetails(RecordNo, Clientcode, out CltNo, out Mastcode, out Masttype);
            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.JobbingBrokDetails(CltNo, Mastcode, Masttype, tcUserState);
                var _JobbingBrokDetailList = ConvertToJobbingBrokers(dt);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.DeliveryBrokDetails(CltNo, Mastcode, Masttype, tcUserState);
                var _DeliveryBrokDetailList = ConvertToDeliveryBrokList(dt);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                // Passes an empty state here, while getBrokerageIIDetails passes tcUserState to
                // the same query.
                dt = clientInfoDal.TurnoverBrokDetails(CltNo, Mastcode, Masttype, string.Empty);
                var _TurnoverBrokDetailList = ConvertToTurnoverBrokList(dt);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                // Passes an empty state here, while getBrokerageIIIDetails passes tcUserState to
                // the same query.
                dt = clientInfoDal.ExtraLeviesDetails(CltNo, Mastcode, Masttype, string.Empty);
                var _ExtraLeviesList = ConvertToExtraLeviesChargesList(dt);
                _container = Compressor.AddCollection(
                        Compressor.ExeByte(_JobbingBrokDetailList),
                        Compressor.ExeByte(_DeliveryBrokDetailList),
                        Compressor.ExeByte(_TurnoverBrokDetailList),
                        Compressor.ExeByte(_ExtraLeviesList)
                        );
                clsZipFile zipFile = Compressor.Execute(_container, true, false, "");
                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeGenericList(ref _container);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }
        /// <summary>
        /// Packs the turnover list and the carry-forward list, forwarding tcUserState to both
        /// queries.
        /// </summary>
        public clsZipFile getBrokerageIIDetails(int RecordNo, ref string Clientcode, string tcUserState = "")
        {
            List<ListContainer> _container = new List<ListContainer>();
            DataTable dt = new DataTable();



            string CltNo = string.Empty;
            string Mastcode = string.Empty;

            string Masttype = string.Empty;
            LoadClientCodeDetails(RecordNo, Clientcode, out CltNo, out Mastcode, out Masttype);

            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.TurnoverBrokDetails(CltNo, Mastcode, Masttype, tcUserState);
                var _TurnoverBrokDetailList = ConvertToTurnoverBrokList(dt);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.CarryforwarBrokDetails(CltNo, Mastcode, Masttype, tcUserState);
                var _CarryforwarBrokDetailList = ConvertToCarryForwardBrokList(dt);
                _container = Compressor.AddCollection(
                    Compressor.ExeByte(_TurnoverBrokDetailList),
                    Compressor.ExeByte(_CarryforwarBrokDetailList));
                clsZipFile zipFile = Compressor.Execute(_container, true, false, "");
                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeGenericList(ref _container);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }
        /// <summary>
        /// Packs the extra-levies list and the extra-charges list. Only the levies query receives
        /// tcUserState.
        /// </summary>
        public clsZipFile getBrokerageIIIDetails(int RecordNo, ref string Clientcode, string tcUserState = "")
        {
            List<ListContainer> _container = new List<ListContainer>();
            DataTable dt = new DataTable();

            string CltNo = string.Empty;
            string Mastcode = string.Empty;

            string Masttype = string.Empty;
            LoadClientCodeDetails(RecordNo, Clientcode, out CltNo, out Mastcode, out Masttype);
            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.ExtraLeviesDetails(CltNo, Mastcode, Masttype, tcUserState);
                var _ExtraLeviesList = ConvertToExtraLeviesChargesList(dt);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                // This query has no state parameter, so its result does not vary with tcUserState.
                dt = clientInfoDal.ExtraChargesDetails(CltNo, Mastcode, Masttype);
                var _ExtraChargesList = ConvertToExtraChargesList(dt);

                _container = Compressor.AddCollection(
                    Compressor.ExeByte(_ExtraLeviesList),
                    Compressor.ExeByte(_ExtraChargesList));
                clsZipFile zipFile = Compressor.Execute(_container, true, false, "");
                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeGenericList(ref _container);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }
        #region getSmsUserDefineDetails

        /// <summary>
        /// Packs the SMS list and the user-defined list, in that order.
        /// </summary>
        public clsZipFile getSmsUserDefineDetails(int RecordNo, ref string Clientcode)
        {
            List<ListContainer> _container = new List<ListContainer>();
            DataTable dt = new DataTable();


            string CltNo = string.Empty;
            string Mastcode = string.Empty;
            string Masttype = string.Empty;
            LoadClientCodeDetails(RecordNo, Clientcode, out CltNo, out Mastcode, out Masttype);
            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);
                // The SMS query is keyed by client number and master code only; the user-defined
                // query also takes the master type.
                dt = clientInfoDal.SmsDetails(CltNo, Mastcode);
                var _SmsDetailsList = ConvertToSmsDetailsList(dt);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.UserdefineDetails(CltNo, Mastcode, Masttype);
                var _UserdefinedDetailsList = ConvertToUserdefinedDetailsList(dt);
                _container = Compressor.AddCollection(
                    Compressor.ExeByte(_SmsDetailsList),
                    Compressor.ExeByte(_UserdefinedDetailsList));
                clsZipFile zipFile = Compressor.Execute(_container, true, false, "");
                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeGenericList(ref _container);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }
        #endregion

        /// <summary>
        /// get Other Details Data
        /// </summary>
        public clsZipFile getOtherDetails(int RecordNo, ref string Clientcode)
        {
            // Packs the other-details list and a year-wise other-income list. Before packing, the
            // income list gets placeholder entries for the missing years up to the current
            // financial year.
            List<ListContainer> _container = new List<ListContainer>();
            DataTable dt = new DataTable();
            string CltNo = string.Empty;
            string Mastcode = string.Empty;
            string Masttype = string.Empty;
            LoadClientCodeDetails(RecordNo, Clientcode, out CltNo, out Mastcode, out Masttype);
            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.OtherDetails(CltNo, Mastcode, Masttype);
                var _OtherDetailsList = ConvertToOtherDetailsList(dt);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.OtherIncomeDetails(CltNo, Mastcode, Masttype);
                var _OtherIncomeDetailsList = ConvertToOtherIncomeDetailsByDate(dt);
                // Takes the first four characters of the user's financial year as the target year.
                // The string needs at least four characters, and they must parse as an integer.
                int _Fyear = Convert.ToInt32(CurrUserObj.FinancialYear.Substring(0, 4));
                // The fill starts from the year of the last entry in the list and adds one entry
                // per year up to the target year. Each added entry carries only Cyear.
                if (_OtherIncomeDetailsList != null && _OtherIncomeDetailsList.Count > 0)
                {
                    // The start is computed once, but the condition below re-reads the current
                    // last entry, which becomes the year just added. Worked example: target 2024
                    // and last Cyear 2021 adds 2022, 2023 and 2024. If the last Cyear is 2024 or
                    // later, the loop body never runs.
                    for (int i = Convert.ToInt32(_OtherIncomeDetailsList[_OtherIncomeDetailsList.Count - 1].Cyear) + 1; i <= _Fyear; i++)
                    {
                        // Worked example: if the last year is 2004 or earlier, the test fails on
                        // the first pass, nothing is added, the last entry never changes, and so
                        // no year is filled in at all.
                        if (Convert.ToInt32(_OtherIncomeDetailsList[_OtherIncomeDetailsList.Count - 1].Cyear) > 2004)
                            _OtherIncomeDetailsList.Add(new OtherIncomeDetailsSC { Cyear = i.ToString() });

                    }
                }

                // Sorts newest first by comparing the Cyear strings. For four-digit years this
                // matches numeric order, so the placeholders land ahead of the older entries.
                _OtherIncomeDetailsList = _OtherIncomeDetailsList.OrderByDescending(t => t.Cyear).ToList();
                _container = Compressor.AddCollection(
                    Compressor.ExeByte(_OtherDetailsList),
                    Compressor.ExeByte(_OtherIncomeDetailsList)
                    );
                clsZipFile zipFile = Compressor.Execute(_container, true, false, "");
                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeGenericList(ref _container);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }

        /// <summary>
        /// get Billing Setting Details
        /// </summary>
        public Model.clsZipFile getBillingDetails(int RecordNo, ref string Clientcode)
        {
            // Packs a single billing list. It is queried by client number and master code and
            // converted with the masking flag.
            string CltNo = string.Empty;
            string Mastcode = string.Empty;
            string Masttype = string.Empty;
            // The role check runs before the record lookup and outside the try.
            bool IsUnMasked = checkUnmaskedrole();

            List<ListContainer> _container = new List<ListContainer>();
            DataTable dt = new DataTable();
            LoadClientCodeDetails(RecordNo, Clientcode, out CltNo, out Mastcode, out Masttype);
            clientInfoDal = new dalClientInformation(CurrUserObj);
            try
            {
                dt = clientInfoDal.BillingDetails(CltNo, Mastcode);
                var _BillDetailsList = ConvertToBillDetailsList(dt, IsUnMasked);
                // Even a single list goes through AddCollection, so this payload has the same
                // container shape as the other tabs.
                _container = Compressor.AddCollection(
                    Compressor.ExeByte(_BillDetailsList));
                clsZipFile zipFile = Compressor.Execute(_container, true, false, "");
                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeGenericList(ref _container);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }

        #region getRemissierDetails

        /// <summary>
        /// Packs three lists in this order: remissier details, remissier exchange details and the
        /// second remissier detail set.
        /// </summary>
        public clsZipFile getRemissierDetails(int RecordNo, ref string Clientcode)
        {
            List<ListContainer> _container = new List<ListContainer>();
            DataTable dt = new DataTable();

            string CltNo = string.Empty;
            string Mastcode = string.Empty;
            string Masttype = string.Empty;
            LoadClientCodeDetails(RecordNo, Clientcode, out CltNo, out Mastcode, out Masttype);
            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.RemissierDetails(CltNo, Mastcode, Masttype);
                var _RemissierDetailList = ConvertToRemissierDetailList(dt);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.RemissierExchDetails(CltNo, Mastcode, Masttype);
                var _RemissierExchDetailList = ConvertToRemissierExchDetailList(dt);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.Remissier1Details(CltNo, Mastcode, Masttype);
                var _RemissierDetail1List = ConvertToRemissierDetail1List(dt);
                _container = Compressor.AddCollection(
                        Compressor.ExeByte(_RemissierDetailList),
                        Compressor.ExeByte(_RemissierExchDetailList),
                        Compressor.ExeByte(_RemissierDetail1List)
                        );
                clsZipFile zipFile = Compressor.Execute(_container, true, false, "");
                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeGenericList(ref _container);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }
        #endregion

        #region getSegmentProductDetails
        /// <summary>
        /// Method to get Segment Product Details
        /// </summary>
        public clsZipFile getSegmentProductDetails(int RecordNo, ref string Clientcode)
        {
            // Packs three lists: segment activation, product activation and commodity items.
            List<ListContainer> _container = new List<ListContainer>();

            DataTable dt = new DataTable();
            string CltNo = string.Empty;
            string Mastcode = string.Empty;
            string Masttype = string.Empty;

            LoadClientCodeDetails(RecordNo, Clientcode, out CltNo, out Mastcode, out Masttype);
            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.SegmentActivationDetails(CltNo, Mastcode, Masttype);
                var _SegmentActivationDetailList = ConvertToSegmentActivationDetailsList(dt);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                dt = clientInfoDal.ProductActicaionDetails(CltNo, Mastcode, Masttype);
                var _ProductActivationList = ConvertToProductActivationDetailsList(dt);
                clientInfoDal = new dalClientInformation(CurrUserObj);
                // The commodity query takes only the client number, and its table is held in a
                // separate local that the finally block does not dispose.
                var dtCommodity = clientInfoDal.Commodityitemdet(CltNo);
                var _CommItem = ConvertToCommodityItems(dtCommodity);
                _container = Compressor.AddCollection(
                        Compressor.ExeByte(_SegmentActivationDetailList),
                        Compressor.ExeByte(_ProductActivationList),
                        Compressor.ExeByte(_CommItem)
                        );
                clsZipFile zipFile = Compressor.Execute(_container, true, false, "");
                return zipFile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DisposeGenericList(ref _container);
                DisposeDataTable(ref dt);
                ReleaseDal();
            }
        }

        /// <summary>
        /// Maps every row of the table to a CommodityitemsSC, turning each of the five columns into
        /// a string. A null table gives an empty list, not null. A missing column throws, and the
        /// exception passes straight through to the caller.
        /// </summary>
        private List<CommodityitemsSC> ConvertToCommodityItems(DataTable dt)
        {
            List<Model.CommodityitemsSC> _listResult = new List<CommodityitemsSC>();
            try
            {
                if (dt != null)
                    _listResult = (from DataRow dr in dt.Rows
                                   select new CommodityitemsSC
                                   {
                                       // A DBNull column value becomes an empty string through
                                       // ToString, so the fields are never null for rows that
                                       // exist.
                                       cClienCode = dr["cClienCode"].ToString(),
                                       cCommCode = dr["cCommCode"].ToString(),
                                       cCommDesc = dr["cCommDesc"].ToString(),
                                       cDeactFlag = dr["cDeactFlag"].ToString(),
                                       iDeactFlagYear = dr["iDeactFlagYear"].ToString()


                                   }).ToList<CommodityitemsSC>();

            }
            finally
            {
            }

            // An empty table also yields an empty list, so callers can pack the result without a
            // null check.
            return _listResult;
        }
        #endregion
    }
}
