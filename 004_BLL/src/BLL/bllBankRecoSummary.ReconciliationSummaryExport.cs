/*
 * Adds four zero-filled columns to the report table and trims every string cell, then writes the
 * table to a delimited file whose name, command text and zip paths are chosen by the requested
 * extension and, for MT940, by the bank code and idx. The CSV branch can also write a second,
 * converted file built by XlsxFileGenr. Finally, Compressor.createZip packs the written file and
 * the converted-file path under strZipFilename. strZipFilename starts as strFileName and is
 * replaced only in the KBNITHK and TXT branches.
 */
using System;
using System.Data;
using Model;
using BLL;

namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {
        /// <summary>
        /// The four columns are appended to dtReport itself, so the caller's table is changed.
        /// DataColumnCollection.Add throws if a column of the same name already exists, so this
        /// must not run twice on one table.
        /// </summary>
        private void ExportReconciliationSummary(DataTable dtReport, string strFileName, string sFileExt, string sBankCode, int idx, DateTime as_value_dt, string strIncompDirInterface, out string strZipFilename)
        {
            #region remove CSV Field Space
            DataColumn glb_file_num_col = dtReport.Columns.Add(properties.Resources.GLB_FILE_NUM_COL, typeof(string));
            DataColumn glb_tofile_credit_col = dtReport.Columns.Add(properties.Resources.GLB_TOFILE_CREDIT_COL, typeof(double));
            DataColumn glb_tofile_debit_col = dtReport.Columns.Add(properties.Resources.GLB_TOFILE_DEBIT_COL, typeof(double));
            DataColumn glb_subset_col = dtReport.Columns.Add(properties.Resources.GLB_SUBSET_COL, typeof(double));

            string strFullFilename, strZipSubName, strZipPath, strCommand, strPgmPath, csvfile;

            DataTable dt;

            // Each row's new columns are set before the inner loop runs, so the string column
            // GLB_FILE_NUM_COL is trimmed along with the others.
            foreach (DataRow dr in dtReport.Rows)
            {
                dr[properties.Resources.GLB_FILE_NUM_COL] = "0";
                dr[properties.Resources.GLB_TOFILE_CREDIT_COL] = 0;
                dr[properties.Resources.GLB_TOFILE_DEBIT_COL] = 0;
                dr[properties.Resources.GLB_SUBSET_COL] = 0;

                foreach (DataColumn dc in dtReport.Columns)
                {
                    if (dc.DataType == typeof(string))
                    {
                        object oVal = dr[dc];

                        // DBNull cells are left as they are. Any other string value is trimmed,
                        // for example "  ABC " becomes "ABC".
                        if (!Convert.IsDBNull(oVal) && oVal != null)
                            dr[dc] = oVal.ToString().Trim();
                    }
                }
            }
            #endregion

            // # CREATES FILE AND PLACES IN DOWNLOAD DIRECTORY

            strZipFilename = strFileName;

            // This download path is prefixed to every file path written below and to both paths
            // handed to the zip.
            strPgmPath = bllBase.getDownloadPath("", false);

            // These start empty so the zip call at the end still has values if sFileExt matches
            // none of the three extensions. In that case no file is created.
            strCommand = string.Empty;
            strZipSubName = string.Empty;
            strZipPath = string.Empty;
            strFullFilename = string.Empty;
            csvfile = string.Empty;
            dt = new DataTable();

            // String.Equals is an ordinal, case-sensitive comparison, so the extension must match
            // the resource text exactly.
            if (sFileExt.Equals(properties.Resources.GLB_CSV_STR))
            {
                strCommand = properties.Resources.GLB_RECONCILE_BALANCE_COMMAND;
                strZipSubName = properties.Resources.GLB_RECONCILE_ZIP_PATH;
                strZipPath = properties.Resources.GLB_RECONCILE_BALANCE_STR;

                string sCSVAppend = getSetupMemCode("");
                // Name is the trimmed member code, a separator, the value date in the configured
                // date format, and the file extension.
                strFullFilename = sCSVAppend.Trim() + properties.Resources.GLB_CSVFILENAME_BACKSLASH + as_value_dt.ToString(properties.Resources.GLB_YYYYMMDD_STR) + properties.Resources.GLB_CSVFILE_EXTENSION;

                bllCommon.CreateCSVFile(dtReport, "", strPgmPath + strFullFilename, strCommand, strZipSubName, strZipPath, ",", Reports.StringTable.Get(102802), true, "", properties.Resources.GLB_DOUBLEQUOTES_STR, "", false, false, "", false);

                // # XLSX Converter
                dt = XlsxFileGenr(dtReport);

                // The converted file is written only when XlsxFileGenr returns at least one row.
                // Otherwise csvfile stays empty.
                if (dt.Rows.Count > 0)
                {
                    strCommand = properties.Resources.GLB_RECONCILE_BALANCE_CONVERTED_COMMAND;
                    strZipSubName = properties.Resources.GLB_RECONCILE_BALANCECONVERTED_ZIPPATH;
                    strZipPath = properties.Resources.GLB_RECONCILE_BALANCECONVERTED_ZIPREPOPATH;
                    // The converted file's name reuses the caller's strFileName between a fixed
                    // prefix and the extension.
                    csvfile = properties.Resources.GLB_RECONCILE_BALANCECONVERTED_FILENAME + strFileName + properties.Resources.GLB_CSVFILE_EXTENSION;

                    string nulCsv = bllCommon.CreateCSVFile(dt, "", strPgmPath + csvfile, strCommand, strZipSubName, strZipPath, ",", Reports.StringTable.Get(102802), true, "", properties.Resources.GLB_DOUBLEQUOTES_STR, "", true, false, "", false);
                }
            }
            else if (sFileExt.Equals(properties.Resources.GLB_MT940_STR))
            {
                string subsetInfo = string.Empty;
                // Maps five setup codes to bank codes. Any other code yields an empty string, so
                // the commands built below then carry no bank part.
                string strBankCode = sBankCode.Equals(properties.Resources.KBN_SETUP_GLCODE_KBNITHK) ? properties.Resources.GLB_ZALVADEX_BANK_CODE : sBankCode.Equals(properties.Resources.KBN_SETUP_GLCODE_KBNITHB) ? properties.Resources.GLB_MUTUAL_BANK_CODE : sBankCode.Equals(properties.Resources.KBN_SETUP_GLCODE_KBNOTHB) ? properties.Resources.GLB_OTHER_BANK_CODE : sBankCode.Equals(properties.Resources.KBN_SETUP_GLCODE_KBNMCB) ? properties.Resources.GLB_MIDLAND_BANK_CODE : sBankCode.Equals(properties.Resources.KBN_SETUP_GLCODE_KBNOTHM) ? properties.Resources.GLB_OTHERMIDLAND_BANK_CODE : string.Empty;

                // Only KBNITHB gets subset info. It holds the formatted value date, fixed text,
                // and the row count of dtReport, which would read 12 for a 12-row table.
                if (sBankCode.Equals(properties.Resources.KBN_SETUP_GLCODE_KBNITHB))
                    subsetInfo = as_value_dt.ToString(properties.Resources.GLB_DDMMMMYYYY_STR) + properties.Resources.GLB_VALUE_DATE_CNT + Convert.ToString(dtReport.Rows.Count) + properties.Resources.GLB_TRANSSET_STR;

                // idx 0 selects one set of command and zip-path strings, and any other value
                // selects a second set. Within each set, KBNITHB gets a currency-prefixed command
                // and the other banks get a SWIFT-message command.
                if (idx == 0)
                {
                    if (sBankCode.Equals(properties.Resources.KBN_SETUP_GLCODE_KBNITHB))
                    {
                        strCommand = properties.Resources.GLB_CURRENCY_STR + strBankCode + properties.Resources.GLB_RECONCILE_CHEQUE_COMMAND;
                        strZipSubName = properties.Resources.GLB_RECONCILE_BALANCE_ZIPPATH;
                        strZipPath = properties.Resources.GLB_SWIFT_RECONSILE_BALANCE_ZIPPATH;
                    }
                    else
                    {
                        strCommand = properties.Resources.GLB_SWIFT_MESSAGE_STR + strBankCode + properties.Resources.GLB_ON_RECONSILE_BALANCE;
                        strZipSubName = Reports.StringTable.Get(427835);
                        strZipPath = Reports.StringTable.Get(428157);
                    }
                }
                else
                {
                    if (sBankCode.Equals(properties.Resources.KBN_SETUP_GLCODE_KBNITHB))
                    {
                        strCommand = properties.Resources.GLB_CURRENCY_STR + strBankCode + Reports.StringTable.Get(428214);
                        strZipSubName = Reports.StringTable.Get(428746);
                        strZipPath = Reports.StringTable.Get(429102);
                    }
                    else
                    {
                        strCommand = properties.Resources.GLB_SWIFT_MESSAGE_STR + strBankCode + Reports.StringTable.Get(429167);
                        strZipSubName = Reports.StringTable.Get(429713);
                        strZipPath = Reports.StringTable.Get(430083);
                    }
                }

                if (sBankCode.Equals(properties.Resources.KBN_SETUP_GLCODE_KBNITHB))
                {
                    // The KBNITHB name combines the setup code looked up for the interface
                    // directory, the value date, fixed text and a sequence value.
                    string sSebSeq = getJalletrosequence();
                    string sSetupConfig = getSetupMemCode(strIncompDirInterface);
                    strFullFilename = sSetupConfig.Trim() + properties.Resources.GLB_CSVFILENAME_BACKSLASH + as_value_dt.ToString(Reports.StringTable.Get(430152)) + properties.Resources.GLB_RECON_AS_FILENAME + sSebSeq.Trim() + properties.Resources.GLB_CSVFILE_EXTENSION;
                }
                else if (sBankCode.Equals(properties.Resources.KBN_SETUP_GLCODE_KBNITHK))
                {
                    string sSetupConfig = getSetupMemCode("");
                    // KBNITHK uses today's date, not the value date. The file and zip names are
                    // then reset to this name without its extension.
                    strFullFilename = sSetupConfig.Trim() + Reports.StringTable.Get(430172) + DateTime.Now.ToString(properties.Resources.GLB_YYYYMMDD_STR) + properties.Resources.GLB_CSVFILE_EXTENSION;
                    // Replace removes every occurrence of the extension text, not only the
                    // trailing one.
                    strFileName = strFullFilename.Replace(properties.Resources.GLB_CSVFILE_EXTENSION, "");
                    strZipFilename = strFileName;
                }

                // Banks other than KBNITHB and KBNITHK take the value date and the first two
                // characters of getFileName. Substring(0, 2) throws if that name is shorter than
                // two characters.
                if (!sBankCode.Equals(properties.Resources.KBN_SETUP_GLCODE_KBNITHB) && !sBankCode.Equals(properties.Resources.KBN_SETUP_GLCODE_KBNITHK))
                    strFullFilename = as_value_dt.ToString(Reports.StringTable.Get(430152)) + properties.Resources.GLB_CSVFILENAME_BACKSLASH + bllBase.getFileName().Substring(0, 2) + properties.Resources.GLB_CSVFILE_EXTENSION;

                // This is the only call that passes the tab string and subset info, and the only
                // one whose final flag is true.
                bllCommon.CreateCSVFile(dtReport, "", strPgmPath + strFullFilename, strCommand, strZipSubName, strZipPath, ",", Reports.StringTable.Get(102802), true, properties.Resources.GLB_TAB_STR, properties.Resources.GLB_DOUBLEQUOTES_STR, "", false, false, subsetInfo, true);
            }
            else if (sFileExt.Equals(properties.Resources.GLB_TXT_STR))
            {
                // The TXT path embeds the interface directory. strFileName and the zip name are
                // then derived from it by dropping the extension.
                strFullFilename = strIncompDirInterface + Reports.StringTable.Get(430183) + as_value_dt.ToString(properties.Resources.GLB_YYYYMMDD_STR) + properties.Resources.GLB_CSVFILE_EXTENSION;
                strFileName = strFullFilename.Replace(properties.Resources.GLB_CSVFILE_EXTENSION, "");
                strZipFilename = strFileName;
                // The command text also embeds the interface directory, between fixed resource
                // strings.
                strCommand = properties.Resources.GLB_INC_ARG_STR + strIncompDirInterface + Reports.StringTable.Get(430356);
                strZipSubName = Reports.StringTable.Get(430922);
                strZipPath = properties.Resources.GLB_EXAD_ARG_STR;

                bllCommon.CreateCSVFile(dtReport, "", strPgmPath + strFullFilename, strCommand, strZipSubName, strZipPath, ",", Reports.StringTable.Get(102802), true, "", properties.Resources.GLB_DOUBLEQUOTES_STR, "", false, false, "", false);
            }

            // Both the main file path and the converted-file path are passed. csvfile stays empty
            // unless the CSV branch wrote the converted file.
            Model.clsZipFile res = Compressor.createZip(strZipFilename, new string[] { (strPgmPath + strFullFilename), (strPgmPath + csvfile) });
        }

    }
}
