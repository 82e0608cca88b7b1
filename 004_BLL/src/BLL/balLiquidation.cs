/*
 * Loads liquidation-letter data from the database through the data-access classes, maps each row
 * into model objects and packages the lists for the caller. Most public methods follow one path:
 * query through dalLDClassLibrary or dalLiquidation, turn the DataTable into a list with a private
 * mapper, then hand the result to Compressor to get a clsZipFile. GetLiqLayoutDetail and
 * Liquidationletter instead write a file to the download path and return either its name or a zip
 * of it. The only shared state is the user object from the constructor, which every data-access
 * object here is built with.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DAL;
using Model;
using Serialization;

namespace BLL
{
    public class balLiquidation : BllDisposable
    {
        public balLiquidation(modUser vCurrUserObj)
        {
            // The user object is kept for the life of the instance; besides feeding the
            // data-access objects, it supplies FirmNumber to the captcha query.
            this.CurrUserObj = vCurrUserObj;
        }

        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// tcUserState picks one of three queries and the matching mapper by exact, case-sensitive
        /// comparison. Any other value leaves lcSql null, so LD_DataTable is still called with null
        /// and Execute gets the empty list created above.
        /// </summary>
        public clsZipFile GetLiqLetterExtraDetails(DateTime tdStartDate, string tcLetterName, string tcUserState)
        {
            string lcSql = null;
            DataTable boDataTable = null;
            List<ListContainer> ldKeyValue = new List<ListContainer>();
            if (tcUserState == "Captcha")
            {
                // Appending to a null string in C# treats the null as empty, so lcSql starts as
                // exactly this literal.
                lcSql += "Exec Ld_LoadCaptcha ";
                lcSql = lcSql + "'" + CurrUserObj.FirmNumber + "', ";
                // Arguments are quoted inline, so firm "01" gives "Exec Ld_LoadCaptcha '01', '"
                // followed by the date in bllBase.SqlDateFormat and a closing quote.
                lcSql = lcSql + "'" + tdStartDate.ToString(bllBase.SqlDateFormat) + "'";
            }
            else if (tcUserState == "Template")
            {
                lcSql += "Select  cletterbody, cLetterFooter as cfooter, loginid, nSerialNo from tblmailformat ";
                // Single quotes are doubled, so O'Neil becomes 'O''Neil'; a null letter name
                // becomes an empty string and matches cLetterName = ''.
                lcSql = lcSql + "where cLetterName = '" + (tcLetterName ?? string.Empty).Replace("'", "''") + "'";
                lcSql += " and cStatus <> 'D'";
            }
            else if (tcUserState == "UserInfo")
            {
                // In SQL Server, under default null handling, + with any NULL part yields NULL,
                // and NULL <> '' is not true, so rows with a null address line are left out too.
                // getUserinfo reads a letter_template column, so emaadd must return one.
                lcSql += "Select * from emaadd  where cAdd1 + cAdd2 + cAdd3 <> '' and cStatus <> 'D'";
            }

            // One call serves all three states, so the columns returned must match the mapper that
            // the same tcUserState selects below.
            boDataTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSql, true);

            if (tcUserState == "Captcha")
            {
                var objList = GetCaptch(boDataTable);
                // Each branch serializes its list with ExeByte and wraps that payload with
                // AddCollection, so Execute always receives a List<ListContainer>.
                ldKeyValue = Compressor.AddCollection(Compressor.ExeByte(objList, ""));
            }
            else if (tcUserState == "Template")
            {
                var objList = GetTemplate(boDataTable);
                ldKeyValue = Compressor.AddCollection(Compressor.ExeByte(objList, ""));
            }
            else if (tcUserState == "UserInfo")
            {
                var objList = getUserinfo(boDataTable);
                ldKeyValue = Compressor.AddCollection(Compressor.ExeByte(objList, ""));
            }

            return Compressor.Execute(ldKeyValue, true, false, "");
        }

        //Captcha List
        private List<tblSettlement> GetCaptch(DataTable dt)
        {
            List<tblSettlement> captchaList = null;
            try
            {
                // Column names must match the stored procedure's output; the DataRow string
                // indexer throws ArgumentException for a missing column. An empty table gives an
                // empty list, not null.
                captchaList = dt.Rows.Cast<DataRow>().Select(dr => new tblSettlement
                {
                    Exchange = bllBase.String(dr["exchange"], true),
                    GroupCode = bllBase.String(dr["gcode"], true),
                    GroupName = bllBase.String(dr["GroupName"], true),
                    Vallan = bllBase.Double(dr["val"]),
                    Segmentpermitted = bllBase.String(dr["TDY_STATUS"], true),
                    Selected = bllBase.Int32(dr["Capsel"])
                }).ToList();
            }
            finally
            {
            }
            return captchaList;
        }

        private List<ChargeLabelPair> GetTemplate(DataTable dt)
        {
            List<ChargeLabelPair> templateMaster = null;
            try
            {
                // The four generic slots hold the body, the footer (aliased from cLetterFooter in
                // the query), the login id and the serial number as a string, so readers must rely
                // on slot order.
                templateMaster = dt.Rows.Cast<DataRow>().Select(dr => new ChargeLabelPair
                {
                    Str1 = bllBase.String(dr["cletterbody"], true),
                    Str2 = bllBase.String(dr["cfooter"], true),
                    Str3 = bllBase.String(dr["loginid"], true),
                    Str4 = bllBase.String(dr["nSerialNo"], true)
                }).ToList();
            }
            finally
            {
            }
            return templateMaster;
        }

        private List<tblClientDetails> getUserinfo(DataTable dt)
        {
            List<tblClientDetails> userMaster = null;
            try
            {
                // Only letter_template is carried over; every other emaadd column is ignored.
                userMaster = dt.Rows.Cast<DataRow>().Select(dr => new tblClientDetails
                {
                    LetterTemplate = bllBase.String(dr["letter_template"], true)
                }).ToList();
            }
            finally
            {
            }
            return userMaster;
        }


        /// <summary>
        /// Unlike the zip-returning methods, this one writes the serialized layout list to a .dat
        /// file and returns only its name, so the caller fetches the file separately.
        /// </summary>
        public string GetLiqLayoutDetail()
        {
            DataTable boDatatable = null;
            var boCommon = new bllCommon();
            string LcSql = string.Empty;

            LcSql = "Select CLETTERNAME, CDEFAULT, CFOOTERBLOB From tblPrintingSettings ";
            // Rows with cStatus D or R, or any cSetting other than 'Yes', are dropped; the three
            // selected columns are exactly the ones GetLayout reads.
            LcSql += "Where CNTYPEID = '50' And cStatus Not In ( 'D','R') And cSetting = 'Yes'";

            boDatatable = new dalLDClassLibrary(CurrUserObj).LD_DataTable(LcSql, true);

            byte[] @array = Server.Serialize(GetLayout(boDatatable));
            string fileName = bllBase.getFileName();
            string str = bllBase.getDownloadPath("", false);
            // The path is joined by plain concatenation, so getDownloadPath must end with a
            // separator; WriteAllBytes overwrites any existing file of that name.
            File.WriteAllBytes(str + fileName + ".dat", @array);
            return fileName + ".dat";
        }

        /// <summary>
        /// Get the data for LD settlement
        /// </summary>
        public clsZipFile Liquidationletter(int tnAngleselection, int tnTampleteField, string tcMainstring,
            string tcSubstring, ref string p_Error)
        {
            // p_Error is passed by ref, so any text the data layer assigns reaches the caller
            // unchanged.
            DataSet dsData = new dalLiquidation(CurrUserObj).Liquidationletter(tnAngleselection,
                tnTampleteField, tcMainstring, tcSubstring, ref p_Error);

            // A fresh GUID names both the XML file and the zip, so concurrent calls do not write
            // to the same file.
            string fileName = Guid.NewGuid().ToString();
            string path = bllBase.getDownloadPath("", false);
            // WriteSchema embeds the table schema, so reading the file back into a DataSet
            // restores the same tables and column types.
            dsData.WriteXml(path + fileName + ".xml", XmlWriteMode.WriteSchema);
            return Compressor.createZip(fileName, new string[] { path + fileName + ".xml" });
        }

        public clsZipFile Liquidationletter_WPF(int tnAngleselection, int tnTampleteField, string tcMainstring, string tcSubstring, out string tcXMLFileName)
        {
            tcXMLFileName = "";
            DataSet dsData = new dalLiquidation(CurrUserObj).Liquidationletter_WPF(tnAngleselection, tnTampleteField, tcMainstring, tcSubstring, out tcXMLFileName);
            List<ListContainer> ldKeyValue = new List<ListContainer>();
            // The DataSet must have at least two tables: table 0 holds client details and table 1
            // the missing clients, and the two payloads go into the collection in that order.
            ldKeyValue = Compressor.AddCollection(
                Compressor.ExeByte(GetClientDetails(dsData.Tables[0]), ""),
                Compressor.ExeByte(GetMissingClients(dsData.Tables[1]), ""));
            return Compressor.Execute(ldKeyValue, true, false, "");
        }

        public clsZipFile GetFooterDetail(string lcLayoutCode)
        {
            DataTable boDatatable = null;
            var boCommon = new bllCommon();
            try
            {
                boDatatable = new dalLiquidation(CurrUserObj).GetFooterDetail(lcLayoutCode);
            }
            finally
            {
            }
            // The mapped list goes straight to Execute, without the ExeByte and AddCollection
            // steps used by GetLiqLetterExtraDetails.
            return Compressor.Execute(GetLayout(boDatatable), true, false, "");
        }

        private static List<Liquidation> GetLayout(DataTable dt)
        {
            List<Liquidation> TaskOutputLogList = null;
            try
            {
                TaskOutputLogList = dt.Rows.Cast<DataRow>().Select(dr => new Liquidation
                {
                    CLETTERNAME = bllBase.String(dr["CLETTERNAME"], true),
                    CDEFAULT = bllBase.String(dr["CDEFAULT"], true),
                    CFOOTERBLOB = (dr["CFOOTERBLOB"] == DBNull.Value ? null : (Byte[])dr["CFOOTERBLOB"])

                }).ToList();
            }
            finally
            {
            }
            return TaskOutputLogList;
        }

        /// <summary>
        /// Save, update and delete all pass the request straight to dalLiquidation and return its
        /// string as the result.
        /// </summary>
        public string SaveFooterDetail(Liquidation LiquidationSC)
        {
            string errorInfo = string.Empty;
            try
            {
                errorInfo = new dalLiquidation(CurrUserObj).SaveFooterDetail(LiquidationSC);
            }
            finally
            {
            }
            return errorInfo;        
        }

        public string UpdateFooterDetail(Liquidation LiquidationSC)
        {
            string errorInfo = string.Empty;
            try
            {
                errorInfo = new dalLiquidation(CurrUserObj).UpdateFooterDetail(LiquidationSC);
            }
            finally
            {
            }
            return errorInfo;  
        }
           
        public string DeleteFooterDetail(string lcLayoutCode)
        {
            string errorInfo = string.Empty;
            try
            {
                errorInfo = new dalLiquidation(CurrUserObj).DeleteFooterDetail(lcLayoutCode);
            }
            finally
            {
            }
            return errorInfo;
        }

        public clsZipFile GetLayoutName()
        {
            DataTable boDatatable = null;
            var boCommon = new bllCommon();
            try
            {
                boDatatable = new dalLiquidation(CurrUserObj).GetLayoutName();
            }
            finally
            {
            }
            return Compressor.Execute(GetLayoutName(boDatatable), true, false, "");
        }

        /// <summary>
        /// Overloads the public GetLayoutName by parameter; it fills only CLETTERNAME, leaving the
        /// other Liquidation fields at their defaults.
        /// </summary>
        private static List<Liquidation> GetLayoutName(DataTable dt)
        {
            List<Liquidation> TaskOutputLogList = null;
            try
            {
                TaskOutputLogList = dt.Rows.Cast<DataRow>().Select(dr => new Liquidation
                {
                    CLETTERNAME = bllBase.String(dr["CLETTERNAME"], true),
                }).ToList();
            }
            finally
            {
            }
            return TaskOutputLogList;
        }

        private static List<tblClientDetails> GetClientDetails(DataTable dt)
        {
            List<tblClientDetails> clientList = null;
            try
            {
                // Quantities, values and charges go through bllBase.Double and the Selected flag
                // through bllBase.Int32, and each named column must exist in table 0.
                clientList = dt.Rows.Cast<DataRow>().Select(dr => new tblClientDetails
                {
                    ClientCode = bllBase.String(dr["ClientCode"], true),
                    ClientName = bllBase.String(dr["ClientName"], true),
                    Branch = bllBase.String(dr["Branch"], true),
                    ScripCode = bllBase.String(dr["ScripCode"], true),
                    ScripName = bllBase.String(dr["ScripName"], true),
                    Netqty = bllBase.Double(dr["Netqty"]),
                    Netvalue = bllBase.Double(dr["Netvalue"]),
                    ScripCharges = bllBase.Double(dr["ScripCharges"]),
                    NetPlusCharges = bllBase.Double(dr["NetPlusCharges"]),
                    LetterTemplate = bllBase.String(dr["LetterTemplate"], true),
                    Selected = bllBase.Int32(dr["Selected"]),
                    Emailid = bllBase.String(dr["Emailid"], true),
                    Emailcc = bllBase.String(dr["Emailcc"], true),
                    Emailbc = bllBase.String(dr["Emailbc"], true)
                }).ToList();
            }
            finally
            {
            }
            return clientList;
        }

        private static List<tblMissingClientDetails> GetMissingClients(DataTable dt)
        {
            List<tblMissingClientDetails> missingList = null;
            try
            {
                // Missing clients carry only code, name and branch, the columns table 1 must
                // supply.
                missingList = dt.Rows.Cast<DataRow>().Select(dr => new tblMissingClientDetails
                {
                    ClientCode = bllBase.String(dr["ClientCode"], true),
                    ClientName = bllBase.String(dr["ClientName"], true),
                    Branch = bllBase.String(dr["Branch"], true)
                }).ToList();
            }
            finally
            {
            }
            return missingList;
        }
    }
}
