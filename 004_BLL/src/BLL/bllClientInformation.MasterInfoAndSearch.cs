/*
 * Loads client-related data through the data-access classes, turns the returned DataTables into
 * model lists, and hands each list back to the caller as a compressed clsZipFile. Most public
 * methods follow one path: create a dalClientInformation in the shared clientInfoDal field, query
 * it, convert the table, serialize each list with Compressor.ExeByte, bundle the byte arrays with
 * Compressor.AddCollection and pack them with Compressor.Execute. In a finally block they dispose
 * the container list and DataTable, and most also call ReleaseDal. Methods keyed by RecordNo first
 * resolve term and branch codes through LoadClientCodeDetails before querying. checkUnmaskedrole
 * decides whether the search and master converters get the unmasked flag.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        #region ExtraDetails

        /// <summary>
        /// Getting the extra details from the tables based on the no's given
        /// </summary>
        /// <param name="RecordNo">Record no from client master</param>
        /// <param name="Clientcode">Clientcode of the client</param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public clsZipFile getExtraDetails(int RecordNo, ref string Clientcode)
        {
            // Declared before the try so the finally block can dispose them whether the query
            // succeeds or throws.
            List<Model.ListContainer> lstLC = new List<Model.ListContainer>();
            DataTable dtMaster = new DataTable();
            string lcTermcode, lcBranchCode, lcCivrCode;

            // Resolves the term and branch codes that key the query below. It runs outside the
            // try, so a failure here leaves the finally cleanup unrun, but nothing has been
            // acquired yet.
            LoadClientCodeDetails(RecordNo, Clientcode, out lcTermcode, out lcBranchCode, out lcCivrCode);

            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);

                // One table feeds all three converters below, and each picks out its own columns
                // from it.
                dtMaster = clientInfoDal.ExtraDetails(lcTermcode, lcBranchCode);

                var listExtraDetails = ConvertToExtraDetailsList(dtMaster);
                var listWapServiceDetails = ToWapServiceDetails(dtMaster);
                var listClientAccessPass = ToClientAccessPasswords(dtMaster);

                // The position of each serialized list in this array is its position in the
                // container: extra details, WAP service details, then client access passwords.
                // Readers of the zip rely on this order.
                lstLC = Compressor.AddCollection(new byte[][]{
                    Compressor.ExeByte<List<ExtraDetailsSC>>(listExtraDetails),
                    Compressor.ExeByte<List<WapServiceDetailsSC>>(listWapServiceDetails),
                    Compressor.ExeByte<List<ClientAccessPasswordSC>>(listClientAccessPass),
                });

                // Execute packs the container of serialized lists into the clsZipFile that is
                // returned.
                clsZipFile zip = Compressor.Execute(lstLC);

                return zip;
            }
            catch (Exception ex)
            {
                throw ex;

            }
            finally
            {
                // Runs on both success and exception. It frees the container and the table, then
                // releases the DAL held in clientInfoDal.
                this.DisposeGenericList<Model.ListContainer>(ref lstLC);
                DisposeDataTable(ref dtMaster);
                ReleaseDal();

            }
        }

        #endregion

        #region GroupingDetails

        /// <summary>
        /// Getting the Grouping details from the tables e.g.(Bank , Dp, Other)
        /// </summary>
        /// <param name="RecordNo">ClientMaster Record no to get ClientCode</param>
        /// <param name="Clientcode">ClientCode</param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public clsZipFile getGroupingDetails(int RecordNo, ref string Clientcode)
        {
            string lcTermcode, lcBranchCode, lcCivrCode;

            // The codes are resolved before the container and table exist. If this call throws,
            // there is nothing to dispose.
            LoadClientCodeDetails(RecordNo, Clientcode, out lcTermcode, out lcBranchCode, out lcCivrCode);

            List<Model.ListContainer> lstLC = new List<Model.ListContainer>();
            DataTable dtMaster = new DataTable();

            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);

                // Both the group master list and the reference list below are built from this
                // single grouping table.
                dtMaster = clientInfoDal.GroupingDetails(lcTermcode, lcBranchCode);

                var listGroupMaster = ToGroupMasters(dtMaster);
                var listReferenceMaster = BuildReferenceMasterList(dtMaster);

                // The group master list comes first and the reference list second, so readers must
                // unpack them in that order.
                lstLC = Compressor.AddCollection(new byte[][]{
                    Compressor.ExeByte<List<getGroupMasterSC>>(listGroupMaster),
                    Compressor.ExeByte<List<getReferenceMasterSC>>(listReferenceMaster),

                });

                clsZipFile zip = Compressor.Execute(lstLC);

                return zip;

            }
            catch (Exception ex)
            {

                throw ex;

            }
            finally
            {
                this.DisposeGenericList<Model.ListContainer>(ref lstLC);
                DisposeDataTable(ref dtMaster);
                ReleaseDal();
            }
        }

        /// <summary>
        /// Convert Datatable to Reference code SC list
        /// </summary>
        /// <param name="pdtReference">Datatable from dot net</param>
        /// <returns></returns>
        private List<getReferenceMasterSC> BuildReferenceMasterList(DataTable pdtReference)
        {
            // Builds one entry per column whose name contains "referencecode". ReferenceCode holds
            // the column name and ReferredCode holds that column's value in the first row. For
            // example, columns referencecode1, referencecode2 and name with one row give two
            // entries. String.Contains is case-sensitive, so a column named ReferenceCode is
            // skipped. Rows after the first are ignored.
            List<getReferenceMasterSC> listReferenceMaster = new List<getReferenceMasterSC>();


            // A null table or one with no columns gives an empty list instead of an exception.
            if (pdtReference != null && pdtReference.Columns.Count > 0)
            {
                foreach (DataColumn dc in pdtReference.Columns)
                {
                    if (dc.ColumnName.Contains("referencecode"))
                    {
                        // With columns but no rows, each matching column still produces an entry,
                        // with an empty ReferredCode.
                        listReferenceMaster.Add(new getReferenceMasterSC() { ReferenceCode = dc.ColumnName, ReferredCode = pdtReference.Rows.Count > 0 ? Convert.ToString(pdtReference.Rows[0][dc]) : string.Empty });
                    }

                }
            }


            return listReferenceMaster;
        }

        #endregion

        #region Client Master

        /// <summary>
        /// To get the role buttons; the client count is always 0, stating there is no limitation of clients
        /// </summary>
        /// <param name="RoleButton"></param>
        /// <returns></returns>
        public int getClientMaxCount( out string[] RoleButton)
        {
            // This DAL object is local and is not stored in clientInfoDal. The role lookup
            // therefore needs no ReleaseDal.
            dalLDClassLibrary objConnection = new dalLDClassLibrary(CurrUserObj);

            // The array from RolesCheck for these three role names goes straight to the caller.
            // The return value below is fixed at 0 whatever the roles are.
            RoleButton = objConnection.RolesCheck("CLIENT_UNMASKED_RPT", "CLIENT_ROS_PASSWORDCHANGE", "CLIENT_PASSWORDRESET");

            return 0;
        }

        /// <summary>
        /// To get the ind client detail
        /// </summary>
        /// <param name="tcClientcode">Clientcode</param>
        /// <param name="Termcode"></param>
        /// <param name="Clientcode"></param>
        /// <param name="Branchcode"></param>
        /// <param name="CIvrCode"></param>
        /// <returns></returns>
        public string getIndClientDet(string tcClientcode, out string Termcode, out string Clientcode, out string Branchcode, out string CIvrCode)
        {
            // Setting all four outputs to empty first means the caller gets empty strings when no
            // row is found. It also satisfies C#'s rule that out parameters be assigned on every
            // path.
            Clientcode = string.Empty;
            Termcode = string.Empty;
            Branchcode = string.Empty;
            CIvrCode = string.Empty;

            clientInfoDal = new dalClientInformation(CurrUserObj);

            // The first row is read by position: 0 is the client code, 1 the branch code, 2 the
            // term code, 3 the CIvr code and 4 the return value. Reordering the query's columns
            // would silently swap these outputs.
            DataTable dtMaster = clientInfoDal.getClientCode(tcClientcode);

            if (dtMaster != null && dtMaster.Rows.Count > 0)
            {
                Clientcode = Convert.ToString(dtMaster.Rows[0][0]);
                Branchcode = Convert.ToString(dtMaster.Rows[0][1]);
                Termcode = Convert.ToString(dtMaster.Rows[0][2]);
                CIvrCode = Convert.ToString(dtMaster.Rows[0][3]);

                // Only the first row is used. An empty or null table makes the method return an
                // empty string.
                return Convert.ToString(dtMaster.Rows[0][4]);
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Get the Client Master information
        /// </summary>
        /// <param name="CurrentRecordNo"></param>
        /// <param name="Clientcode"></param>
        /// <param name="vCount"></param>
        /// <param name="CurrPos"></param>
        /// <param name="tcCallingfrom"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public clsZipFile getClientMasterInfo(int? CurrentRecordNo, ref string Clientcode, out int vCount, out int CurrPos, string tcCallingfrom = "")
        {
            // Returns a single-list zip of client master rows for one client.
            DataSet dsMAster = new DataSet();
            DataSet lds1 = new DataSet();

            DataTable dtStage = new DataTable();

            List<ClientInformationSC> listclintMaster = new List<ClientInformationSC>();
            List<Model.ListContainer> lstContainer = new List<Model.ListContainer>();

            try
            {
                // Both outputs are set before any query. CurrPos is overwritten by the DAL call
                // when one is made. vCount is not assigned again, so the caller receives 0.
                CurrPos = 0;

                vCount = 0;

                // The role check runs before the query, and its result decides how
                // FillClientMasterSC fills the master list.
                bool roleButtons = checkUnmaskedrole();

                // A tcCallingfrom equal to this literal triggers the query even when Clientcode is
                // empty. Any other caller needs a non-empty Clientcode. If neither holds, dsMAster
                // stays an empty DataSet and an empty list is packed.
                if (tcCallingfrom == "********")
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);

                    dsMAster = clientInfoDal.ClientInformation(CurrentRecordNo, Clientcode, out CurrPos, tcCallingfrom);
                }
                else if (!string.IsNullOrEmpty(Clientcode))
                {
                    clientInfoDal = new dalClientInformation(CurrUserObj);
                    dsMAster = clientInfoDal.ClientInformation(CurrentRecordNo, Clientcode, out CurrPos, tcCallingfrom);

                }
                // Only the first table of the returned set is converted.
                if (dsMAster != null && dsMAster.Tables.Count > 0)
                {
                    listclintMaster = FillClientMasterSC(dsMAster.Tables[0], roleButtons);

                    string account1 = string.Empty;
                    string account2 = string.Empty;

                    if (dsMAster.Tables[0].Rows.Count > 0)
                    {
                        // Indexing by column name throws ArgumentException if the first table has
                        // no ctpcode or ExtraInt1 column.
                        account1 = dsMAster.Tables[0].Rows[0]["ctpcode"].ToString().Trim();
                        account2 = dsMAster.Tables[0].Rows[0]["ExtraInt1"].ToString().Trim();
                    }


                }


                // The container holds a single entry: the client master list.
                lstContainer = Compressor.AddCollection(new byte[][]
                 {
                    Compressor.ExeByte<List<ClientInformationSC>>(listclintMaster),
                 });

                clsZipFile zip = Compressor.Execute(lstContainer);


                return zip;

            }
            catch (Exception ex)
            {

                throw ex;

            }
            finally
            {

                // Only the container, dtStage and the DAL are cleaned up here.
                this.DisposeGenericList<Model.ListContainer>(ref lstContainer);
                DisposeDataTable(ref dtStage);
                ReleaseDal();
            }

        }

        public bool checkUnmaskedrole()
        {
            // The query returns rows when the current user holds one of the listed role names
            // under application code LDINS. The user is matched both by the name that
            // fn_VariableSplit2 extracts from host_name() and by user_id().
            string unmasked = string.Format(" select RightName as LD_ROLES from ld_roles a , LD_USER_GROUP_RIGHTS b where a.RightCode = b.RightCode and b.VersionId = a.VersionId and ApplicationCode = 'LDINS'  and RoleName in ('********','********') and UserName = master.dbo.fn_VariableSplit2(host_name(),'******&******',1)  and user_id  = user_id() ");

            dalLDClassLibrary objConnection = new dalLDClassLibrary(CurrUserObj);
            DataTable dtMaster = objConnection.LD_DataTable(unmasked, true);

            // At least one row means the role is held and the method returns true. Zero rows gives
            // false.
            if (dtMaster.Rows.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        #endregion

        #region client details

        /// <summary>
        /// get client details
        /// </summary>
        /// <param name="lcFilter"></param>
        /// <param name="SingleClData"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public clsZipFile getClientSearchMaster(string lcFilter, string SingleClData = "")
        {
            // The variable holds a DataTable despite its name. It starts as an empty table so the
            // finally block always has something to dispose.
            DataTable objConnection = new DataTable();

            // The role is checked before the DAL is created. Its result controls how
            // ConvertToSearchData fills the search rows.
            bool unmaskedRole = checkUnmaskedrole();

            clientInfoDal = new dalClientInformation(CurrUserObj);

            try
            {
                objConnection = clientInfoDal.getClientList(lcFilter, SingleClData);

                // The converted list is passed to Execute directly, without AddCollection, so this
                // zip carries one list rather than a container.
                clsZipFile zip = Compressor.Execute(ConvertToSearchData(objConnection, unmaskedRole));

                return zip;
            }
            catch (Exception ex)
            {
                throw ex;

            }
            finally
            {
                DisposeDataTable(ref objConnection);
                ReleaseDal();


            }
        }

        /// <summary>
        /// Get client details along with the trading charge details
        /// </summary>
        /// <param name="lcFilter"></param>
        /// <param name="SingleClData"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public clsZipFile getSearchClientDtls(string lcFilter, string SingleClData = "")
        {
            // Returns the client search rows together with the trading charge rows for the same
            // filter.
            DataTable objConnection = new DataTable();

            List<Model.ListContainer> listTables = new List<Model.ListContainer>();

            bool unmaskedRole = checkUnmaskedrole();

            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);
                objConnection = clientInfoDal.getClientList(lcFilter, SingleClData);

                var listsearchCl = ConvertToSearchData(objConnection, unmaskedRole);

                // Doubling single quotes lets the filter sit inside the quoted literals of the
                // query text below. A null filter becomes an empty string.
                string safeFilter = (lcFilter ?? string.Empty).Replace("'", "''");

                dalLDClassLibrary objdal = new dalLDClassLibrary(CurrUserObj);
                // The filter fills both CLICODE and PARTYCODE, and the firm number fills both
                // TERMCODE and PTERMCODE. Rows come back ordered by OrderNumber, which fixes the
                // order of the charge list.
                DataTable dtCharge = objdal.LD_DataTable("SELECT BROKDRAWPER,EXCH,SEGMENT FROM LDAdmin.dbo.GET_ALL_CHARGE_DETAIL WITH(NOLOCK) WHERE CLICODE = '" + safeFilter + "' AND TERMCODE ='" + CurrUserObj.FirmNumber + "' AND PARTYCODE = '" + safeFilter + "' AND PTERMCODE = '" + CurrUserObj.FirmNumber + "' ORDER BY OrderNumber", true);
                var listTradingCharge = BuildTblldList(dtCharge);

                // Search rows come first and charge pairs second in the container.
                listTables = Compressor.AddCollection(new byte[][]{
                    Compressor.ExeByte<List<getSearchData>>(listsearchCl),
                    Compressor.ExeByte<List<ChargeLabelPair>>(listTradingCharge),
                });

                clsZipFile zip = Compressor.Execute(listTables);

                return zip;


            }
            catch (Exception ex)
            {
                throw ex;

            }
            finally
            {
                this.DisposeGenericList<Model.ListContainer>(ref listTables);
                DisposeDataTable(ref objConnection);
                ReleaseDal();


            }




        }

        /// <summary>
        /// Convert DataTable to ChargeLabelPair List
        /// </summary>
        /// <param name="dtListdata"></param>
        /// <returns></returns>
        private List<ChargeLabelPair> BuildTblldList(DataTable dtListdata)
        {

            // Maps each charge row to a ChargeLabelPair. A row with BROKDRAWPER 0.05, EXCH X and
            // SEGMENT Y yields BROKDRAWPER 0.05m, exchange X and segment Y. Convert.ToString turns
            // a DBNull value into an empty string, but Convert.ToDecimal throws
            // InvalidCastException on DBNull. An empty table gives an empty list.
            var result = (from DataRow objec in dtListdata.Rows
                          select new ChargeLabelPair
                          {
                              BROKDRAWPER = Convert.ToDecimal(objec["BROKDRAWPER"]),
                              exchange = Convert.ToString(objec["EXCH"]),
                              segment = Convert.ToString(objec["SEGMENT"]),

                          }).ToList();

            return result;
        }


        /// <summary>
        /// Get the ClientDetails based on the Clientcode or LoginName
        /// </summary>
        /// <param name="lcFilter"></param>
        /// <param name="lcOption"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public clsZipFile getClientSearchbyClientCode(string lcFilter, string lcOption)
        {
            // The DAL is created before the try, so a failure in its constructor escapes without
            // running the finally block.
            clientInfoDal = new dalClientInformation(CurrUserObj);

            List<Model.ListContainer> listTables = new List<Model.ListContainer>();
            DataTable dtListdata = new DataTable();

            var listClientDetail = new List<Model.CLDetMasterSC>();

            try
            {

                // lcOption is passed straight to the DAL together with the filter to pick the
                // lookup. Its meaning is settled there.
                dtListdata = clientInfoDal.getClientCodeNamedet(lcFilter, lcOption);
                var listdata = ConvertToClDetails(dtListdata);
                // If conversion yields nothing, the depository step is skipped and an empty list
                // is packed below.
                if (listdata != null && listdata.Count > 0)
                {
                    // dtListdata is replaced by the depository table for the first client's code,
                    // which the previous table has already been converted from. Only this second
                    // table reaches the finally disposal.
                    dtListdata = new dalAutoDematModification(CurrUserObj).getDpIDDepository(listdata[0].Code, "", "", "");
                    // IsData tells fnModAdmDpIdDep whether the depository table has any rows.
                    bool IsData = false;
                    if (dtListdata.Rows.Count > 0)
                        IsData = true;

                    var result = bllAutoDematModification.fnModAdmDpIdDep(dtListdata, IsData);


                    // An empty result gets one placeholder with zero and empty fields. This makes
                    // the loop below run once, so the first client still receives a depository
                    // entry.
                    if (result.Count == 0 || result == null)
                    {
                        result.Add(new ModADMDpIdDepository()
                        {
                            NPRODCODE = 0,
                            CDPCODE = "",
                            CDPID = "",
                            cFirmBen = "",
                            cDefault = "",
                            CRESTRICTOUTGOING = "",
                            cExchange = "",
                            cPayoutstatusquo = "",
                            cPOA = ""
                        });
                    }
                    // For each depository entry v, fnCompVardet merges v into listModADMSC of
                    // every client whose Code equals the first client's Code. The other clients
                    // pass through unchanged. With two entries, each matching client is updated
                    // twice, and the second call receives the list returned by the first. Select
                    // returns the same objects it mutates, so the last ToList holds every merge.
                    result.ForEach(v =>
                    {
                        listClientDetail = listdata.Select(x =>
                        {

                            if (x.Code == listdata[0].Code)
                            {

                                x.listModADMSC = Model.ClientMasterModel.fnCompVardet(v, x.listModADMSC);
                            }
                            return x;
                        }).ToList();
                    });

                }




                // Only the merged client detail list is packed.
                listTables = Compressor.AddCollection(new byte[][]{
                    Compressor.ExeByte<List<CLDetMasterSC>>(listClientDetail),
                });

                clsZipFile zip = Compressor.Execute(listTables);

                return zip;
            }
            catch (Exception ex)
            {
                throw ex;

            }
            finally
            {
                this.DisposeGenericList<Model.ListContainer>(ref listTables);
                DisposeDataTable(ref dtListdata);
                ReleaseDal();

            }

        }

        /// <summary>
        /// get the ISIN details based on the selected scripcode
        /// </summary>
        /// <param name="lcFilter"></param>
        /// <returns></returns>
        public clsZipFile getISINCodebyScripCode(string lcFilter)
        {
            // A single-list zip of ISIN rows for the given scrip code, following the same query,
            // convert, pack and cleanup steps as the methods above.
            DataTable dtMaster = new DataTable();

            var listIsinDetail = new List<Model.ListContainer>();

            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);

                dtMaster = clientInfoDal.getISINCodebyScripCode(lcFilter);

                var result = ConvertToIsinDetails(dtMaster);

                listIsinDetail = Compressor.AddCollection(new byte[][] {
                     Compressor.ExeByte<List<ISINDetailScripwise>>(result),
                });
                clsZipFile zip = Compressor.Execute(listIsinDetail);

                return zip;
            }
            catch (Exception ex)
            {

                throw ex;

            }
            finally
            {
                this.DisposeGenericList<Model.ListContainer>(ref listIsinDetail);
                DisposeDataTable(ref dtMaster);
                ReleaseDal();
            }
        }

        /// <summary>
        /// Get the DIRECT client Info (If the session login and direct client selected code doesn't match then getting the direct client detail from the database)
        /// </summary>
        /// <param name="maincode">Current logged in session Login</param>
        /// <param name="directcode">Selectedclient</param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public clsZipFile getDirectClCodedet(string maincode, string directcode)
        {
            // Queries by both the session code and the selected direct client code.
            DataTable dtMaster = new DataTable();

            var listDirectClcode = new List<Model.ListContainer>();

            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);

                dtMaster = clientInfoDal.getDirectClCodedet(maincode, directcode);

                // This uses the alternate converter, yet it yields the same CLDetMasterSC type as
                // the client-code search, so both zips unpack to one model.
                var result = ConvertToClDetailsAlternate(dtMaster);

                listDirectClcode = Compressor.AddCollection(new byte[][] {
                     Compressor.ExeByte<List<CLDetMasterSC>>(result),
                });
                clsZipFile zip = Compressor.Execute(listDirectClcode);

                return zip;
            }
            catch (Exception ex)
            {

                throw ex;

            }
            finally
            {
                this.DisposeGenericList<Model.ListContainer>(ref listDirectClcode);
                DisposeDataTable(ref dtMaster);
                ReleaseDal();
            }
        }




        #endregion

        #region OtherDetails

        /// <summary>
        /// get the BenMaster detail
        /// </summary>
        /// <param name="cdpcode"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public clsZipFile getBenMasterDetail(string cdpcode)
        {
            // The ben master list goes to Execute directly, so the zip carries one list without a
            // container.
            DataTable dtMaster = new DataTable();

            try
            {

                clientInfoDal = new dalClientInformation(CurrUserObj);

                dtMaster = clientInfoDal.BenMasterDetail(cdpcode);

                clsZipFile zip = Compressor.Execute(GetBenMasterDetails(dtMaster));

                return zip;
            }
            catch (Exception ex)
            {
                throw ex;

            }
            finally
            {
                DisposeDataTable(ref dtMaster);
                ReleaseDal();

            }
        }

        /// <summary>
        /// Get the client's dematdetails
        /// </summary>
        /// <param name="lcClientcode"></param>
        /// <param name="listDpDetails"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public clsZipFile getDematDetails(string lcClientcode, DPDetailsSC listDpDetails)
        {
            // This builds its own DAL inline and never touches clientInfoDal. The finally block
            // therefore only disposes the table and does not call ReleaseDal.
            DataTable dtMaster = new DataTable();

            try
            {

                dtMaster = new dalClientInformation(CurrUserObj).getDematDetails(lcClientcode, listDpDetails);

                clsZipFile zip = Compressor.Execute(ToDematDetails(dtMaster));

                return zip;
            }
            catch (Exception ex)
            {
                throw ex;

            }
            finally
            {
                DisposeDataTable(ref dtMaster);
            }
        }

        /// <summary>
        /// Get the Normal and exceptional labelidentifier
        /// </summary>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public clsZipFile getLabelidentifier()
        {
            // The label identifier list is passed to Execute without AddCollection, giving a
            // single-list zip.
            DataTable dtMaster = new DataTable();

            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);

                dtMaster = clientInfoDal.getLabelidentifier();

                clsZipFile zip = Compressor.Execute(GetLabelIdentifiers(dtMaster));

                return zip;
            }
            catch (Exception ex)
            {
                throw ex;

            }
            finally
            {
                DisposeDataTable(ref dtMaster);
                ReleaseDal();


            }

        }

        /// <summary>
        /// Get the Riskprofile , incomeGridMaster , AmlProfilemaster etc
        /// </summary>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public clsZipFile getOtherDetailsMaster()
        {
            // Gathers six lookup lists into one container, each built from its own query.
            DataTable dtMaster = new DataTable();

            var listContainer = new List<Model.ListContainer>();
            var listRisk = new List<getRiskProfileMaster>();
            var listIncome = new List<OtherIncomeDetailsSC>();
            var listAml = new List<OtherIncomeDetailsSC>();
            var listSpanCharge = new List<OtherDetailsSC>();
            var listSubCategory = new List<ChargeLabelPair>();
            var listNomineeauthmode = new List<NomineeauthmodeSC>();

            try
            {
                // Each master table is fetched with a new DAL assigned to clientInfoDal and
                // converted at once, before dtMaster is reassigned for the next query.
                clientInfoDal = new dalClientInformation(CurrUserObj);

                dtMaster = clientInfoDal.GetRiskProfileMaster();

                listRisk = ToRiskProfiles(dtMaster);

                //Income Grid Master

                clientInfoDal = new dalClientInformation(CurrUserObj);

                dtMaster = clientInfoDal.GetIncomeGridMaster();

                // The income grid and AML lists share the OtherIncomeDetailsSC type but are built
                // by different converters.
                listIncome = ConvertToOtherIncomeDetailsSortedDescending(dtMaster);

                //Aml ProfileMaster

                clientInfoDal = new dalClientInformation(CurrUserObj);

                dtMaster = clientInfoDal.GetAmlProfileMaster();

                listAml = ConvertToOtherIncomeDetailsList(dtMaster);

                //Span charge master

                clientInfoDal = new dalClientInformation(CurrUserObj);

                dtMaster = clientInfoDal.SpanChargeMasterDetail();

                listSpanCharge = GetOtherDetails(dtMaster);

                //sub category commodity

                clientInfoDal = new dalClientInformation(CurrUserObj);
                dtMaster = clientInfoDal.GetSubCategoryCommodity();

                listSubCategory = ConvertToTblldList(dtMaster);

                clientInfoDal = new dalClientInformation(CurrUserObj);
                dtMaster = clientInfoDal.GetSubCategoryCommodity();

                //Nominee auth mode

                clientInfoDal = new dalClientInformation(CurrUserObj);
                dtMaster = clientInfoDal.GetNomineeauthmode();

                listNomineeauthmode = ConvertToNomineeAuthModeList(dtMaster);

                // The order is risk, income grid, AML, span charge, sub-category, then nominee
                // auth mode. Income and AML have the same type, so only their position tells them
                // apart.
                listContainer = Compressor.AddCollection(new byte[][] {
                     Compressor.ExeByte<List<getRiskProfileMaster>>(listRisk),
                     Compressor.ExeByte<List<OtherIncomeDetailsSC>>(listIncome),
                     Compressor.ExeByte<List<OtherIncomeDetailsSC>>(listAml),
                     Compressor.ExeByte<List<OtherDetailsSC>>(listSpanCharge),
                     Compressor.ExeByte<List<ChargeLabelPair>>(listSubCategory),
                     Compressor.ExeByte<List<NomineeauthmodeSC>>(listNomineeauthmode),
                });


                clsZipFile zip = Compressor.Execute(listContainer);

                return zip;
            }
            catch (Exception ex)
            {
                throw ex;

            }
            finally
            {
                // The finally block works with whatever dtMaster and clientInfoDal hold when it
                // runs.
                this.DisposeGenericList<Model.ListContainer>(ref listContainer);
                DisposeDataTable(ref dtMaster);
                ReleaseDal();

            }
        }

        /// <summary>
        /// Get the sub broker codes of the branch and of all branches
        /// </summary>
        /// <param name="cBranchcode"></param>        
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public clsZipFile getRemisser1Code(string cBranchcode)
        {
            // Returns two sub-broker lists of the same type: one for the given branch and one from
            // the call without a branch argument.
            var listContainer = new List<Model.ListContainer>();

            DataTable dtsubBroker = new DataTable();
            DataTable dtBranchsubBroker = new DataTable();

            List<ClientDetailSC> listsubBrokerMaster = new List<ClientDetailSC>();
            List<ClientDetailSC> listsubBrokerBranchMaster = new List<ClientDetailSC>();

            try
            {
                clientInfoDal = new dalClientInformation(CurrUserObj);

                // This overload takes the branch code, so the first list is limited to that
                // branch.
                dtsubBroker = clientInfoDal.SubBrokerCodeDetail(cBranchcode);

                listsubBrokerMaster = GetClientDetails(dtsubBroker);

                clientInfoDal = new dalClientInformation(CurrUserObj);

                // The call without arguments fills the second list. It is reconverted into a
                // separate list so the two results stay independent.
                dtBranchsubBroker = clientInfoDal.SubBrokerCodeDetail();

                listsubBrokerBranchMaster = GetClientDetails(dtBranchsubBroker);


                // Both lists are ClientDetailSC, so readers tell the branch list from the wider
                // list only by its position in the container.
                listContainer = Compressor.AddCollection(new byte[][]{
                    Compressor.ExeByte<List<ClientDetailSC>>(listsubBrokerMaster),
                    Compressor.ExeByte<List<ClientDetailSC>>(listsubBrokerBranchMaster),
                });

                clsZipFile zip = Compressor.Execute(listContainer);

                return zip;
            }
            catch (Exception ex)
            {
                throw ex;

            }
            finally
            {
                // Only the container, the first sub-broker table and the DAL are cleaned up here.
                this.DisposeGenericList<Model.ListContainer>(ref listContainer);
                DisposeDataTable(ref dtsubBroker);
                ReleaseDal();

            }

        }

        #endregion
    }
}
