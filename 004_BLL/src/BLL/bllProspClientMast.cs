/*
 * Business logic for the prospective client master. A DAL query is run and its rows are mapped
 * into ProspClientMastSC objects sorted by client code. That list is packed through Compressor
 * into a clsZipFile, and the caller's add, modify and delete role checks are returned with it.
 * Saves go through the DAL, and error strings that come back are turned into exceptions. Every DAL
 * object gets the user passed to the constructor.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class bllProspClientMast : BllDisposable
    {
        /// <summary>
        /// User context handed to each DAL object this class creates.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        public bllProspClientMast(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        //#################################################################################################################
        //Get Data

        public clsZipFile getProspClientDetails(out string[] RoleButton)
        {
            var dt = new DataTable();
            var da = new dalProspClientMast(CurrUserObj);
            // The DAL object only builds the query text; a separate dalLDClassLibrary instance
            // executes it.
            var sql = da.PrpClientQuiry();

            dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sql, true);
            var oProspCData = getProspClientMastDataFromDataTable(dt);

            RoleButton = null;
            // Role check for this entity, covering the add, modify and delete actions, returned
            // through the out parameter.
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck(constEO.ProspClientMast, constUserAction.ADD, constUserAction.MODIFY, constUserAction.DELETE);

            List<ListContainer> vPack = new List<ListContainer>();
            // The list goes through ExeByte and AddCollection, and Execute builds the returned
            // clsZipFile from the resulting container list.
            vPack = Compressor.AddCollection(Compressor.ExeByte(oProspCData, ""));
            return Compressor.Execute<List<ListContainer>>(vPack, true, false, "");
        }

        //#################################################################################################################
        //Post Data

        public string ExProcProsClientMast(ProspClientMastParam vGetProcPrClientParam, string UserAction)
        {
            string pReturn = new dalProspClientMast(CurrUserObj).ExProcProsClientMast(vGetProcPrClientParam, UserAction);

            string vRetu = string.Empty;
            // A "Customer Code is Invalid" reply skips HasError through short-circuiting, so it
            // never throws and an empty string is returned.
            if (pReturn != "Customer Code is Invalid" && ErrorHelper.HasError(pReturn, out vRetu))
            {
                throw new Exception(vRetu);
            }

            return vRetu;
        }

        //#################################################################################################################
        //Specific Function
        private List<ProspClientMastSC> getProspClientMastDataFromDataTable(DataTable dt)
        {
            List<ProspClientMastSC> lstdata = null;
            try
            {
                // Most columns are read by literal names with an "I" prefix, but the name comes
                // from a constDB constant. An empty table gives an empty list.
                lstdata = dt.Rows.Cast<DataRow>().Select(dr => new ProspClientMastSC()
                {
                    CPROSPCLIENTCODE = bllBase.String(dr["ICPROSPCLIENTCODE"], true),
                    CPROSPCLIENTNAME = bllBase.String(dr[constDB.CPROSPCLIENTNAME], true),
                    CPROSPCLIENTADDRESS1 = bllBase.String(dr["ICPROSPCLIENTADDRESS1"], true),
                    CPROSPCLIENTADDRESS2 = bllBase.String(dr["ICPROSPCLIENTADDRESS2"], true),
                    CPROSPCLIENTADDRESS3 = bllBase.String(dr["ICPROSPCLIENTADDRESS3"], true),
                    CPROSPCLIENTCITY = bllBase.String(dr["ICPROSPCLIENTCITY"], true),
                    CPROSPCLIENTCOUNTRY = bllBase.String(dr["ICPROSPCLIENTCOUNTRY"], true),
                    CPROSPCLIENTEMAILID = bllBase.String(dr["ICPROSPCLIENTEMAILID"], true),
                    CPROSPCLIENTSTATE = bllBase.String(dr["ICPROSPCLIENTSTATE"], true),
                    CMOBILENO = bllBase.String(dr["ICMOBILENO"], true),
                    CTELEPHONE1 = bllBase.String(dr["ICTELEPHONE1"], true),
                    NPROSPCLIENTPINCODE = bllBase.Int64(dr["INPROSPCLIENTPINCODE"])
                }).OrderBy(dr => dr.CPROSPCLIENTCODE).ToList();

            }
            finally
            {

            }

            return lstdata;
        }
    }
}
