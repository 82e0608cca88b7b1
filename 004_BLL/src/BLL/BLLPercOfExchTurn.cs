/*
 * Fetches a percent-of-exchange-turnover report for a date range and option string as a DataTable
 * from DALPercOfExchTurn, and returns it packed as a clsZipFile. getPercOfExchTurn chooses the
 * output form from OptionName: when it holds the "##" separator, the table is written to an XML
 * file and zipped; otherwise each row becomes a PercOfExchTurnSC and the list is compressed.
 * getDOSPercOfExch sends the same table to DOSPercOfExchTurn, which prints to an .rtf file that is
 * then zipped. Both methods depend on the user given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using DAL;
using Model;
using Newtonsoft.Json;

namespace BLL
{
    public class  BLLPercOfExchTurn :  BllDisposable
    {
        /// <summary>
        /// The user is stored once and reused by every call, both for data access and, in the
        /// printed report, for the financial year.
        /// </summary>
        public BLLPercOfExchTurn(modUser CurrUser)
        {
            CurrUserObj = CurrUser;
        }

        private modUser CurrUserObj { get; set; }

        public clsZipFile getPercOfExchTurn(DateTime ldStartDate,DateTime ldEndDate,string OptionName)
        {
            // OptionName must not be null, since Split is called on it directly; the same unsplit
            // string is also passed to the data layer.
            var selectiondate= OptionName.Split(new[] {"##"}, StringSplitOptions.None);
            DataTable Dt = new DataTable();
            Dt = new DALPercOfExchTurn(CurrUserObj).getPercOfExchTurn(ldStartDate,ldEndDate,OptionName);
            // Worked cases: "A##B" splits into two parts and takes the XML branch, while "A" or an
            // empty string gives one part and takes the typed-list branch.
            if (selectiondate != null && selectiondate.Length>1)
            {
                var filename = "";
                // A fresh GUID name gives each call its own file, so two requests running at once
                // do not overwrite each other's output.
                filename = Guid.NewGuid().ToString();
                // DefaultView.ToTable() builds a new table from the rows in the default view's
                // order, and that table is what gets serialised.
                XmlFileWriter.DataTableToXml(Dt.DefaultView.ToTable(), filename,true);
                return ServerZip.fnZipData(filename);
            }
            else
            {
                return Compressor.Execute( _getPercOfExchTurnList(Dt), true);
            }
        }

        /// <summary>
        /// Each unconditional column must be present in the table, because the DataRow indexer
        /// throws on a missing column name. The name columns guarded by Columns.Contains become
        /// empty strings when absent, so the same mapper serves result sets with or without them.
        /// </summary>
        private List<PercOfExchTurnSC> _getPercOfExchTurnList(DataTable Dt)

        {
            List<PercOfExchTurnSC> plPercOfExchTurnSCs = new List<PercOfExchTurnSC>();
            plPercOfExchTurnSCs = (from DataRow Dr in Dt.Rows
                    select new PercOfExchTurnSC()
                    {
                        // DTRDATE is read as text, parsed with Convert.ToDateTime and rewritten as
                        // "dd-MMM-yyyy", so a value that is not a date makes the whole query
                        // throw. CTERMINALCODE is filled from the CTERMCODE column, so it always
                        // equals CTERMCODE.
                        CLIENTCODE = bllBase.String(Dr["CLIENTCODE"], true),
                        CLIENTNAME = bllBase.String(Dr["CLIENTNAME"], true),
                        SCRIPTCODE = bllBase.String(Dr["SCRIPTCODE"], true),
                        SCRIPTNAME = bllBase.String(Dr["SCRIPTNAME"], true),
                        TRADEDQTY = bllBase.Double(Dr["TRADEDQTY"]),
                        TRADEVALUE = bllBase.Double(Dr["TRADEVALUE"]),
                        EXTRADEDQTY = bllBase.Double(Dr["EXTRADEDQTY"]),
                        TRDPERC = bllBase.Double(Dr["TRDPERC"]),
                        DELQTY = bllBase.Double(Dr["DELQTY"]),
                        DELVALUE = bllBase.Double(Dr["DELVALUE"]),
                        DELPERC = bllBase.Double(Dr["DELPERC"]),
                        DTRDATE = Convert.ToDateTime(bllBase.String(Dr["DTRDATE"], true)).ToString("dd-MMM-yyyy"),
                        TOTALTURNOVER =  BLLConverter.GetDouble(Dr,"TOTALTURNOVER"),
                        CEXCHANGE = bllBase.String(Dr["CEXCHANGE"], true),
                        EXDELQTY = bllBase.Double(Dr["EXDELQTY"]),

                        CFAMILYCODE = bllBase.String(Dr["CFAMILYCODE"], true),
                        CSUBFAMILY = bllBase.String(Dr["CSUBFAMILY"], true),
                        CTEAMLEADER = bllBase.String(Dr["CTEAMLEADER"], true),
                        CINTRODUCERCODE = bllBase.String(Dr["CINTRODUCERCODE"], true),
                        CRELATIONSHIPCODE = bllBase.String(Dr["CRELATIONSHIPCODE"], true),
                        CTERMCODE = bllBase.String(Dr["CTERMCODE"], true),
                        CDEALERCODE = bllBase.String(Dr["CDEALERCODE"], true),
                        CTERMINALCODE = bllBase.String(Dr["CTERMCODE"], true),
                        CROCODE = bllBase.String(Dr["CROCODE"], true),
                        CRONAME = bllBase.String(Dr["CRONAME"], true),
                        CZOCODE = bllBase.String(Dr["CZOCODE"], true),
                        CZONAME = bllBase.String(Dr["CZONAME"], true),
                        CBRANCHCODE = bllBase.String(Dr["CBRANCHCODE"], true),
                        CBRANCHNAME = bllBase.String(Dr["CBRANCHNAME"], true),
                        Cfamilyname = Dt.Columns.Contains("Cfamilyname") ? bllBase.String(Dr["Cfamilyname"], true) : "",
                        Csubfamilyname = Dt.Columns.Contains("Csubfamilyname") ? bllBase.String(Dr["Csubfamilyname"], true) : "",
                        Cdealername = Dt.Columns.Contains("Cdealername") ? bllBase.String(Dr["Cdealername"], true) : "",
                        Cteamleadername = Dt.Columns.Contains("Cteamleadername") ? bllBase.String(Dr["Cteamleadername"], true) : "",
                        Cintroducername = Dt.Columns.Contains("Cintroducername") ? bllBase.String(Dr["Cintroducername"], true) : "",

                        Crelationshipname = Dt.Columns.Contains("Crelationshipname") ? bllBase.String(Dr["Crelationshipname"], true) : "",
                        Cnationalheadcode = Dt.Columns.Contains("Cnationalheadcode") ? bllBase.String(Dr["Cnationalheadcode"], true) : "",
                        Cnationalheadname = Dt.Columns.Contains("Cnationalheadname") ? bllBase.String(Dr["Cnationalheadname"], true) : "",
                        Cregionalheadcode = Dt.Columns.Contains("Cregionalheadcode") ? bllBase.String(Dr["Cregionalheadcode"], true) : "",
                        Cregionalheadname = Dt.Columns.Contains("Cregionalheadname") ? bllBase.String(Dr["Cregionalheadname"], true) : "",

                        Cregionalmanagercode = Dt.Columns.Contains("Cregionalmanagercode") ? bllBase.String(Dr["Cregionalmanagercode"], true) : "",
                        Cregionalmanagername = Dt.Columns.Contains("Cregionalmanagername") ? bllBase.String(Dr["Cregionalmanagername"], true) : "",
                        Careamanagercode = Dt.Columns.Contains("Careamanagercode") ? bllBase.String(Dr["Careamanagercode"], true) : "",
                        Careamanagername = Dt.Columns.Contains("Careamanagername") ? bllBase.String(Dr["Careamanagername"], true) : "",
                        Cbranchmanagercode = Dt.Columns.Contains("Cbranchmanagercode") ? bllBase.String(Dr["Cbranchmanagercode"], true) : "",

                        Cbranchmanagername = Dt.Columns.Contains("Cbranchmanagername") ? bllBase.String(Dr["Cbranchmanagername"], true) : "",
                        Cclusterheadcode = Dt.Columns.Contains("Cclusterheadcode") ? bllBase.String(Dr["Cclusterheadcode"], true) : "",
                        Cclusterheadname = Dt.Columns.Contains("Cclusterheadname") ? bllBase.String(Dr["Cclusterheadname"], true) : "",
                        Cteammanagercode = Dt.Columns.Contains("Cteammanagercode") ? bllBase.String(Dr["Cteammanagercode"], true) : "",
                        Cteammanagername = Dt.Columns.Contains("Cteammanagername") ? bllBase.String(Dr["Cteammanagername"], true) : "",

                    }).ToList();
            // An empty table gives an empty list, not null.
            return plPercOfExchTurnSCs;
        }

        /// <summary>
        /// Unlike getPercOfExchTurn, this path has no XML branch: it always prints the rows and
        /// zips the printed file.
        /// </summary>
        public clsZipFile getDOSPercOfExch(string tcOutputFileName, int noOfCopies, string tcAction, string FileName, DateTime ldStartDate,
            DateTime ldEndDate,string OptionName)
        {
            DataTable Dt = new DataTable();
            Dt = new DALPercOfExchTurn(CurrUserObj).getPercOfExchTurn(ldStartDate, ldEndDate,OptionName);
            DOSPercOfExchTurn dosPercOfExchTurn=new DOSPercOfExchTurn(CurrUserObj, OptionName);
            // A blank or whitespace-only name is replaced by bllBase.getFileName(), and ".rtf" is
            // then appended. For example, "turnover" becomes "turnover.rtf".
            dosPercOfExchTurn.tcOutputfile =  (string.IsNullOrWhiteSpace(tcOutputFileName)? bllBase.getFileName(): tcOutputFileName)+ ".rtf";
            dosPercOfExchTurn.tnTotcopies = noOfCopies;
            dosPercOfExchTurn.tcReportselect = tcAction;
            dosPercOfExchTurn.tdStartdate=ldStartDate;
            dosPercOfExchTurn.tdEnddate=ldEndDate;
            // The financial year is taken from the stored user, not from the request arguments.
            dosPercOfExchTurn.gcFinancialyear=CurrUserObj.FinancialYear;
            // All settings are assigned before PrintBody runs. The zip step then reads the same
            // tcOutputfile path, so the name set above is the one that gets zipped.
            dosPercOfExchTurn.PrintBody(Dt);
            return ServerZip.fnZipData(dosPercOfExchTurn.tcOutputfile);
        }
    }

}
