/*
 * Builds compressed data payloads for a custodian master screen and a client list, and passes
 * custodian saves to the data layer. getCustodian reads role buttons, exchange details, custodian
 * rows and country, state and city lookups. It maps each DataTable into model lists through the
 * private fill helpers, then packs them with Compressor.AddCollection and Compressor.Execute into
 * one clsZipFile. getClientList follows the same packing path for a single list.
 * ExProcCustdionMast turns a failing data-layer result into an exception, and every method relies
 * on the user object given at construction.
 */
#region Custodian

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using DAL;

namespace BLL
{
    public class bllCustodian : BllDisposable
    {

        /// <summary>
        /// Handed to every data-layer object this class creates, and its FirmNumber is joined into
        /// the client list query.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// The user object must be set here, because no method checks it for null before using it.
        /// </summary>
        public bllCustodian(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        #region CUSTODIAN MASTER

        /// <summary>
        /// RoleButton comes back as the array from RolesCheck, and the return value holds five
        /// compressed lists.
        /// </summary>
        public Model.clsZipFile getCustodian(out string[] RoleButton)
        {
            // An out parameter must be assigned on every path, so it is cleared first and then
            // overwritten.
            RoleButton = null;

            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(".057C.0471.0438.0471.0456.0427.0432.0427.043B.044D", ".057A.0469.042D.047B.0437.0436.0435.046C.0434.045B", ".0587.054D.0599.053E.052F.0591.059B.0590.058D.0593");

            int lnType = 0;
            int lnCode = 0;
            DataTable ldtTemp = new DataTable();


            lnType = 2; //TICODETYPE
            // lnCode stays 0 and lnType is 2, so these two values are always the ones passed to
            // GetExchangeDetails; only the first table of the result is mapped.
            DataSet ldsExchanges = new dalLDClassLibrary(CurrUserObj).GetExchangeDetails(lnCode, lnType);
            List<Model.getExchangemaster> lListgetExchangeMasterSc = bllCommon.FillgetExchangemasterSC(ldsExchanges.Tables[0]);


            dalCustodian ldalCustodian = new dalCustodian(CurrUserObj);
            string sql = ldalCustodian.CustodianQuiry();
            // The query text comes from dalCustodian, but it runs through the shared LD_DataTable
            // helper.
            ldtTemp = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sql, true);
            List<Model.CustodianSC> lListCustodianSc = custodian_SC(ldtTemp);

            dalClientInformation ldalClientInformation = new dalClientInformation(CurrUserObj);

            // ldtTemp is reused for each lookup, so each table is mapped before the next call
            // replaces it.
            ldtTemp = ldalClientInformation.CountryLookupDetail();
            List<Model.getCityStateLookupSC> listCountry = FillCityStateLookupProc_SC(ldtTemp);

            ldtTemp = ldalClientInformation.StateLookupDetail();
            List<Model.getCityStateLookupSC> listState = FillCityStateLookupProc_SC(ldtTemp);

            ldtTemp = ldalClientInformation.CityLookupDetail(0);
            List<Model.getCityStateLookupSC> listCity = FillCityStateLookupProc_SC(ldtTemp);

            List<Model.ListContainer> myList = new List<Model.ListContainer>();

            //AddCollection is used to add all the list/singleentities into one list so that we can send it to compressor
            myList = Compressor.AddCollection(
                Compressor.ExeByte<List<Model.getExchangemaster>>(lListgetExchangeMasterSc)
                , Compressor.ExeByte<List<Model.CustodianSC>>(lListCustodianSc)
                , Compressor.ExeByte<List<Model.getCityStateLookupSC>>(listCountry)
                , Compressor.ExeByte<List<Model.getCityStateLookupSC>>(listState)
                , Compressor.ExeByte<List<Model.getCityStateLookupSC>>(listCity)
                );

            return Compressor.Execute<List<Model.ListContainer>>(myList);
        }

        /// <summary>
        /// A null table gives an empty list, not null, so callers can pack the result without
        /// checking it.
        /// </summary>
        private List<Model.getCityStateLookupSC> FillCityStateLookupProc_SC(DataTable ldtbl)
        {
            List<Model.getCityStateLookupSC> listCityStateLookup = new List<Model.getCityStateLookupSC>();
            if (ldtbl != null)
            {
                listCityStateLookup = (from DataRow dr in ldtbl.Rows
                                       select new Model.getCityStateLookupSC
                                       {
                                           Ccountry = bllBase.String(dr["CCOUNTRYCODE"]) ?? "",
                                           Ccountry25 = cutLength(bllBase.String(dr["CCOUNTRYCODE"]), 25) ?? "",
                                           Cstate = bllBase.String(dr["CSTATECODE"]) ?? "",
                                           Ccity = bllBase.String(dr["CCITYCODE"]) ?? "",
                                           CstateCode = bllBase.String(dr["CSTATE_CODE"]) ?? "",
                                       }).ToList<Model.getCityStateLookupSC>();
            }
            return listCityStateLookup;
        }
        /// <summary>
        /// Returns the first length characters when val is longer than length; otherwise val is
        /// returned unchanged.
        /// </summary>
        private string cutLength(string val, int length)
        {
            if (val.Length > length)
                return val.Substring(0, length);
            else
                return val;
        }
        #endregion

        

