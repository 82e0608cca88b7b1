/*
 * Loads lookup lists and per-client FATCA details by running stored procedures and mapping each
 * result row into a typed model. Every method follows the same sequence on the shared q object:
 * GetQ prepares it, then the procedure name and any inputs are set, the configured application
 * connection is chosen, the data table is fetched and its rows are projected. After mapping,
 * Inputs and OutputLength are assigned and Log is called, so each call records its counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using BLL;
namespace BLL
{
    public partial class bllCliUccDetails : BllDisposable
    {
        public List<getResidenceStatusSC> getCliUccDetailsSC()
        {
            GetQ(true);
            q.Stored_Procedure = "USP_Get_Cli_UCC_Details";
            q.Connection_FromConfigAppConnection();
            DataTable dataTable = q.GetDataTable();
            // Each column is read only if the returned table contains it, and both a missing
            // column and a null from String become an empty string, so the mapping does not throw
            // on a narrower result. For example, a table without cresdstatusdesc yields items
            // whose Cresdstatusdesc is "".
            List<getResidenceStatusSC> list = dataTable.AsEnumerable().Select((DataRow row) => new getResidenceStatusSC
            {
                Cresdstatuscode = (dataTable.Columns.Contains("cresdstatuscode") ? String(row["cresdstatuscode"], true) : null) ?? "",
                Cresdstatusdesc = (dataTable.Columns.Contains("cresdstatusdesc") ? String(row["cresdstatusdesc"], true) : null) ?? ""
            }).ToList();
            q.Inputs = 1;
            // OutputLength is taken from the mapped list, so it equals the number of rows
            // returned; 12 rows give 12, and an empty table gives 0.
            q.OutputLength = list.Count;
            q.Log(originalData: true);
            return list;
        }
        public List<getISICGlobalSC> GetISICGlobalsc()
        {
            // Unlike the residence-status, FATCA and KRA methods, this one calls GetQ without an
            // argument.
            GetQ();
            q.Stored_Procedure = "usp_get_global_isic_code";
            q.Connection_FromConfigAppConnection();
            DataTable dataTable = q.GetDataTable();
            // The same rule turns a missing or null global ISIC code or description into an empty
            // string.
            List<getISICGlobalSC> list = dataTable.AsEnumerable().Select((DataRow row) => new getISICGlobalSC
            {
                cGlobalIsicCode = (dataTable.Columns.Contains("cGlobalIsicCode") ? String(row["cGlobalIsicCode"], true) : null) ?? "",
                cGlobalIsicDesc = (dataTable.Columns.Contains("cGlobalIsicDesc") ? String(row["cGlobalIsicDesc"], true) : null) ?? ""
            }).ToList();
            q.Inputs = 0;
            q.OutputLength = list.Count;
            q.Log(originalData: true);
            return list;
        }
        public List<getISICLocalSC> GetISICLocalsc()
        {
            GetQ();
            q.Stored_Procedure = "get_isic_localcode";
            q.Connection_FromConfigAppConnection();
            DataTable dataTable = q.GetDataTable();
            // This mapping mirrors the global ISIC lookup, with the local code and description
            // columns.
            List<getISICLocalSC> list = dataTable.AsEnumerable().Select((DataRow row) => new getISICLocalSC
            {
                cLocalIsicCode = (dataTable.Columns.Contains("cLocalIsicCode") ? String(row["cLocalIsicCode"], true) : null) ?? "",
                cLocalIsicDesc = (dataTable.Columns.Contains("cLocalIsicDesc") ? String(row["cLocalIsicDesc"], true) : null) ?? ""
            }).ToList();
            q.Inputs = 0;
            q.OutputLength = list.Count;
            q.Log(originalData: true);
            return list;
        }
        /// <summary>
        /// Returns the FATCA rows for one UCC. The result may hold zero, one or several items, so
        /// callers must not assume a single record.
        /// </summary>
        public List<NonIndFatcaDetailsSC> getNonIndFatcaDetailsSC(string UCC)
        {
            GetQ(true);
            q.Stored_Procedure = "USP_Get_NonIndFatcaDetails";
            // Both inputs are added before the connection is chosen and the table is fetched.
            // Inputs is set to 2 later, matching these two parameters.
            q.Add_Inputs(new DALInput("@UCCCode", UCC), new DALInput("@action", "SELECT"));
            q.Connection_FromConfigAppConnection();
            DataTable dataTable = q.GetDataTable();
            // The text fields keep the empty-string fallback. W8BenE and SubUSOwnerPassive are
            // instead derived by IsColumnFlagSet, which receives the same column name, table and
            // row.
            List<NonIndFatcaDetailsSC> list = dataTable.AsEnumerable().Select((DataRow row) => new NonIndFatcaDetailsSC
            {
                cCoutryofRegistration = (dataTable.Columns.Contains("cCoutryofRegistration") ? String(row["cCoutryofRegistration"], true) : null) ?? "",
                cNonIndFFIflag = (dataTable.Columns.Contains("cNonIndFFIflag") ? String(row["cNonIndFFIflag"], true) : null) ?? "",
                cNonIndFIICategory = (dataTable.Columns.Contains("cNonIndFIICategory") ? String(row["cNonIndFIICategory"], true) : null) ?? "",
                cNonIndEntityType = (dataTable.Columns.Contains("cNonIndEntityType") ? String(row["cNonIndEntityType"], true) : null) ?? "",
                cNonIndEntityCat = (dataTable.Columns.Contains("cNonIndEntityCat") ? String(row["cNonIndEntityCat"], true) : null) ?? "",
                cNonIndGIINNo = (dataTable.Columns.Contains("cNonIndGIINNo") ? String(row["cNonIndGIINNo"], true) : null) ?? "",
                cFatcaStatus = (dataTable.Columns.Contains("cFatcaStatus") ? String(row["cFatcaStatus"], true) : null) ?? "",
                W8BenE = IsColumnFlagSet("W8BenE", dataTable, row),
                SubUSOwnerPassive = IsColumnFlagSet("SubUSOwnerPassive", dataTable, row),
                cNonIndLocalISICCode = (dataTable.Columns.Contains("cNonIndLocalISICCode") ? String(row["cNonIndLocalISICCode"], true) : null) ?? "",
                cNonIndGlobalISICCode = (dataTable.Columns.Contains("cNonIndGlobalISICCode") ? String(row["cNonIndGlobalISICCode"], true) : null) ?? ""
            }).ToList();
            q.Inputs = 2;
            q.OutputLength = list.Count;
            q.Log(originalData: true);
            return list;
        }
        public List<getKraPanRelationSC> getKraPanRelationSC()
        {
            GetQ(true);
            q.Stored_Procedure = "USP_Get_KRAPANRelationship";
            q.Connection_FromConfigAppConnection();
            DataTable dataTable = q.GetDataTable();
            List<getKraPanRelationSC> list = dataTable.AsEnumerable().Select((DataRow row) => new getKraPanRelationSC
            {
                Nrelationshipcode = (dataTable.Columns.Contains("Nrelationshipcode") ? String(row["Nrelationshipcode"], true) : null) ?? "",
                Crelationshipdesc = (dataTable.Columns.Contains("Crelationshipdesc") ? String(row["Crelationshipdesc"], true) : null) ?? ""
            }).ToList();
            // This lookup sends no parameters, so Inputs is 0 here.
            q.Inputs = 0;
            q.OutputLength = list.Count;
            q.Log(originalData: true);
            return list;
        }
    }
}
