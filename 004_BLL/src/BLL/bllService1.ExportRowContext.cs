/*
 * Builds one NriExportGrid export record from one DataRow of trade data. ToExportGrid copies most
 * columns straight across: values read by indexer go through bllBase helpers, and others go
 * through BLLConverter. Some columns are optional, and they are checked against the enclosing
 * context's Table and set to 0 when absent. The method then derives values such as purchase or
 * sale value, market value, rounded brokerage and exact amount paid, and takes bank, broker and
 * account values from context state (BankName, ClientCode, Note, Owner). DataTableHolder only
 * wraps a DataTable in a public field.
 */
using Model;
using System;
using System.Data;
using System.Linq;
using System.Text;

using System.DirectoryServices;
using System.Security.Principal;
using System.Web;
using Microsoft.VisualBasic;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;

using iTextSharp.text.pdf;
using iTextSharp.text;

using System.Web.Script.Serialization;


namespace BLL
{
    public partial class bllService1 : BllDisposable
    {
        private sealed partial class ExportRowContext
        {
            /// <summary>
            /// Returns a new grid on each call. The row must contain every column read through the
            /// row["..."] indexer, because DataRow throws ArgumentException for an unknown column
            /// name. Only the columns guarded by Table.Columns.Contains may be missing.
            /// </summary>
            internal Model.NriExportGrid ToExportGrid(System.Data.DataRow row)
            {
                // The transaction date is the only value set in the object initializer. All other
                // properties are assigned one by one afterwards, so their order does not depend on
                // one another.
                Model.NriExportGrid grid = new Model.NriExportGrid{ DTRANSACTIONDATE=BLLConverter.GetDateTime(row,"DTRANSACTIONDATE")};
                grid.CCLIENTCODE=bllBase.String(row["CCLIENTCODE"], true);
                grid.CTERMINALCODE=bllBase.String(row["CTERMINALCODE"], true);
                grid.CCLIENTNAME=bllBase.String(row["CCLIENTNAME"], true);
                grid.CSCRIPCODE=bllBase.String(row["CSCRIPCODE"], true);
                grid.CBSECODE=bllBase.String(row["CBSECODE"], true);
                grid.CNSESYMBOL=bllBase.String(row["CNSESYMBOL"], true);
                grid.CNSESERIES=bllBase.String(row["CNSESERIES"], true);
                grid.CSCRIPNAME=bllBase.String(row["CSCRIPNAME"], true);
                grid.CISINCODE=bllBase.String(row["CISINCODE"], true);
                grid.CEXCHCODE=bllBase.String(row["CEXCHCODE"], true);
                grid.CBOOKTYPE=bllBase.String(row["CBOOKTYPE"], true);
                grid.CSEGMENT=bllBase.String(row["CSEGMENT"], true);
                // NSETTLEMENT is the only column converted with bllBase.Int32. Every other numeric
                // column in this block goes through bllBase.Double.
                grid.NSETTLEMENT=bllBase.Int32(row["NSETTLEMENT"]);
                grid.COPERATION=bllBase.String(row["COPERATION"], true);
                grid.CSEBIREGISTRATIONNUMBER=bllBase.String(row["CSEBIREGISTRATIONNUMBER"], true);
                grid.CMEMBERSHIPCODE=bllBase.String(row["CMEMBERSHIPCODE"], true);
                grid.CCONTRACT=bllBase.String(row["CCONTRACT"], true);
                grid.NTOTBROK=bllBase.Double(row["NTOTBROK"]);
                grid.CDELTYPE=bllBase.String(row["CDELTYPE"], true);
                grid.NPRODUCTCODE=bllBase.Double(row["NPRODUCTCODE"]);
                grid.CTERMINALNUMBER=bllBase.String(row["CTERMINALNUMBER"], true);
                grid.CORDERNUMBER=bllBase.String(row["CORDERNUMBER"], true);
                grid.CORDERTIME=bllBase.String(row["CORDERTIME"], true);
                grid.CTRADENUMBER=bllBase.String(row["CTRADENUMBER"], true);
                grid.CTRADETIME=bllBase.String(row["CTRADETIME"], true);
                grid.NQUANTITY=bllBase.Double(row["NQUANTITY"]);
                grid.CBUYSELL=bllBase.String(row["CBUYSELL"], true);
                grid.NMARKET=bllBase.Double(row["NMARKET"]);
                grid.NNETRATE=bllBase.Double(row["NNETRATE"]);
                grid.NSAUBROK=bllBase.Double(row["NSAUBROK"]);
                grid.CCONTRACT1=bllBase.String(row["CCONTRACT1"], true);
                grid.CINCLSTT=bllBase.String(row["CINCLSTT"], true);
                grid.CINCLSTAX=bllBase.String(row["CINCLSTAX"], true);
                grid.CINCLTTAX=bllBase.String(row["CINCLTTAX"], true);
                grid.CINCLSTAMP=bllBase.String(row["CINCLSTAMP"], true);
                grid.NTOTALBROKCHARGE=bllBase.Double(row["NTOTALBROKCHARGE"]);
                grid.NSTTCHARGE=bllBase.Double(row["NSTTCHARGE"]);
                grid.NTURNCHARGE=bllBase.Double(row["NTURNCHARGE"]);
                grid.NSTAMPCHARGE=bllBase.Double(row["NSTAMPCHARGE"]);
                grid.NTOTALCESS=bllBase.Double(row["NTOTALCESS"]);
                grid.NOTHERCHARGE=bllBase.Double(row["NOTHERCHARGE"]);
                grid.CACNUMBER=bllBase.String(row["CACNUMBER"], true);
                grid.CBANKACCOUNTTYPE=bllBase.String(row["CBANKACCOUNTTYPE"], true);
                grid.NFINALCHARGE=bllBase.Double(row["NFINALCHARGE"]);
                grid.NTOTALCHGALLOC=bllBase.Double(row["NTOTALCHGALLOC"]);
                grid.NSTTCHGALLOC=bllBase.Double(row["NSTTCHGALLOC"]);
                grid.NSTAXCHGALLOC=bllBase.Double(row["NSTAXCHGALLOC"]);
                grid.NCESSCHGALLOC=bllBase.Double(row["NCESSCHGALLOC"]);
                grid.NTURNCHGALLOC=bllBase.Double(row["NTURNCHGALLOC"]);
                grid.NSTAMPCHGALLOC=bllBase.Double(row["NSTAMPCHGALLOC"]);
                grid.NOTHERTAXCHGALLOC=bllBase.Double(row["NOTHERTAXCHGALLOC"]);
                // The presence check uses the context's Table, not row.Table, so the row is
                // assumed to come from a table with the same columns. When NCESSCHGALLOC1 is
                // absent, the property becomes 0 instead of throwing.
                grid.NCESSCHGALLOC1=Table.Columns.Contains("NCESSCHGALLOC1")?bllBase.Double(row["NCESSCHGALLOC1"]):0;
                grid.NTRADETOTAL=bllBase.Double(row["NTRADETOTAL"]);
                grid.NTRADESUMTOTAL=bllBase.Double(row["NTRADESUMTOTAL"]);
                grid.NNOOFRECORDS=bllBase.Double(row["NNOOFRECORDS"]);
                grid.NRUNNINGTURNOVER=bllBase.Double(row["NRUNNINGTURNOVER"]);
                grid.NRUNNINGBROKERAGE=bllBase.Double(row["NRUNNINGBROKERAGE"]);
                // The GST grand totals and the GST allocations follow the same optional pattern.
                // For example, a table with no NGRANDCGSTTAX column gives NGRANDCGSTTAX = 0.
                grid.NGRANDCGSTTAX=Table.Columns.Contains("NGRANDCGSTTAX")?bllBase.Double(row["NGRANDCGSTTAX"]):0;
                grid.NGRANDSGSTTAX=Table.Columns.Contains("NGRANDSGSTTAX")?bllBase.Double(row["NGRANDSGSTTAX"]):0;
                grid.NGRANDIGSTTAX=Table.Columns.Contains("NGRANDIGSTTAX")?bllBase.Double(row["NGRANDIGSTTAX"]):0;
                grid.NGRANDUGSTTAX=Table.Columns.Contains("NGRANDUGSTTAX")?bllBase.Double(row["NGRANDUGSTTAX"]):0;
                grid.NCGSTCHGALLOC=Table.Columns.Contains("NCGSTCHGALLOC")?bllBase.Double(row["NCGSTCHGALLOC"]):0;
                grid.NSGSTCHGALLOC=Table.Columns.Contains("NSGSTCHGALLOC")?bllBase.Double(row["NSGSTCHGALLOC"]):0;
                grid.NIGSTCHGALLOC=Table.Columns.Contains("NIGSTCHGALLOC")?bllBase.Double(row["NIGSTCHGALLOC"]):0;
                grid.NUGSTCHGALLOC=Table.Columns.Contains("NUGSTCHGALLOC")?bllBase.Double(row["NUGSTCHGALLOC"]):0;
                // From here the string values are read with BLLConverter.GetString(row, name)
                // instead of the row indexer and bllBase.String.
                grid.CBANKACCOUNTNUMBER=BLLConverter.GetString(row,"CBANKACCOUNTNUMBER");
                grid.CDPCODE=BLLConverter.GetString(row,"CDPCODE");
                grid.CDPID=BLLConverter.GetString(row,"CDPID");
                grid.CSTKCODE=BLLConverter.GetString(row,"CSTKCODE");
                grid.CSYMBOL=BLLConverter.GetString(row,"CSYMBOL");
                grid.CREGNO=BLLConverter.GetString(row,"CREGNO");
                grid.CSOURCETYPE=BLLConverter.GetString(row,"CSOURCETYPE");
                grid.CINCLUDEOTHER=BLLConverter.GetString(row,"CINCLUDEOTHER");
                // The grand charge totals are optional in the same way. Each one defaults to 0
                // when Table lacks the column.
                grid.NGRANDTOTALBROKCHARGE=Table.Columns.Contains("NGRANDTOTALBROKCHARGE")?bllBase.Double(row["NGRANDTOTALBROKCHARGE"]):0;
                grid.NGRANDSTTCHARGE=Table.Columns.Contains("NGRANDSTTCHARGE")?bllBase.Double(row["NGRANDSTTCHARGE"]):0;
                grid.NGRANDTURNCHARGE=Table.Columns.Contains("NGRANDTURNCHARGE")?bllBase.Double(row["NGRANDTURNCHARGE"]):0;
                grid.NGRANDSTAMPCHARGE=Table.Columns.Contains("NGRANDSTAMPCHARGE")?bllBase.Double(row["NGRANDSTAMPCHARGE"]):0;
                grid.NGRANDTOTALCESS=Table.Columns.Contains("NGRANDTOTALCESS")?bllBase.Double(row["NGRANDTOTALCESS"]):0;
                grid.NGRANDOTHERCHARGE=Table.Columns.Contains("NGRANDOTHERCHARGE")?bllBase.Double(row["NGRANDOTHERCHARGE"]):0;
                grid.CSAVINGSACNUMBER=BLLConverter.GetString(row,"CSAVINGSACNUMBER");
                grid.CCURRENTACNUMBER=BLLConverter.GetString(row,"CCURRENTACNUMBER");
                grid.CBANKBRANCHCODE=BLLConverter.GetString(row,"CBANKBRANCHCODE");
                // The four pay-in and pay-out dates, for funds and for securities, are read with
                // the same converter used for the transaction date.
                grid.DPAYINDATEFINANCE=BLLConverter.GetDateTime(row,"DPAYINDATEFINANCE");
                grid.DPAYOUTDATEFINANCE=BLLConverter.GetDateTime(row,"DPAYOUTDATEFINANCE");
                grid.DPAYINDATESECURITIES=BLLConverter.GetDateTime(row,"DPAYINDATESECURITIES");
                grid.DPAYOUTDATESECURITIES=BLLConverter.GetDateTime(row,"DPAYOUTDATESECURITIES");
                // The match is exact and case-sensitive. Only "SELL" selects ClientCode, and any
                // other value, such as "BUY", "Sell" or an empty string, selects Note.
                grid.CBROKERACNUMBER=BLLConverter.GetString(row,"CBUYSELL") == "SELL"? ClientCode : Note;
                // Charges other than STT, that is the total allocation minus the STT allocation.
                // For example, 12.50 − 4.00 = 8.50.
                grid.NOTHERCHARGES2=BLLConverter.GetDouble(row,"NTOTALCHGALLOC") - BLLConverter.GetDouble(row,"NSTTCHGALLOC");
                // The formula is the same for both buy and sell sides: quantity × market rate plus
                // brokerage plus non-STT charges, rounded to 2 places. For example, 100 × 25.50 +
                // 5.00 + 12.50 − 4.00 = 2563.50.
                grid.NPURSALEVALUE=System.Math.Round(BLLConverter.GetDouble(row,"NQUANTITY") * BLLConverter.GetDouble(row,"NMARKET") + BLLConverter.GetDouble(row,"NTOTBROK") + BLLConverter.GetDouble(row,"NTOTALCHGALLOC") - BLLConverter.GetDouble(row,"NSTTCHGALLOC"),2);
                // The bank name comes from the context, and the broker name comes from the current
                // user's company. No row data is used for either.
                grid.CBANKNAME=BankName;
                grid.CBROKERKNAME=Owner.CurrentUser.CompanyName;
                // The market value is left unrounded, unlike NPURSALEVALUE and NBROKERAGEVALUE.
                // For example, 100 × 25.50 = 2550.
                grid.NTOTALMKTVALUE=BLLConverter.GetDouble(row,"NQUANTITY") * BLLConverter.GetDouble(row,"NMARKET");
                // Math.Round with two digits uses the default to-even midpoint mode. For example,
                // 5.004 becomes 5.00.
                grid.NBROKERAGEVALUE=System.Math.Round(BLLConverter.GetDouble(row,"NTOTBROK"),2);
                double exactAmountPaid;
                // Only the rounded part is limited to 2 places; the STT allocation is added or
                // subtracted after Math.Round, so the result can carry more decimals. With 100 ×
                // 25.50, brokerage 5.00, total allocation 12.50 and STT 4.00, a non-SELL row gives
                // round(2550 − 5 − 12.5 + 4) − 4 = 2532.50, and a SELL row gives round(2550 + 5 +
                // 12.5 − 4) + 4 = 2567.50.
                if (!(BLLConverter.GetString(row,"CBUYSELL") == "SELL"))
                    exactAmountPaid = System.Math.Round(BLLConverter.GetDouble(row,"NQUANTITY") * BLLConverter.GetDouble(row,"NMARKET") - BLLConverter.GetDouble(row,"NTOTBROK") - BLLConverter.GetDouble(row,"NTOTALCHGALLOC") + BLLConverter.GetDouble(row,"NSTTCHGALLOC"),2) - BLLConverter.GetDouble(row,"NSTTCHGALLOC");
                else 
                    exactAmountPaid = System.Math.Round(BLLConverter.GetDouble(row,"NQUANTITY") * BLLConverter.GetDouble(row,"NMARKET") + BLLConverter.GetDouble(row,"NTOTBROK") + BLLConverter.GetDouble(row,"NTOTALCHGALLOC") - BLLConverter.GetDouble(row,"NSTTCHGALLOC"),2) + BLLConverter.GetDouble(row,"NSTTCHGALLOC");
                // Both branches assign exactAmountPaid, so every row gets a value whatever
                // CBUYSELL holds.
                grid.NEXACTAMOUNTPAID=exactAmountPaid;
                return grid;
            }
        }

        /// <summary>
        /// Holds a single DataTable in a public, reassignable field. It adds no behaviour of its
        /// own.
        /// </summary>
        private sealed class DataTableHolder
        {
            public System.Data.DataTable Table;
        }
    }
}
