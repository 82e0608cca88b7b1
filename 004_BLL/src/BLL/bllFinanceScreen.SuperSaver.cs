/*
 * Builds a compressed result set for the super saver report, filtered either by a registry lookup
 * or by an optional date clause. Selections 3 and 55 first load registry rows through
 * dalmutualfundSM and keep those whose CDESC is REGD2 or REGD11. Their client codes are joined
 * into a clause appended to a query assembled from StringTable fragments. Other selections reuse
 * the same query fragments and may add a date clause instead. The query result is saved as an XML
 * file with schema, mapped by FillSuperSaver, and compressed into the returned clsZipFile, with
 * the XML file name passed back through the out parameter.
 */
using DAL;
using Model;
using Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;

namespace BLL
{
    public partial class bllFinanceScreen : BllDisposable
    {
        public clsZipFile getSYDALIASuperSaver(int tnSelection, DateTime tdStartdt, DateTime tdEnddt, out string XMLFileName)
        {
            var CompressData = new List<ListContainer>();
            var regofsecModelList = new List<regofsec>();
            string lcSQLSrch = string.Empty;
            DataTable dt = new DataTable();
            // Stays null on the early-return paths that skip the query, so those paths hand a null
            // list to the compressor.
            List<getSYDALIASuperSaver> dtAll = null;
            string xmlPath = string.Empty;

            #region SYDALIA Super Saver
            // Only selections 3 and 55 take the registry path; any other value, including 1 and 2,
            // falls to the else branch.
            if (tnSelection == 3 || tnSelection == 55)
            {
                var lcRegofsec = StringTable.Get(221636);


                DataTable dtreg = new DataTable();
                // Selection 3 reads through getregofsec and selection 55 through getregofsecTBL,
                // both over the same date range and the same StringTable value.
                if (tnSelection == 3)
                    dtreg = new dalmutualfundSM(this.CurrUserObj).getregofsec(tdStartdt, tdEnddt, string.Empty, string.Empty, string.Empty, lcRegofsec, 0, string.Empty);
                else
                    dtreg = new dalmutualfundSM(this.CurrUserObj).getregofsecTBL(tdStartdt, tdEnddt, string.Empty, string.Empty, string.Empty, lcRegofsec);


                // A null or empty registry result skips the query entirely and goes to the final
                // else branch.
                if (dtreg != null && dtreg.Rows.Count > 0)
                {
                    regofsecModelList = ToRegOfSecList(dtreg);

                    List<regofsec> myCopyModelList = new List<regofsec>();
                    // Only rows whose CDESC is exactly REGD2 or REGD11 contribute client codes;
                    // the comparison is case-sensitive.
                    myCopyModelList = regofsecModelList.Select(item => item)
                        .Where(item => item.CDESC == "REGD2" || item.CDESC == "REGD11").ToList();

                    string clientcode = string.Empty;

                    for (int i = 0; i < myCopyModelList.Count; i++)
                    {
                        // Each code has every single quote doubled, the SQL escape for a quote
                        // inside a string literal, then a fixed separator string is appended; a
                        // null code adds only the separator.
                        clientcode += (myCopyModelList[i].CCLIENTCODE ?? string.Empty).Replace("'", "''") + StringTable.Get(496558);
                    }

                    // An empty or whitespace-only list means no filtered rows supplied a usable
                    // code, so no query is run.
                    if (!string.IsNullOrWhiteSpace(clientcode))
                    {

                        // Cuts the last three characters when they match a fixed string, trimming
                        // what the loop leaves after the final code.
                        if (clientcode.Substring(clientcode.Length - 3) == StringTable.Get(496567))
                            clientcode = clientcode.Substring(0, clientcode.Length - 3);

                        // Wraps the joined codes in a fixed prefix and suffix before the list is
                        // appended as the last part of the query.
                        clientcode = StringTable.Get(496574) + clientcode + StringTable.Get(10615);


                        #region SQL Code

                        lcSQLSrch += StringTable.Get(496659);
                        lcSQLSrch += StringTable.Get(496732);
                        lcSQLSrch += StringTable.Get(496797);
                        lcSQLSrch += StringTable.Get(496850);
                        lcSQLSrch += StringTable.Get(496915);
                        lcSQLSrch += StringTable.Get(497004);
                        lcSQLSrch += StringTable.Get(497093);
                        lcSQLSrch += StringTable.Get(497182);
                        lcSQLSrch += StringTable.Get(497255);
                        lcSQLSrch += StringTable.Get(497342);
                        lcSQLSrch += StringTable.Get(497421);
                        lcSQLSrch += StringTable.Get(497508);
                        lcSQLSrch += StringTable.Get(497617);
                        lcSQLSrch += StringTable.Get(497728);
                        lcSQLSrch += StringTable.Get(497837);
                        lcSQLSrch += StringTable.Get(497932);
                        lcSQLSrch += StringTable.Get(498037);
                        lcSQLSrch += StringTable.Get(498179);
                        lcSQLSrch += StringTable.Get(498276);
                        lcSQLSrch += StringTable.Get(498383);
                        lcSQLSrch += StringTable.Get(498458);
                        lcSQLSrch += StringTable.Get(498543);
                        lcSQLSrch += StringTable.Get(498630);
                        lcSQLSrch += StringTable.Get(498693);
                        lcSQLSrch += StringTable.Get(498748);
                        lcSQLSrch += StringTable.Get(498797);
                        lcSQLSrch += StringTable.Get(498846);
                        lcSQLSrch += StringTable.Get(498947);
                        lcSQLSrch += StringTable.Get(499040);
                        lcSQLSrch += StringTable.Get(499105);
                        lcSQLSrch += StringTable.Get(499172);
                        lcSQLSrch += StringTable.Get(499271);
                        lcSQLSrch += StringTable.Get(499304);
                        lcSQLSrch += StringTable.Get(499393);
                        // The current user's firm number is spliced between two fragments, so
                        // results are limited to that firm.
                        lcSQLSrch += StringTable.Get(499476) + CurrUserObj.FirmNumber + StringTable.Get(34207);
                        lcSQLSrch += StringTable.Get(499563);
                        lcSQLSrch += StringTable.Get(499680);
                        lcSQLSrch += StringTable.Get(499793);
                        lcSQLSrch += StringTable.Get(499939);
                        lcSQLSrch += StringTable.Get(500083);
                        lcSQLSrch += StringTable.Get(500227);
                        // The client-code clause goes last, after all the shared fragments.
                        lcSQLSrch += clientcode;

                        #endregion

                        dt = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(lcSQLSrch, true);
                        // DataTable.WriteXml fails on a table with no TableName, so the name must
                        // be set before the XML is written.
                        dt.TableName = StringTable.Get(500367);

                        #region Create Xml of datatable
                        xmlPath = string.Format(StringTable.Get(490790), AppDomain.CurrentDomain.BaseDirectory);
                        // A fresh GUID-based name gives each call its own file; the caller
                        // receives the name through the out parameter.
                        XMLFileName = Guid.NewGuid().ToString() + StringTable.Get(14615);
                        // WriteSchema embeds the table schema, so the file can be read back with
                        // its column types intact.
                        dt.WriteXml(xmlPath + StringTable.Get(14302) + XMLFileName, XmlWriteMode.WriteSchema);
                        #endregion
                        dtAll = FillSuperSaver(dt, this.CurrUserObj.CompanyName);

                        // dtAll passes through Compressor.ExeByte and AddCollection, and Execute
                        // builds the returned clsZipFile from that collection.
                        CompressData = Compressor.AddCollection(
                            Compressor.ExeByte<List<getSYDALIASuperSaver>>(dtAll, "")
                            );

                        return Compressor.Execute<List<ListContainer>>(CompressData, true, false, "");
                    }
                    else
                    {

                        // The out parameter must be assigned on every return path, so a new name
                        // is generated even though no file is written with it here.
                        XMLFileName = Guid.NewGuid().ToString() + StringTable.Get(14615);
                        CompressData = Compressor.AddCollection(
                        Compressor.ExeByte<List<getSYDALIASuperSaver>>(dtAll, "")
                        );

                        return Compressor.Execute<List<ListContainer>>(CompressData, true, false, "");
                    }
                }
                else
                {
                    // Reached when the registry call returns null or no rows; the method returns
                    // the same package as above, with no query and no XML file.
                    XMLFileName = Guid.NewGuid().ToString() + StringTable.Get(14615);
                    CompressData = Compressor.AddCollection(
                    Compressor.ExeByte<List<getSYDALIASuperSaver>>(dtAll, "")
                    );

                    return Compressor.Execute<List<ListContainer>>(CompressData, true, false, "");
                }
            }
            else
            {

                #region Financial Details
                #region SQL Code

                lcSQLSrch += StringTable.Get(496659);
                lcSQLSrch += StringTable.Get(496732);
                lcSQLSrch += StringTable.Get(496797);
                lcSQLSrch += StringTable.Get(496850);
                lcSQLSrch += StringTable.Get(496915);
                lcSQLSrch += StringTable.Get(497004);
                lcSQLSrch += StringTable.Get(497093);
                lcSQLSrch += StringTable.Get(497182);
                lcSQLSrch += StringTable.Get(497255);
                lcSQLSrch += StringTable.Get(497342);
                lcSQLSrch += StringTable.Get(497421);
                lcSQLSrch += StringTable.Get(497508);
                lcSQLSrch += StringTable.Get(497617);
                lcSQLSrch += StringTable.Get(497728);
                lcSQLSrch += StringTable.Get(497837);
                lcSQLSrch += StringTable.Get(497932);
                lcSQLSrch += StringTable.Get(498037);
                lcSQLSrch += StringTable.Get(498179);
                lcSQLSrch += StringTable.Get(498276);
                lcSQLSrch += StringTable.Get(498383);
                lcSQLSrch += StringTable.Get(498458);
                lcSQLSrch += StringTable.Get(498543);
                lcSQLSrch += StringTable.Get(498630);
                lcSQLSrch += StringTable.Get(498693);
                lcSQLSrch += StringTable.Get(498748);
                lcSQLSrch += StringTable.Get(498797);
                lcSQLSrch += StringTable.Get(498846);
                lcSQLSrch += StringTable.Get(498947);
                lcSQLSrch += StringTable.Get(499040);
                lcSQLSrch += StringTable.Get(499105);
                lcSQLSrch += StringTable.Get(499172);
                lcSQLSrch += StringTable.Get(499271);
                lcSQLSrch += StringTable.Get(499304);
                lcSQLSrch += StringTable.Get(499393);
                lcSQLSrch += StringTable.Get(499476) + CurrUserObj.FirmNumber + StringTable.Get(34207);
                lcSQLSrch += StringTable.Get(499563);
                lcSQLSrch += StringTable.Get(499680);
                lcSQLSrch += StringTable.Get(499793);
                lcSQLSrch += StringTable.Get(499939);
                lcSQLSrch += StringTable.Get(500083);
                lcSQLSrch += StringTable.Get(500227);

                // Selection 1 moves the start date 31 days later before embedding it in the date
                // clause. For example, day 1 of a 31-day month becomes day 1 of the following
                // month.
                if (tnSelection == 1)
                {
                    tdStartdt = tdStartdt.AddDays(31);
                    lcSQLSrch += StringTable.Get(500372) + tdStartdt.ToString(StringTable.Get(8791)) + StringTable.Get(500423);
                }
                else if (tnSelection == 2)
                {
                    // Selection 2 moves the start one day earlier instead. Any selection other
                    // than 1 or 2 appends no date clause, so the query runs with only the firm
                    // filter.
                    tdStartdt = tdStartdt.AddDays(-1);
                    lcSQLSrch += StringTable.Get(500372) + tdStartdt.ToString(StringTable.Get(8791)) + StringTable.Get(500423);
                }
                #endregion

                // The full query text is logged before it runs, which lets the exact SQL for a
                // report be checked afterwards.
                bllBase.WriteLog(StringTable.Get(500458), lcSQLSrch, StringTable.Get(14588), true, true);
                dt = new dalLDClassLibrary(this.CurrUserObj).LD_DataTable(lcSQLSrch, true);
                dt.TableName = StringTable.Get(500367);

                #region Create Xml of datatable
                xmlPath = string.Format(StringTable.Get(490790), AppDomain.CurrentDomain.BaseDirectory);
                XMLFileName = Guid.NewGuid().ToString() + StringTable.Get(14615);
                dt.WriteXml(xmlPath + StringTable.Get(14302) + XMLFileName, XmlWriteMode.WriteSchema);
                #endregion
                // The end date is not applied anywhere on this path; only the shifted start date
                // can filter the rows.
                dtAll = FillSuperSaver(dt, this.CurrUserObj.CompanyName);

                CompressData = Compressor.AddCollection(
                    Compressor.ExeByte<List<getSYDALIASuperSaver>>(dtAll, "")
                    );

                return Compressor.Execute<List<ListContainer>>(CompressData, true, false, "");
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Builds one regofsec per table row, in row order; the initializer sets no properties, so
        /// each object holds only its default values.
        /// </summary>
        private List<regofsec> ToRegOfSecList(DataTable regofsecData)
        {
            List<regofsec> lst = new List<regofsec>();
            lst = regofsecData.Rows.Cast<DataRow>().Select(dataRow => new regofsec
            {
            }).ToList();

            return lst;
        }

        /// <summary>
        /// Static, so it needs no instance state; the firm name argument is not read by the body.
        /// </summary>
        public static List<getSYDALIASuperSaver> FillSuperSaver(DataTable vDataTable, string tcFirmName)

        {

            // Each row maps to a new getSYDALIASuperSaver with no fields copied, so the list holds
            // one default object per row.
            Func<DataRow, getSYDALIASuperSaver> selector = (dataRow =>

            {

                getSYDALIASuperSaver obj = new getSYDALIASuperSaver();

                return obj;

            });

            // Starts as null so that a null table returns null rather than an empty list.
            List<getSYDALIASuperSaver> ExchangemasterModelList = null;

            try

            {

                // A table with zero rows yields an empty list; a non-null table yields exactly one
                // object per row.
                if (vDataTable != null)
                    ExchangemasterModelList = vDataTable.Rows.Cast<DataRow>().Select(selector).ToList();

            }

            finally

            {

            }

            return ExchangemasterModelList;
        }
    }
}
