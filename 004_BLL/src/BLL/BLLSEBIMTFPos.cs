/*
 * Supplies lookup lists and the position report for the SEBI MTF position form. getProdDesc and
 * getScriptCode turn data-layer tables into ExchSpanMarginSC lists and return them compressed.
 * getScriptCode also bundles default settings and, for saving, the user's role buttons. SEBIMTFPos
 * logs a "View" option-history entry, then hands all report parameters plus the user's file
 * directory to the data layer and returns its string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;

namespace BLL
{
    public class BLLSEBIMTFPos : BllDisposable
    {
        public BLLSEBIMTFPos(Model.modUser currUser)
        {
            currUserObj = currUser;
        }

        private Model.modUser currUserObj { get; set; }


        public clsZipFile getProdDesc()
        {
            DataTable dt = new DALSEBIMTFPos(currUserObj).getProdDesc();
            List<ExchSpanMarginSC> lst = GetListExchSpanMargin(dt);
            return Compressor.Execute<List<ExchSpanMarginSC>>(lst);
        }
        private List<ExchSpanMarginSC> GetListExchSpanMargin(DataTable dt)
        {
            // Returns null, not an empty list, when the table is null or has no rows, so
            // getProdDesc then compresses a null list.
            List<ExchSpanMarginSC> lstdtlst = null;
            if (dt != null && dt.Rows.Count > 0)
                lstdtlst = (from r in dt.Rows.Cast<DataRow>()
                            select new ExchSpanMarginSC
                            {
                                Nproductcode = bllBase.Int32(r["nproductcode"]),
                                Cproddesc = bllBase.String(r["cproddesc"], true)
                            }).ToList();
            return lstdtlst;
        }


        public clsZipFile getScriptCode(string tcOptionType, DateTime tdtransdate, out string[] RoleButton)
        {
            // The out parameter must be assigned on every path, and only the "Save" option fills
            // it with the role check for the SEBI MTF position form.
            RoleButton = null;

            if (tcOptionType == "Save")
                RoleButton = new dalLDClassLibrary(currUserObj).RolesCheck(((int)DFormsInformation.SEBI_MTF_Position).ToString(), "", "");

            byte[] bytes = null;
            List<ListContainer> lstCollections = new List<ListContainer>();
            DataTable dt = new DataTable();
            dt = new DALSEBIMTFPos(currUserObj).getScriptCode();
            List<ExchSpanMarginSC> lstdtl = GetListScript(dt);
            // Default settings are fetched only for "Execute" and "Save". For any other option
            // bytes stays null and is still passed to AddCollection along with the script list.
            if (tcOptionType == "Execute" || tcOptionType == "Save")
                bytes = new bllBenToClient(currUserObj).getDefaultSetting(tcOptionType, tdtransdate);
            lstCollections = Compressor.AddCollection(Compressor.ExeByte<List<ExchSpanMarginSC>>(lstdtl), bytes);
            return Compressor.Execute<List<ListContainer>>(lstCollections);
        }
        private List<ExchSpanMarginSC> GetListScript(DataTable dt)
        {
            List<ExchSpanMarginSC> lstdtlst = new List<ExchSpanMarginSC>();
            // There is no null check here, unlike GetListExchSpanMargin: a null table throws,
            // while an empty one yields an empty list.
            lstdtlst = (from r in dt.Rows.Cast<DataRow>()
                        select new ExchSpanMarginSC
                        {
                            CSCRIPCODE = bllBase.String(r["cscripcode"], true),
                            CSCRIPNAME = bllBase.String(r["cscripname"], true),
                        }).ToList();
            return lstdtlst;
        }

        public string SEBIMTFPos(string Exch, string GrCode, string grName, int Settlement, DateTime SaudaDate, string FileName,
                                            Int32 prodCode, String ScriptCode, String tcOperation)
        {
            int nFormCode = 457;
            string messageCode = "684";
            new dalLDClassLibrary(currUserObj).OptionHistory("LD", messageCode, nFormCode, "View", string.Empty, string.Empty, 0, true, 1);
            return new DALSEBIMTFPos(currUserObj).SEBIMTFPos(Exch, GrCode, grName, Settlement, SaudaDate, FileName, prodCode, ScriptCode, tcOperation, bllCommon.filedirectory(currUserObj));
        }
    }
}
