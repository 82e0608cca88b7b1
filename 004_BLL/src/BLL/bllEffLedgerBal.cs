/*
 * Produces an effective ledger balance export. The data layer writes the report into the user's
 * file directory and returns its name. That file is then taken from the download path and zipped
 * under a name built from the ZipFileName app setting plus bllBase.getFileName().
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace BLL
{
    public class bllEffLedgerBal : BllDisposable
    {
        private modUser lcCurrUser = new modUser();
        public bllEffLedgerBal(modUser usr)
        {
            this.lcCurrUser = usr;
        }

        /// <summary>
        /// The same zip is both returned and handed back through vFileDetail. tcFileName holds
        /// whatever the data layer sets.
        /// </summary>
        public clsZipFile EffectiveLedgerBal(String tcClientCode, Int32 lnSegment, string tcSegment,
                                DateTime tdDate, int lnExportclearbalance, int lnForthadddr, String tcOption, String tcMainstring,
                                int tnEntirecompanies, out string tcFileName, out clsZipFile vFileDetail)
        {
            tcFileName = string.Empty;

            string lcResult;
            string DownloadDirPath = string.Empty;

            DownloadDirPath = bllBase.getDownloadPath();
            lcResult = new DAL.dalEffLedgerBal(lcCurrUser).GetEffectiveLedgerBal(
                tcClientCode, lnSegment, tcSegment
                , tdDate, lnExportclearbalance, lnForthadddr, tcOption, tcMainstring,
                                tnEntirecompanies, out tcFileName, bllCommon.filedirectory(this.lcCurrUser));
            List<string> files = new List<string>();
            files.Add(bllBase.getDownloadPath() + lcResult);
            vFileDetail = Compressor.createZip(ConfigurationManager.AppSettings["ZipFileName"] + bllBase.getFileName(), files.ToArray());
            return vFileDetail;
        }


    }
}
