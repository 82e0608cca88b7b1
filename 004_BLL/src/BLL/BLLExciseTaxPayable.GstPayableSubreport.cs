/*
 * Turns each row of a GST payable result table into a GSTPayableSC object and returns them as a
 * list in the table's row order. One static method does all the work and keeps no shared state.
 * Most columns are read by name without any check, so the table must contain them. Income, client
 * state, payable state, invoice number range and branch code are optional columns that get
 * defaults when absent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Linq;
using Model;
using DAL;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Data.SqlClient;
namespace BLL
{
    public partial class BLLExciseTaxPayable:DosPrinting
    {

        #region StampPrinting
       

        #region GSTPayableSCSUBREPORT
        /// <summary>
        /// dtble must not be null, because AsEnumerable throws ArgumentNullException on a null
        /// table. An empty table yields an empty list.
        /// </summary>
        public static List<GSTPayableSC> GetGSTPayableSCSubreport(System.Data.DataTable dtble)
        {

            // Select is lazy, and the ToList call below runs the mapping for every row before the
            // method returns. So any exception thrown while reading a row escapes from this method
            // and no partial list is returned.
            List<GSTPayableSC> list = dtble.AsEnumerable().Select(row =>
            {
                GSTPayableSC info = new GSTPayableSC();


                // The two string fields are read through different helpers. This one passes the
                // cell value, while the next passes the row and the column name.
                info.CGSTNUMBER = bllBase.String(row["CGSTNUMBER"]);
                info.cClearexchange = BLLConverter.GetString(row,"cClearexchange");
                // The DataRow indexer throws ArgumentException for a column name the table lacks.
                // Any unguarded column that is missing therefore aborts the conversion of the
                // whole table.
                info.NBROKERAGE = bllBase.Double(row["NBROKERAGE"]);
                info.NINCLCGST = bllBase.Double(row["NINCLCGST"]);
                info.NINCLSGST = bllBase.Double(row["NINCLSGST"]);
                info.NINCLIGST = bllBase.Double(row["NINCLIGST"]);
                info.NINCLUGST = bllBase.Double(row["NINCLUGST"]);
                info.NINCLSTAMP = bllBase.Double(row["NINCLSTAMP"]);
                info.NINCLOTHER = bllBase.Double(row["NINCLOTHER"]);
                info.NINCLSTT = bllBase.Double(row["NINCLSTT"]);
                info.NNETBROK = bllBase.Double(row["NNETBROK"]);
                info.NEXCLBROKERAGE = bllBase.Double(row["NEXCLBROKERAGE"]);
                info.NPROFEE = bllBase.Double(row["NPROFEE"]);
                info.NOTHERINCOME = bllBase.Double(row["NPROFEE"]);
                info.NGSTAPPLICABLE = bllBase.Double(row["NGSAPPLICABLE"]);
                info.NOTHERCHARGES = bllBase.Double(row["NOTHERCHARGES"]);
                info.NCGSTPERCENT = bllBase.Double(row["NCGSTPERCENT"]);
                info.NSGSTPERCENT = bllBase.Double(row["NSGSTPERCENT"]);
                info.NIGSTPERCENT = bllBase.Double(row["NIGSTPERCENT"]);
                info.NUGSTPERCENT = bllBase.Double(row["NUGSTPERCENT"]);
                info.NCGSTPAYABLE = bllBase.Double(row["NCGSTPAYABLE"]);
                info.NSGSTPAYABLE = bllBase.Double(row["NSGSTPAYABLE"]);
                info.NIGSTPAYABLE = bllBase.Double(row["NIGSTPAYABLE"]);
                info.NUGSTPAYABLE = bllBase.Double(row["NUGSTPAYABLE"]);
                info.NCHGCGSTPAYABLE = bllBase.Double(row["NCHGCGSTPAYABLE"]);
                info.NCHGSGSTPAYABLE = bllBase.Double(row["NCHGSGSTPAYABLE"]);
                info.NCHGIGSTPAYABLE = bllBase.Double(row["NCHGIGSTPAYABLE"]);
                info.NCHGUGSTPAYABLE = bllBase.Double(row["NCHGUGSTPAYABLE"]);
                info.NSTAXONOTHERS = bllBase.Double(row["NSTAXONOTHERS"]);
                info.NINPUTCGSTCREDIT = bllBase.Double(row["NINPUTCGSTCREDIT"]);
                info.NINPUTSGSTCREDIT = bllBase.Double(row["NINPUTSGSTCREDIT"]);
                info.NINPUTIGSTCREDIT = bllBase.Double(row["NINPUTIGSTCREDIT"]);
                info.NINPUTUGSTCREDIT = bllBase.Double(row["NINPUTUGSTCREDIT"]);
                info.NREVCGSTCALC = bllBase.Double(row["NREVCGSTCALC"]);
                info.NREVSGSTCALC = bllBase.Double(row["NREVSGSTCALC"]);
                info.NREVIGSTCALC = bllBase.Double(row["NREVIGSTCALC"]);
                info.NREVUGSTCALC = bllBase.Double(row["NREVUGSTCALC"]);
                // The column check is made against the whole table but runs once per row. For
                // example, a table without NCGSTINCOME gives NCGSTINCOME = 0 on every object.
                info.NCGSTINCOME = dtble.Columns.Contains("NCGSTINCOME") ? bllBase.Double(row["NCGSTINCOME"]) : 0;
                info.NSGSTINCOME = dtble.Columns.Contains("NSGSTINCOME") ? bllBase.Double(row["NSGSTINCOME"]) : 0;
                info.NIGSTINCOME = dtble.Columns.Contains("NIGSTINCOME") ? bllBase.Double(row["NIGSTINCOME"]) : 0;
                info.NUGSTINCOME = dtble.Columns.Contains("NUGSTINCOME") ? bllBase.Double(row["NUGSTINCOME"]) : 0;
                // Missing optional text columns default to an empty string, not null, so callers
                // can use these fields without a null check.
                info.CCLIENTSTATE = dtble.Columns.Contains("CCLIENTSTATE") ? bllBase.String(row["CCLIENTSTATE"]) : "";
                info.cGstPayablestate = dtble.Columns.Contains("CGSTPAYABLESTATE") ? bllBase.String(row["CGSTPAYABLESTATE"]) : "";
                info.CMAXINVOICENUMBER = dtble.Columns.Contains("CMAXINVOICENUMBER") ? bllBase.String(row["CMAXINVOICENUMBER"]) : "";
                info.CMININVOICENUMBER = dtble.Columns.Contains("CMININVOICENUMBER") ? bllBase.String(row["CMININVOICENUMBER"]) : "";
                info.CBRANCHCODE = dtble.Columns.Contains("CBRANCHCODE") ? bllBase.String(row["CBRANCHCODE"]) : "";

                return info;
            }).ToList();

            return list;
        } 
        #endregion

        #endregion

    }
}
