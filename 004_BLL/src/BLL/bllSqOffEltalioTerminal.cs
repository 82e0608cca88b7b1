/*
 * Builds the screen data for the square-off terminal masters and saves their changes.
 * getSqOffEltalioTerminalDetails gets SQL text for the option type from the DAL and runs it. It
 * maps the rows with per-column checks and picks role buttons by option type. It then adds either
 * the exchange list or the client list and packs three collections in a fixed order.
 * ExProcSqOffTermMast runs the save procedure and turns an error result into an exception.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace BLL
{
    public class bllSqOffEltalioTerminal : BllDisposable
    {
        /// <summary>
        /// User context passed to every DAL object created here.
        /// </summary>
        private modUser CurrUserObj { get; set; }

        public bllSqOffEltalioTerminal(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public clsZipFile getSqOffEltalioTerminalDetails(string Optiontyp, out string[] RoleButton)
        {
            DataTable dt = null;
            RoleButton = null;
            List<SqOffEltalioTerminalSC> _SqOffEltalioTerminalDetails = null;

            DAL.dalSqOffEltalioTerminal objdalGetScripMaster = new DAL.dalSqOffEltalioTerminal(CurrUserObj);
            // The DAL returns the query text for this option type; it is executed separately
            // through LD_DataTable.
            String tcs = objdalGetScripMaster.SqOffEltalioTerminalQuiry(Optiontyp);
            dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(tcs, true);

            _SqOffEltalioTerminalDetails = PopulateSqOffEltalioTerminalDetail(dt);


            // Options "5", "4" and "2" check the Supervisor, RiskManager and Management roles, and
            // "3" passes "No" for all three. Any other value leaves RoleButton null.
            if (Optiontyp.Equals("5"))
            {
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(Convert.ToString((int)LD.RolesMod.Supervisor), Convert.ToString((int)LD.RolesMod.RiskManager), Convert.ToString((int)LD.RolesMod.Management));
            }
            else if (Optiontyp.Equals("4"))
            {
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(Convert.ToString((int)LD.RolesMod.Supervisor), Convert.ToString((int)LD.RolesMod.RiskManager), Convert.ToString((int)LD.RolesMod.Management));
            }
            else if (Optiontyp.Equals("3"))
            {
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("No", "No", "No");
            }
            else if (Optiontyp.Equals("2"))
            {
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck(Convert.ToString((int)LD.RolesMod.Supervisor), Convert.ToString((int)LD.RolesMod.RiskManager), Convert.ToString((int)LD.RolesMod.Management));
            }


            List<getExchangemaster> _getExchangemaster = new List<getExchangemaster>();
            List<getClientlisttable> _getClientlisttable = new List<getClientlisttable>();

            // The exchange list is loaded for every option except "2", and the client list only
            // for "2". Both lists start empty, so the one not loaded still fills its slot.
            if (!Optiontyp.Equals("2"))
            {
                int GetRoleTyp = 2;
                DataSet Excheds = new DAL.dalLDClassLibrary(CurrUserObj).GetExchangeDetails(0, GetRoleTyp);
                // Only the first table of the returned DataSet is mapped.
                _getExchangemaster = bllCommon.FillgetExchangemasterSC(Excheds.Tables[0]);
            }

            if (Optiontyp.Equals("2"))
            {
                string cType = "0";
                int piRoleid = 2;
                DataTable dtClientlisttable = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(piRoleid, 0, string.Empty, string.Empty, cType, string.Empty, "C", "");
                _getClientlisttable = bllCommon.FillgetClientListTableSC(dtClientlisttable);
            }



            List<ListContainer> lstListContainer = new List<ListContainer>();
            // Always three collections in this order: terminal details, exchanges, clients. For
            // option "2" the exchange entry is an empty list.
            lstListContainer = Compressor.AddCollection(Compressor.ExeByte(_SqOffEltalioTerminalDetails), Compressor.ExeByte(_getExchangemaster), Compressor.ExeByte(_getClientlisttable));

            return Compressor.Execute(lstListContainer);
        }

        private List<SqOffEltalioTerminalSC> PopulateSqOffEltalioTerminalDetail(DataTable dt)
        {
            List<SqOffEltalioTerminalSC> _SqOffEltalioTerminalDetails = null;
            try
            {
                // Each column is checked before reading, so one mapper serves the different result
                // shapes of each option type. An absent column yields an empty string or 0.
                // OOWNCODE alone is read without trimming.
                _SqOffEltalioTerminalDetails = dt.Rows.Cast<DataRow>().Select(x => new SqOffEltalioTerminalSC
                {
                    CEXCHANGE = dt.Columns.Contains("CEXCHANGE") ? BLLConverter.GetString(x, "CEXCHANGE") : string.Empty,
                    CSQOFFCTCLTERMINALID = dt.Columns.Contains("CSQOFFCTCLTERMINALID") ? BLLConverter.GetString(x, "CSQOFFCTCLTERMINALID") : string.Empty,
                    CINTERNALBOOKTYPECODE = dt.Columns.Contains("CINTERNALBOOKTYPECODE") ? BLLConverter.GetString(x, "CINTERNALBOOKTYPECODE") : string.Empty,
                    NPERCENTAGE = dt.Columns.Contains("NPERCENTAGE") ? BLLConverter.GetDouble(x, "NPERCENTAGE") : 0,
                    CGROUPCODE = dt.Columns.Contains("CGROUPCODE") ? BLLConverter.GetString(x, "CGROUPCODE") : string.Empty,
                    NFROMTURNOVER = dt.Columns.Contains("NFROMTURNOVER") ? BLLConverter.GetDouble(x, "NFROMTURNOVER") : 0,
                    NTOTURNOVER = dt.Columns.Contains("NTOTURNOVER") ? BLLConverter.GetDouble(x, "NTOTURNOVER") : 0,
                    CBANKACCOUNTNUMBER = dt.Columns.Contains("CBANKACCOUNTNUMBER") ? BLLConverter.GetString(x, "CBANKACCOUNTNUMBER") : string.Empty,
                    OOWNCODE = dt.Columns.Contains("OOWNCODE") ? BLLConverter.GetStringWithoutTrim(x, "OOWNCODE") : string.Empty,
                    CCHARGECODE = dt.Columns.Contains("CCHARGECODE") ? BLLConverter.GetString(x, "CCHARGECODE") : string.Empty,
                    CNARRATION = dt.Columns.Contains("CNARRATION") ? BLLConverter.GetString(x, "CNARRATION") : string.Empty,
                    CREFERENCE = dt.Columns.Contains("CREFERENCE") ? BLLConverter.GetString(x, "CREFERENCE") : string.Empty,
                }).ToList();
            }
            finally { }
            return _SqOffEltalioTerminalDetails;
        }
        #region Execute
        /// <summary>
        /// Execute Procedure
        /// </summary>
        public string ExProcSqOffTermMast(SqOffEltalioTerminalParam vGetProcCategoryParam, string OptionTyp)
        {
            String result = new DAL.dalSqOffEltalioTerminal(CurrUserObj).ExProcSqOffTermMast(vGetProcCategoryParam,OptionTyp);

            String llResult = string.Empty;
            // A result of exactly "S" skips the check, so llResult stays empty and an empty string
            // is returned. Any other result goes to HasError; when it reports an error, its
            // message is thrown, and otherwise whatever it wrote to llResult is returned.
            if (result != "S" && DAL.ErrorHelper.HasError(result, out llResult))
            {
                throw new Exception(llResult);
            }
            return llResult;
        }
        #endregion
    }
}
