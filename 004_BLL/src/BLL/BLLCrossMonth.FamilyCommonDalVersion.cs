/*
 * Reads family-level cross-month brokerage figures for a set of client codes and one year, and
 * turns the first table of the returned DataSet into a list of getFamilyCrossMonth objects. The
 * data goes from CommonDAL.FillData into a row-by-row projection. In that projection each numeric
 * field is read only when its column is present in the result, and is set to 0 otherwise. A
 * missing or empty result gives an empty list. Any exception is handed to SetErrorInfo and gives
 * null, so callers can tell "no rows" apart from "the load failed".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;
using System.Data.OleDb;
namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        /// <summary>
        /// Returns one getFamilyCrossMonth per row of the first result table, in the order the
        /// table holds them. clientcodes is passed through to the parameter builders as given, and
        /// PYEAR picks the year. The method never throws to its caller. It has three outcomes: a
        /// filled list, an empty list when nothing came back, or null after an error has been
        /// recorded. Callers that treat null as an empty list lose the sign that the load failed.
        /// </summary>
        public List<getFamilyCrossMonth> GetFamilyCross_Month(string clientcodes, int PYEAR)
        {
            // The try covers every step: building the data-access object, running the query, and
            // converting each cell with bllBase.Double. A failure in any one of them, such as a
            // cell the converter rejects, ends in the catch block. In that case no partial list is
            // returned.
            try
            {
                // The CommonDAL is disposed when the block ends. The return statements sit inside
                // the block, and ToList runs before the block exits. So the list is fully built
                // before disposal, and the caller never holds a query that has not run yet.
                using (CommonDAL obj = new CommonDAL())
                {
                    // Both parameter arrays are built from the same four arguments (clientcodes,
                    // 0, PYEAR, 0), so the names and values are produced from identical input. If
                    // you add or reorder an argument, change both calls in the same way. The
                    // literal 11 and the name "getFamilyCrossMonth" are passed to FillData
                    // unchanged. Only the first table of the returned DataSet is used; any further
                    // tables are ignored.
                    DataSet ds = obj.FillData(11, "getFamilyCrossMonth", bllBase.commonParasArry(clientcodes, 0, PYEAR, 0), bllBase.commonParasValueArry(clientcodes, 0, PYEAR, 0));

                    // The three checks run left to right and stop at the first one that is true.
                    // This means Tables[0] is only read once a table is known to exist, and
                    // Rows.Count is only read once ds is known to be non-null. A DataSet whose
                    // first table has columns but no rows counts as empty here.
                    if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                    {
                        // A new empty list is returned, not null, because null is kept for the
                        // error path in the catch block.
                        return new List<getFamilyCrossMonth>();
                    }

                    // The lambda below captures this counter and post-increments it once per row,
                    // so RowId is zero-based and follows table order. For example, three rows get
                    // RowId 0, 1 and 2. The counter starts at 0 on every call because it is a
                    // local variable. ToList enumerates the query exactly once, so no row is
                    // numbered twice.
                    int rowNo = 0;
                    // Every numeric property follows the same rule: if the result table has a
                    // column with that exact name, the cell goes through bllBase.Double; if not,
                    // the property is 0. The result set can therefore leave out any column and the
                    // rows will still convert. There are JAN, FEB and MAR groups, one per segment,
                    // holding brokerage, turnover and refund, along with client trades, gross,
                    // sub-brokerage, included amount, net brokerage and the two percentages. The
                    // un-prefixed totals after them are read from their own columns and are not
                    // summed from the monthly values here. A new column must be added both to
                    // getFamilyCrossMonth and to this initializer.
                    return ds.Tables[0].AsEnumerable().Select(u => new getFamilyCrossMonth
                    {
                        RowId = rowNo++,
                        NJANNORMALBROK = ds.Tables[0].Columns.Contains("NJANNORMALBROK") ? bllBase.Double(u["NJANNORMALBROK"]) : 0,
                        NJANNORMALTURNOVER = ds.Tables[0].Columns.Contains("NJANNORMALTURNOVER") ? bllBase.Double(u["NJANNORMALTURNOVER"]) : 0,
                        NJANNORMALREFUND = ds.Tables[0].Columns.Contains("NJANNORMALREFUND") ? bllBase.Double(u["NJANNORMALREFUND"]) : 0,
                        NJANCLIENTTRADES = ds.Tables[0].Columns.Contains("NJANCLIENTTRADES") ? bllBase.Double(u["NJANCLIENTTRADES"]) : 0,
                        NJANDELIVERYBROK = ds.Tables[0].Columns.Contains("NJANDELIVERYBROK") ? bllBase.Double(u["NJANDELIVERYBROK"]) : 0,
                        NJANDELIVERYTURNOVER = ds.Tables[0].Columns.Contains("NJANDELIVERYTURNOVER") ? bllBase.Double(u["NJANDELIVERYTURNOVER"]) : 0,
                        NJANDELREFUND = ds.Tables[0].Columns.Contains("NJANDELREFUND") ? bllBase.Double(u["NJANDELREFUND"]) : 0,
                        NJANFUTBROK = ds.Tables[0].Columns.Contains("NJANFUTBROK") ? bllBase.Double(u["NJANFUTBROK"]) : 0,
                        NJANFUTTURNOVER = ds.Tables[0].Columns.Contains("NJANFUTTURNOVER") ? bllBase.Double(u["NJANFUTTURNOVER"]) : 0,
                        NJANFUTREFUND = ds.Tables[0].Columns.Contains("NJANFUTREFUND") ? bllBase.Double(u["NJANFUTREFUND"]) : 0,
                        NJANOPTBROK = ds.Tables[0].Columns.Contains("NJANOPTBROK") ? bllBase.Double(u["NJANOPTBROK"]) : 0,
                        NJANOPTTURNOVER = ds.Tables[0].Columns.Contains("NJANOPTTURNOVER") ? bllBase.Double(u["NJANOPTTURNOVER"]) : 0,
                        NJANOPTREFUND = ds.Tables[0].Columns.Contains("NJANOPTREFUND") ? bllBase.Double(u["NJANOPTREFUND"]) : 0,
                        NJANCURRFUTBROK = ds.Tables[0].Columns.Contains("NJANCURRFUTBROK") ? bllBase.Double(u["NJANCURRFUTBROK"]) : 0,
                        NJANCURRFUTTURNOVER = ds.Tables[0].Columns.Contains("NJANCURRFUTTURNOVER") ? bllBase.Double(u["NJANCURRFUTTURNOVER"]) : 0,
                        NJANCURRFUTREFUND = ds.Tables[0].Columns.Contains("NJANCURRFUTREFUND") ? bllBase.Double(u["NJANCURRFUTREFUND"]) : 0,
                        NJANCURROPTBROK = ds.Tables[0].Columns.Contains("NJANCURROPTBROK") ? bllBase.Double(u["NJANCURROPTBROK"]) : 0,
                        NJANCURROPTTURNOVER = ds.Tables[0].Columns.Contains("NJANCURROPTTURNOVER") ? bllBase.Double(u["NJANCURROPTTURNOVER"]) : 0,
                        NJANCURROPTREFUND = ds.Tables[0].Columns.Contains("NJANCURROPTREFUND") ? bllBase.Double(u["NJANCURROPTREFUND"]) : 0,
                        NJANGROSSBROK = ds.Tables[0].Columns.Contains("NJANGROSSBROK") ? bllBase.Double(u["NJANGROSSBROK"]) : 0,
                        NJANGROSSTURNOVER = ds.Tables[0].Columns.Contains("NJANGROSSTURNOVER") ? bllBase.Double(u["NJANGROSSTURNOVER"]) : 0,
                        NJANSUBBROKERAGE = ds.Tables[0].Columns.Contains("NJANSUBBROKERAGE") ? bllBase.Double(u["NJANSUBBROKERAGE"]) : 0,
                        NJANINCLAMOUNT = ds.Tables[0].Columns.Contains("NJANINCLAMOUNT") ? bllBase.Double(u["NJANINCLAMOUNT"]) : 0,
                        NJANNETBROKERAGE = ds.Tables[0].Columns.Contains("NJANNETBROKERAGE") ? bllBase.Double(u["NJANNETBROKERAGE"]) : 0,
                        NJANPERCENTAGE = ds.Tables[0].Columns.Contains("NJANPERCENTAGE") ? bllBase.Double(u["NJANPERCENTAGE"]) : 0,
                        NJANNETPERCENTAGE = ds.Tables[0].Columns.Contains("NJANNETPERCENTAGE") ? bllBase.Double(u["NJANNETPERCENTAGE"]) : 0,
                        NFEBNORMALBROK = ds.Tables[0].Columns.Contains("NFEBNORMALBROK") ? bllBase.Double(u["NFEBNORMALBROK"]) : 0,
                        NFEBNORMALTURNOVER = ds.Tables[0].Columns.Contains("NFEBNORMALTURNOVER") ? bllBase.Double(u["NFEBNORMALTURNOVER"]) : 0,
                        NFEBNORMALREFUND = ds.Tables[0].Columns.Contains("NFEBNORMALREFUND") ? bllBase.Double(u["NFEBNORMALREFUND"]) : 0,
                        NFEBCLIENTTRADES = ds.Tables[0].Columns.Contains("NFEBCLIENTTRADES") ? bllBase.Double(u["NFEBCLIENTTRADES"]) : 0,
                        NFEBDELIVERYBROK = ds.Tables[0].Columns.Contains("NFEBDELIVERYBROK") ? bllBase.Double(u["NFEBDELIVERYBROK"]) : 0,
                        NFEBDELIVERYTURNOVER = ds.Tables[0].Columns.Contains("NFEBDELIVERYTURNOVER") ? bllBase.Double(u["NFEBDELIVERYTURNOVER"]) : 0,
                        NFEBDELREFUND = ds.Tables[0].Columns.Contains("NFEBDELREFUND") ? bllBase.Double(u["NFEBDELREFUND"]) : 0,
                        NFEBFUTBROK = ds.Tables[0].Columns.Contains("NFEBFUTBROK") ? bllBase.Double(u["NFEBFUTBROK"]) : 0,
                        NFEBFUTTURNOVER = ds.Tables[0].Columns.Contains("NFEBFUTTURNOVER") ? bllBase.Double(u["NFEBFUTTURNOVER"]) : 0,
                        NFEBFUTREFUND = ds.Tables[0].Columns.Contains("NFEBFUTREFUND") ? bllBase.Double(u["NFEBFUTREFUND"]) : 0,
                        NFEBOPTBROK = ds.Tables[0].Columns.Contains("NFEBOPTBROK") ? bllBase.Double(u["NFEBOPTBROK"]) : 0,
                        NFEBOPTTURNOVER = ds.Tables[0].Columns.Contains("NFEBOPTTURNOVER") ? bllBase.Double(u["NFEBOPTTURNOVER"]) : 0,
                        NFEBOPTREFUND = ds.Tables[0].Columns.Contains("NFEBOPTREFUND") ? bllBase.Double(u["NFEBOPTREFUND"]) : 0,
                        NFEBCURRFUTBROK = ds.Tables[0].Columns.Contains("NFEBCURRFUTBROK") ? bllBase.Double(u["NFEBCURRFUTBROK"]) : 0,
                        NFEBCURRFUTTURNOVER = ds.Tables[0].Columns.Contains("NFEBCURRFUTTURNOVER") ? bllBase.Double(u["NFEBCURRFUTTURNOVER"]) : 0,
                        NFEBCURRFUTREFUND = ds.Tables[0].Columns.Contains("NFEBCURRFUTREFUND") ? bllBase.Double(u["NFEBCURRFUTREFUND"]) : 0,
                        NFEBCURROPTBROK = ds.Tables[0].Columns.Contains("NFEBCURROPTBROK") ? bllBase.Double(u["NFEBCURROPTBROK"]) : 0,
                        NFEBCURROPTTURNOVER = ds.Tables[0].Columns.Contains("NFEBCURROPTTURNOVER") ? bllBase.Double(u["NFEBCURROPTTURNOVER"]) : 0,
                        NFEBCURROPTREFUND = ds.Tables[0].Columns.Contains("NFEBCURROPTREFUND") ? bllBase.Double(u["NFEBCURROPTREFUND"]) : 0,
                        NFEBGROSSBROK = ds.Tables[0].Columns.Contains("NFEBGROSSBROK") ? bllBase.Double(u["NFEBGROSSBROK"]) : 0,
                        NFEBGROSSTURNOVER = ds.Tables[0].Columns.Contains("NFEBGROSSTURNOVER") ? bllBase.Double(u["NFEBGROSSTURNOVER"]) : 0,
                        NFEBSUBBROKERAGE = ds.Tables[0].Columns.Contains("NFEBSUBBROKERAGE") ? bllBase.Double(u["NFEBSUBBROKERAGE"]) : 0,
                        NFEBINCLAMOUNT = ds.Tables[0].Columns.Contains("NFEBINCLAMOUNT") ? bllBase.Double(u["NFEBINCLAMOUNT"]) : 0,
                        NFEBNETBROKERAGE = ds.Tables[0].Columns.Contains("NFEBNETBROKERAGE") ? bllBase.Double(u["NFEBNETBROKERAGE"]) : 0,
                        NFEBPERCENTAGE = ds.Tables[0].Columns.Contains("NFEBPERCENTAGE") ? bllBase.Double(u["NFEBPERCENTAGE"]) : 0,
                        NFEBNETPERCENTAGE = ds.Tables[0].Columns.Contains("NFEBNETPERCENTAGE") ? bllBase.Double(u["NFEBNETPERCENTAGE"]) : 0,
                        NMARNORMALBROK = ds.Tables[0].Columns.Contains("NMARNORMALBROK") ? bllBase.Double(u["NMARNORMALBROK"]) : 0,
                        NMARNORMALTURNOVER = ds.Tables[0].Columns.Contains("NMARNORMALTURNOVER") ? bllBase.Double(u["NMARNORMALTURNOVER"]) : 0,
                        NMARNORMALREFUND = ds.Tables[0].Columns.Contains("NMARNORMALREFUND") ? bllBase.Double(u["NMARNORMALREFUND"]) : 0,
                        NMARCLIENTTRADES = ds.Tables[0].Columns.Contains("NMARCLIENTTRADES") ? bllBase.Double(u["NMARCLIENTTRADES"]) : 0,
                        NMARDELIVERYBROK = ds.Tables[0].Columns.Contains("NMARDELIVERYBROK") ? bllBase.Double(u["NMARDELIVERYBROK"]) : 0,
                        NMARDELIVERYTURNOVER = ds.Tables[0].Columns.Contains("NMARDELIVERYTURNOVER") ? bllBase.Double(u["NMARDELIVERYTURNOVER"]) : 0,
                        NMARDELREFUND = ds.Tables[0].Columns.Contains("NMARDELREFUND") ? bllBase.Double(u["NMARDELREFUND"]) : 0,
                        NMARFUTBROK = ds.Tables[0].Columns.Contains("NMARFUTBROK") ? bllBase.Double(u["NMARFUTBROK"]) : 0,
                        NMARFUTTURNOVER = ds.Tables[0].Columns.Contains("NMARFUTTURNOVER") ? bllBase.Double(u["NMARFUTTURNOVER"]) : 0,
                        NMARFUTREFUND = ds.Tables[0].Columns.Contains("NMARFUTREFUND") ? bllBase.Double(u["NMARFUTREFUND"]) : 0,
                        NMAROPTBROK = ds.Tables[0].Columns.Contains("NMAROPTBROK") ? bllBase.Double(u["NMAROPTBROK"]) : 0,
                        NMAROPTTURNOVER = ds.Tables[0].Columns.Contains("NMAROPTTURNOVER") ? bllBase.Double(u["NMAROPTTURNOVER"]) : 0,
                        NMAROPTREFUND = ds.Tables[0].Columns.Contains("NMAROPTREFUND") ? bllBase.Double(u["NMAROPTREFUND"]) : 0,
                        NMARCURRFUTBROK = ds.Tables[0].Columns.Contains("NMARCURRFUTBROK") ? bllBase.Double(u["NMARCURRFUTBROK"]) : 0,
                        NMARCURRFUTTURNOVER = ds.Tables[0].Columns.Contains("NMARCURRFUTTURNOVER") ? bllBase.Double(u["NMARCURRFUTTURNOVER"]) : 0,
                        NMARCURRFUTREFUND = ds.Tables[0].Columns.Contains("NMARCURRFUTREFUND") ? bllBase.Double(u["NMARCURRFUTREFUND"]) : 0,
                        NMARCURROPTBROK = ds.Tables[0].Columns.Contains("NMARCURROPTBROK") ? bllBase.Double(u["NMARCURROPTBROK"]) : 0,
                        NMARCURROPTTURNOVER = ds.Tables[0].Columns.Contains("NMARCURROPTTURNOVER") ? bllBase.Double(u["NMARCURROPTTURNOVER"]) : 0,
                        NMARCURROPTREFUND = ds.Tables[0].Columns.Contains("NMARCURROPTREFUND") ? bllBase.Double(u["NMARCURROPTREFUND"]) : 0,
                        NMARGROSSBROK = ds.Tables[0].Columns.Contains("NMARGROSSBROK") ? bllBase.Double(u["NMARGROSSBROK"]) : 0,
                        NMARGROSSTURNOVER = ds.Tables[0].Columns.Contains("NMARGROSSTURNOVER") ? bllBase.Double(u["NMARGROSSTURNOVER"]) : 0,
                        NMARSUBBROKERAGE = ds.Tables[0].Columns.Contains("NMARSUBBROKERAGE") ? bllBase.Double(u["NMARSUBBROKERAGE"]) : 0,
                        NMARINCLAMOUNT = ds.Tables[0].Columns.Contains("NMARINCLAMOUNT") ? bllBase.Double(u["NMARINCLAMOUNT"]) : 0,
                        NMARNETBROKERAGE = ds.Tables[0].Columns.Contains("NMARNETBROKERAGE") ? bllBase.Double(u["NMARNETBROKERAGE"]) : 0,
                        NMARPERCENTAGE = ds.Tables[0].Columns.Contains("NMARPERCENTAGE") ? bllBase.Double(u["NMARPERCENTAGE"]) : 0,
                        NMARNETPERCENTAGE = ds.Tables[0].Columns.Contains("NMARNETPERCENTAGE") ? bllBase.Double(u["NMARNETPERCENTAGE"]) : 0,
                        NGROSSTURNOVER = ds.Tables[0].Columns.Contains("NGROSSTURNOVER") ? bllBase.Double(u["NGROSSTURNOVER"]) : 0,
                        NGROSSBROK = ds.Tables[0].Columns.Contains("NGROSSBROK") ? bllBase.Double(u["NGROSSBROK"]) : 0,
                        NSUBBROKERAGE = ds.Tables[0].Columns.Contains("NSUBBROKERAGE") ? bllBase.Double(u["NSUBBROKERAGE"]) : 0,
                        NINCLAMOUNT = ds.Tables[0].Columns.Contains("NINCLAMOUNT") ? bllBase.Double(u["NINCLAMOUNT"]) : 0,
                        NNETBROKERAGE = ds.Tables[0].Columns.Contains("NNETBROKERAGE") ? bllBase.Double(u["NNETBROKERAGE"]) : 0,
                        NPERCENTAGE = ds.Tables[0].Columns.Contains("NPERCENTAGE") ? bllBase.Double(u["NPERCENTAGE"]) : 0,
                        NNETPERCENTAGE = ds.Tables[0].Columns.Contains("NNETPERCENTAGE") ? bllBase.Double(u["NNETPERCENTAGE"]) : 0
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                // The exception is passed to SetErrorInfo before returning, so the cause of the
                // failure is kept for the caller to inspect. This covers failures from creating
                // the DAL object, from FillData, and from any conversion inside the projection.
                SetErrorInfo(ex);
                // Null here means the load failed, as opposed to the empty list returned when
                // there are no rows. Callers should check for null before they iterate the result.
                return null;
            }
        }
    }
}
