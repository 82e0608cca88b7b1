/*
 * Turns ADO.NET tables into typed lists and text for bank reconciliation and segregation
 * allocation screens. Each Map/Load helper filters rows in parallel but keeps them in order, and
 * most return an empty list for a null table. Many also check the table's name against an entry
 * from Reports.StringTable, so a result set that does not match yields nothing. TableToText and
 * FormatCell turn a table into attribute-style markup, one element per row. getPreFinancialYear
 * packs the financial-year and product-master lists into one compressed container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using Model;
using System.Data;
namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {

        /// <summary>
        /// Builds one attribute fragment with addString around the value and a trailing space. An
        /// "HH" column has its value remapped: "10" becomes "10.30", "2.30" and "3.00" stay as they
        /// are, and any other value becomes the literal "HH". For example, column HH with value
        /// "10" and addString a double quote gives "HH="10.30" followed by a space.
        /// </summary>
        string FormatCell(string strXMLColumn, string strTBCol, string addString)
        {
            if (strXMLColumn == "HH") {
                if (strTBCol == "10") strTBCol = "10.30";
                else if(strTBCol == "2.30") strTBCol = "2.30";
                else if(strTBCol == "3.00") strTBCol = "3.00";
                else strTBCol = "HH";
            
            }

            return @"""" + strXMLColumn + "=" + addString + strTBCol + addString + " ";
        }

        /// <summary>
        /// Returns null when the table has no rows, so callers must check the result before using
        /// it.
        /// </summary>
        string TableToText(DataTable dt)
        {
            // Merging into a new DataSet makes ds.Tables[0] hold dt's schema and rows, which the
            // loops below read.
            DataSet ds = new DataSet();
            ds.Merge(dt);
            StringBuilder builder = new StringBuilder();
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                builder.Append(@"<Tables2>
                                                    <Table ");
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // builder2, builder3 and builder4 all point to the same builder, since Append
                    // returns its own instance.
                    StringBuilder builder2 = builder.Append("<Table ");
                    for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                    {
                        string addString = "";
                        addString = @"""";
                        // Every column but the last goes through FormatCell, which adds the
                        // trailing space and the HH remapping. The last column is written inline
                        // with no trailing space and no remapping.
                        if (j < ds.Tables[0].Columns.Count - 1)
                        {
                            StringBuilder builder3 = builder.Append(FormatCell(ds.Tables[0].Columns[j].ColumnName.ToString().Trim(), ds.Tables[0].Rows[i][j].ToString().Trim(), addString));
                        }
                        else if (j == ds.Tables[0].Columns.Count - 1)
                        {
                            builder.Append(@"""" + ds.Tables[0].Columns[j].ColumnName.ToString().Trim() + "=" + addString + ds.Tables[0].Rows[i][j].ToString().Trim() + addString);
                        }
                    }
                    // The last row closes its element. Any other row closes it and opens the next
                    // one.
                    if (i == ds.Tables[0].Rows.Count - 1)
                    {
                        builder.Append("></Table>");
                    }
                    else
                    {
                        builder.Append("></Table><Table ");
                    }

                }
                StringBuilder builder4 = builder.Append(@"</Tables2>");
                return builder.ToString();
            }
            return null;
        }

        /// <summary>
        /// Returns a compressed container holding two serialized lists in a fixed order: financial
        /// years first, then product master.
        /// </summary>
        public clsZipFile getPreFinancialYear(string tcOption)
        {
            
            var lstListData = new List<ListContainer>();
            var lstClient = new List<getClientlisttable>();
            DAL.dalLDClassLibrary xd = new DAL.dalLDClassLibrary(CurrUserObj);
            var dt = xd.getFinancialyearlist(CurrUserObj.FirmNumber);
            var lstGetSetupParameters = bllCommon.FillGetFinancialyear(dt);
            var lstProductmaster = new List<ProductMaster>();

            var productmasterdao = new DAL.dalLDClassLibrary(CurrUserObj);

            // The product master is loaded only for "LDBC". For any other option the second slot
            // holds an empty list.
            if(tcOption == "LDBC")
            {
                var productmaster = productmasterdao.GetProductMaster(1, 0, "LDBC", "", "");
                productmasterdao.Dispose();
                productmasterdao = null;
                lstProductmaster = bllCommon.FillProductMaster(productmaster);
            }
            
            // The position of each byte array here sets its position in the container, so readers
            // must unpack in the same order.
            lstListData = Compressor.AddCollection(new byte[][] {
                Compressor.ExeByte(lstGetSetupParameters),
                Compressor.ExeByte(lstProductmaster)
            });

            return Compressor.Execute<List<ListContainer>>(lstListData);
        }

        /// <summary>
        /// When the file at the download path exists, its first table replaces the table passed in.
        /// This happens only if that table was non-null.
        /// </summary>
        private List<CommonSegregationallocation> LoadSegregationAllocations(DataTable t)
        {
            List<CommonSegregationallocation> lstsegment = new List<CommonSegregationallocation>();

            if (t != null)
            {
                string xmlPath = bllBase.getDownloadPath("", false) + Reports.StringTable.Get(473343);
                if (File.Exists(xmlPath))
                {
                    DataSet ds = new DataSet();
                    // DTD processing is turned off and no resolver is set, so the XML reader
                    // cannot fetch external entities.
                    XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (XmlReader reader = XmlReader.Create(xmlPath, settings))
                    {
                        ds.ReadXml(reader);
                    }
                    t = ds.Tables[0];
                }
                // Rows are mapped only when the table's name (whether from the argument or from
                // the file) matches the expected entry. Otherwise the result is an empty list.
                if (t.TableName == Reports.StringTable.Get(440219))
                {
                    // AsParallel with AsOrdered spreads the mapping over threads and keeps the
                    // output in row order. Every method below uses this same pattern.
                    lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                                  select RowMappers.Instance.MapSegregationAllocation(s)).ToList();
                }
            }

            return lstsegment;
        }

        /// <summary>
        /// Same gate-then-map pattern as LoadSegregationAllocations, without the file override.
        /// Each of the lettered methods checks its own table name and uses its own row mapper.
        /// </summary>
        private List<CommonSegregationallocation> MapSegregationAllocationsA(DataTable t)
        {
            List<CommonSegregationallocation> lstsegment = new List<CommonSegregationallocation>();

            if (t != null)
            {
                if (t.TableName == Reports.StringTable.Get(444314))
                {
                    lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                                  select RowMappers.Instance.MapFullAllocation(s)).ToList();
                }
            }

            return lstsegment;
        }

        private List<CommonSegregationallocation> MapSegregationAllocationsB(DataTable t)
        {
            List<CommonSegregationallocation> lstsegment = new List<CommonSegregationallocation>();

            if (t != null)
            {
                if (t.TableName == Reports.StringTable.Get(445803))
                {
                    lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                                  select RowMappers.Instance.MapCashAllocation(s)).ToList();
                }
            }

            return lstsegment;
        }

        private List<CommonSegregationallocation> MapSegregationAllocationsC(DataTable t)
        {
            List<CommonSegregationallocation> lstsegment = new List<CommonSegregationallocation>();

            if (t != null)
            {
                if (t.TableName == Reports.StringTable.Get(446866))
                {
                    lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                                  select RowMappers.Instance.MapMarginAllocation(s)).ToList();
                }
            }

            return lstsegment;
        }

        private List<CommonSegregationallocation> MapSegregationAllocationsD(DataTable t)
        {
            List<CommonSegregationallocation> lstsegment = new List<CommonSegregationallocation>();

            if (t != null)
            {
                if (t.TableName == Reports.StringTable.Get(447726))
                {
                    lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                                  select RowMappers.Instance.MapTodayAllocation(s)).ToList();
                }
            }

            return lstsegment;
        }

        private List<CommonSegregationallocation> MapSegregationAllocationsE(DataTable t)
        {
            List<CommonSegregationallocation> lstsegment = new List<CommonSegregationallocation>();

            if (t != null)
            {
                if (t.TableName == Reports.StringTable.Get(448494))
                {
                    lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                                  select RowMappers.Instance.MapPrefAllocation(s)).ToList();
                }
            }

            return lstsegment;
        }

        /// <summary>
        /// Unlike A to E, this one maps rows with this class's MapSegregationAllocation2 instead of
        /// RowMappers.Instance.
        /// </summary>
        private List<CommonSegregationallocation> MapSegregationAllocationsF(DataTable t)
        {
            List<CommonSegregationallocation> lstsegment = new List<CommonSegregationallocation>();

            if (t != null)
            {
                if (t.TableName == Reports.StringTable.Get(449425))
                {
                    lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                                  select MapSegregationAllocation2(s)).ToList();
                }
            }

            return lstsegment;
        }

        /// <summary>
        /// Has no null check, so the caller must pass a non-null table. There is no name check
        /// either.
        /// </summary>
        private List<CommSegAllDash> MapCommSegAllDashboard(DataTable t)
        {
            List<CommSegAllDash> lstsegment = new List<CommSegAllDash>();

            lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                          select MapAllDashboard(s)).ToList();

            return lstsegment;
        }

        /// <summary>
        /// Maps every row with no table-name check. A null table yields an empty list.
        /// </summary>
        private List<CommonSegregationallocation> MapAllSegregationAllocations(DataTable t)
        {
            List<CommonSegregationallocation> lstsegment = new List<CommonSegregationallocation>();

            if (t != null)
            {
                lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                              select MapAllocation(s)).ToList();
            }

            return lstsegment;
        }

        /// <summary>
        /// Maps rows only when the table name matches its entry. Otherwise it returns an empty
        /// list.
        /// </summary>
        private List<CommonSegregationallocation> MapTransferAllocations(DataTable t)
        {
            List<CommonSegregationallocation> lstsegment = new List<CommonSegregationallocation>();

            if (t != null)
            {
                if (t.TableName == Reports.StringTable.Get(452904))
                {
                    lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                                  select MapClientAllocation(s)).ToList();
                }
            }

            return lstsegment;
        }

        /// <summary>
        /// Like MapAllSegregationAllocations, this maps any non-null table with no name check.
        /// </summary>
        private List<CommonSegregationallocation> MapDefaultAllocations(DataTable t)
        {
            List<CommonSegregationallocation> lstsegment = new List<CommonSegregationallocation>();

            if (t != null)
            {
                lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                              select MapClientDetail(s)).ToList();
            }

            return lstsegment;
        }

        /// <summary>
        /// Turns every row into a ledger-summary record. A null table gives an empty list.
        /// </summary>
        private List<modSumledbrkup> MapSumLedgerBankRecoups(DataTable t)
        {
            List<modSumledbrkup> lstsegment = new List<modSumledbrkup>();

            if (t != null)
            {
                lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                              select MapLedgerSummary(s)).ToList();
            }

            return lstsegment;
        }

        /// <summary>
        /// Turns every row into an enhanced cash-reconciliation record. A null table gives an empty
        /// list.
        /// </summary>
        private List<modEnhancedcr> MapEnhancedCashReconciliations(DataTable t)
        {
            List<modEnhancedcr> lstsegment = new List<modEnhancedcr>();

            if (t != null)
            {
                lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                              select MapEnhancedCr(s)).ToList();
            }

            return lstsegment;
        }

        /// <summary>
        /// Like MapCommSegAllDashboard, this has no null or name check, so the table must be
        /// non-null.
        /// </summary>
        private List<modKSdatamigrate> MapKsMigrationRecords(DataTable t)
        {
            List<modKSdatamigrate> lstsegment = new List<modKSdatamigrate>();

            lstsegment = (from s in t.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                          select MapDataMigrate(s)).ToList();

            return lstsegment;
        }
    }
}
