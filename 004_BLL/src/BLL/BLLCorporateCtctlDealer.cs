/*
 * Serves corporate dealer mappings. Each call builds a fresh data-layer object with the stored
 * user, maps the returned DataTables into ModCorporateELTALIODealer lists and compresses them into
 * a clsZipFile. The listing call first writes an option-history entry, and only for a full search
 * does it load role buttons. The save call forwards the fields and turns an error reply into an
 * exception. The code-list call packs dealer codes and then branch codes into one compressed
 * collection, so the caller must read them in that order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using System.Linq;

namespace BLL
{

    /// <summary>
    /// Every data-layer object created here receives currUserobj, so it must be set, through the
    /// constructor or the public setter, before any call.
    /// </summary>
    public class bllCorporateCtctlDealer : BllDisposable
    {
        #region variables

        public modUser currUserobj { get; set; }

        #endregion

        public bllCorporateCtctlDealer(modUser vCurrUserObj)
        {
            this.currUserobj = vCurrUserObj;
        }

        /// <summary>
        /// RecordNum and AllRecords choose one page or the whole set, and vcount returns the total.
        /// RoleButton stays null unless AllRecords is true and tcOptionType equals "Search"
        /// exactly, since the comparison is case-sensitive.
        /// </summary>
        public clsZipFile GetCorporateELTALIODealer(int? RecordNum, bool AllRecords, string tcOptionType, out int vcount, out string[] RoleButton)
        {
            string cOptionText = "User Opened " + tcOptionType + " For CORPORATE ELTALIO DEALER WISE PP DETAILS";
            string cUserAction = "View";
            int nPkey = 2121;
            // The view is logged before any data is read, so a later data-layer failure still
            // leaves the history entry.
            new DAL.dalLDClassLibrary(this.currUserobj).OptionHistory(cUserAction, cOptionText, nPkey, "", "", "", 0, true, 1);
            RoleButton = null;

            if (AllRecords == true && tcOptionType == "Search") RoleButton = new DAL.dalLDClassLibrary(this.currUserobj).RolesCheck("224", "226", "12");
            System.Data.DataSet ds = new DAL.dalCorporateCtctlDealer(this.currUserobj).GetCorporateELTALIODealer(RecordNum, AllRecords, out vcount);
            // The data layer sets vcount first; when it returns more than one table, the count is
            // replaced: with all records loaded the total is simply the rows returned, and for a
            // page it is the total that the second table holds.
            if (ds.Tables.Count > 1)
            {
                vcount = AllRecords ? Convert.ToInt32(ds.Tables[0].Rows.Count) : Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            }
            // Only the first table is mapped into objects; the second is read only for the count.
            List<ModCorporateELTALIODealer> objlist = bllCorporateCtctlDealer.FillDealer(ds.Tables[0]);
            return Compressor.Execute(objlist);
        }

        /// <summary>
        /// Maps each row by the column names cgroupcode, ccodeoncltse, ccodeoncltcurr and
        /// NROWNUMBER. A missing column makes the DataRow indexer throw, and an empty table gives
        /// an empty list rather than null.
        /// </summary>
        public static List<ModCorporateELTALIODealer> FillDealer(DataTable dt)
        {
            var resultAddress = default(List<ModCorporateELTALIODealer>);
            resultAddress = (from DataRow dr in dt.Rows
                             select new ModCorporateELTALIODealer()
                             {
                                 ELTALIOGroupCode = bllBase.String(dr["cgroupcode"], true),
                                 ELTALIODealerCode = bllBase.String(dr["ccodeoncltse"], true),
                                 ELTALIOCurrDealerCode = bllBase.String(dr["ccodeoncltcurr"], true),
                                 NROWNUMBER = BLLConverter.GetInt32(dr, "NROWNUMBER")
                             }).ToList();
            return resultAddress;
        }

        /// <summary>
        /// Returns the data layer's text. A null result is returned unchecked; a non-null one goes
        /// through ErrorHelper.HasError, and the message it gives becomes the exception text.
        /// </summary>
        public string SetCorporateELTALIODealer(string ELTALIOGroupCode, string ELTALIODealerCode, string ELTALIOCurrDealerCode, string UserAction)
        {
            string message = string.Empty;
            string result = new DAL.dalCorporateCtctlDealer(this.currUserobj).SetCorporateELTALIODealer(ELTALIOGroupCode, ELTALIODealerCode, ELTALIOCurrDealerCode, UserAction);

            if (result != null)
            {
                if (DAL.ErrorHelper.HasError(result, out message))
                {
                    throw new Exception(message);
                }

            }
            return result;

        }

        /// <summary>
        /// The dataset must hold at least two tables, with dealer codes first and branch codes
        /// second. Each list is serialized to bytes on its own and wrapped by position.
        /// </summary>
        public clsZipFile GetBranchDealerCode()
        {
            DataSet ds = new DAL.dalCorporateCtctlDealer(this.currUserobj).GetBranchDealerCode();
            List<ModCorporateELTALIODealer> objlistdealerCodes = FillDealerCodes(ds.Tables[0]);
            List<ModCorporateELTALIODealer> objlistBranchCodes = FillBrachCodes(ds.Tables[1]);
            List<Model.ListContainer> objRsultArr = new List<ListContainer>();
            objRsultArr = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(objlistdealerCodes), 
                Compressor.ExeByte(objlistBranchCodes)
                });
            return Compressor.Execute(objRsultArr);
        }
        /// <summary>
        /// The branch code is copied into ELTALIOGroupCode as well, so the same list can be bound
        /// where a group code is expected.
        /// </summary>
        public static List<ModCorporateELTALIODealer> FillBrachCodes(DataTable dt)
        {
            var resultAddress = default(List<ModCorporateELTALIODealer>);
            resultAddress = (from DataRow dr in dt.Rows
                             select new ModCorporateELTALIODealer()
                             {
                                 BranchCode = bllBase.String(dr["BranchCode"], true),
                                 ELTALIOGroupCode = bllBase.String(dr["BranchCode"], true),
                             }).ToList();
            return resultAddress;
        }
        /// <summary>
        /// The single ccodeonclt column fills all four code fields, so the list can be bound
        /// wherever a dealer code or a current dealer code is expected.
        /// </summary>
        public static List<ModCorporateELTALIODealer> FillDealerCodes(DataTable dt)
        {
            var resultAddress = default(List<ModCorporateELTALIODealer>);
            resultAddress = (from DataRow dr in dt.Rows
                             select new ModCorporateELTALIODealer()
                             {
                                 ELTALIODealerCode = bllBase.String(dr["ccodeonclt"], true),
                                 ELTALIOCurrDealerCode = bllBase.String(dr["ccodeonclt"], true),
                                 DealerCode = bllBase.String(dr["ccodeonclt"], true),
                                 CURRDealerCode = bllBase.String(dr["ccodeonclt"], true),
                             }).ToList();
            return resultAddress;
        }
    }
}
