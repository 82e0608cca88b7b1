/*
 * Business-layer calls for the normal and delivery brokerage screen. Each data call logs an
 * option-history entry, gets a DataSet from dalNormalBrokerage and maps its tables into typed
 * lists by table position. It then packs those lists with Compressor into a clsZipFile for the
 * caller. The two view methods also return role-button arrays and skip the database when the own
 * code is "Beginning". In those views, even table indexes hold summary rows and odd ones hold
 * detail rows, and details are read only when exactly 18 tables come back. The update call
 * forwards its parameters and turns a failure message into an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;

namespace BLL
{
    public partial class bllNormalBrokerage : BllDisposable
    {
        /// <summary>
        /// Keeps the user object so that every dalLDClassLibrary and dalNormalBrokerage instance
        /// created in this class is built with the same current user.
        /// </summary>
        public bllNormalBrokerage(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private Model.modUser CurrUserObj { get; set; }

        #region Normal-Delivery

        /// <summary>
        /// Runs three steps in a fixed order: it logs history, fills the four role arrays and then,
        /// unless the own code is "Beginning", loads and compresses the brokerage tables; vCount
        /// and vMaxBrok come straight from the DAL call.
        /// </summary>
        public clsZipFile GetSourceNormalDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out Double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            string strHistroy = string.Empty;
            // The same option id is passed to OptionHistory by the browse method, so a change here
            // should be matched there.
            int OptionId = 3018;

            strHistroy = "Login Id:[" + lcCalledFor + "] Ok";
            var historycalledfor = this.LdLoginId;
            // The history entry is written before the "Beginning" check, so the early-return path
            // is logged too.
            new dalLDClassLibrary(CurrUserObj).OptionHistory(historycalledfor, strHistroy, OptionId, "", "", "", 0, true);

            RoleButton = null;
            // The form is identified by the integer value of the enum member, converted to a
            // string; all four arrays come from identical RolesCheck calls with the same
            // arguments.
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(this.LdLoginId, Convert.ToString((int)FormsEum.Frm_User_Normal_Brokerage), "");
            RoleButton2 = null;
            RoleButton2 = new dalLDClassLibrary(CurrUserObj).RolesCheck(this.LdLoginId, Convert.ToString((int)FormsEum.Frm_User_Normal_Brokerage), "");
            RoleButton3 = null;
            RoleButton3 = new dalLDClassLibrary(CurrUserObj).RolesCheck(this.LdLoginId, Convert.ToString((int)FormsEum.Frm_User_Normal_Brokerage), "");
            RoleButton4 = null;
            RoleButton4 = new dalLDClassLibrary(CurrUserObj).RolesCheck(this.LdLoginId, Convert.ToString((int)FormsEum.Frm_User_Normal_Brokerage), "");

            // The exact text "Beginning" is a sentinel: the counts are set to zero and null is
            // returned with no database call, so callers must handle a null clsZipFile; the role
            // arrays are already assigned, which satisfies the out-parameter rules.
            if (lcOownCode == @"Beginning")
            {
                vCount = 0;
                vMaxBrok = 0;
                return null;
            }
            // The DAL fills vCount and vMaxBrok through its own out parameters, so their values on
            // the normal path depend entirely on that call.
            var ds = new dalNormalBrokerage(CurrUserObj).GetSourceNormalDeliveryBrokerageDeviceView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcDevice, out vCount, out vMaxBrok);
            // Even tables 0 to 16 are read with no count check, so the DataSet must hold at least
            // 17 tables; delivery rows sit at 2, 6 and 10 and normal rows at the other even
            // indexes.
            var ListSourceNormalBrokerage = ToNormalBrokerageList(ds.Tables[0]);
            var ListSourceDeliveryBrokerage = ToDeliveryBrokerageList(ds.Tables[2]);
            var ListSourceNormalBrokerage1 = ToNormalBrokerageList(ds.Tables[4]);
            var ListSourceDeliveryBrokerage1 = ToDeliveryBrokerageList(ds.Tables[6]);


            var ListSourceNormalBrokerage2 = ToNormalBrokerageList(ds.Tables[8]);
            var ListSourceDeliveryBrokerage2 = ToDeliveryBrokerageList(ds.Tables[10]);
            var ListSourceNormalBrokerage3 = ToNormalBrokerageList(ds.Tables[12]);
            var ListSourceNormalBrokerage4 = ToNormalBrokerageList(ds.Tables[14]);
            var ListSourceNormalBrokerage5 = ToNormalBrokerageList(ds.Tables[16]);


            List<Model.ListContainer> ListContainer = new List<Model.ListContainer>();
            // With 18 tables, each summary table at index n has its details at n + 1, and the
            // container interleaves them as summary then details, giving 18 entries that the
            // client must read by position; with any other count the container holds only the
            // table-0 list.
            if (ds.Tables.Count == 18) // Hide Table are Empty then 18 table will not come
            {
                var ListSourceNormalBrokerageDetails = ToNormalBrokerageDetailsList(ds.Tables[1]);
                var ListSourceDeliveryBrokerageDetails = ToDeliveryBrokerageDetailsList(ds.Tables[3]);
                var ListSourceNormalBrokerageDetails1 = ToNormalBrokerageDetailsList(ds.Tables[5]);
                var ListSourceDeliveryBrokerageDetails1 = ToDeliveryBrokerageDetailsList(ds.Tables[7]);

                var ListSourceNormalBrokerageDetails2 = ToNormalBrokerageDetailsList(ds.Tables[9]);
                var ListSourceDeliveryBrokerageDetails2 = ToDeliveryBrokerageDetailsList(ds.Tables[11]);
                var ListSourceNormalBrokerageDetails3 = ToNormalBrokerageDetailsList(ds.Tables[13]);
                var ListSourceNormalBrokerageDetails4 = ToNormalBrokerageDetailsList(ds.Tables[15]);
                var ListSourceNormalBrokerageDetails5 = ToNormalBrokerageDetailsList(ds.Tables[17]);


                ListContainer = Compressor.AddCollection(Compressor.ExeByte(ListSourceNormalBrokerage), Compressor.ExeByte(ListSourceNormalBrokerageDetails), Compressor.ExeByte(ListSourceDeliveryBrokerage), Compressor.ExeByte(ListSourceDeliveryBrokerageDetails),
                    Compressor.ExeByte(ListSourceNormalBrokerage1), Compressor.ExeByte(ListSourceNormalBrokerageDetails1), Compressor.ExeByte(ListSourceDeliveryBrokerage1), Compressor.ExeByte(ListSourceDeliveryBrokerageDetails1),
                    Compressor.ExeByte(ListSourceNormalBrokerage2), Compressor.ExeByte(ListSourceNormalBrokerageDetails2), Compressor.ExeByte(ListSourceDeliveryBrokerage2), Compressor.ExeByte(ListSourceDeliveryBrokerageDetails2),
                    Compressor.ExeByte(ListSourceNormalBrokerage3), Compressor.ExeByte(ListSourceNormalBrokerageDetails3),
                    Compressor.ExeByte(ListSourceNormalBrokerage4), Compressor.ExeByte(ListSourceNormalBrokerageDetails4),
                     Compressor.ExeByte(ListSourceNormalBrokerage5), Compressor.ExeByte(ListSourceNormalBrokerageDetails5));
            }
            else
            {
                ListContainer = Compressor.AddCollection(Compressor.ExeByte(ListSourceNormalBrokerage));
            }

            // Wraps the ordered container list into the clsZipFile that is returned; the entry
            // order built above is the contract with the receiver.
            return Compressor.Execute<List<Model.ListContainer>>(ListContainer, true, false);
        }


        /// <summary>
        /// Each To* helper follows one pattern: build the mapper, hand it the table, and project
        /// every row through the mapper's create method; row order is kept, and an empty table
        /// yields an empty list.
        /// </summary>
        List<GetSourceDeliveryBrokerage> ToDeliveryBrokerageList(DataTable dt)
        {
            var mapper = new DeliveryBrokerageMapper2();
            mapper.SourceTable = dt;
            return mapper.SourceTable.Rows.Cast<DataRow>().Select(mapper.CreateDeliveryBrokerage).ToList();
        }

        /// <summary>
        /// Produces the detail rows that go with a delivery summary table, and is used only on odd
        /// indexes when all 18 tables are present.
        /// </summary>
        List<GetSourceDeliveryBrokerageDetails> ToDeliveryBrokerageDetailsList(DataTable dt)
        {
            var mapper = new DeliveryBrokerageDetailsMapper();
            mapper.SourceTable = dt;
            return mapper.SourceTable.Rows.Cast<DataRow>().Select(mapper.CreateDeliveryBrokerageDetails).ToList();
        }

        /// <summary>
        /// Uses MapRow rather than a Create* method; this mapper handles every normal summary
        /// table, including tables 0, 4, 8, 12, 14 and 16.
        /// </summary>
        List<GetSourceNormalBrokerage> ToNormalBrokerageList(DataTable dt)
        {
            var mapper = new NormalBrokerageMapper();
            mapper.SourceTable = dt;
            return mapper.SourceTable.Rows.Cast<DataRow>().Select(mapper.MapRow).ToList();
        }

        /// <summary>
        /// Produces normal detail rows from the odd tables 1, 5, 9, 13, 15 and 17.
        /// </summary>
        List<GetSourceNormalBrokerageDetails> ToNormalBrokerageDetailsList(DataTable dt)
        {
            var mapper = new NormalBrokerageDetailsMapper();
            mapper.SourceTable = dt;
            return mapper.SourceTable.Rows.Cast<DataRow>().Select(mapper.CreateNormalBrokerageDetails).ToList();
        }

        /// <summary>
        /// Logs history with the same option id as the view, then maps nine tables in index order:
        /// 0 to 5 alternate normal and delivery, and 6 to 8 are all normal. All nine are read
        /// without checking the table count.
        /// </summary>
        public clsZipFile GetSourceNormalDeliveryBrokerageBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring,
            string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            string historycalledfor = "Login ID:[" + tcCalledFor + "] Ok";
            new dalLDClassLibrary(CurrUserObj).OptionHistory(LdLoginId, historycalledfor, 3018, "", "", "", 0, true);
            // p_Error is passed by reference to the DAL and is not inspected here, so mapping
            // continues and the caller sees whatever text the DAL left in it.
            var ds = new dalNormalBrokerage(CurrUserObj).GetSourceNormalDeliveryDeviczalriFenageBrowse(tnAngelSelection, tcMainstring, tcSubstring, ref p_Error);
            List<Model.ListContainer> ListContainer = new List<Model.ListContainer>();
            var ListSourceCommulativeNormal = ToNormalBrokerageBrowseList(ds.Tables[0]);
            var ListSourceCommulativeDelivery = ToDeliveryBrokerageBrowseList(ds.Tables[1]);
            var ListSourceNormalBrowse = ToNormalBrokerageBrowseList(ds.Tables[2]);
            var ListSourceDeliveryBrowse = ToDeliveryBrokerageBrowseList(ds.Tables[3]);
            var ListSourceNormalExpenseBrowse = ToNormalBrokerageBrowseList(ds.Tables[4]);
            var ListSourceDeliveryExpenseBrowse = ToDeliveryBrokerageBrowseList(ds.Tables[5]);
            var ListSourceNormalExpenseFooterCurrent = ToNormalBrokerageBrowseList(ds.Tables[6]);
            var ListSourceNormalExpenseFooterCommulative = ToNormalBrokerageBrowseList(ds.Tables[7]);

            var ListSourczalriFenageBrowseSummary = ToNormalBrokerageBrowseList(ds.Tables[8]);

            // The container holds exactly nine entries in the same order as tables 0 to 8, so a
            // reader can match entry k to table k.
            ListContainer = Compressor.AddCollection(Compressor.ExeByte(ListSourceCommulativeNormal), Compressor.ExeByte(ListSourceCommulativeDelivery), Compressor.ExeByte(ListSourceNormalBrowse), Compressor.ExeByte(ListSourceDeliveryBrowse),
                Compressor.ExeByte(ListSourceNormalExpenseBrowse), Compressor.ExeByte(ListSourceDeliveryExpenseBrowse), Compressor.ExeByte(ListSourceNormalExpenseFooterCurrent), Compressor.ExeByte(ListSourceNormalExpenseFooterCommulative),
                Compressor.ExeByte(ListSourczalriFenageBrowseSummary));

            return Compressor.Execute<List<Model.ListContainer>>(ListContainer, true, false);
        }

        /// <summary>
        /// The browse mappers take the table through a Table property rather than SourceTable, but
        /// otherwise follow the same pattern: one object per row, in table order.
        /// </summary>
        List<GetSourceDeliveryBrokerageBrowse> ToDeliveryBrokerageBrowseList(DataTable dt)
        {
            var mapper = new DeliveryBrokerageBrowseMapper();
            mapper.Table = dt;
            return mapper.Table.Rows.Cast<DataRow>().Select(mapper.MapSourceDeliveryBrokerageBrowse).ToList();
        }

        /// <summary>
        /// Used for six of the nine browse tables: 0, 2, 4, 6, 7 and 8.
        /// </summary>
        List<GetSourceNormalBrokerageBrowse> ToNormalBrokerageBrowseList(DataTable dt)
        {
            var mapper = new NormalBrokerageBrowseMapper2();
            mapper.Table = dt;
            return mapper.Table.Rows.Cast<DataRow>().Select(mapper.MapSourceNormalBrokerageBrowse).ToList();
        }

        /// <summary>
        /// Passes the nine parameter objects and the two strings to the DAL in the same order, then
        /// checks the returned message before returning it.
        /// </summary>
        public string GetSourceNormalDeliveryBrokerageUpdate(SourceNormalBrokerageParam vSourceNormalBrokerageParam1, SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam1, SourceNormalBrokerageParam vSourceNormalBrokerageParam2, SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam2, SourceNormalBrokerageParam vSourceNormalBrokerageParam3, SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam3, SourceNormalBrokerageParam vSourceNormalBrokerageParam4, SourceNormalBrokerageParam vSourceNormalBrokerageParam5, SourceNormalBrokerageParam vSourceNormalBrokerageParam6, string UserAction, string tcOptionType)
        {
            var result = new dalNormalBrokerage(CurrUserObj).GetSourceNormalDeliveryBrokerageUpdate(vSourceNormalBrokerageParam1, vSourceDeliveryBrokerageParam1, vSourceNormalBrokerageParam2, vSourceDeliveryBrokerageParam2, vSourceNormalBrokerageParam3, vSourceDeliveryBrokerageParam3, vSourceNormalBrokerageParam4, vSourceNormalBrokerageParam5, vSourceNormalBrokerageParam6, UserAction, tcOptionType);
            string msg = string.Empty;
            // Because of the short-circuit &&, an exact "Saved Successfully..." result is returned
            // without calling ErrorHelper.HasError. Any other text is returned as is unless
            // HasError reports an error, in which case its message is thrown as an Exception.
            if (result != "Saved Successfully..." && ErrorHelper.HasError(result, out msg))
            {
                throw new Exception(msg);
            }
            return result;
        }

        #endregion



        #region Normal-Delivery View


        /// <summary>
        /// Same flow and out-parameter contract as GetSourceNormalDeliveryBrokerageView, but it
        /// loads through GetNormalDeliveryBrokerageDeviceView and maps rows with the Parse* methods
        /// instead of the To* helpers.
        /// </summary>
        public clsZipFile GetNormalDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out Double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            string strHistroy = string.Empty;
            int OptionId = 3018;

            strHistroy = "Login Id:[" + lcCalledFor + "] Ok";
            var historycalledfor = this.LdLoginId;
            new dalLDClassLibrary(CurrUserObj).OptionHistory(historycalledfor, strHistroy, OptionId, "", "", "", 0, true);

            RoleButton = null;
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(this.LdLoginId, Convert.ToString((int)FormsEum.Frm_User_Normal_Brokerage), "");
            RoleButton2 = null;
            RoleButton2 = new dalLDClassLibrary(CurrUserObj).RolesCheck(this.LdLoginId, Convert.ToString((int)FormsEum.Frm_User_Normal_Brokerage), "");
            RoleButton3 = null;
            RoleButton3 = new dalLDClassLibrary(CurrUserObj).RolesCheck(this.LdLoginId, Convert.ToString((int)FormsEum.Frm_User_Normal_Brokerage), "");
            RoleButton4 = null;
            RoleButton4 = new dalLDClassLibrary(CurrUserObj).RolesCheck(this.LdLoginId, Convert.ToString((int)FormsEum.Frm_User_Normal_Brokerage), "");

            // Same sentinel as the source view: zeros and a null result, returned after history
            // and role checks but before any data load.
            if (lcOownCode == @"Beginning")
            {
                vCount = 0;
                vMaxBrok = 0;
                return null;
            }
            // Even tables 0 to 16 are required here as well; delivery rows are at 2, 6 and 10 and
            // normal rows at the remaining even indexes.
            var ds = new dalNormalBrokerage(CurrUserObj).GetNormalDeliveryBrokerageDeviceView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcDevice, out vCount, out vMaxBrok);
            var ListNormalBrokerage = ParseNormalBrokerages(ds.Tables[0]);
            var ListDeliveryBrokerage = ParseDeliveryBrokerages(ds.Tables[2]);
            var ListNormalBrokerage1 = ParseNormalBrokerages(ds.Tables[4]);
            var ListDeliveryBrokerage1 = ParseDeliveryBrokerages(ds.Tables[6]);


            var ListNormalBrokerage2 = ParseNormalBrokerages(ds.Tables[8]);
            var ListDeliveryBrokerage2 = ParseDeliveryBrokerages(ds.Tables[10]);
            var ListNormalBrokerage3 = ParseNormalBrokerages(ds.Tables[12]);
            var ListNormalBrokerage4 = ParseNormalBrokerages(ds.Tables[14]);
            var ListNormalBrokerage5 = ParseNormalBrokerages(ds.Tables[16]);


            List<Model.ListContainer> ListContainer = new List<Model.ListContainer>();
            // The 18-table test selects the full interleaved container of summary and detail
            // pairs, as in the source view; any other count sends only the table-0 normal list.
            if (ds.Tables.Count == 18) // Hide Table are Empty then 18 table will not come
            {
                var ListContainerDetails = ParseNormalBrokerageDetails(ds.Tables[1]);
                var ListDeliveryBrokerageDetails = ParseDeliveryBrokerageDetails(ds.Tables[3]);
                var ListContainerDetails1 = ParseNormalBrokerageDetails(ds.Tables[5]);
                var ListDeliveryBrokerageDetails1 = ParseDeliveryBrokerageDetails(ds.Tables[7]);

                var ListContainerDetails2 = ParseNormalBrokerageDetails(ds.Tables[9]);
                var ListDeliveryBrokerageDetails2 = ParseDeliveryBrokerageDetails(ds.Tables[11]);
                var ListContainerDetails3 = ParseNormalBrokerageDetails(ds.Tables[13]);
                var ListContainerDetails4 = ParseNormalBrokerageDetails(ds.Tables[15]);
                var ListContainerDetails5 = ParseNormalBrokerageDetails(ds.Tables[17]);


                ListContainer = Compressor.AddCollection(Compressor.ExeByte(ListNormalBrokerage), Compressor.ExeByte(ListContainerDetails), Compressor.ExeByte(ListDeliveryBrokerage), Compressor.ExeByte(ListDeliveryBrokerageDetails),
                    Compressor.ExeByte(ListNormalBrokerage1), Compressor.ExeByte(ListContainerDetails1), Compressor.ExeByte(ListDeliveryBrokerage1), Compressor.ExeByte(ListDeliveryBrokerageDetails1),
                    Compressor.ExeByte(ListNormalBrokerage2), Compressor.ExeByte(ListContainerDetails2), Compressor.ExeByte(ListDeliveryBrokerage2), Compressor.ExeByte(ListDeliveryBrokerageDetails2),
                    Compressor.ExeByte(ListNormalBrokerage3), Compressor.ExeByte(ListContainerDetails3),
                    Compressor.ExeByte(ListNormalBrokerage4), Compressor.ExeByte(ListContainerDetails4),
                     Compressor.ExeByte(ListNormalBrokerage5), Compressor.ExeByte(ListContainerDetails5));
            }
            else
            {
                ListContainer = Compressor.AddCollection(Compressor.ExeByte(ListNormalBrokerage));
            }

            // Returns the container compressed with the same Execute flags as the other methods,
            // so the client can unpack all three result types the same way.
            return Compressor.Execute<List<Model.ListContainer>>(ListContainer, true, false);
        }
        #endregion

    }
}
