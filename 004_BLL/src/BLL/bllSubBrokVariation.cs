/*
 * Loads sub-broker lookup data through the DAL classes, turns each returned DataTable into a list
 * of model objects, and packs those lists into a compressed zip payload with Compressor. The user
 * given to the constructor is passed to every DAL object this class creates. The two fetch methods
 * always serialize a fixed number of lists in a fixed order, so the receiver reads each list by
 * its position. Lists that the request does not select are sent empty. Updates call the DAL once
 * for each client in a comma-separated list, or once for the whole request when no list is given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class bllSubBrokVariation : BLL.BllDisposable
    {

        //----------------------------------------------------------------------------------------------------
        private Model.modUser CurrUserObj { get; set; }

        public bllSubBrokVariation(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        //----------------------------------------------------------------------------------------------------
        public Model.clsZipFile getSubBrokMasterDetails()
        {
            try
            {
                DataTable DataTableResult = null;
                DataSet ds = null;
                bllCommon classescommon = new bllCommon();

                string errmsg = string.Empty;
                int otParam1 = 2;
                int otparam2 = 0;

                // The arguments go in as (otparam2, otParam1), which is (0, 2); the call receives
                // the second-declared variable first.
                ds = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(otparam2, otParam1); ;

                DataTable dt = new DataTable();

                // Setting Sort on the default view and then calling ToTable copies the rows into a
                // new table ordered by EXCHCODE. This means the exchange list below follows that
                // order.
                ds.Tables[0].DefaultView.Sort = "EXCHCODE";
                dt = ds.Tables[0].DefaultView.ToTable();

                var convertobjectexchangemaster = FillgetExchangemaster(dt);

                // Nothing fills this list here, but it is still serialized so the payload always
                // has two slots: exchanges first, then this empty branch list.
                List<Model.SubBrokBranchSC>_branchMasterResult=new List<Model.SubBrokBranchSC>();

                List<Model.ListContainer> MC = new List<Model.ListContainer>();
                // The order of the ExeByte entries fixes where each list sits in the compressed
                // container.
                MC = Compressor.AddCollection(new byte[][]
                {
                    Compressor.ExeByte(convertobjectexchangemaster, ""),
                    Compressor.ExeByte(_branchMasterResult, ""),
                });

                return Compressor.Execute(MC);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //----------------------------------------------------------------------------------------------------
        public Model.clsZipFile getSubBrokFillMaster( string cBranchcode, string lcFilter, string Criteria)  
        {
            try
            {
                DataTable DataTableResult = new DataTable();
                DataTable DataTableResult1 = new DataTable();

                var _ClientDetailSC = new List<Model.ClientDetailSC>();
                var _ClientDetailSC1 = new List<Model.ClientDetailSC>();
                var _FamilyMasterSC = new List<Model.SubBrokFamilyMasterSC>();
                var _ClientListheaderSC = new List<Model.getClientlisttable>();

                // Criteria is matched by exact, case-sensitive comparison. The values tested in
                // the blocks below do not overlap, so at most one block runs. An unknown Criteria
                // returns five empty lists.
                if (Criteria == "SUBBROKCODE" || Criteria == "REFER" || Criteria == "DOWNLOAD")
                {
                    DataTableResult = new DAL.dalSubBrokVariation(CurrUserObj).SubBrokerCodeDetail(cBranchcode, lcFilter);

                    if (DataTableResult != null)
                        _ClientDetailSC = fillgetClientDetail(DataTableResult);
                }

                if (Criteria == "CLIRMS" || Criteria == "CLIRMSCODE")
                {
                    // Same DAL query as above, but with a null branch code, and the result goes
                    // into the second slot instead of the first.
                    DataTableResult1 = new DAL.dalSubBrokVariation(CurrUserObj).SubBrokerCodeDetail(null, lcFilter);

                    if (DataTableResult1 != null)
                        _ClientDetailSC1 = fillgetClientDetail(DataTableResult1);
                }

                if (Criteria == "FAMILY" || Criteria == "FAMILYCODE")
                {
                    DataTableResult = new DAL.dalSubBrokVariation(CurrUserObj).getFamilyDetails(cBranchcode, lcFilter);

                    // Unlike the client blocks, this checks Rows.Count. An empty family result
                    // therefore stays an empty list with no blank entry, while an empty client
                    // table still yields one blank entry.
                    if (DataTableResult.Rows.Count > 0)
                        _FamilyMasterSC = FillgetFamilyDetailsSC(DataTableResult);
                }

                if (Criteria == "PASSWORD" || Criteria == "TERMINAL")
                {
                    DataTableResult = new DAL.dalSubBrokVariation(CurrUserObj).getClientDetail(cBranchcode, lcFilter);

                    if (DataTableResult.Rows.Count > 0)
                        _ClientListheaderSC = FillgetClientListSC(DataTableResult);
                }

                List<Model.SubBrokBranchSC> _branchMasterResult = new List<Model.SubBrokBranchSC>();

                if (Criteria == "SEGTYPE")
                {
                    // The literal arguments are passed exactly as written.
                    DataTableResult = new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(1, 0, "", "", "", "B");

                    _branchMasterResult = FillGetBranchMasterSC(DataTableResult);

                }

                List<Model.ListContainer> MC = new List<Model.ListContainer>();
                // Slot order: client details, client details from the null-branch query, families,
                // client list, branch master.
                MC = Compressor.AddCollection(new byte[][]
                {
                    Compressor.ExeByte(_ClientDetailSC, ""),
                    Compressor.ExeByte(_ClientDetailSC1, ""),
                    Compressor.ExeByte(_FamilyMasterSC, ""),
                    Compressor.ExeByte(_ClientListheaderSC, ""),
                    Compressor.ExeByte(_branchMasterResult, ""),
                });

                return Compressor.Execute(MC);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region Update Method

        /// <summary>
        /// Each client in ClientList is written into StartClientCode and EndClientCode of the
        /// caller's object before its DAL call. For example, "A01,B02" produces two calls, first
        /// with A01 as both start and end, then with B02. Entries are not trimmed, so a space after
        /// a comma becomes part of the code. The caller's object keeps the last client when the
        /// method returns.
        /// </summary>
        public string GetSubBrokVarUpdate(Model.SubBrokerageDetailSC vUccParam, string UserAction)
        {
            

            if (!string.IsNullOrWhiteSpace(vUccParam.ClientList))
            {
                string lcMsg = string.Empty;
                string[] CliRms;
                CliRms = vUccParam.ClientList.Split(',');
                if (CliRms.Length != 0)
                {
                    for (short i = 0; i <= CliRms.Length - 1; i++)
                    {
                        vUccParam.StartClientCode = CliRms[i];
                        vUccParam.EndClientCode = CliRms[i];

                        string result = new DAL.dalSubBrokVariation(CurrUserObj).GetSubBrokVarUpdate(vUccParam, UserAction);
                        // A result of exactly "Y" skips the error check. Any other result goes to
                        // HasError, and a reported error stops the loop by throwing. Clients
                        // before the failing one have already been sent to the DAL.
                        if (result != "Y" && DAL.ErrorHelper.HasError(result, out lcMsg))
                        {
                            throw new Exception(lcMsg);
                        }
                    }
                    // Returns whatever message the last HasError call wrote, or an empty string if
                    // every call returned "Y".
                    return lcMsg;
                }
                return lcMsg;
            }
            else
            {
                // With no client list, the caller's start and end codes are used unchanged in a
                // single DAL call.
                string result = new DAL.dalSubBrokVariation(CurrUserObj).GetSubBrokVarUpdate(vUccParam, UserAction);
                string errmsg = string.Empty;
                if (result != "Y" && DAL.ErrorHelper.HasError(result, out errmsg))
                {
                    throw new Exception(errmsg);
                }
                return errmsg;
            }
        }

        #endregion

        #region FillgetFamilyDetails

        /// <summary>
        /// Maps each row to a family code and name, then appends a blank entry. For example, three
        /// rows give four items, the last with empty code and name. A null table gives null.
        /// </summary>
        private List<Model.SubBrokFamilyMasterSC> FillgetFamilyDetailsSC(System.Data.DataTable vDataTable)
        {
            List<Model.SubBrokFamilyMasterSC> retObjects = null;

            try
            {
                if (vDataTable != null)
                {
                    retObjects = vDataTable.Rows.Cast<System.Data.DataRow>().Select(row => new Model.SubBrokFamilyMasterSC()
                    {
                        Familycode = bllBase.String(row["Familycode"]),
                        Familyname = bllBase.String(row["Familyname"])
                    }).ToList();
                }
                if (retObjects != null)
                    retObjects.Add(new Model.SubBrokFamilyMasterSC() { Familycode = "", Familyname = "" });
            }

            finally
            {

            }

            return retObjects;
        }

        #endregion

        #region FillgetClientList
        
        /// <summary>
        /// Each field is filled only when its column exists; otherwise it gets an empty string.
        /// FIBSACCT is read from the FIBSACCTCODE column and BRCODE from BRANCH_CODE. No blank
        /// entry is appended.
        /// </summary>
        public static List<Model.getClientlisttable> FillgetClientListSC(System.Data.DataTable vDataTable)
        {
            List<Model.getClientlisttable> retObjects = null;

            try
            {
                retObjects = vDataTable.Rows.Cast<System.Data.DataRow>().Select(row => new Model.getClientlisttable()
                {
                    OOWNCODE = vDataTable.Columns.Contains("OOWNCODE") ? bllBase.String(row["OOWNCODE"]) : "",
                    FIBSACCT = vDataTable.Columns.Contains("FIBSACCTCODE") ? bllBase.String(row["FIBSACCTCODE"]) : "",
                    BRCODE = vDataTable.Columns.Contains("BRANCH_CODE") ? bllBase.String(row["BRANCH_CODE"]) : ""
                }).ToList();

            }

            finally
            {

            }

            return retObjects;
        }

        #endregion

        #region FillgetExchange
        /// <summary>
        /// All four columns are read without a presence check, so the table must contain every one
        /// of them. A blank entry is always appended, so even an empty table yields one item.
        /// </summary>
        public static List<Model.SubBrokExchSC> FillgetExchangemaster(System.Data.DataTable vDataTable)
        {
            List<Model.SubBrokExchSC> retObjects = null;

            try
            {
                retObjects = vDataTable.Rows.Cast<System.Data.DataRow>().Select(row => new Model.SubBrokExchSC()
                {
                    Exchcode = bllBase.String(row["EXCHCODE"]),
                    NPREFERENCE = bllBase.String(row["NPREFERENCE"]),
                    OPERATION = bllBase.String(row["OPERATION"]),
                    CSEGMENTPERMITTED = bllBase.String(row["CSEGMENTPERMITTED"])
                }).ToList();

                retObjects.Add(new Model.SubBrokExchSC() { Exchcode = "", NPREFERENCE = "", OPERATION = "", CSEGMENTPERMITTED = "" });
            }

            finally
            {

            }

            return retObjects;
        }

        #endregion

        #region CommonFillList

        /// <summary>
        /// Shared by both client-detail slots of getSubBrokFillMaster. Every row must have the
        /// Clientcode, Clientname and Branchcode columns. A non-null table always gains a trailing
        /// blank entry, and a null table returns null.
        /// </summary>
        private List<Model.ClientDetailSC> fillgetClientDetail(System.Data.DataTable vDataTable)
        {
            List<Model.ClientDetailSC> retObjects = null;

            try
            {
                if (vDataTable != null)
                {
                    retObjects = vDataTable.Rows.Cast<System.Data.DataRow>().Select(row => new Model.ClientDetailSC()
                    {
                        Clientcode = bllBase.String(row["Clientcode"]),
                        Clientname = bllBase.String(row["Clientname"]),
                        Branchcode = bllBase.String(row["Branchcode"])
                    }).ToList();
                }
                if (retObjects != null)
                    retObjects.Add(new Model.ClientDetailSC() { Clientcode = "", Clientname = "", Branchcode = "" });
            }

            finally
            {

            }

            return retObjects;
        }


        /// <summary>
        /// Each column is optional and defaults to an empty string. Unlike the exchange and client
        /// mappers, no blank entry is appended, so the list has exactly one item per row.
        /// </summary>
        public static List<Model.SubBrokBranchSC> FillGetBranchMasterSC(System.Data.DataTable vDataTable)
        {
            List<Model.SubBrokBranchSC> retObjects = null;

            try
            {
                retObjects = vDataTable.Rows.Cast<System.Data.DataRow>().Select(row => new Model.SubBrokBranchSC()
                {
                    Branchcode = vDataTable.Columns.Contains("Branchcode") ? bllBase.String(row["Branchcode"]) : "",
                    Branchname = vDataTable.Columns.Contains("Branchname") ? bllBase.String(row["Branchname"]) : "",
                    Crocode = vDataTable.Columns.Contains("Crocode") ? bllBase.String(row["Crocode"]) : "",
                    Croname = vDataTable.Columns.Contains("Croname") ? bllBase.String(row["Croname"]) : "",
                    Czocode = vDataTable.Columns.Contains("Czocode") ? bllBase.String(row["Czocode"]) : "",
                    Czoname = vDataTable.Columns.Contains("Czoname") ? bllBase.String(row["Czoname"]) : "",
                }).ToList();
            }

            finally
            {

            }

            return retObjects;
        }

        #endregion

    }
}
