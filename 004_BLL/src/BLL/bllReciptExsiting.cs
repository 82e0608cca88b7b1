/*
 * Loads receipt-existing rows through the DAL for the current user, maps each row to a
 * Model.ReciptExsitingSC and packs the list with Compressor for return. Save requests go straight
 * to the DAL. The user object given to the constructor is handed to every DAL instance created
 * here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;

namespace BLL
{
    public class bllReciptExsiting : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }

        public bllReciptExsiting(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Fills RoleButton from RolesCheck for the Edit, Delete and Export actions, returned
        /// alongside the packed data.
        /// </summary>
        public Model.clsZipFile getReciptExsitingDetails(out string[] RoleButton)
        {
            DataTable tblData = new DataTable();
            dalReciptExsiting dal = new dalReciptExsiting(CurrUserObj);
            string query = dal.ReciptExsitingQuiry();
            tblData = new dalLDClassLibrary(CurrUserObj).LD_DataTable(query, true);

            List<Model.ReciptExsitingSC> ReciptExsitingSC = ToReciptExsitingList(tblData);

            RoleButton = null;
            RoleButton = new dalLDClassLibrary(CurrUserObj).RolesCheck("Edit", "Delete", "Export");
            var listContainers = new List<Model.ListContainer>();
            listContainers = Compressor.AddCollection(Compressor.ExeByte(ReciptExsitingSC, ""));
            return Compressor.Execute(listContainers, true, false, "");
        }

        /// <summary>
        /// Maps columns tccode, tcdesc, tnhoreprocess and tnreprocess to the model fields using
        /// bllBase conversions; a table with no rows yields an empty list.
        /// </summary>
        private List<Model.ReciptExsitingSC> ToReciptExsitingList(DataTable tblData)
        {
            List<Model.ReciptExsitingSC> ReciptExsistingSC = null;
            try
            {
                ReciptExsistingSC = tblData.Rows.Cast<DataRow>().Select
            (
                x => new Model.ReciptExsitingSC
                {
                    CDESCCODE = bllBase.String(x["tccode"], true),
                    CDESCRIPTION = bllBase.String(x["tcdesc"], true),
                    NHOREPROCESS = bllBase.Int32(x["tnhoreprocess"]),
                    NREPROCESS = bllBase.Int32(x["tnreprocess"]),

                }).ToList();
            }
            finally
            {
            }
            return ReciptExsistingSC;
        }

        /// <summary>
        /// UserAction is forwarded as given, so the DAL decides what each action value means; the
        /// DAL's result string is returned unchanged.
        /// </summary>
        public string InsertUpdateReceipt(string tcCode, string tcDesc, int tnreprocess, int tnhoreprocess,string UserAction)
        {
            string resoutput = string.Empty;
            resoutput = new dalReciptExsiting(CurrUserObj).InsertUpdateReceipt(tcCode, tcDesc, tnreprocess,tnhoreprocess, UserAction);
            return resoutput;
        }
    }
}
