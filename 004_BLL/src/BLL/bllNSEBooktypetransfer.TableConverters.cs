/*
 * Converts DataTables loaded from uploaded files into lists of model objects for the book-type
 * transfer and lookup screens, with one mapping method per target model. Each method takes a
 * table, turns every row into one object through BLLConverter or bllBase helpers, and returns the
 * list. A null or empty table gives null, not an empty list, so callers must check for null before
 * they iterate. Most optional columns are first checked with Columns.Contains and fall back to ""
 * or 0. Columns read without that check must exist in the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Model;
using System.Data.OleDb;
using System.Web.UI.WebControls;
using System.Net.Http;

namespace BLL
{
    public partial class bllNSEBooktypetransfer : BllDisposable
    {
        /// <summary>
        /// Maps NSDL holding rows to NSDLFields. Every string field whose column is absent becomes
        /// "" and every Int64 field becomes 0. For example, a table with only CSCRIPCODE and
        /// NBALANCEQTY yields objects with those two values, empty strings elsewhere and zero for
        /// NMARKETLIMIT and NLIMITOVER.
        /// </summary>
        public List<Model.NSDLFields> ExtractDataUsingHeader(DataTable dt)
        {
            if (dt != null && dt.Rows.Count != 0)
            {
                return dt.AsEnumerable().Select(row => new Model.NSDLFields
                {
                    CSCRIPCODE = dt.Columns.Contains("CSCRIPCODE") ? BLLConverter.GetString(row, "CSCRIPCODE") : "",
                    CSCRIPNAME = dt.Columns.Contains("CSCRIPNAME") ? BLLConverter.GetString(row, "CSCRIPNAME") : "",
                    NMARKETLIMIT = dt.Columns.Contains("NMARKETLIMIT") ? BLLConverter.GetInt64(row, "NMARKETLIMIT") : 0,
                    NLIMITOVER = dt.Columns.Contains("NLIMITOVER") ? BLLConverter.GetInt64(row, "NLIMITOVER") : 0,
                    NBALANCEQTY = dt.Columns.Contains("NBALANCEQTY") ? BLLConverter.GetInt64(row, "NBALANCEQTY") : 0,
                    CCLIENTCODE = dt.Columns.Contains("CCLIENTCODE") ? BLLConverter.GetString(row, "CCLIENTCODE") : "",
                    CCLIENTNAME = dt.Columns.Contains("CCLIENTNAME") ? BLLConverter.GetString(row, "CCLIENTNAME") : "",
                    CTRANSACTIONTYPE = dt.Columns.Contains("CTRANSACTIONTYPE") ? BLLConverter.GetString(row, "CTRANSACTIONTYPE") : "",
                    CTRANSACTIONDETAIL = dt.Columns.Contains("CTRANSACTIONDETAIL") ? BLLConverter.GetString(row, "CTRANSACTIONDETAIL") : "",
                    CREFERENCEDETAIL = dt.Columns.Contains("CREFERENCEDETAIL") ? BLLConverter.GetString(row, "CREFERENCEDETAIL") : "",
                    DTRANSACTIONDATE = BLLConverter.GetNullableDateTime(row, "DTRANSACTIONDATE"),
                    CREMARKS = dt.Columns.Contains("CREMARKS") ? BLLConverter.GetString(row, "CREMARKS") : "",
                    nNontrdmfscrip = BLLConverter.GetDouble(row, "nNontrdmfscrip"),
                }).ToList();
            }
            // Null rather than an empty list signals no data, and callers are expected to test for
            // it.
            return null;

        }
        /// <summary>
        /// Splits the single "Valid/Invalid PAN Indicator" column into three fields: PAN status,
        /// segment and creation date. It does this through getsplitvalue and getsplitdate.
        /// ClientCode is read from "Client Code" without a column check.
        /// </summary>
        public List<Model.modCitiBanPankSC> BanPankScriptrfSave1(DataTable dt)
        {
            if (dt != null && dt.Rows.Count != 0)
            {
                // These locals are passed as the second argument to getsplitvalue. They are
                // separate variables, one for the status call and one for the segment call.
                string cpanstatus = "";
                string lcsegment = "";
                return dt.AsEnumerable().Select(row => new Model.modCitiBanPankSC
                {
                    ClientCode = BLLConverter.GetString(row, "Client Code"),
                    lcpanstatus = dt.Columns.Contains("Valid/Invalid PAN Indicator") ? (getsplitvalue(BLLConverter.GetString(row, "Valid/Invalid PAN Indicator"), cpanstatus)) : "",
                    lcsegment = dt.Columns.Contains("Valid/Invalid PAN Indicator") ? (getsplitvalue(BLLConverter.GetString(row, "Valid/Invalid PAN Indicator"), lcsegment)) : "",
                    dcreatedate = dt.Columns.Contains("Valid/Invalid PAN Indicator") ? (getsplitdate(BLLConverter.GetString(row, "Valid/Invalid PAN Indicator"))) : DateTime.Now,
                }).ToList();
            }
            return null;

        }
        /// <summary>
        /// Performs the same row mapping as BanPankScriptrfSave1, producing modCitiBanPankSC
        /// objects from "Client Code" and the PAN indicator column.
        /// </summary>
        public List<Model.modCitiBanPankSC> BanPankScriptrfSave(DataTable dt)
        {
            if (dt != null && dt.Rows.Count != 0)
            {
                string cpanstatus = "";
                string lcsegment = "";
                return dt.AsEnumerable().Select(row => new Model.modCitiBanPankSC
                {
                    ClientCode = BLLConverter.GetString(row, "Client Code"),
                    lcpanstatus = dt.Columns.Contains("Valid/Invalid PAN Indicator") ? (getsplitvalue(BLLConverter.GetString(row, "Valid/Invalid PAN Indicator"), cpanstatus)) : "",
                    lcsegment = dt.Columns.Contains("Valid/Invalid PAN Indicator") ? (getsplitvalue(BLLConverter.GetString(row, "Valid/Invalid PAN Indicator"), lcsegment)) : "",
                    dcreatedate = dt.Columns.Contains("Valid/Invalid PAN Indicator") ? (getsplitdate(BLLConverter.GetString(row, "Valid/Invalid PAN Indicator"))) : DateTime.Now,
                }).ToList();
            }
            return null;

        }

        /// <summary>
        /// Builds CCLookUp entries where the ISIN field is filled from the "cTermId" column.
        /// cTemplatecode is read through the row indexer with no Contains check, so a table lacking
        /// that column makes DataRow throw ArgumentException.
        /// </summary>
        public List<Model.CCLookUp> CCLookUpPan_Kyc_DifferenceData(DataTable dt)
        {
            if (dt != null && dt.Rows.Count != 0)
            {
                // Only cScripcode and cRemark are optional here and default to "" when their
                // columns are missing.
                return dt.AsEnumerable().Select(row => new Model.CCLookUp
                {
                    cTemplatecode = bllBase.String(row["cTemplatecode"], true),
                    cISINCode = BLLConverter.GetString(row, "cTermId"),
                    cScripcode = dt.Columns.Contains("cScripcode") ? bllBase.String(row["cScripcode"], true) : (""),
                    cRemark = dt.Columns.Contains("cRemark") ? bllBase.String(row["cRemark"], true) : ("")

                }).ToList();
            }
            return null;

        }

        /// <summary>
        /// Variant for tables where the ISIN value sits in a column named "renameCommonColumn".
        /// Both cTemplatecode and that column are required, and cScripcode is left unset.
        /// </summary>
        public List<Model.CCLookUp> CCLookUpPan_Kyc_DifferenceData1(DataTable dt)
        {
            if (dt != null && dt.Rows.Count != 0)
            {
                return dt.AsEnumerable().Select(row => new Model.CCLookUp
                {
                    cTemplatecode = bllBase.String(row["cTemplatecode"], true),
                    cISINCode = bllBase.String(row["renameCommonColumn"], true),
                    cRemark = dt.Columns.Contains("cRemark") ? bllBase.String(row["cRemark"], true) : ("")

                }).ToList();
            }
            return null;

        }

        /// <summary>
        /// Variant for tables with "TemplateCode" and "ISINCode" headers instead of the prefixed
        /// names used by the two methods above. Only cRemark is optional.
        /// </summary>
        public List<Model.CCLookUp> CCLookUpPan_Kyc_DifferenceData2(DataTable dt)
        {
            if (dt != null && dt.Rows.Count != 0)
            {
                return dt.AsEnumerable().Select(row => new Model.CCLookUp
                {
                    cTemplatecode = bllBase.String(row["TemplateCode"], true),
                    cISINCode = bllBase.String(row["ISINCode"], true),
                    cRemark = dt.Columns.Contains("cRemark") ? bllBase.String(row["cRemark"], true) : ("")

                }).ToList();
            }
            return null;

        }
        /// <summary>
        /// Maps scrip import rows to Bsensescripimp, and every column here is optional. Column
        /// names drop the property prefixes, so "SYMBOL" fills CSYMBOL and "STKCODE" fills Stkcode.
        /// </summary>
        public List<Model.Bsensescripimp> BsensescripimpSave(DataTable dt)
        {
            if (dt != null && dt.Rows.Count != 0)
            {
                // FACEVALUE, MARKETLOT and ETFFLAG go through bllBase.Int64 and default to 0. All
                // other fields go through bllBase.String and default to "". For example, a file
                // with only SYMBOL and SERIES columns produces objects whose CSYMBOL and CSERIES
                // are set, with every other string empty and NFACEVALUE, NMARKETLOT and NETFFLAG
                // at 0.
                return dt.AsEnumerable().Select(row => new Model.Bsensescripimp
                {
                    Stkcode = dt.Columns.Contains("STKCODE") ? bllBase.String(row["STKCODE"], true) : (""),
                    CSTKCODE = dt.Columns.Contains("CSTKCODE") ? bllBase.String(row["CSTKCODE"], true) : (""),
                    Companyname = dt.Columns.Contains("COMPANYNAME") ? bllBase.String(row["COMPANYNAME"], true) : (""),
                    CSYMBOL = dt.Columns.Contains("SYMBOL") ? bllBase.String(row["SYMBOL"], true) : (""),
                    CGROUPCODE = dt.Columns.Contains("GROUPCODE") ? bllBase.String(row["GROUPCODE"], true) : (""),
                    CSCRIPNAME = dt.Columns.Contains("SCRIPNAME") ? bllBase.String(row["SCRIPNAME"], true) : (""),
                    CISINCODE = dt.Columns.Contains("ISINCODE") ? bllBase.String(row["ISINCODE"], true) : (""),
                    NFACEVALUE = dt.Columns.Contains("FACEVALUE") ? bllBase.Int64(row["FACEVALUE"]) : (0),
                    NMARKETLOT = dt.Columns.Contains("MARKETLOT") ? bllBase.Int64(row["MARKETLOT"]) : (0),
                    CSERIES = dt.Columns.Contains("SERIES") ? bllBase.String(row["SERIES"], true) : (""),
                    CNSEGROUPCODE = dt.Columns.Contains("NSEGROUPCODE") ? bllBase.String(row["NSEGROUPCODE"], true) : (""),
                    CBSEGROUPCODE = dt.Columns.Contains("BSEGROUPCODE") ? bllBase.String(row["BSEGROUPCODE"], true) : (""),
                    CSCRIPCODE = dt.Columns.Contains("SCRIPCODE") ? bllBase.String(row["SCRIPCODE"], true) : (""),
                    NETFFLAG = dt.Columns.Contains("ETFFLAG") ? bllBase.Int64(row["ETFFLAG"]) : (0),
                    CBONDSCRIP = dt.Columns.Contains("BONDSCRIP") ? bllBase.String(row["BONDSCRIP"], true) : (""),
                    CSCRIPUPDATE = dt.Columns.Contains("SCRIPUPDATE") ? bllBase.String(row["SCRIPUPDATE"], true) : (""),
                    CUPDATECODE = dt.Columns.Contains("UPDATECODE") ? bllBase.String(row["UPDATECODE"], true) : (""),
                    CINTERNALCODE = dt.Columns.Contains("INTERNALCODE") ? bllBase.String(row["INTERNALCODE"], true) : (""),
                    CEXISTSYMBOL = dt.Columns.Contains("EXISTSYMBOL") ? bllBase.String(row["EXISTSYMBOL"], true) : (""),
                    CEXISTSERIES = dt.Columns.Contains("EXISTSERIES") ? bllBase.String(row["EXISTSERIES"], true) : (""),
                    cScripcode1 = dt.Columns.Contains("Scripcode1") ? bllBase.String(row["Scripcode1"], true) : (""),
                    cIsincode1 = dt.Columns.Contains("Isincode1") ? bllBase.String(row["Isincode1"], true) : (""),
                    CINTERNALCODE1 = dt.Columns.Contains("INTERNALCODE1") ? bllBase.String(row["INTERNALCODE1"], true) : (""),
                }).ToList();
            }
            // An empty or null input again returns null, matching the other converters in this
            // class.
            return null;

        }
    }
}
