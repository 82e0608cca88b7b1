/*
 * Business-layer wrapper for one report screen that passes the stored user to each data-layer
 * object it creates. One method resolves the download folder and hands it, with firm, date, branch
 * and product filters, to the data layer, returning that call's string unchanged. The other reads
 * the screen's role permissions into an out parameter, then loads branch, product and firm lists,
 * turns each into bytes and packs all three into one compressed container.
 */
#pragma warning disable CS0219
#pragma warning disable CS0414
#pragma warning restore CS0168
#pragma warning disable CS0169
#pragma warning disable CS0649
#pragma warning disable CS1998
#pragma warning disable CS8321
#pragma warning disable CS8604
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;

namespace BLL
{
    public class bllOnlineOfflinzalriFenageSave : BllDisposable
    {

        /// <summary>
        /// Set once in the constructor; every data-layer call below is built with this same user.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        public bllOnlineOfflinzalriFenageSave(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public string getBrokerageonlineofflineSave(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter)
        {

            // The folder is resolved here and passed as the last argument, after the four filters
            // and the dates.
            string rootPath = bllBase.getDownloadPath(string.Empty, false);

            return new dalOnlineOfflinzalriFenageSave(CurrUserObj).getBrokerageonlineofflineSave(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, rootPath);
        }

        public Model.clsZipFile getSelectionDetails(out string[] RoleButton)
        {

            DataTable dt = new DataTable();
            // Permissions come back through the out parameter, keyed by the screen name
            // "OnlineOfflinzalriFenageSave", and are set before any list is loaded.
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("OnlineOfflinzalriFenageSave", "", "");

            // Both master queries receive these flags in the order closed, then current, so
            // swapping the arguments changes both lists.
            int vCurrent = 0;
            int vClosed = 1;
            //Branch List
            dt = new dalLDClassLibrary(CurrUserObj).GetBranchMaster(vClosed, vCurrent, "", "", "", "");
            List<Model.GetBranchMaster> ocODGetBranchMaster = bllCommon.FillGetBranchMasterSC(dt);

            //Product List
            dt = new dalLDClassLibrary(CurrUserObj).GetProductMaster(vClosed, vCurrent, "SP,TC,CP", "", "");
            List<Model.ProductMaster> ocODGetProductMaster = bllCommon.FillProductMaster(dt);

            //Firm List
            dt = new dalBeneficiaryPOAStocks(CurrUserObj).getCompanies();
            List<Model.AllCompanies> ocODGetCompany = FillAllferesh(dt);


            List<Model.ListContainer> ColcObjOut = new List<Model.ListContainer>();

            // The array order, branches, products and then firms, fixes where each list sits in
            // the container.
            ColcObjOut = Compressor.AddCollection(new byte[][]{
                                        Compressor.ExeByte(ocODGetBranchMaster,""),
                                        Compressor.ExeByte(ocODGetProductMaster,""),
                                        Compressor.ExeByte(ocODGetCompany,""),            });

            return Compressor.Execute(ColcObjOut, true, false, "");
        }

        /// <summary>
        /// Maps each row's firmnumber and firmname through bllBase.String, so an empty table yields
        /// an empty list. A missing column throws to the caller, since nothing is caught.
        /// </summary>
        private List<Model.AllCompanies> FillAllferesh(DataTable dtMst)
        {
            List<Model.AllCompanies> collAllUnits = null; try
            {

                collAllUnits = (from DataRow dtAccgrp in dtMst.Rows
                                select new Model.AllCompanies()
                                {
                                    Firmnumber = bllBase.String(dtAccgrp["firmnumber"], true),
                                    Firmname = bllBase.String(dtAccgrp["firmname"], true)
                                }).ToList();
            }
            finally { }

            return collAllUnits;
        }

    }
}
