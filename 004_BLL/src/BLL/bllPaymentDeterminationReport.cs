using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    // The payment determination report screen's form details, which no file holds; written from its
    // caller (bllImportMarginStatement's "formdet" option) for this build: the payment determination
    // rows and branches, as the payment determination screen gives them.
    public class bllPaymentDeterminationReport : BllDisposable
    {
        private readonly Model.modUser CurrUserObj;

        public bllPaymentDeterminationReport(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        public Model.clsZipFile PaymentDeterminationDetails()
        {
            int count;
            string[] roleButton;
            return new bllPaymentDetermination(CurrUserObj).GetPaymentDetermination(null, true, "formdet", out count, out roleButton);
        }

        /// <summary>
        /// Reads the bank payment file the reversal finance run wrote (comma-separated, a header line first),
        /// as the interest calculation screen reads its journal-voucher file: one SCPaymentImport a line,
        /// each property from the column of its name.
        /// </summary>
        public List<Model.SCPaymentImport> getPymtKotakFiletoLst(string tcFileName)
        {
            DataTable loTable = new DataTable();
            string[] laLines = File.ReadAllLines(tcFileName).Where(l => l.Trim().Length > 0).ToArray();
            if (laLines.Length == 0)
                return new List<Model.SCPaymentImport>();
            foreach (string lcColumn in laLines[0].Split(','))
                loTable.Columns.Add(lcColumn.Trim());
            foreach (string lcLine in laLines.Skip(1))
                loTable.Rows.Add(lcLine.Split(',').Take(loTable.Columns.Count).Select(v => (object)v.Trim()).ToArray());
            return CommonMethods.ColToList<Model.SCPaymentImport>(loTable);
        }
    }
}
