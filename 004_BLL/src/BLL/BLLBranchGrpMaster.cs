/*
 * Loads branch-group rows for a caller-chosen option, checks the current user's role buttons, maps
 * the rows to BranchGrpMasterSC objects and returns them compressed; inserts and deletes are
 * handed straight to the data layer. The user given to the constructor is passed to every
 * data-layer object this class creates.
 */
using Model;
using System.Data;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public class BLLBranchGrpMaster : BllDisposable
    {
        /// <summary>
        /// The stored user is the only state, and each DAL instance below is built from it.
        /// </summary>
        public BLLBranchGrpMaster(modUser currUser) { CurrUserObj = currUser; }

        private modUser CurrUserObj { get; set; }

        public Model.clsZipFile getBranchGrpMaster(string OptionName, out string[] RoleButton, out string lcResult)
        {
            DataTable dtbranchmstr = new DataTable();
            lcResult = string.Empty;
            RoleButton = null;
            List<BranchGrpMasterSC> BrGrpMasterListsc = new List<BranchGrpMasterSC>();
            // Only two option names are handled; any other returns a compressed empty list with
            // RoleButton null and lcResult empty.
            if (OptionName == "getBranchGrpMaster")
            {
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("BranchGrpMasterMaster", "gvBranchGrpMaster", "gridViewMaster");
                dtbranchmstr = new DAL.DALBranchGrpMaster(CurrUserObj).getBranchGrpMaster(OptionName, out lcResult);
                BrGrpMasterListsc = FillBrGrpMaster(dtbranchmstr);
            }
            if(OptionName == "FillFoFrontCode")
            {
                // Same role check as above except for the last grid argument, and the rows are
                // mapped with the narrower FillFoFrontCode.
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("BranchGrpMasterMaster", "gvBranchGrpMaster", "gridViewMaster5");
                dtbranchmstr = new DAL.DALBranchGrpMaster(CurrUserObj).getBranchGrpMaster(OptionName, out lcResult);
                BrGrpMasterListsc = FillFoFrontCode(dtbranchmstr);
            }
            return Compressor.Execute(BrGrpMasterListsc, true);
        }

        public string InsertBrGroup(string tcEltalioBrCode, string tcAdminGrpCode, string OptionName, string tcAction)
        {
            return new DAL.DALBranchGrpMaster(CurrUserObj).InsertBrGroup(tcEltalioBrCode, tcAdminGrpCode, OptionName, tcAction);
        }

        public string DelBranchGrp(string tcEltalioBrCode, string OptionName)
        {
            return new DAL.DALBranchGrpMaster(CurrUserObj).DelBranchGrp(tcEltalioBrCode, OptionName);
        }

        /// <summary>
        /// Null or row-less tables yield an empty list, never null, so callers can compress the
        /// result directly.
        /// </summary>
        public List<BranchGrpMasterSC> FillFoFrontCode(DataTable dt)
        {
            List<BranchGrpMasterSC> XFER_NOT_CONTOL = new List<BranchGrpMasterSC>();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // Only the branch code and the RN row number are read, so AdminGrpCode keeps
                    // its default; a missing column makes the DataRow indexer throw.
                    XFER_NOT_CONTOL = dt.Rows.Cast<DataRow>().Select(dr => new BranchGrpMasterSC()
                    {
                        EltalioBrCode = bllBase.String(dr["CTCLBRCODE"], true),
                        NROWNUMBER = bllBase.Int32(dr["RN"])
                    }).ToList();
                }
            }
            return XFER_NOT_CONTOL;
        }
        /// <summary>
        /// Same as FillFoFrontCode but also reads ADMIN_GRP_CODE, so the query result must include
        /// that column.
        /// </summary>
        public List<BranchGrpMasterSC> FillBrGrpMaster(DataTable dt)
        {
            List<BranchGrpMasterSC> XFER_NOT_CONTOL = new List<BranchGrpMasterSC>();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    XFER_NOT_CONTOL = dt.Rows.Cast<DataRow>().Select(dr => new BranchGrpMasterSC()
                    {
                        EltalioBrCode = bllBase.String(dr["CTCLBRCODE"], true),
                        AdminGrpCode = bllBase.String(dr["ADMIN_GRP_CODE"], true),
                        NROWNUMBER = bllBase.Int32(dr["RN"])
                    }).ToList();
                }
            }
            return XFER_NOT_CONTOL;
        }
    }
}
