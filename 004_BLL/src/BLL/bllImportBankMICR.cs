/*
 * Copies a named file to a server directory for one user: the constructor stores the user, and
 * GetImportHairCut hands that user and a directory derived from it to the data layer, returning
 * the filename it reports.
 */
using System;
using Model;
using DAL;

namespace BLL
{
    public class bllImportBankMICR : BllDisposable
    {
        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public bllImportBankMICR(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        private modUser _CurrUserObj;
        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        public string GetImportHairCut(string tcFilename)
        {
            String FinalFilename = String.Empty;

            // The destination directory and the copy both use the constructor's user, and the
            // copy's result is returned unchanged.
            FinalFilename = new dalImportBankMICR(CurrUserObj).CopytoServer(tcFilename, bllCommon.filedirectory(CurrUserObj));

            return FinalFilename;
        }
    }
}
