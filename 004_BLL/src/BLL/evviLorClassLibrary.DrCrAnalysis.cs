/*
 * Turns a table of ageing rows into AgeingAcrossYearSC records and hands them to Compressor to
 * build a clsZipFile. For some option codes it first bundles the records with optional
 * CuspaAgeingSC data into one container. Two static helpers join string-table fragments with a
 * series value placed between them to build a text template.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Model;
using DAL;
using System.ServiceModel;
using Newtonsoft.Json;
using System.Data.SqlClient;

namespace BLL
{
    /// <summary>
    /// The Business Logic Layer Main Class
    /// </summary>
    public partial class evviLorClassLibrary : BllDisposable
    {
       #region For Cranalysis

        /// <summary>
        /// tcOption chooses both the mapping style and the packing path. "8548S" maps in parallel
        /// and bundles. "8581S" maps in parallel but packs the list on its own. "8548BinaryZipS"
        /// maps in sequence and bundles. Any other code maps in sequence and packs the list on its
        /// own. Every row must have all the named columns, and Field&lt;decimal&gt; or
        /// Field&lt;int&gt; throws on DBNull.
        /// </summary>
        public clsZipFile getDrCranalysis(DataTable vDataTable, string tcOption, DataTable dtCuspa = null)
        {
            List<AgeingAcrossYearSC> ListAcrossSC = new List<AgeingAcrossYearSC>();
            List<AgeingAcrossYearSC> ListLongSummSC = new List<AgeingAcrossYearSC>();
            List<CuspaAgeingSC> ListCuspaSC = new List<CuspaAgeingSC>();
            if (tcOption == "8548S" || tcOption == "8581S")
            {
                // AsOrdered keeps the resulting list in the table's row order even though rows are
                // mapped in parallel.
                ListAcrossSC = vDataTable.Rows.Cast<DataRow>().AsEnumerable().AsParallel().AsOrdered().Select(r => new AgeingAcrossYearSC()
                {
                    SuppCode = r.Field<string>("SuppCode"),
                    SuppName = r.Field<string>("SuppName"),
                    CurrentBal = r.Field<decimal>("CurrentBal"),
                    O30Days = r.Field<decimal>("O30Days"),
                    O60Days = r.Field<decimal>("O60Days"),
                    O90Days = r.Field<decimal>("O90Days"),
                    O120Days = r.Field<decimal>("O120Days"),
                    O150Days = r.Field<decimal>("O150Days"),
                    O180OrMore = r.Field<decimal>("O180OrMore"),
                    Warning = r.Field<string>("Warning"),
                    TradingTerms = r.Field<string>("TradingTerms"),
                    AgeNumber = r.Field<int>("AgeNumber"),
                }).ToList();
            }
            else
            {
                ListAcrossSC = Enumerable.Cast<DataRow>(vDataTable.Rows).Select(r => new AgeingAcrossYearSC()
                {
                    SuppCode = r.Field<string>("SuppCode"),
                    SuppName = r.Field<string>("SuppName"),
                    CurrentBal = r.Field<decimal>("CurrentBal"),
                    O30Days = r.Field<decimal>("O30Days"),
                    O60Days = r.Field<decimal>("O60Days"),
                    O90Days = r.Field<decimal>("O90Days"),
                    O120Days = r.Field<decimal>("O120Days"),
                    O150Days = r.Field<decimal>("O150Days"),
                    O180OrMore = r.Field<decimal>("O180OrMore"),
                    Warning = r.Field<string>("Warning"),
                    TradingTerms = r.Field<string>("TradingTerms"),
                    AgeNumber = r.Field<int>("AgeNumber"),
                }).ToList();
            }
            // The bundling path is taken only for "8548S" and "8548BinaryZipS". dtCuspa is read
            // only on this path.
            if (tcOption == "8548S" || tcOption == "8548BinaryZipS")
            {
                // FillCuspaAg runs only when dtCuspa has at least one row. Otherwise the empty
                // list created above is packed.
                if (dtCuspa != null && dtCuspa.Rows.Count > 0) ListCuspaSC = FillCuspaAg(dtCuspa);
                List<ListContainer> ListCon = new List<ListContainer>();
                // Lists is passed by ref to SerializeLargeData, so that call may replace the
                // caller's list.
                List<List<AgeingAcrossYearSC>> Lists = Compressor.SplitIntoChunks(ListAcrossSC, 50000);
                List<clsZipFile> vListCZipFile = Compressor.SerializeLargeData(ref Lists);

                // The container holds three byte arrays in a fixed order: the serialized chunks,
                // ListLongSummSC, then ListCuspaSC.
                ListCon = Compressor.AddCollection(new byte[][] {
                    Compressor.ExeByte(vListCZipFile),
                    Compressor.ExeByte(ListLongSummSC),
                    Compressor.ExeByte(ListCuspaSC)});

                return Compressor.Execute(ListCon);
            }
            else return Compressor.Execute(ListAcrossSC);
        }
        #endregion

        /// <summary>
        /// Produces entry 12527, then tSeries, then entry 15226, then tSeries again, then entry
        /// 15295. The series value therefore appears twice.
        /// </summary>
        private static string BuildConnectionTemplate(string tSeries)
        {
            string tSQL = Reports.StringTable.Get(12527);
            tSQL = tSQL + tSeries + Reports.StringTable.Get(15226) + tSeries + Reports.StringTable.Get(15295);
            return tSQL;
        }

        /// <summary>
        /// String-table ids that BuildConnectionTemplateConcat appends in array order. Reordering
        /// the entries reorders the fragments in the built text.
        /// </summary>
        private static readonly int[] ConnectionTemplatePartIds = new int[]
        {
            15366, 15393, 15428, 15463, 15496, 15565, 15634, 15701, 15772, 15843,
            15898, 15953, 16014, 16075, 16134, 16189, 16244, 16313, 16382, 16445,
            16508, 16577, 16646, 16725, 16800, 16875, 16948, 17021, 17094, 17167,
            17244, 17319, 17394, 17451, 17514, 17577, 17634, 17709, 17776, 17843,
            17914, 17985, 18056, 18119, 18182, 18251, 18320, 18413, 18506, 18573,
            18640, 18713, 18786, 18849, 18934, 19019, 19082, 19159, 19236, 19317,
            19398, 19465, 19532, 19599, 19686, 19759, 19832, 19903, 19974, 20041,
            20108, 20179, 20250, 20333, 20420, 20507, 20604, 20703, 20802, 20899,
            21000, 21099, 21196, 21297, 21386, 21491, 21598, 21697, 21800, 21905,
            22014, 22123, 22222, 22325, 22424, 22529, 22634, 22747, 22846, 22925,
            23020, 23101, 23190, 23279, 23370, 23459, 23548, 23639, 23726, 23815,
            23902, 23991, 24062, 24129, 24196, 24265, 24334, 24411, 24488, 24575,
            24648, 24721, 24792, 24863, 24932, 25023, 25114, 25183, 25210, 25267,
            25300, 25333, 25374, 25415, 25452, 25481, 25510, 25551
        };

        /// <summary>
        /// Starts from entry 12527, then appends tSeries followed by that id's fragment for each id
        /// in ConnectionTemplatePartIds. tSeries ends up once before every fragment. StringBuilder
        /// avoids copying the growing string on each of the many appends.
        /// </summary>
        private static string BuildConnectionTemplateConcat(string tSeries)
        {
            StringBuilder tSQL = new StringBuilder(Reports.StringTable.Get(12527));
            foreach (int partId in ConnectionTemplatePartIds)
            {
                tSQL.Append(tSeries).Append(Reports.StringTable.Get(partId));
            }
            return tSQL.ToString();
        }
    }
}
