/*
 * Loads customer transaction rows for one firm from the data layer and turns them into a list of
 * getSYDALIASuperSaver model objects. Its single method calls ATAppDataService for a table, then
 * maps each DataRow column by column through BLLConverter helpers, using the model's own
 * column-name constants as keys. No state is kept between calls and no call order is required.
 */
using DAL;
using Model;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        /// <summary>
        /// Returns one model per row of the service result, in the order the table holds them; an
        /// empty table gives an empty list rather than null.
        /// </summary>
        public List<getSYDALIASuperSaver> getSYDALIACustomerTxn(string cfirmname)
        {
            // The firm name goes to the data service unchanged as its only argument, and the table
            // it returns drives the whole mapping below.
            var dt = ATAppDataService.getSYDALIASuperSaver(cfirmname);
            // AsEnumerable exposes the DataTable rows to LINQ, and ToList runs the projection at
            // once so the caller gets a filled list. Pin codes are read as doubles and dates as
            // DateTime values, while FIRMNAME comes from the argument instead of a column, so
            // every item carries the requested firm name.
            return dt.AsEnumerable().Select(dr => new getSYDALIASuperSaver
            {
                CCLIENTCODE = BLLConverter.GetString(dr, getSYDALIASuperSaver._CCLIENTCODE),
                CLIENTNAME = BLLConverter.GetString(dr, getSYDALIASuperSaver._CLIENTNAME),
                BRCODE = BLLConverter.GetString(dr, getSYDALIASuperSaver._BRCODE),
                CTERMCODE = BLLConverter.GetString(dr, getSYDALIASuperSaver._CTERMCODE),
                ADDRESS1 = BLLConverter.GetString(dr, getSYDALIASuperSaver._ADDRESS1),
                ADDRESS2 = BLLConverter.GetString(dr, getSYDALIASuperSaver._ADDRESS2),
                ADDRESS3 = BLLConverter.GetString(dr, getSYDALIASuperSaver._ADDRESS3),
                CITY = BLLConverter.GetString(dr, getSYDALIASuperSaver._CITY),
                PINCODE = BLLConverter.GetDouble(dr, getSYDALIASuperSaver._PINCODE),
                STATE = BLLConverter.GetString(dr, getSYDALIASuperSaver._STATE),
                COUNTRY = BLLConverter.GetString(dr, getSYDALIASuperSaver._COUNTRY),
                CCORRADDRESS1 = BLLConverter.GetString(dr, getSYDALIASuperSaver._CCORRADDRESS1),
                CCORRADDRESS2 = BLLConverter.GetString(dr, getSYDALIASuperSaver._CCORRADDRESS2),
                CCORRADDRESS3 = BLLConverter.GetString(dr, getSYDALIASuperSaver._CCORRADDRESS3),
                CCORRCITY = BLLConverter.GetString(dr, getSYDALIASuperSaver._CCORRCITY),
                NCORRPINCODE = BLLConverter.GetDouble(dr, getSYDALIASuperSaver._CCORRPINCODE),
                CCORRSTATE = BLLConverter.GetString(dr, getSYDALIASuperSaver._CCORRSTATE),
                CCORRCOUNTRY = BLLConverter.GetString(dr, getSYDALIASuperSaver._CCORRCOUNTRY),
                NUPFRONTBROK = BLLConverter.GetDouble(dr, getSYDALIASuperSaver._NUPFRONTBROK),
                CUPFRONTBROK = BLLConverter.GetString(dr, getSYDALIASuperSaver._CUPFRONTBROK),
                DSTARTDATE = BLLConverter.GetDateTime(dr, getSYDALIASuperSaver._DSTARTDATE),
                DENDDATE = BLLConverter.GetDateTime(dr, getSYDALIASuperSaver._DENDDATE),
                DEXPDATE = BLLConverter.GetDateTime(dr, getSYDALIASuperSaver._DEXPDATE),
                CSTARTDATE = BLLConverter.GetString(dr, getSYDALIASuperSaver._CSTARTDATE),
                CENDDATE = BLLConverter.GetString(dr, getSYDALIASuperSaver._CENDDATE),
                CCLIENTSTATE = BLLConverter.GetString(dr, getSYDALIASuperSaver._CCLIENTSTATE),
                CSERVICESTATE = BLLConverter.GetString(dr, getSYDALIASuperSaver._CSERVICESTATE),
                EMAIL = BLLConverter.GetString(dr, getSYDALIASuperSaver._EMAIL),
                EMAILCC = BLLConverter.GetString(dr, getSYDALIASuperSaver._EMAILCC),
                EMAILBC = BLLConverter.GetString(dr, getSYDALIASuperSaver._EMAILBC),
                FIRMNAME = cfirmname
            }).ToList();
        }
    }
}
