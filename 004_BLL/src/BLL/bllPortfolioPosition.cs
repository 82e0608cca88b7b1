/*
 * Provides exchange codes and a portfolio transfer file for the current user. getExchangeCode
 * reads the first table of the exchange details data set and returns it as compressed
 * getExchangemaster items. Myportfoliotransfer passes the download path to the data layer, which
 * reports the name of the file it produced, and then zips that file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DAL;
using Model;
using Newtonsoft.Json;
using System.Linq;
using System.IO;
using Newtonsoft.Json.Converters;

namespace BLL
{
    public class bllPortfolioPosition : BllDisposable
    {
        public bllPortfolioPosition(modUser vCurrUserObj)
        {
            currUserobj = vCurrUserObj;
        }

        public modUser currUserobj { get; set; }

        public clsZipFile getExchangeCode()
        {
            DataSet temp = new dalLDClassLibrary(currUserobj).GetExchangeDetails(0, 2);
            List<getExchangemaster> lst = GetListExchange(temp.Tables[0]);
            return Compressor.Execute<List<getExchangemaster>>(lst);
        }

        private List<getExchangemaster> GetListExchange(DataTable dt)
        {
            List<getExchangemaster> lstgetExchangemaster = null;
            lstgetExchangemaster = (from r in dt.Rows.Cast<DataRow>()
                                    select new getExchangemaster
                                    {
                                        // Convert.ToString turns DBNull into an empty string, so
                                        // empty columns do not throw here.
                                        CODE = Convert.ToString(r["code"]),
                                        CSEGMENTPERMITTED = Convert.ToString(r["csegmentpermitted"]),
                                        OPERATION = Convert.ToString(r["operation"]),
                                        CODETYPE = Convert.ToString(r["codetype"])

                                    }).ToList();

            return lstgetExchangemaster;
        }

        public clsZipFile Myportfoliotransfer(int tnTrfsettlement, int tnOnlyPortclient, string tcExportcriteria, string tcExchangecode, string tcMethod, int tnInternalcodecompare, bool tlOnlyFile)
        {
            List<getExchangemaster> lst = new List<getExchangemaster>();
            string LocalFilePath = bllBase.getDownloadPath("", false);
            string localFileName = bllBase.getFileName();
            // The returned status is not checked here.
            bool result = new dalPortfolioPosition(currUserobj).Myportfoliotransfer(tnTrfsettlement, tnOnlyPortclient, tcExportcriteria, tcExchangecode, tcMethod, tnInternalcodecompare, LocalFilePath, tlOnlyFile, out localFileName);
            // The zip is named after the reported file without its extension and holds only that
            // file, whatever the transfer status was.
            return Compressor.createZip(Path.GetFileNameWithoutExtension(localFileName), new[] { localFileName });
        }
    }
}
