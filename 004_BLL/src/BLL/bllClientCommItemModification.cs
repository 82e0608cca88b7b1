/*
 * Turns database results from the data layer into compressed model lists for client commodity
 * items, their commodity grid, payment gateway settings and bank codes, and passes updates back to
 * the data layer. Each public method builds a new data-layer object with the user given to the
 * constructor, reads a DataSet or DataTable, maps its rows through a private selector into model
 * objects, and packs the list with Compressor into a clsZipFile. Mapping methods skip absent
 * columns and substitute empty strings, so a narrower result set still maps. Errors from empty
 * results or failed updates surface as exceptions carrying ErrorHelper messages.
 */
using Model;
using DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using static BLL.bllBase;

namespace BLL
{
    /// <summary>
    /// Stateless apart from the user object, so one instance can serve several calls in any order.
    /// </summary>
    public class bllClientCommItemModification : BllDisposable
    {
        /// <summary>
        /// The user is stored as given and handed to every data-layer object this class creates.
        /// </summary>
        public bllClientCommItemModification(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        modUser CurrUserObj { get; set; }
        /// <summary>
        /// RoleButton is always null on return, and vCount is 0 unless the data layer sets it.
        /// </summary>
        public clsZipFile GetClientCommId(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            try
            {
                RoleButton = null;
                vCount = 0;
                DataTable Result = new DataTable();
                DataSet Resultcl = new DataSet();
                List<modclientcommitemModification> clientItemdetailsl = null;
                List<getExchangemaster> getExchangemasters = null;
                List<modclientcommitemModificationgrd> olist = null;
                // A null or empty client code skips every query: vCount stays 0 and both lists
                // stay null, yet both are still packed and returned.
                if (!string.IsNullOrEmpty(cclientcode))
                {
                    // The data layer fills vCount, so the count reflects its query rather than the
                    // rows mapped here.
                    Resultcl = new dalClientCommodityItemModification(CurrUserObj).GetClientCommID(vRecordnumber, AllRecords, cclientcode, out vCount);
                    clientItemdetailsl = ClientCommItem(Resultcl.Tables[0]);
                    DataTable resultGrd = new DataTable();
                    olist = new List<modclientcommitemModificationgrd>();
                    // The grid is loaded only for a single-client request that returned at least
                    // one row. An empty result ends in the no-item error.
                    if (Resultcl.Tables[0].Rows.Count > 0)
                    {
                        // With AllRecords true, the grid list stays the empty list created above
                        // rather than null.
                        if (!AllRecords)
                        {
                            resultGrd = new dalClientInformation(CurrUserObj).Commodityitemdet(cclientcode);
                            olist = GetcGridItem(resultGrd);
                        }
                    }
                    else
                    {
                        throw new Exception(ErrorHelper.ErrorMessage.NO_CLIENT_COMMODITY_ITEM);
                    }


                }
                List<ListContainer> nal;
                nal = new List<ListContainer>();
                // The detail list goes in first and the grid list second, and Compressor.Execute
                // then wraps the pair as one container list.
                nal = Compressor.AddCollection(new Byte[][]{
                         Compressor.ExeByte<List<modclientcommitemModification>>(clientItemdetailsl,""),
                        Compressor.ExeByte<List<modclientcommitemModificationgrd>>(olist ,"")
                     });


                return Compressor.Execute<List<ListContainer>>(nal, true, false, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Maps each row to one modclientcommitemModification, keeping the row order of the table.
        /// </summary>
        private List<modclientcommitemModification> ClientCommItem(DataTable Resultcl)
        {
            Func<DataRow, modclientcommitemModification> selector = delegate (DataRow dr)
            {
                modclientcommitemModification objUsers = new modclientcommitemModification();
                {
                    // Each text field is read only when its column exists; a missing column or a
                    // null from String gives an empty string.
                    objUsers.CLIENTNAME = Resultcl.Columns.Contains(modclientcommitemModification.CLIENTNAME_FIELD) ? String(dr[modclientcommitemModification.CLIENTNAME_FIELD], true) ?? "" : "";
                    objUsers.CLIENTCODE = Resultcl.Columns.Contains(modclientcommitemModification.CLIENTCODE_FIELD) ? String(dr[modclientcommitemModification.CLIENTCODE_FIELD], true) ?? "" : "";
                    objUsers.CTERMINAL = Resultcl.Columns.Contains(modclientcommitemModification.CTERMINAL_FIELD) ? String(dr[modclientcommitemModification.CTERMINAL_FIELD], true) ?? "" : "";
                    objUsers.Uccclientcategory = Resultcl.Columns.Contains(modclientcommitemModification.CCCLIENTCATEGORY_FIELD) ? String(dr[modclientcommitemModification.CCCLIENTCATEGORY_FIELD], true) ?? "" : "";
                    objUsers.csubcatdesc = Resultcl.Columns.Contains(modclientcommitemModification.CSUBCATDESC_FIELD) ? String(dr[modclientcommitemModification.CSUBCATDESC_FIELD], true) ?? "" : "";
                    objUsers.csubcatdesccSubCategoryCommodity = Resultcl.Columns.Contains(modclientcommitemModification.CSUBCATDESCSUBCATEGORYCOMMODITY_FIELD) ? String(dr[modclientcommitemModification.CSUBCATDESCSUBCATEGORYCOMMODITY_FIELD], true) ?? "" : "";
                    // The flag is true only when the value is exactly 1; for example 0 or 2 both
                    // give false.
                    objUsers.nFreezeaccount = (BLLConverter.GetInt16(dr, modclientcommitemModification.NFREEZEACCOUNT_FIELD) == 1 ? 1 : 0) != 0; 
                    
                }
                return objUsers;
            };
            List<modclientcommitemModification> olist = null;
            try
            {
                // An empty table yields an empty list, not null.
                olist = (from DataRow dr in Resultcl.Rows select selector(dr)).ToList();
            }
            finally
            {
            }
            return olist;
        }
        /// <summary>
        /// Builds the commodity grid rows: item, flag and exchange code, each defaulting to an
        /// empty string when its column is missing.
        /// </summary>
        private List<modclientcommitemModificationgrd> GetcGridItem(DataTable Resultcl)
        {
            Func<DataRow, modclientcommitemModificationgrd> selector = delegate (DataRow dr)
            {
                modclientcommitemModificationgrd objUsers = new modclientcommitemModificationgrd();
                {
                    objUsers.cCommitem = Resultcl.Columns.Contains(modclientcommitemModificationgrd.CCOMMITEM_FIELD) ? String(dr[modclientcommitemModificationgrd.CCOMMITEM_FIELD], true) ?? "" : "";
                    objUsers.cFlag = Resultcl.Columns.Contains(modclientcommitemModificationgrd.CFLAG_FIELD) ? String(dr[modclientcommitemModificationgrd.CFLAG_FIELD], true) ?? "" : "";
                    objUsers.cExchangecode = Resultcl.Columns.Contains(modclientcommitemModificationgrd.CEXCHANGECODE_FIELD) ? String(dr[modclientcommitemModificationgrd.CEXCHANGECODE_FIELD], true) ?? "" : "";

                }
                return objUsers;
            };
            List<modclientcommitemModificationgrd> olist = null;
            try
            {
                // One grid entry per row, in table order; no filtering or de-duplication happens
                // here.
                olist = (from DataRow dr in Resultcl.Rows select selector(dr)).ToList();
            }
            finally
            {
            }
            return olist;
        }
        /// <summary>
        /// UserAction is passed through untouched to the data layer, which decides what kind of
        /// change to make.
        /// </summary>
        public string GetClientCommItemUpdate(modclientcommitemModificationgrd vParam, string UserAction)
        {
            string Result = new dalClientCommodityItemModification(CurrUserObj).GetClientCommItemUpdate(vParam, UserAction);
            string message = string.Empty;
            // The DAL reports success with its own status ("1898") or failure inside its returned
            // string. HasError extracts the failure's message, which is thrown.
            if (Result != "1898" && ErrorHelper.HasError(Result, out message))
            {
                throw new Exception(message);
            }
            // When the data layer returns its status value, HasError is never called and an empty
            // string is returned; otherwise the message from HasError is returned, whether or not
            // an error was found.
            return message;
        }



        /// <summary>
        /// Unlike GetBankCodeDetails, an empty first table is not an error here: an empty list is
        /// compressed and returned.
        /// </summary>
        public clsZipFile GetAtomPaymentGatewayDetails()
        {
            List<ModAtomPaymentGateway> olist = new List<ModAtomPaymentGateway>();
            DataSet Result = new dalClientCommodityItemModification(CurrUserObj).GetAtomPaymentGatewayDetails();
            // Only the first table of the DataSet is read; any further tables are ignored.
            if (Result.Tables[0] != null && Result.Tables[0].Rows.Count > 0)
            {
                olist = GetAtomPaymentGateway(Result.Tables[0]);
            }
            return Compressor.Execute<List<ModAtomPaymentGateway>>(olist, true, false, "");
        }
        /// <summary>
        /// Maps gateway settings rows. Most text fields use the same column-exists guard with an
        /// empty-string fallback, but a few fields are read differently, as noted below.
        /// </summary>
        private List<ModAtomPaymentGateway> GetAtomPaymentGateway(DataTable Resultcl)
        {
            Func<DataRow, ModAtomPaymentGateway> selector = delegate (DataRow dr)
            {
                ModAtomPaymentGateway objUsers = new ModAtomPaymentGateway();
                {
                    objUsers.CFIRMNUMBER = Resultcl.Columns.Contains(ModAtomPaymentGateway.CFIRMNUMBER_FIELD) ? String(dr[ModAtomPaymentGateway.CFIRMNUMBER_FIELD], true) ?? "" : "";
                    objUsers.CMERCHANTID = Resultcl.Columns.Contains(ModAtomPaymentGateway.CMERCHANTID_FIELD) ? String(dr[ModAtomPaymentGateway.CMERCHANTID_FIELD], true) ?? "" : "";
                    // This column has no existence check, so the result set must contain it;
                    // DataRow throws an ArgumentException for an unknown column name.
                    objUsers.NTRANSACTIONAMT = Int32(dr[ModAtomPaymentGateway.NTRANSACTIONAMT_FIELD]);
                    objUsers.CLOGINID = Resultcl.Columns.Contains(ModAtomPaymentGateway.CLOGINID_FIELD) ? String(dr[ModAtomPaymentGateway.CLOGINID_FIELD], true) ?? "" : "";
                    objUsers.CPASSWORD = Resultcl.Columns.Contains(ModAtomPaymentGateway.CPASSWORD_FIELD) ? String(dr[ModAtomPaymentGateway.CPASSWORD_FIELD], true) ?? "" : "";
                    objUsers.CPRODUCTID = Resultcl.Columns.Contains(ModAtomPaymentGateway.CPRODUCTID_FIELD) ? String(dr[ModAtomPaymentGateway.CPRODUCTID_FIELD], true) ?? "" : "";
                    objUsers.CCURRENCY = Resultcl.Columns.Contains(ModAtomPaymentGateway.CCURRENCY_FIELD) ? String(dr[ModAtomPaymentGateway.CCURRENCY_FIELD], true) ?? "" : "";
                    objUsers.CCHANNELID = Resultcl.Columns.Contains(ModAtomPaymentGateway.CCHANNELID_FIELD) ? String(dr[ModAtomPaymentGateway.CCHANNELID_FIELD], true) ?? "" : "";
                    objUsers.CSIGNATURE_REQUEST = Resultcl.Columns.Contains(ModAtomPaymentGateway.CSIGNATURE_REQUEST_FILED) ? String(dr[ModAtomPaymentGateway.CSIGNATURE_REQUEST_FILED], true) ?? "" : "";
                    objUsers.CSIGNATURE_RESPONSE = Resultcl.Columns.Contains(ModAtomPaymentGateway.CSIGNATURE_RESPONSE_FILED) ? String(dr[ModAtomPaymentGateway.CSIGNATURE_RESPONSE_FILED], true) ?? "" : "";
                    objUsers.CDISCRIMINATOR = Resultcl.Columns.Contains(ModAtomPaymentGateway.CDISCRIMINATOR_FILED) ? String(dr[ModAtomPaymentGateway.CDISCRIMINATOR_FILED], true) ?? "" : "";
                    objUsers.CURL = Resultcl.Columns.Contains(ModAtomPaymentGateway.CURL_FILED) ? String(dr[ModAtomPaymentGateway.CURL_FILED], true) ?? "" : "";
                    objUsers.CUPDATEDIRECTLIMIT = Resultcl.Columns.Contains(ModAtomPaymentGateway.CUDL_FILED) ? String(dr[ModAtomPaymentGateway.CUDL_FILED], true) ?? "" : "";
                    objUsers.CVOUCHERSERIES = Resultcl.Columns.Contains(ModAtomPaymentGateway.CBAR_FILED) ? String(dr[ModAtomPaymentGateway.CBAR_FILED], true) ?? "" : "";
                    objUsers.CODE = Resultcl.Columns.Contains(ModAtomPaymentGateway.CODE_FILED) ? String(dr[ModAtomPaymentGateway.CODE_FILED], true) ?? "" : "";
                    // These five fields go through StringWithoutTrim instead of String, still
                    // falling back to an empty string when the column is missing.
                    objUsers.OOWNCODE = Resultcl.Columns.Contains(ModAtomPaymentGateway.OOWNCODE_FILED) ? StringWithoutTrim(dr[ModAtomPaymentGateway.OOWNCODE_FILED], true) ?? "" : "";
                    objUsers.CTPVKey = Resultcl.Columns.Contains(ModAtomPaymentGateway.CTPVKey_FIELD) ? StringWithoutTrim(dr[ModAtomPaymentGateway.CTPVKey_FIELD], true) ?? "" : "";
                    objUsers.CNTPVKey = Resultcl.Columns.Contains(ModAtomPaymentGateway.CNTPVKey_FIELD) ? StringWithoutTrim(dr[ModAtomPaymentGateway.CNTPVKey_FIELD], true) ?? "" : "";
                    objUsers.CCheckVPAurl= Resultcl.Columns.Contains(ModAtomPaymentGateway.CCheckVPAurl_FIELD) ? StringWithoutTrim(dr[ModAtomPaymentGateway.CCheckVPAurl_FIELD], true) ?? "" : "";
                    objUsers.cTStatusInqueryurl= Resultcl.Columns.Contains(ModAtomPaymentGateway.cTStatusInqueryurl_FIELD) ? StringWithoutTrim(dr[ModAtomPaymentGateway.cTStatusInqueryurl_FIELD], true) ?? "" : "";
                    // The two salt fields use BLLConverter.GetString directly, with no column
                    // check and no empty-string fallback in this method.
                    objUsers.CREQUESTSALT = BLLConverter.GetString(dr, ModAtomPaymentGateway.CREQUESTSALT_FIELD);
                    objUsers.CRESPONSESALT = BLLConverter.GetString(dr, ModAtomPaymentGateway.CRESPONSESALT_FIELD);

                }

                return objUsers;
            };
            List<ModAtomPaymentGateway> olist = null;
            try
            {
                // Each row becomes one settings object, in table order; an empty table gives an
                // empty list.
                olist = (from DataRow dr in Resultcl.Rows select selector(dr)).ToList();
            }
            finally
            {
            }
            return olist;
        }
        /// <summary>
        /// The data layer's result string is returned as is; no error check is made here, unlike
        /// GetClientCommItemUpdate.
        /// </summary>
        public string saveAtomPaymentGateway(ModAtomPaymentGateway param)
        {
            var objResult = string.Empty;
            objResult = new dalClientCommodityItemModification(CurrUserObj).saveAtomPaymentGateway(param);
            return objResult;
        }
        /// <summary>
        /// An empty or missing first table throws NO_RECORDS_FOUND, so callers never receive an
        /// empty bank code list.
        /// </summary>
        public clsZipFile GetBankCodeDetails()
        {
            List<ModAtomPaymentGateway> olist = new List<ModAtomPaymentGateway>();
            DataSet Result = new dalClientCommodityItemModification(CurrUserObj).GetBankCodeDetails();
            if (Result.Tables[0] != null && Result.Tables[0].Rows.Count > 0)
            {
                olist = GetBankCodeDetailsDt(Result.Tables[0]);
            }
            else
                throw new Exception(ErrorHelper.ErrorMessage.NO_RECORDS_FOUND);
            return Compressor.Execute<List<ModAtomPaymentGateway>>(olist, true, false, "");
        }
        /// <summary>
        /// Produces one ModAtomPaymentGateway per row, with the list length equal to the row count.
        /// </summary>
        private List<ModAtomPaymentGateway> GetBankCodeDetailsDt(DataTable Resultcl)
        {
            List<ModAtomPaymentGateway> olist = null;
            try
            {
                // Each element is a freshly constructed object; no column of the row is copied
                // into it.
                olist = (from DataRow dr in Resultcl.Rows select new ModAtomPaymentGateway()).ToList();
            }
            finally
            {
            }
            return olist;
        }
    }
}
