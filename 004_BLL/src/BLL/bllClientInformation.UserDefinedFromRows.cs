/*
 * Builds one UserdefinedDetailsSC from a single DataRow. It copies the thirty Userdefine columns,
 * the note, client name, branch code and terminal as strings, and derives a freeze flag from an
 * integer column. Each string column is read only when the supplied table declares it, so a result
 * set with a subset of columns still yields an object whose missing fields are empty strings
 * rather than null. The method is static and holds no state, and the caller passes both the row
 * and its table.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Newtonsoft.Json;


namespace BLL
{
    /// <summary>
    /// Business class for Client information.
    /// </summary>
    public partial class bllClientInformation : BllDisposable
    {
        #region Static methods
        /// <summary>
        /// Converts DataTable row to object.
        /// </summary>
        /// <param name="dr">DataTable row</param>
        /// <returns>Object</returns>
        private static UserdefinedDetailsSC createModelObjectfromMultipleDataName(DataRow dr, DataTable p_CLmanyData_DT)
        {
            // A fresh object is created on each call, so nothing carries over between rows, and
            // every string property assigned in this method ends up non-null.
            UserdefinedDetailsSC obj = new UserdefinedDetailsSC();

            // Column presence is checked against p_CLmanyData_DT rather than the row itself, so dr
            // is expected to belong to that table. An absent column gives "", and a present one
            // goes through bllBase.String, with ?? "" turning a null result into "". For example,
            // a table holding only Userdefine1 and CLIENTNAME leaves Userdefine2 through
            // Userdefine30, clnote, Branchcode and CTERMINAL as "".
            obj.Userdefine1 = p_CLmanyData_DT.Columns.Contains("Userdefine1") ? bllBase.String(dr["Userdefine1"], true) ?? "" : "";
            obj.Userdefine2 = p_CLmanyData_DT.Columns.Contains("Userdefine2") ? bllBase.String(dr["Userdefine2"], true) ?? "" : "";
            obj.Userdefine3 = p_CLmanyData_DT.Columns.Contains("Userdefine3") ? bllBase.String(dr["Userdefine3"], true) ?? "" : "";
            obj.Userdefine4 = p_CLmanyData_DT.Columns.Contains("Userdefine4") ? bllBase.String(dr["Userdefine4"], true) ?? "" : "";
            obj.Userdefine5 = p_CLmanyData_DT.Columns.Contains("Userdefine5") ? bllBase.String(dr["Userdefine5"], true) ?? "" : "";
            obj.Userdefine6 = p_CLmanyData_DT.Columns.Contains("Userdefine6") ? bllBase.String(dr["Userdefine6"], true) ?? "" : "";
            obj.Userdefine7 = p_CLmanyData_DT.Columns.Contains("Userdefine7") ? bllBase.String(dr["Userdefine7"], true) ?? "" : "";
            obj.Userdefine8 = p_CLmanyData_DT.Columns.Contains("Userdefine8") ? bllBase.String(dr["Userdefine8"], true) ?? "" : "";
            obj.Userdefine9 = p_CLmanyData_DT.Columns.Contains("Userdefine9") ? bllBase.String(dr["Userdefine9"], true) ?? "" : "";
            obj.Userdefine10 = p_CLmanyData_DT.Columns.Contains("Userdefine10") ? bllBase.String(dr["Userdefine10"], true) ?? "" : "";
            obj.Userdefine11 = p_CLmanyData_DT.Columns.Contains("Userdefine11") ? bllBase.String(dr["Userdefine11"], true) ?? "" : "";
            obj.Userdefine12 = p_CLmanyData_DT.Columns.Contains("Userdefine12") ? bllBase.String(dr["Userdefine12"], true) ?? "" : "";
            obj.Userdefine13 = p_CLmanyData_DT.Columns.Contains("Userdefine13") ? bllBase.String(dr["Userdefine13"], true) ?? "" : "";
            obj.Userdefine14 = p_CLmanyData_DT.Columns.Contains("Userdefine14") ? bllBase.String(dr["Userdefine14"], true) ?? "" : "";
            obj.Userdefine15 = p_CLmanyData_DT.Columns.Contains("Userdefine15") ? bllBase.String(dr["Userdefine15"], true) ?? "" : "";
            obj.Userdefine16 = p_CLmanyData_DT.Columns.Contains("Userdefine16") ? bllBase.String(dr["Userdefine16"], true) ?? "" : "";
            obj.Userdefine17 = p_CLmanyData_DT.Columns.Contains("Userdefine17") ? bllBase.String(dr["Userdefine17"], true) ?? "" : "";
            obj.Userdefine18 = p_CLmanyData_DT.Columns.Contains("Userdefine18") ? bllBase.String(dr["Userdefine18"], true) ?? "" : "";
            obj.Userdefine19 = p_CLmanyData_DT.Columns.Contains("Userdefine19") ? bllBase.String(dr["Userdefine19"], true) ?? "" : "";
            // Userdefine16 to Userdefine30 are handled the same way as the first fifteen, so a new
            // field needs both its property and one more line in this same form.
            obj.Userdefine20 = p_CLmanyData_DT.Columns.Contains("Userdefine20") ? bllBase.String(dr["Userdefine20"], true) ?? "" : "";
            obj.Userdefine21 = p_CLmanyData_DT.Columns.Contains("Userdefine21") ? bllBase.String(dr["Userdefine21"], true) ?? "" : "";
            obj.Userdefine22 = p_CLmanyData_DT.Columns.Contains("Userdefine22") ? bllBase.String(dr["Userdefine22"], true) ?? "" : "";
            obj.Userdefine23 = p_CLmanyData_DT.Columns.Contains("Userdefine23") ? bllBase.String(dr["Userdefine23"], true) ?? "" : "";
            obj.Userdefine24 = p_CLmanyData_DT.Columns.Contains("Userdefine24") ? bllBase.String(dr["Userdefine24"], true) ?? "" : "";
            obj.Userdefine25 = p_CLmanyData_DT.Columns.Contains("Userdefine25") ? bllBase.String(dr["Userdefine25"], true) ?? "" : "";
            obj.Userdefine26 = p_CLmanyData_DT.Columns.Contains("Userdefine26") ? bllBase.String(dr["Userdefine26"], true) ?? "" : "";
            obj.Userdefine27 = p_CLmanyData_DT.Columns.Contains("Userdefine27") ? bllBase.String(dr["Userdefine27"], true) ?? "" : "";
            obj.Userdefine28 = p_CLmanyData_DT.Columns.Contains("Userdefine28") ? bllBase.String(dr["Userdefine28"], true) ?? "" : "";
            obj.Userdefine29 = p_CLmanyData_DT.Columns.Contains("Userdefine29") ? bllBase.String(dr["Userdefine29"], true) ?? "" : "";
            obj.Userdefine30 = p_CLmanyData_DT.Columns.Contains("Userdefine30") ? bllBase.String(dr["Userdefine30"], true) ?? "" : "";
            // clnote is read from a column named Column1, not from a column matching its own name,
            // so the source query must return the note under that column name for it to be filled.
            obj.clnote = p_CLmanyData_DT.Columns.Contains("Column1") ? bllBase.String(dr["Column1"], true) ?? "" : "";
            // CLIENTNAME, BRANCH_CODE and CTERMINAL follow the same check-then-default pattern.
            // Only the freeze flag below reads its column without a presence check, and it maps
            // the value 1 to true and anything else to false.
            obj.CLIENTNAME = p_CLmanyData_DT.Columns.Contains("CLIENTNAME") ? bllBase.String(dr["CLIENTNAME"], true) ?? "" : "";
            //#VA01 - Start
            obj.Branchcode = p_CLmanyData_DT.Columns.Contains("BRANCH_CODE") ? bllBase.String(dr["BRANCH_CODE"], true) ?? "" : "";
            //#VA01 - End
            obj.CTERMINAL = p_CLmanyData_DT.Columns.Contains("CTERMINAL") ? bllBase.String(dr["CTERMINAL"], true) ?? "" : "";
            // #UM01 - start
            obj.nFreezeaccount = BLLConverter.GetInt16(dr,"nFreezeaccount") == 1 ? true: false ;
            // #UM01 - end


            return obj;
        }
        #endregion Static methods

    }
}
