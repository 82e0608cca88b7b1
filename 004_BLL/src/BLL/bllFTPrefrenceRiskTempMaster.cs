/*
 * Serves the risk template format screen under preferences. It reads templates through the data
 * layer, maps each row into a ModFTPrefRiskTemplate, and returns the list packed by Compressor as
 * a clsZipFile. GetFTPrefrenceRiskTempMaster also records the click in option history and hands
 * back the user's role buttons. SetFTPrefrenceRiskTempMaster passes one template and an action to
 * the data layer and turns an error result into an exception. CheckConcateString looks up rows by
 * a concatenated string and returns only that string and the template code.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Script.Serialization;
using BLL;
using Model;
namespace BLL
{
    /// <summary>
    /// Keeps the current user, which every data-layer object created by these methods receives.
    /// </summary>
    public class bllFTPrefrenceRiskTempMaster : BllDisposable
    {
        public bllFTPrefrenceRiskTempMaster(Model.modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }
        public Model.modUser currUserobj { get; set; }
        /// <summary>
        /// The option history entry is written before any data is read, so the click is logged even
        /// when the query fails. RoleButton receives the result of checking the View, Edit and
        /// Delete roles.
        /// </summary>
        public Model.clsZipFile GetFTPrefrenceRiskTempMaster(string tcOptionType, out string[] RoleButton)
        {
            int MenuNo = 2123;
            string Details = String.Empty;
            Details = "Risk Template Format option is clicked from '" + tcOptionType + "'.";
            new dalLDClassLibrary(currUserobj).OptionHistory("Preferences", Details, MenuNo, "Click");
            RoleButton = null;
            RoleButton = new dalLDClassLibrary(currUserobj).RolesCheck("View", "Edit", "Delete");
            // Only the first table of the returned set is mapped, and an empty table gives an
            // empty list.
            DataSet ds = new dalFTPrefrenceRiskTempMaster(currUserobj).GetFTPrefrenceRiskTempMaster();
            List<ModFTPrefRiskTemplate> lstFT = FillFTRisk(ds.Tables[0]);
            List<ListContainer> lstList = new List<ListContainer>();
            // The list is serialized to bytes, wrapped in a container list and compressed into the
            // clsZipFile that is returned.
            lstList = Compressor.AddCollection(Compressor.ExeByte(lstFT));
            return Compressor.Execute(lstList, true);
        }
        /// <summary>
        /// Static, so any caller holding a template table can map it without a user object.
        /// NROWNUMBER and ConcateString are read by column name through BLLConverter, unlike the
        /// RMT_ columns, which are indexed on the row directly.
        /// </summary>
        public static List<Model.ModFTPrefRiskTemplate> FillFTRisk(DataTable dt)
        {
            List<Model.ModFTPrefRiskTemplate> lst = null;
            try
            {
                // Each flag column is read twice: once as an Int32 and once as a display string in
                // the str* fields. The columns are those the template query selects; the others
                // read as empty.
                lst = dt.Rows.Cast<System.Data.DataRow>().Select(row => new Model.ModFTPrefRiskTemplate()
                {
                    TemplateCode = bllBase.String(row["RMT_RISK_CODE"], true),
                    TemplateName = bllBase.String(row["RMT_RISK_NARRATION"], true),
                    Commodity = bllBase.Int32(row["RMT_NRMLLMT_COMMOD"]),
                    Applicable = bllBase.Int32(row["RMT_NRMLLMT_APPLIC"]),
                    LasClient = bllBase.Int32(row["RMT_NRMLLMT_LASCLI"]),
                    NriClient = bllBase.Int32(row["RMT_NRMLLMT_NRICLI"]),
                    AgeingClient = bllBase.Int32(row["RMT_NRMLLMT_AGCLI"]),
                    Margin = bllBase.Int32(row["RMT_FLTLLMT_MARGIN"]),
                    Ptst = bllBase.Int32(row["RMT_FLTLLMT_PTST"]),
                    MarginPlus = bllBase.Int32(row["RMT_MRGNPLUS"]),
                    InitialMargin = bllBase.Int32(row["RMT_INITIAL_MARGIN"]),
                    AuthorizationType = bllBase.Int32(row["RMT_AUTHORIZATION_TYPE"]),
                    NPOABENEFIT = bllBase.Int32(row["RMT_NPOA_BENEFIT"]),
                    strLasClient = bllBase.String(row["RMT_NRMLLMT_LASCLI"], true),
                    strNriClient = bllBase.String(row["RMT_NRMLLMT_NRICLI"], true),
                    strAgeingClient = bllBase.String(row["RMT_NRMLLMT_AGCLI"], true),
                    strMargin = bllBase.String(row["RMT_FLTLLMT_MARGIN"], true),
                    strPtst = bllBase.String(row["RMT_FLTLLMT_PTST"], true),
                    strMarginPlus = bllBase.String(row["RMT_MRGNPLUS"], true),
                    strInitialMargin = bllBase.String(row["RMT_INITIAL_MARGIN"], true),
                    strAuthorizationType = bllBase.String(row["RMT_AUTHORIZATION_TYPE"], true),
                    strNPOABENEFIT = bllBase.String(row["RMT_NPOA_BENEFIT"], true),
                    NROWNUMBER = BLLConverter.GetInt32(row, "NROWNUMBER"),
                    ConcateString = BLLConverter.GetString(row, "ConcateString"),
                }).ToList();
            }
            finally
            {
            }
            return lst;
        }
        /// <summary>
        /// When ErrorHelper finds an error in the data layer's result string, the message it
        /// extracts is thrown as an Exception. Otherwise the raw result is returned unchanged. A
        /// null result skips the check and is returned as null.
        /// </summary>
        public string SetFTPrefrenceRiskTempMaster(Model.ModFTPrefRiskTemplate vFTParam, string UserAction)
        {
            string miMessage = String.Empty;
            string ls_Result = new dalFTPrefrenceRiskTempMaster(currUserobj).SetFTPrefrenceRiskTempMaster(vFTParam, UserAction);
            if (ls_Result != null)
            {
                if (DAL.ErrorHelper.HasError(ls_Result, out miMessage) == true)
                {
                    throw new Exception(miMessage);
                }
            }
            return ls_Result;
        }
        /// <summary>
        /// Follows the same packing path as GetFTPrefrenceRiskTempMaster, but writes no history
        /// entry and runs no role check.
        /// </summary>
        public Model.clsZipFile CheckConcateString(string ConcateString)
        {
            string miMessage = String.Empty;
            DataSet ds = new dalFTPrefrenceRiskTempMaster(currUserobj).CheckConcateString(ConcateString);
            List<Model.ModFTPrefRiskTemplate> lstFT = FillConcateString(ds.Tables[0]);
            List<ListContainer> lstList = new List<ListContainer>();
            lstList = Compressor.AddCollection(Compressor.ExeByte(lstFT));
            return Compressor.Execute(lstList, true);
        }
        /// <summary>
        /// Maps only ConcateString and TemplateCode, so every other field of each template keeps
        /// its default value.
        /// </summary>
        public List<Model.ModFTPrefRiskTemplate> FillConcateString(DataTable dt)
        {
            List<Model.ModFTPrefRiskTemplate> lst = null;
            lst = dt.Rows.Cast<System.Data.DataRow>().Select(row => new Model.ModFTPrefRiskTemplate
            {
                ConcateString = bllBase.String(row["ConcateString"], true),
                TemplateCode = bllBase.String(row["TemplateCode"], true),
            }).ToList();
            return lst;
        }
    }
}
