/*
 * Serves the POA category screen and its content setup. getPoacategory runs the category query,
 * maps the rows, looks up role button states and returns the list wrapped as a single-entry
 * collection, compressed. getContentBranchFamily can first load family and branch lists for combo
 * boxes, then loads content rows with their count and packs all three lists into one compressed
 * container. ExProcPoacatMast sends a save either to the content print procedure or to the
 * category procedure, chosen by OptionTyp, and throws when the reply reports an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace BLL
{
    public class bllPoacategory : BllDisposable
    {
        private Model.modUser CurrUserObj { get; set; }
        public bllPoacategory(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        public Model.clsZipFile getPoacategory(out string[] RoleButton)
        {
            DataTable CatePoaDetails = new DataTable();
            DAL.dalPoacategory dspoacategory = new DAL.dalPoacategory(CurrUserObj);
            string sQry = dspoacategory.PoacategoryQuiry();
            CatePoaDetails = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(sQry, true);
            List<Model.PoacategorySC> vList = FillPoacategoryCompSC(CatePoaDetails);
            RoleButton = null;
            RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("IFRBR.DSP0560.ENBDSBL", "IFRBR.DSP0560.DISBL", "IFRBR.DSP0560.PRNBTN");
            List<Model.ListContainer> xx = new List<Model.ListContainer>();
            // Even a single list goes through AddCollection, so the result has the same container
            // shape as the one getContentBranchFamily returns.
            xx = Compressor.AddCollection(new byte[][] {
                    Compressor.ExeByte(vList, "")
                });
            return Compressor.Execute(xx, true, false, "");
        }
        public Model.clsZipFile getContentBranchFamily(int? vRecordnumber, Boolean AllRecords, bool Combo, out Int32 Count)
        {
            // From 0 and To 1 with the CAT flag feed both lookups; the branch call takes them in
            // the order To, From.
            int FamilyFromRec = 0, FamilyToRec = 1;
            string FamilyOptionFlag = "CAT";
            string RestrictBrTrade = String.Empty;
            List<Model.FullFamilyMaster> FamilySc = new List<Model.FullFamilyMaster>();
            List<Model.GetBranchMaster> vList = new List<Model.GetBranchMaster>();
            // When Combo is false the family and branch lists stay empty but are still packed, so
            // the container always gets three entries.
            if (Combo)
            {
                FamilySc = bllCommon.FillFamilyMasterSC(new DAL.dalLDClassLibrary(CurrUserObj).GetFamilyMaster(FamilyFromRec, FamilyToRec, FamilyOptionFlag));
                 vList = bllCommon.FillGetBranchMasterSC(new DAL.dalLDClassLibrary(CurrUserObj).GetBranchMaster(FamilyToRec, FamilyFromRec, "", "", "", FamilyOptionFlag));
            }
            DAL.dalPoacategory poacategory = new DAL.dalPoacategory(CurrUserObj);
            DataSet entiredtl = poacategory.getContentdetails(vRecordnumber, AllRecords, out Count);
            // As in the pledgee screen, a second result table overrides the count set through the
            // out parameter; with one table that value stands.
            if (entiredtl.Tables.Count > 1)
            {
                Count = Convert.ToInt32(entiredtl.Tables[1].Rows[0][0]);
            }
            List<Model.PoacategoryParam> vContentList = FillPoacategoryComplPr(entiredtl.Tables[0]);
            List<Model.ListContainer> xx = new List<Model.ListContainer>();
            // The byte arrays are passed in the order family, branch, content.
            xx = Compressor.AddCollection(new byte[][] {
                    Compressor.ExeByte(FamilySc, ""),
                    Compressor.ExeByte(vList, ""),
                    Compressor.ExeByte(vContentList, "")
                });
            FamilySc = null;
            vList = null;
            vContentList = null;
            FamilyOptionFlag = null;
            RestrictBrTrade = null;
            entiredtl = null;
            return Compressor.Execute(xx, true, false, "");
        }
        /// <summary>
        /// Builds one PoacategoryParam per row; "Y" in CLASCLIENT or CSEBIMTF maps to 1, and any
        /// other value maps to 0. The two image columns are read as bytes through BLLConverter, and
        /// an empty table gives an empty list.
        /// </summary>
        private List<Model.PoacategoryParam> FillPoacategoryComplPr(DataTable vDataTable)
        {
            List<Model.PoacategoryParam> list = null;
            try
            {
                list = vDataTable.Rows.Cast<DataRow>().Select(dw => new Model.PoacategoryParam()
                {
                    CENDBRANCHCODE = bllBase.String(dw["CENDBRANCHCODE"], true),
                    CSTARTBRANCHCODE = bllBase.String(dw["CSTARTBRANCHCODE"], true),
                    CSTARTCLIENTCODE = bllBase.String(dw["CSTARTCLIENTCODE"], true),
                    CENDCLIENTCODE = bllBase.String(dw["CENDCLIENTCODE"], true),
                    CSTARTFAMILYCODE = bllBase.String(dw["CSTARTFAMILYCODE"], true),
                    CENDFAMILYCODE = bllBase.String(dw["CENDFAMILYCODE"], true),
                    DSTARTDATE = bllBase.DateTime(dw["DSTARTDATE"]),
                    DENDDATE = bllBase.DateTime(dw["DENDDATE"]),
                    CREPORTTYPE = bllBase.String(dw["CREPORTTYPE"], true),
                    PREPORTIMAGE = BLLConverter.GetByte(dw, "PREPORTIMAGE"),
                    CMOBILEIMAGE = BLLConverter.GetByte(dw, "CMOBILEIMAGE"),
                    CLASCLIENT = (bllBase.String(dw["CLASCLIENT"], true) == "Y" ? 1 : 0),
                    CSEBIMTF = (bllBase.String(dw["CSEBIMTF"], true) == "Y" ? 1 : 0),
                    CSPECIALMESSAGE = bllBase.String(dw["CSPECIALMESSAGE"], true),
                    NNRICLIENT = bllBase.Int32(dw["NNRICLIENT"]),
                }).ToList();
            }
            finally { }

            return list;
        }
        /// <summary>
        /// Builds one item per row with code, name and NMAXPOABENEFIT read as a double; an empty
        /// table gives an empty list.
        /// </summary>
        private List<Model.PoacategorySC> FillPoacategoryCompSC(DataTable vDataTable)
        {
            List<Model.PoacategorySC> list = null;
            try
            {
                list = vDataTable.Rows.Cast<DataRow>().Select(dw => new Model.PoacategorySC()
                {
                    CCATEGORYCODE = bllBase.String(dw["CCATEGORYCODE"], true),
                    CCATEGORYNAME = bllBase.String(dw["CCATEGORYNAME"], true),
                    NMAXPOABENEFIT = bllBase.Double(dw["NMAXPOABENEFIT"]),
                }).ToList();
            }
            finally { }

            return list;
        }
        public string ExProcPoacatMast(Model.PoacategoryParam vGetProcPoacatParam, string UserAction)
        {
            string functionReturnValue = string.Empty;
            // OptionTyp "CLTPRT" marks a content print save; every other value, null included,
            // goes to the category master procedure.
            if (vGetProcPoacatParam.OptionTyp == "CLTPRT")
                functionReturnValue = new DAL.dalPoacategory(CurrUserObj).SaveContainPrint(vGetProcPoacatParam, UserAction);
            else
                functionReturnValue = new DAL.dalPoacategory(CurrUserObj).ExProcPoacatMast(vGetProcPoacatParam, UserAction);
            string msgEror = string.Empty;
            // The method returns msgEror, not the data layer reply, so on success the caller gets
            // whatever HasError left in it.
            if (DAL.ErrorHelper.HasError(functionReturnValue, out msgEror))
                throw new Exception(msgEror);
            return msgEror;
        }

    }
}