        #region Client list
        public Model.clsZipFile getClientList(string tcMainstring)
        {
            List<Model.getClientlisttable> lListgetclientlisttable = null;
            // The query text is built by joining the firm number from CurrUserObj and the caller's
            // tcMainstring between fixed string pieces.
            DataTable ldtblgetClientList = new dalLDClassLibrary(CurrUserObj).LD_DataTable(".04CE.04E9.04E2.04F8.04E5.04ED.04E9.0500.0501.0500.04FE.0500.04FD.04F3.04E9.04F3.04E4.04FC.04FD.04FF.04E7.0508.0502.054B.04F5.052F.04B9 " + CurrUserObj.FirmNumber + ".03FC.03F1.03F5.03FE.0404 " + tcMainstring, true);
            lListgetclientlisttable = bllCommon.FillgetClientListTableSC(ldtblgetClientList);
            List<Model.ListContainer> myList = new List<Model.ListContainer>();

            //AddCollection is used to add all the list/singleentities into one list so that we can send it to compressor
            myList = Compressor.AddCollection(Compressor.ExeByte<List<Model.getClientlisttable>>(lListgetclientlisttable));

            return Compressor.Execute<List<Model.ListContainer>>(myList);
        }
        #endregion
        private List<Model.CustodianSC> custodian_SC(DataTable ldtbl)
        {
            List<Model.CustodianSC> lListcustodianSC = null;
            lListcustodianSC = (from DataRow dr in ldtbl.Rows
                                select new Model.CustodianSC
                                {
                                    CCUSTODIAN = bllBase.String(dr["ICCUSTODIAN"], true),
                                    CCUSTODIANNAME = bllBase.String(dr["ICCUSTODIANNAME"], true),
                                    CCUSTODIANCODE = bllBase.String(dr["ICCUSTODIANCODE"], true),
                                    CEXCHCODE = bllBase.String(dr["ICEXCHCODE"], true),
                                    CFIRMNUMBER = BLLConverter.GetString(dr, "CFIRMNUMBER"),
                                    CTERMINALCODE = bllBase.String(dr["ICTERMINALCODE"], true),
                                    FIBSACCT = BLLConverter.GetString(dr, "CTYPE"),
                                    CCUSTODIANPAN = BLLConverter.GetString(dr, "CCUSTODIANPAN"),
                                    CCUSTODIANEMAIL = BLLConverter.GetString(dr, "CCUSTODIANEMAIL"),
                                    CCUSTODIANADDRESS = BLLConverter.GetString(dr, "CCUSTODIANADDRESS"),
                                    CCUSTODIANCITY = BLLConverter.GetString(dr, "CCUSTODIANCITY"),
                                    CCUSTODIANSTATE = BLLConverter.GetString(dr, "CCUSTODIANSTATE"),
                                    CCUSTODIANSTATEOTHER = BLLConverter.GetString(dr, "CCUSTODIANSTATEOTHER"),
                                    CCUSTODIANCOUNTRY = BLLConverter.GetString(dr, "CCUSTODIANCOUNTRY"),
                                    CCUSTODIANPINCODE = BLLConverter.GetString(dr, "CCUSTODIANPINCODE"),
                                    CCUSTODIANMOBILE = BLLConverter.GetString(dr, "CCUSTODIANMOBILE"),
                                    NCUSTODIANSTDCODE = BLLConverter.GetDouble(dr, "NCUSTODIANSTDCODE"),
                                    CCUSTODIANTELEPHONE = BLLConverter.GetString(dr, "CCUSTODIANTELEPHONE"),
                                    NCUSTODIANISDCODE = BLLConverter.GetDouble(dr, "NCUSTODIANISDCODE"),
                                    CCLEARINGEXCHCODE = BLLConverter.GetString(dr, "CCLEARINGEXCHCODE")
                                }).ToList<Model.CustodianSC>();
            return lListcustodianSC;
        }

        /// <summary>
        /// Returns an empty string on success and throws when the data layer reports an error.
        /// </summary>
        public string ExProcCustdionMast(Model.CustodianParam vGetProcCustodianParam, string UserAction)
        {
            string retErrorNumber = new dalCustodian(CurrUserObj).ExProcCustdionMast(vGetProcCustodianParam, UserAction);
            string ErrMsg = string.Empty;

            // A result of "OK" skips the error lookup, so ErrMsg stays empty. Any other result
            // throws only when ErrorHelper.HasError returns true, with the message that HasError
            // supplies.
            if (retErrorNumber != "OK" && DAL.ErrorHelper.HasError(retErrorNumber, out ErrMsg))
            {
                throw new Exception(ErrMsg);
            }
            return ErrMsg;
        }

    }
}
#endregion
