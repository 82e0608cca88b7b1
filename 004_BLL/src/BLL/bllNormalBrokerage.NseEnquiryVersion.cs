/*
 * Loads brokerage setup data for the partial bllNormalBrokerage class. Each method calls a
 * procedure wrapper on a fresh bllNseEnquiry and maps every returned DataTable row into a Model
 * type. The path is always the same: fetch the table, return null if it is null or has no rows,
 * otherwise build a deferred LINQ projection and turn it into a list. The methods share no state
 * and need no call order. Only CDEVICE and MAXBROK are checked with Columns.Contains before being
 * read.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
namespace BLL
{
    public partial class bllNormalBrokerage : BllDisposable
    {
        /// <summary>
        /// Returns the delivery brokerage master as one object per row, with many fields filled
        /// from the same column. It returns null rather than an empty list when nothing comes back,
        /// so callers must test for null.
        /// </summary>
        public List<GetDeliveryBrokerage> getBrokerage()
        {
            // The literal "DELIVERY" is the only input to the wrapper, and this method takes no
            // parameters, so the query sent is always the same.
            DataTable dataTable = new bllNseEnquiry().proc_GetBrokerageMaster("DELIVERY");
            IEnumerable<GetDeliveryBrokerage> enumerable;
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                // The query is deferred. No row is read until ConvertTo enumerates it on the
                // return line, so an exception from a missing column or a failed conversion
                // surfaces there, not here.
                enumerable = from DataRow dataRow in dataTable.AsEnumerable()
                             select new GetDeliveryBrokerage
                             {
                                 // BROKCODE, BROKNAME, BROKDEFAULT, MINBROK and SRNO are read by
                                 // the DataRow indexer, which throws if the column is absent;
                                 // CDEVICE and MAXBROK fall back to string.Empty and 0.0 instead.
                                 // Each column is copied unchanged into its numbered and DLV
                                 // variants, so a MINBROK of 25 gives 25 in MINBROK, MINBROK11,
                                 // MINBROK22, MINBROK33 and MINBROKDLV. The NBROKDEFAULT fields
                                 // hold 1.0 when BROKDEFAULT equals "D" and 0.0 otherwise.
                                 // NROWNUMBER comes from SRNO.
                                 BROKCODE = bllBase.String(dataRow["BROKCODE"], true),
                                 CDEVICE = (dataTable.Columns.Contains("CDEVICE") ? bllBase.String(dataRow["CDEVICE"], true) : string.Empty),
                                 CDEVICE1 = (dataTable.Columns.Contains("CDEVICE") ? bllBase.String(dataRow["CDEVICE"], true) : string.Empty),
                                 CDEVICE2 = (dataTable.Columns.Contains("CDEVICE") ? bllBase.String(dataRow["CDEVICE"], true) : string.Empty),
                                 CDEVICE3 = (dataTable.Columns.Contains("CDEVICE") ? bllBase.String(dataRow["CDEVICE"], true) : string.Empty),
                                 CDEVICEDLV = (dataTable.Columns.Contains("CDEVICE") ? bllBase.String(dataRow["CDEVICE"], true) : string.Empty),
                                 BROKNAME = bllBase.String(dataRow["BROKNAME"], true),
                                 BROKNAME11 = bllBase.String(dataRow["BROKNAME"], true),
                                 BROKNAME22 = bllBase.String(dataRow["BROKNAME"], true),
                                 BROKNAME33 = bllBase.String(dataRow["BROKNAME"], true),
                                 BROKNAMEDLV = bllBase.String(dataRow["BROKNAME"], true),
                                 BROKDEFAULT = bllBase.String(dataRow["BROKDEFAULT"], true),
                                 BROKDEFAULT11 = bllBase.String(dataRow["BROKDEFAULT"], true),
                                 BROKDEFAULT22 = bllBase.String(dataRow["BROKDEFAULT"], true),
                                 BROKDEFAULT33 = bllBase.String(dataRow["BROKDEFAULT"], true),
                                 NBROKDEFAULT = ((bllBase.String(dataRow["BROKDEFAULT"], true) == "D") ? 1.0 : 0.0),
                                 NBROKDEFAULT11 = ((bllBase.String(dataRow["BROKDEFAULT"], true) == "D") ? 1.0 : 0.0),
                                 NBROKDEFAULT22 = ((bllBase.String(dataRow["BROKDEFAULT"], true) == "D") ? 1.0 : 0.0),
                                 NBROKDEFAULT33 = ((bllBase.String(dataRow["BROKDEFAULT"], true) == "D") ? 1.0 : 0.0),
                                 NBROKDEFAULTDLV = ((bllBase.String(dataRow["BROKDEFAULT"], true) == "D") ? 1.0 : 0.0),
                                 MAXBROK = (double)(dataTable.Columns.Contains("MAXBROK") ? bllBase.Double(dataRow["MAXBROK"]) : 0.0),
                                 MAXBROK11 = (double)(dataTable.Columns.Contains("MAXBROK") ? bllBase.Double(dataRow["MAXBROK"]) : 0.0),
                                 MAXBROK22 = (double)(dataTable.Columns.Contains("MAXBROK") ? bllBase.Double(dataRow["MAXBROK"]) : 0.0),
                                 MAXBROK33 = (double)(dataTable.Columns.Contains("MAXBROK") ? bllBase.Double(dataRow["MAXBROK"]) : 0.0),
                                 MAXBROKDLV = (double)(dataTable.Columns.Contains("MAXBROK") ? bllBase.Double(dataRow["MAXBROK"]) : 0.0),
                                 MINBROK = bllBase.Double(dataRow["MINBROK"]),
                                 MINBROK11 = bllBase.Double(dataRow["MINBROK"]),
                                 MINBROK22 = bllBase.Double(dataRow["MINBROK"]),
                                 MINBROK33 = bllBase.Double(dataRow["MINBROK"]),
                                 MINBROKDLV = bllBase.Double(dataRow["MINBROK"]),
                                 NROWNUMBER = bllBase.Int32(dataRow["SRNO"])
                             };
            }
            else
            {
                enumerable = null;
            }
            // A table with no rows reaches this line with enumerable set to null, so the caller
            // gets null, not a zero-length list.
            return (enumerable != null) ? enumerable.ConvertTo() : null;
        }

        /// <summary>
        /// Fetches the setup rows for one brokerage code, source and category. The three arguments
        /// go to the wrapper unchanged and are not checked here.
        /// </summary>
        public List<GetNormalBrokerageDetails> GetNormalBrokerageDetails(string brokCode, string source, string category)
        {
            DataTable dataTable = new bllNseEnquiry().proc_GetBrokerageSetupDetails(brokCode, source, category);
            IEnumerable<GetNormalBrokerageDetails> enumerable;
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                // Numeric columns pass through bllBase.Double, and their text companions (BROKRS,
                // DSQRS, VSQAURERS, OPPOSRS) pass through bllBase.String. Nothing here links one
                // column to another, so how the pairs relate is left to the caller. Only CDEVICE
                // is optional; every other column named here must exist, or the projection throws.
                enumerable = from DataRow dataRow in dataTable.AsEnumerable()
                             select new GetNormalBrokerageDetails
                             {
                                 BROKCODE = bllBase.String(dataRow["BROKCODE"], true),
                                 CDEVICE = (dataTable.Columns.Contains("CDEVICE") ? bllBase.String(dataRow["CDEVICE"], true) : string.Empty),
                                 STARTS = bllBase.Double(dataRow["STARTS"]),
                                 ENDRS = bllBase.Double(dataRow["ENDRS"]),
                                 BROKRATE = bllBase.Double(dataRow["BROKRATE"]),
                                 BROKRS = bllBase.String(dataRow["BROKRS"], true),
                                 DSQUARE = bllBase.Double(dataRow["DSQUARE"]),
                                 DSQRS = bllBase.String(dataRow["DSQRS"], true),
                                 VSQUARE = bllBase.Double(dataRow["VSQUARE"]),
                                 VSQAURERS = bllBase.String(dataRow["VSQAURERS"], true),
                                 OPENPOS = bllBase.Double(dataRow["OPENPOS"]),
                                 OPPOSRS = bllBase.String(dataRow["OPPOSRS"], true),
                                 ROWID = bllBase.String(dataRow["ROWID"], true)
                             };
            }
            else
            {
                enumerable = null;
            }
            // The projection above runs only when ConvertTo enumerates it here.
            return (enumerable != null) ? enumerable.ConvertTo() : null;
        }

        /// <summary>
        /// Same flow as GetNormalBrokerageDetails but without a category. The mapping leaves out
        /// the VSQUARE and OPENPOS column pairs, so the delivery procedure only has to supply the
        /// columns read below.
        /// </summary>
        public List<GetDeliveryBrokerageDetails> GetDeliveryBrokerageDetails(string brokCode, string source)
        {
            DataTable dataTable = new bllNseEnquiry().proc_GetDlvBrokerageSetupDetails(brokCode, source);
            IEnumerable<GetDeliveryBrokerageDetails> enumerable;
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                enumerable = from DataRow dataRow in dataTable.AsEnumerable()
                             select new GetDeliveryBrokerageDetails
                             {
                                 BROKCODE = bllBase.String(dataRow["BROKCODE"], true),
                                 CDEVICE = (dataTable.Columns.Contains("CDEVICE") ? bllBase.String(dataRow["CDEVICE"], true) : string.Empty),
                                 STARTS = bllBase.Double(dataRow["STARTS"]),
                                 ENDRS = bllBase.Double(dataRow["ENDRS"]),
                                 BROKRATE = bllBase.Double(dataRow["BROKRATE"]),
                                 BROKRS = bllBase.String(dataRow["BROKRS"], true),
                                 DSQUARE = bllBase.Double(dataRow["DSQUARE"]),
                                 DSQRS = bllBase.String(dataRow["DSQRS"], true),
                                 ROWID = bllBase.String(dataRow["ROWID"], true)
                             };
            }
            else
            {
                enumerable = null;
            }
            return (enumerable != null) ? enumerable.ConvertTo() : null;
        }

        /// <summary>
        /// Takes no arguments. Each object carries both the master columns (BROKNAME, BROKDEFAULT,
        /// MINBROK, MAXBROK) and the STARTS/ENDRS rate columns, all read from the same row.
        /// </summary>
        public List<GetDeliveryBrokerageBrowse> GetDeliveryBrokerageBrowse()
        {
            DataTable dataTable = new bllNseEnquiry().proc_GetDlvBrokBrowse();
            IEnumerable<GetDeliveryBrokerageBrowse> enumerable;
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                enumerable = from DataRow dataRow in dataTable.AsEnumerable()
                             select new GetDeliveryBrokerageBrowse
                             {
                                 // NBROKDEFAULT is 1.0 only when bllBase.String returns exactly
                                 // "D". C# string == is case-sensitive, so "d" or "N" give 0.0
                                 // unless bllBase.String changes the text. MAXBROK falls back to
                                 // 0.0 when its column is missing, but MINBROK has no such guard.
                                 BROKCODE = bllBase.String(dataRow["BROKCODE"], true),
                                 CDEVICE = (dataTable.Columns.Contains("CDEVICE") ? bllBase.String(dataRow["CDEVICE"], true) : string.Empty),
                                 BROKNAME = bllBase.String(dataRow["BROKNAME"], true),
                                 BROKDEFAULT = bllBase.String(dataRow["BROKDEFAULT"], true),
                                 NBROKDEFAULT = ((bllBase.String(dataRow["BROKDEFAULT"], true) == "D") ? 1.0 : 0.0),
                                 MINBROK = bllBase.Double(dataRow["MINBROK"]),
                                 MAXBROK = (double)(dataTable.Columns.Contains("MAXBROK") ? bllBase.Double(dataRow["MAXBROK"]) : 0.0),
                                 STARTS = bllBase.Double(dataRow["STARTS"]),
                                 ENDRS = bllBase.Double(dataRow["ENDRS"]),
                                 BROKRATE = bllBase.Double(dataRow["BROKRATE"]),
                                 BROKRS = bllBase.String(dataRow["BROKRS"], true),
                                 DSQUARE = bllBase.Double(dataRow["DSQUARE"]),
                                 DSQRS = bllBase.String(dataRow["DSQRS"], true)
                             };
            }
            else
            {
                enumerable = null;
            }
            return (enumerable != null) ? enumerable.ConvertTo() : null;
        }

        /// <summary>
        /// Returns the browse rows for the given exchange, source and category. The three strings
        /// go straight to proc_GetBrokerageSetupBrowse, and a null or empty table gives null.
        /// </summary>
        public List<GetNormalBrokerageBrowse> GetNormalBrokerageBrowse(string str_exchange, string str_source, string str_category)
        {
            DataTable dataTable = new bllNseEnquiry().proc_GetBrokerageSetupBrowse(str_exchange, str_source, str_category);
            IEnumerable<GetNormalBrokerageBrowse> enumerable;
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                enumerable = from DataRow dataRow in dataTable.AsEnumerable()
                             select new GetNormalBrokerageBrowse
                             {
                                 // Some properties read a column with a different name:
                                 // MAXORDERBROK from MAXBROK, nTotalContractbrok from
                                 // NTOTALCONTRACTBROK and APPLICABILITY from CAPPLICABLE, so
                                 // renaming either side means updating this mapping. The four
                                 // NMAXORDSECLEGBROK, NLOTWISESECONDLEG, NOPENPOSMAXORDBROK and
                                 // NOPENPOSLOTWISE values go through BLLConverter.GetDouble, which
                                 // takes the row and a column name instead of an indexed value.
                                 // Every other column except CDEVICE is read by the indexer and
                                 // must be present.
                                 OOWNCODE = bllBase.String(dataRow["OOWNCODE"], true),
                                 BROKCODE = bllBase.String(dataRow["BROKCODE"], true),
                                 BROKNAME = bllBase.String(dataRow["BROKNAME"], true),
                                 CDEVICE = (dataTable.Columns.Contains("CDEVICE") ? bllBase.String(dataRow["CDEVICE"], true) : string.Empty),
                                 MINTOTALBROK = bllBase.Double(dataRow["MINTOTALBROK"]),
                                 MAXORDERBROK = bllBase.Double(dataRow["MAXBROK"]),
                                 FARCONTRACTBROK = bllBase.Double(dataRow["FARCONTRACTBROK"]),
                                 NMINIMUMORDERPERCENTAGE = bllBase.Double(dataRow["NMINIMUMORDERPERCENTAGE"]),
                                 NFOMAXBROK = bllBase.Double(dataRow["NFOMAXBROK"]),
                                 nTotalContractbrok = bllBase.Double(dataRow["NTOTALCONTRACTBROK"]),
                                 NMAXORDSECLEGBROK = BLLConverter.GetDouble(dataRow, "NMAXORDSECLEGBROK"),
                                 NLOTWISESECONDLEG = BLLConverter.GetDouble(dataRow, "NLOTWISESECONDLEG"),
                                 NOPENPOSMAXORDBROK = BLLConverter.GetDouble(dataRow, "NOPENPOSMAXORDBROK"),
                                 NOPENPOSLOTWISE = BLLConverter.GetDouble(dataRow, "NOPENPOSLOTWISE"),
                                 APPLICABILITY = bllBase.String(dataRow["CAPPLICABLE"], true),
                                 BROKDEFAULT = bllBase.String(dataRow["BROKDEFAULT"], true),
                                 NBROKDEFAULT = ((bllBase.String(dataRow["BROKDEFAULT"], true) == "D") ? 1.0 : 0.0),
                                 MINBROK = bllBase.Double(dataRow["MINBROK"]),
                                 STARTS = bllBase.Double(dataRow["STARTS"]),
                                 ENDRS = bllBase.Double(dataRow["ENDRS"]),
                                 BROKRATE = bllBase.Double(dataRow["BROKRATE"]),
                                 BROKRS = bllBase.String(dataRow["BROKRS"], true),
                                 DSQUARE = bllBase.Double(dataRow["DSQUARE"]),
                                 DSQRS = bllBase.String(dataRow["DSQRS"], true),
                                 VSQUARE = bllBase.Double(dataRow["VSQUARE"]),
                                 VSQAURERS = bllBase.String(dataRow["VSQAURERS"], true),
                                 OPENPOS = bllBase.Double(dataRow["OPENPOS"]),
                                 OPPOSRS = bllBase.String(dataRow["OPPOSRS"], true)
                             };
            }
            else
            {
                enumerable = null;
            }
            // Uses ToList where the other four methods use ConvertTo; either call is the point
            // where the deferred projection runs.
            return (enumerable != null) ? enumerable.ToList() : null;
        }
    }
}
