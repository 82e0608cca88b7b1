/*
 * Builds a compressed download of IVR master records for a commodity firm filter. A data-access
 * call writes an output file under the user's download path and returns a table of rows.
 * GetIvrMasterDetails turns those rows into ModIVrMaster objects through GetIVRDetails, serializes
 * and packs them with Compressor, and builds zip metadata for the written file. The current user
 * given to the constructor is passed to the data-access object on every query.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public class bllIVRMaster: BllDisposable
    {
        /// <summary>
        /// The user object is kept only so each data-access object created here runs its queries as
        /// this user.
        /// </summary>
        public bllIVRMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        modUser CurrUserObj { get; set; }

        /// <summary>
        /// Get IVR Master Details
        /// </summary>
        public clsZipFile GetIvrMasterDetails(string tcCommodityFirmFilter, out string tcOutputFile, out clsZipFile vFileDetail)
        {
            DataTable ldt_IVRDtls = null;
            // Both out values start as null so callers can test them; vFileDetail stays null when
            // the query returns no rows.
            tcOutputFile = null;
            vFileDetail = null;
            string vcPath = bllBase.getDownloadPath("", false);
            List<ListContainer> vResult = new List<ListContainer>();
            // The data layer gets the download folder and reports the full path of the file it
            // produced through tcOutputFile.
            ldt_IVRDtls = new DAL.dalIVRmaster(CurrUserObj).GetIvrMasterDetails(tcCommodityFirmFilter, vcPath, out tcOutputFile);
            // Rows are converted, compressed and the zip metadata built only when at least one row
            // came back.
            if (ldt_IVRDtls.Rows.Count >= 1)
            {
                var lcol = GetIVRDetails(ldt_IVRDtls);
                vResult = Compressor.AddCollection(Compressor.ExeByte(lcol, ""));
                // The folder prefix and any backslashes are removed to leave a bare file name,
                // e.g. "D:\dl\ivr.txt" with vcPath "D:\dl" becomes "\ivr.txt" and then "ivr.txt".
                var lcFilename = tcOutputFile.ToString().Replace(vcPath,"").Replace("\\", "");
                vFileDetail = bllCommon.getZipData(lcFilename, vcPath, "default");
            }
            // With no rows vResult is still the empty list created above, so Compressor.Execute
            // packs an empty collection instead of receiving null.
            return Compressor.Execute(vResult, true, false, "");
        }

        /// <summary>
        /// Static, so the table-to-object mapping can be used without an instance or a current
        /// user.
        /// </summary>
        public static List<ModIVrMaster> GetIVRDetails(DataTable vDatatable)
        {
            List<ModIVrMaster> lcol = null;
            try
            {
                // A null table gives back null, while a table with no rows gives an empty list.
                if (vDatatable != null)
                {
                    // Each row becomes one object; TEL1, DPSCHEME, DPCHARGES, LASTQS, DEALERNAME
                    // and DEALERCONTACNO turn null into "", CAPPLICATIONNUMBER turns null into
                    // "NoApplication", and dates and LEDBAL stay nullable.
                    lcol = vDatatable.Rows.Cast<DataRow>().Select(ldr => new ModIVrMaster
                    {
                        FIBSACCT = bllBase.String(ldr["FIBSACCT"], true),
                        CTERMCODE = bllBase.String(ldr["CTERMCODE"], true),
                        CTERMCODE1 = bllBase.String(ldr["CTERMCODE1"], true),
                        OOWNCODE = bllBase.String(ldr["OOWNCODE"], true),
                        CEXCHANGE = bllBase.String(ldr["CEXCHANGE"], true),
                        CUCCCLIENTCATEGORY = bllBase.String(ldr["CUCCCLIENTCATEGORY"], true),
                        PANGIR= bllBase.String(ldr["PANGIR"], true),
                        ADDRESS= bllBase.String(ldr["ADDRESS"], true),
                        PADDRESS = bllBase.String(ldr["PADDRESS"], true),
                        EMAIL = bllBase.String(ldr["EMAIL"], true),
                        DATEOFBIRTH = BLLConverter.GetNullableDateTime(ldr, "DATEOFBIRTH"),
                        MOBILE = bllBase.String(ldr["MOBILE"], true),
                        TEL1 = bllBase.String(ldr["TEL1"], true) == null ? "" : bllBase.String(ldr["TEL1"], true),
                        CAPPLICATIONNUMBER = bllBase.String(ldr["CAPPLICATIONNUMBER"], true) == null ? "NoApplication" : bllBase.String(ldr["CAPPLICATIONNUMBER"], true),
                        ACOPENINGDATE = BLLConverter.GetNullableDateTime(ldr, "ACOPENINGDATE"),
                        DPSCHEME = bllBase.String(ldr["DPSCHEME"], true) == null ? "" : bllBase.String(ldr["DPSCHEME"], true),
                        POA = bllBase.String(ldr["POA"], true),
                        DPCHARGES = bllBase.String(ldr["DPCHARGES"], true) == null ? "" : bllBase.String(ldr["DPCHARGES"], true),
                        LEDBAL = BLLConverter.GetNullableDouble(ldr, "LEDBAL"),
                        CECONFIRMATION = bllBase.String(ldr["CECONFIRMATION"], true),
                        LASTQS = bllBase.String(ldr["LASTQS"], true) == null ? "" : bllBase.String(ldr["LASTQS"], true),
                        DEALERNAME = bllBase.String(ldr["DEALERNAME"], true) == null ? "" : bllBase.String(ldr["DEALERNAME"], true),
                        DEALERCONTACNO = bllBase.String(ldr["DEALERCONTACNO"], true) == null ? "" : bllBase.String(ldr["DEALERCONTACNO"], true),
                        CLOSINGDATE = BLLConverter.GetNullableDateTime(ldr, "CLOSINGDATE"),
                        ACTIVE = bllBase.String(ldr["ACTIVE"], true),
                        BRANCHTYPE = bllBase.String(ldr["BRANCHTYPE"], true),
                        BRCODE = bllBase.String(ldr["BRCODE"], true),

                    }).ToList();
                }
            }
            finally
            {
            }
            return lcol;
        }
    }
}
