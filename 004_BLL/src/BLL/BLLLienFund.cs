/*
 * Builds the lien fund and related client reports for the current user. Each public entry point
 * fetches one DataTable from DALLienFund using the dates, option name and flags it is given.
 * getLienFundTransfer then takes one of three routes: it writes the whole table to an XML file and
 * zips it, or maps the rows into typed lists and passes them to Compressor.Execute, or returns an
 * empty list. getDOSLienFund sorts the table's default view and hands a copy to DOSLienFundTr,
 * which writes a text file that is then zipped. The private fn...ToConvert methods each turn one
 * result shape into model objects, and they check dt.Columns.Contains before reading optional
 * columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using DAL;

namespace BLL
{
  /// <summary>
  /// Business-layer entry point for the lien fund report family. It holds no state except the user
  /// given to its constructor, so one instance can serve several calls in a row.
  /// </summary>
  public class BLLLienFund : BllDisposable
  {
    /// <summary>
    /// Stores the caller's user object. Each data access object and the text printer created later
    /// receives this user, so whatever user is passed here is the one the reports are run as.
    /// </summary>
    public BLLLienFund(Model.modUser CurrUser)
    {
      CurrUserObj = CurrUser;
    }

    /// <summary>
    /// The user supplied at construction. getLienFundTransfer, getDOSLienFund and checkUnmaskedrole
    /// read it and never replace it.
    /// </summary>
    private Model.modUser CurrUserObj { get; set; }

    /// <summary>
    /// Returns one zipped report for the chosen option. The shape of tcOrderBy picks the route. A
    /// value containing "~" that splits into two or more pieces, such as "CLIENTCODE~ASC", sends
    /// the raw table to the XML export. A value that stays in one piece, such as "Client Code Asc",
    /// sends the rows through the per-option mappers. tcOrderBy must not be null, because Split is
    /// called on it before anything is fetched.
    /// </summary>
    public clsZipFile getLienFundTransfer(int lnEntireDate, DateTime ldStartDate, DateTime ldEndDate, string tcOrderBy, string OptionName, int MissingPan, int tnAcrosssegment)
    {
      // The split only counts the pieces in the XML route; the pieces themselves are never used as
      // sort keys there. In the list route, the original unsplit string is compared against fixed
      // phrases.
      String[] CbOrderBy = tcOrderBy.Split(new String[] { "~" }, StringSplitOptions.None);
      List<LienFundSC> lstVal = new List<LienFundSC>();
      DataTable dt = new DataTable();
      // tcOrderBy is not passed to the DAL, so any ordering is applied here in memory and only in
      // the "LienFundPdf/Csv" route. The XML route and the other options keep the row order the
      // DAL returned.
      dt = new DAL.DALLienFund(CurrUserObj).getLienFundTransfer(lnEntireDate, ldStartDate, ldEndDate, OptionName, MissingPan, tnAcrosssegment);
      // Two or more pieces after splitting on "~" select the XML export. An input with no "~"
      // gives one piece and falls through to the option-based mapping below.
      if (CbOrderBy != null && CbOrderBy.Length > 1)
      {
        // A fetched table with zero rows stops the export with an exception, so no empty file is
        // written or zipped. The caller has to handle this exception; the list route has no such
        // check.
        if (dt != null && dt.Rows.Count == 0)
          throw new Exception("No data fetched.");
        String csFileName = "";
        // A new GUID names the file, so two exports running at the same time cannot write to the
        // same file.
        csFileName = System.Guid.NewGuid().ToString();
        // DefaultView.ToTable copies the rows in the order the default view presents them before
        // the copy is written out under the GUID name. The same name is passed on to the zip step.
        XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(), csFileName, true);
        // Zips the XML file written just above. The GUID name links the two calls, so both must
        // use the same csFileName.
        return ServerZip.fnZipData(csFileName);
      }
      else
      {
        // Only this option sorts its list. The four exact, case-sensitive phrases pick the key and
        // the direction. Any other phrase keeps the DAL order. For example, "client code asc" in
        // lower case matches none of them and leaves the rows unsorted.
        if (OptionName == "LienFundPdf/Csv")
        {
          // The rows are mapped before sorting, so the sort keys are the mapped CLIENTCODE and
          // CLIENTNAME strings, not the raw column values. LINQ OrderBy is stable, so rows with
          // equal keys keep their fetched order.
          List<LienFundSC> lstLienfund = fnDataTableToConvert(dt);
          if (tcOrderBy == "Client Code Asc")
            lstVal = lstLienfund.OrderBy(cd => cd.CLIENTCODE).ToList();
          else if (tcOrderBy == "Client Name Asc")
            lstVal = lstLienfund.OrderBy(cd => cd.CLIENTNAME).ToList();
          else if (tcOrderBy == "Client Code Desc")
            lstVal = lstLienfund.OrderByDescending(cd => cd.CLIENTCODE).ToList();
          else if (tcOrderBy == "Client Name Desc")
            lstVal = lstLienfund.OrderByDescending(cd => cd.CLIENTNAME).ToList();
          else
            lstVal = lstLienfund;
        }
        else if (OptionName == Reports.StringTable.Get(726518))
        {
          // The option name is compared with a string-table entry instead of a literal. The trade
          // mapping is used only when OptionName equals that entry exactly.
          return Compressor.Execute(fnTradeToConvert(dt), true, false, "");
        }
        else if (OptionName == "SbInActiveList")
        {
          // The permission query runs before mapping because the mapper needs its answer for every
          // row. A true result lets raw email and mobile values through, and a false result sends
          // them through the masking helpers.
          Boolean MaskFullAadhaar = checkUnmaskedrole();//checks whether the user may view unmasked contact details
          return Compressor.Execute(fnInactiveToConvert(dt, MaskFullAadhaar), true, false, "");
        }
        else if (OptionName == "pan")
        {
          // The "pan" option returns the PAN-focused mapping. The same option also skips sorting
          // in getDOSLienFund.
          return Compressor.Execute(fnPanToConvert(dt), true, false, "");
        }
        else if (OptionName == Reports.StringTable.Get(316730))
        {
          // As with the trade branch, the option for the DP id report is matched against a
          // string-table entry.
          return Compressor.Execute(fnDpIdToConvert(dt), true, false, "");
        }
        else if (OptionName == "ACCSTATUSJCAP")
        {
          // This option is the only one that maps rows to APDetailsVer instead of LienFundSC.
          return Compressor.Execute(fnApDetailsToConvert(dt), true, false, "");
        }

        // This line is reached only from the "LienFundPdf/Csv" branch or when OptionName matches
        // none of the branches. In the second case lstVal is still the empty list created at the
        // start, so an empty list is compressed and returned, not an error.
        return Compressor.Execute(lstVal, true, false, "");
      }

    }

    /// <summary>
    /// Answers the masking question by running a query whose text comes from the string table
    /// through dalLDClassLibrary.LD_DataTable. Any returned row gives true and an empty result
    /// gives false. The method reads only whether rows exist, never what they contain.
    /// </summary>
    public bool checkUnmaskedrole()//checks whether the user may view unmasked contact details
    {
      // string.Format is given only the query text and no arguments, so the text is used as it
      // comes from the string table. The current user is not added to it here.
      string AadhaarMaskingRole = string.Format(Reports.StringTable.Get(107894));

      // The query runs through a data access object built with the current user. If the user
      // changes the result set, it does so inside that class, not here.
      DataTable dt = new DAL.dalLDClassLibrary(CurrUserObj).LD_DataTable(AadhaarMaskingRole, true);
      // Having one row is enough to return true; a larger row count does not change the result.
      if (dt.Rows.Count > 0)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Produces the plain-text version of the report. It fetches with the same arguments as
    /// getLienFundTransfer, sorts the default view, prints a sorted copy through DOSLienFundTr and
    /// zips the text file. tcAction, noOfCopies and FileName are only passed on to the printer.
    /// </summary>
    public clsZipFile getDOSLienFund(String tcOutputFileName, int noOfCopies, String tcAction, String FileName, int lnEntireDate, DateTime ldStartDate, DateTime ldEndDate, string tcOrderBy, string OptionName, int MissingPan, int tnAcrosssegment)
    {
      DataTable dt = new DataTable();
      DataTable dtPrint = new DataTable();
      // Same DAL call and arguments as the list and XML routes, so both report forms draw on the
      // same data for the same filters.
      dt = new DAL.DALLienFund(CurrUserObj).getLienFundTransfer(lnEntireDate, ldStartDate, ldEndDate, OptionName, MissingPan, tnAcrosssegment);
      // The "pan" option keeps the DAL order. Every other option is sorted on the CLIENTCODE or
      // CLIENTNAME column, so the fetched table must contain the chosen column or setting the Sort
      // will fail.
      if (OptionName != "pan")
      {
        // The phrases match the ones used in getLienFundTransfer. An unmatched phrase leaves the
        // default view unsorted, and the copy keeps the fetched order.
        if (tcOrderBy == "Client Code Asc")
          dt.DefaultView.Sort = "CLIENTCODE" + " ASC";
        else if (tcOrderBy == "Client Name Asc")
          dt.DefaultView.Sort = "CLIENTNAME" + " ASC";
        else if (tcOrderBy == "Client Code Desc")
          dt.DefaultView.Sort = "CLIENTCODE" + " DESC";
        else if (tcOrderBy == "Client Name Desc")
          dt.DefaultView.Sort = "CLIENTNAME" + " DESC";
      }
      // ToTable creates a new table in the view's current order. The printer therefore receives
      // rows already sorted, while dt itself keeps its original order.
      dtPrint = dt.DefaultView.ToTable();

      // The printer gets the same user as the data access layer. Every property below has to be
      // set before PrintBody runs, because PrintBody is the call that writes the file.
      DOSLienFundTr doLienFund = new DOSLienFundTr(CurrUserObj);
      // A blank or whitespace-only name falls back to bllBase.getFileName(), and ".txt" is always
      // added. For example, "LienRpt" becomes "LienRpt.txt". A name that already ends in ".txt"
      // gets a second one, such as "a.txt.txt".
      doLienFund.tcOutputfile = (string.IsNullOrWhiteSpace(tcOutputFileName) ? bllBase.getFileName() : tcOutputFileName) + ".txt";
      doLienFund.tdStartdate = ldStartDate;
      doLienFund.tdEnddate = ldEndDate;
      doLienFund.tcReportselect = tcAction;
      doLienFund.tnTotcopies = noOfCopies;
      // Writes the text report to tcOutputfile. OptionName and FileName are passed through
      // unchanged, so any layout choices based on them are made inside the printer.
      doLienFund.PrintBody(dtPrint, OptionName, FileName);
      // Zips by the name stored on the printer, which is the same value the file was written
      // under. Changing tcOutputfile after PrintBody would make the zip step look for a different
      // file.
      return ServerZip.fnZipData(doLienFund.tcOutputfile);

    }

    /// <summary>
    /// Maps the DP id report rows to LienFundSC. The core client, DP and hierarchy code columns are
    /// indexed directly, so the DAL result must contain them. Each optional column is read only if
    /// dt.Columns.Contains finds it and is otherwise left as an empty string. The first group of
    /// optional fields also turns a null from bllBase.String into "". The later
    /// management-hierarchy fields do not, so they keep whatever bllBase.String returns.
    /// </summary>
    private List<LienFundSC> fnDpIdToConvert(DataTable dt)
    {
      List<LienFundSC> lstUserCodes = new List<LienFundSC>();
      try
      {
        // The query runs once when ToList is called, so any missing required column fails the
        // whole conversion instead of skipping one row.
        lstUserCodes = (from DataRow rw in dt.Rows
                        select new LienFundSC()
                        {
                          // The creation date is formatted with the dd-MM-yyyy pattern straight
                          // from the raw cell, without passing through bllBase, so its text comes
                          // from the cell value as stored.
                          CCLIENTCODE = bllBase.String(rw["CLIENTCODE"], true),
                          CCLIENTNAME = bllBase.String(rw["CLIENTNAME"], true),
                          CDPCODE = bllBase.String(rw["CDPCODE"], true),
                          CDPID = bllBase.String(rw["CDPID"], true),
                          TDPIDCREATIONDATE = string.Format("{0:dd-MM-yyyy}", rw["DPIDCREATEDT"]),
                          CDPIDCREATEDBY = bllBase.String(rw["DPIDCREATEDBY"], true),
                          CTEAMLEADER = bllBase.String(rw["TEAMLEADER"], true),
                          CINTRODUCERCODE = bllBase.String(rw["INTRODUCERCODE"], true),
                          CRELATIONSHIPCODE = bllBase.String(rw["RELATIONSHIPCODE"], true),
                          CDEALERCODE = bllBase.String(rw["DEALERCODE"], true),
                          CTERMINALCODE = bllBase.String(rw["TERMINALCODE"], true),
                          CBRANCHCODE = bllBase.String(rw["BRANCH_CODE"], true),
                          CFAMILYCODE = bllBase.String(rw["FAMILYCODE"], true),
                          CSUBFAMILY = bllBase.String(rw["SUBFAMILYCODE"], true)
                          ,
                          CROCODE = dt.Columns.Contains("CROCODE") ? bllBase.String(rw["CROCODE"], true) ?? "" : "",
                          CZOCODE = dt.Columns.Contains("CZOCODE") ? bllBase.String(rw["CZOCODE"], true) ?? "" : "",
                          CRONAME = dt.Columns.Contains("CRONAME") ? bllBase.String(rw["CRONAME"], true) ?? "" : "",
                          CZONAME = dt.Columns.Contains("CZONAME") ? bllBase.String(rw["CZONAME"], true) ?? "" : "",
                          CBRANCHNAME = dt.Columns.Contains("BRANCH_NAME") ? bllBase.String(rw["BRANCH_NAME"], true) ?? "" : "",
                          CFAMILY = dt.Columns.Contains("CFAMILY") ? bllBase.String(rw["CFAMILY"], true) ?? "" : "",
                          CSUBFAMILYNAME = dt.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(rw["CSUBFAMILYNAME"], true) ?? "" : "",
                          CTEAMLEADERNAME = dt.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(rw["CTEAMLEADERNAME"], true) ?? "" : "",
                          CINTRODUCERNAME = dt.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(rw["CINTRODUCERNAME"], true) ?? "" : "",
                          CRELATIONSHIPNAME = dt.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(rw["CRELATIONSHIPNAME"], true) ?? "" : "",
                          CDEALERNAME = dt.Columns.Contains("CDEALERNAME") ? bllBase.String(rw["CDEALERNAME"], true) ?? "" : "",
                          Cnationalheadcode = dt.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(rw["CNATIONALHEADCODE"], true) : "",
                          Cnationalheadname = dt.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(rw["CNATIONALHEADNAME"], true) : "",
                          Cregionalheadcode = dt.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(rw["CREGIONALHEADCODE"], true) : "",
                          Cregionalheadname = dt.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(rw["CREGIONALHEADNAME"], true) : "",
                          Cregionalmanagercode = dt.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(rw["CREGIONALMANAGERCODE"], true) : "",
                          Cregionalmanagername = dt.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(rw["CREGIONALMANAGERNAME"], true) : "",
                          Careamanagercode = dt.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(rw["CAREAMANAGERCODE"], true) : "",
                          Careamanagername = dt.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(rw["CAREAMANAGERNAME"], true) : "",
                          Cbranchmanagercode = dt.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(rw["CBRANCHMANAGERCODE"], true) : "",
                          Cbranchmanagername = dt.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(rw["CBRANCHMANAGERNAME"], true) : "",
                          Cclusterheadcode = dt.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(rw["CCLUSTERHEADCODE"], true) : "",
                          Cclusterheadname = dt.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(rw["CCLUSTERHEADNAME"], true) : "",
                          Cteammanagercode = dt.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(rw["CTEAMMANAGERCODE"], true) : "",
                          Cteammanagername = dt.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(rw["CTEAMMANAGERNAME"], true) : ""
                        }).ToList();
      }
      finally
      {
      }

      // Returns one object per DataRow in table order; an empty table gives an empty list.
      return lstUserCodes;
    }

    /// <summary>
    /// Maps account-status rows to APDetailsVer. Every field goes through BLLConverter.GetString,
    /// given the row and the column name. The segment column name comes from the string table
    /// rather than a literal.
    /// </summary>
    private List<APDetailsVer> fnApDetailsToConvert(DataTable dt)
    {
      List<APDetailsVer> lstUserCodes = new List<APDetailsVer>();
      try
      {
        lstUserCodes = (from DataRow rw in dt.Rows
                        select new APDetailsVer()
                        {
                          // The column names here are fixed, such as CLIENTCODE, EXCHANGE and
                          // APREGISTRATIONNO. The DAL result for this option has to use these
                          // exact names for the fields to be filled.
                          CCLIENTCODE = BLLConverter.GetString(rw, "CLIENTCODE"),
                          CCLIENTNAME = BLLConverter.GetString(rw, "CLIENTNAME"),
                          CEXCHANGE = BLLConverter.GetString(rw, "EXCHANGE"),
                          CSEGMENT = BLLConverter.GetString(rw, Reports.StringTable.Get(306270)),
                          CCLIENTACTIVESTATUS = BLLConverter.GetString(rw, "ACCOUNTACTIVESTATUS"),
                          CBRANCHCODE = BLLConverter.GetString(rw, "BRANCH_CODE"),
                          CBRANCHACTIVESTATUS = BLLConverter.GetString(rw, "BRANCHACTIVESTATUS"),
                          CAPREGISTRATIONNO = BLLConverter.GetString(rw, "APREGISTRATIONNO")

                        }).ToList();

      }
      finally
      {
      }

      // Returns one APDetailsVer per row, in the order the DAL returned them.
      return lstUserCodes;
    }

    /// <summary>
    /// Maps the PAN report rows. It follows the same pattern as the DP id mapping, with PANDETAILS
    /// and TERMINALCODE as required columns and SUBCODE optional. The optional fields turn null
    /// into "" only in the first group, not in the management-hierarchy group.
    /// </summary>
    private List<LienFundSC> fnPanToConvert(DataTable dt)
    {
      List<LienFundSC> lstUserCodes = new List<LienFundSC>();
      try
      {
        lstUserCodes = (from DataRow rw in dt.Rows
                        select new LienFundSC()
                        {
                          // CLIENTCODE through DEALERCODE are read without a column check, so a
                          // result set without any one of them makes the conversion throw.
                          CCLIENTCODE = bllBase.String(rw["CLIENTCODE"], true),
                          CCLIENTNAME = bllBase.String(rw["CLIENTNAME"], true),
                          CTERMINALCODE = bllBase.String(rw["TERMINALCODE"], true),
                          CPANDETAILS = bllBase.String(rw["PANDETAILS"], true),
                          CBRANCHCODE = bllBase.String(rw["BRANCH_CODE"], true),
                          CFAMILYCODE = bllBase.String(rw["FAMILYCODE"], true),
                          CSUBFAMILY = bllBase.String(rw["SUBFAMILYCODE"], true),
                          CTEAMLEADER = bllBase.String(rw["TEAMLEADER"], true),
                          CINTRODUCERCODE = bllBase.String(rw["INTRODUCERCODE"], true),
                          CRELATIONSHIPCODE = bllBase.String(rw["RELATIONSHIPCODE"], true),
                          CDEALERCODE = bllBase.String(rw["DEALERCODE"], true),
                          CSUBCODE = dt.Columns.Contains("SUBCODE") ? bllBase.String(rw["SUBCODE"], true) ?? "" : "",
                          CROCODE = dt.Columns.Contains("CROCODE") ? bllBase.String(rw["CROCODE"], true) ?? "" : "",
                          CZOCODE = dt.Columns.Contains("CZOCODE") ? bllBase.String(rw["CZOCODE"], true) ?? "" : "",
                          CRONAME = dt.Columns.Contains("CRONAME") ? bllBase.String(rw["CRONAME"], true) ?? "" : "",
                          CZONAME = dt.Columns.Contains("CZONAME") ? bllBase.String(rw["CZONAME"], true) ?? "" : "",
                          CBRANCHNAME = dt.Columns.Contains("BRANCH_NAME") ? bllBase.String(rw["BRANCH_NAME"], true) ?? "" : "",
                          CFAMILY = dt.Columns.Contains("CFAMILY") ? bllBase.String(rw["CFAMILY"], true) ?? "" : "",
                          CSUBFAMILYNAME = dt.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(rw["CSUBFAMILYNAME"], true) ?? "" : "",
                          CTEAMLEADERNAME = dt.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(rw["CTEAMLEADERNAME"], true) ?? "" : "",
                          CINTRODUCERNAME = dt.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(rw["CINTRODUCERNAME"], true) ?? "" : "",
                          CRELATIONSHIPNAME = dt.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(rw["CRELATIONSHIPNAME"], true) ?? "" : "",
                          CDEALERNAME = dt.Columns.Contains("CDEALERNAME") ? bllBase.String(rw["CDEALERNAME"], true) ?? "" : "",
                          Cnationalheadcode = dt.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(rw["CNATIONALHEADCODE"], true) : "",
                          Cnationalheadname = dt.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(rw["CNATIONALHEADNAME"], true) : "",
                          Cregionalheadcode = dt.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(rw["CREGIONALHEADCODE"], true) : "",
                          Cregionalheadname = dt.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(rw["CREGIONALHEADNAME"], true) : "",
                          Cregionalmanagercode = dt.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(rw["CREGIONALMANAGERCODE"], true) : "",
                          Cregionalmanagername = dt.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(rw["CREGIONALMANAGERNAME"], true) : "",
                          Careamanagercode = dt.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(rw["CAREAMANAGERCODE"], true) : "",
                          Careamanagername = dt.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(rw["CAREAMANAGERNAME"], true) : "",
                          Cbranchmanagercode = dt.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(rw["CBRANCHMANAGERCODE"], true) : "",
                          Cbranchmanagername = dt.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(rw["CBRANCHMANAGERNAME"], true) : "",
                          Cclusterheadcode = dt.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(rw["CCLUSTERHEADCODE"], true) : "",
                          Cclusterheadname = dt.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(rw["CCLUSTERHEADNAME"], true) : "",
                          Cteammanagercode = dt.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(rw["CTEAMMANAGERCODE"], true) : "",
                          Cteammanagername = dt.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(rw["CTEAMMANAGERNAME"], true) : ""
                        }).ToList();
      }
      finally
      {
      }

      // Returns one object per row; ordering is whatever the DAL supplied, since neither export
      // path sorts this option.
      return lstUserCodes;
    }

    /// <summary>
    /// Maps the inactive-client rows. When maskContacts is true, the email and mobile values are
    /// copied raw. When it is false, they go through bllBase.MaskEmailId and
    /// bllBase.MaskMobileNumber with the arguments 1 and 2. Branch, RO/ZO, subcode and termcode
    /// columns are required here. Family, dealer and hierarchy names are optional and default to
    /// "".
    /// </summary>
    private List<LienFundSC> fnInactiveToConvert(DataTable dt, Boolean maskContacts)
    {
      List<LienFundSC> lstUserCodes = new List<LienFundSC>();
      try
      {
        // The segment column name is looked up in the string table for each row, so it must match
        // the column the DAL returns for this option.
        lstUserCodes = (from DataRow rw in dt.Rows
                        select new LienFundSC()
                        {
                          // DMINDATE and DMAXDATE are parsed and reformatted as dd-MM-yyyy only
                          // when bllBase.String returns a non-empty value. Otherwise that value is
                          // passed through unchanged, so a blank date does not reach
                          // Convert.ToDateTime. A non-empty value still has to parse under the
                          // current culture.
                          CCLIENTCODE = bllBase.String(rw["CLIENTCODE"], true),
                          CCLIENTNAME = bllBase.String(rw["CLIENTNAME"], true),
                          CSEGMENT = bllBase.String(rw[Reports.StringTable.Get(306270)], true)
                          ,
                          DMINDATE = !string.IsNullOrEmpty(bllBase.String(rw["DMINDATE"], true)) ?
                                 Convert.ToDateTime(bllBase.String(rw["DMINDATE"], true)).ToString("dd-MM-yyyy") : bllBase.String(rw["DMINDATE"], true)
                          ,
                          DMAXDATE = !string.IsNullOrEmpty(bllBase.String(rw["DMAXDATE"], true)) ?
                                 Convert.ToDateTime(bllBase.String(rw["DMAXDATE"], true)).ToString("dd-MM-yyyy") : bllBase.String(rw["DMAXDATE"], true)
                          ,
                          CBRANCHCODE = bllBase.String(rw["BRANCH_CODE"], true),
                          NTRADEDAYS = bllBase.Int64(rw["Ntradedays"]),
                          CFAMILYCODE = bllBase.String(rw["FAMILYCODE"], true),
                          CSUBFAMILY = bllBase.String(rw["SUBFAMILYCODE"], true),
                          CTEAMLEADER = bllBase.String(rw["TEAMLEADER"], true),
                          CINTRODUCERCODE = bllBase.String(rw["INTRODUCERCODE"], true),
                          CRELATIONSHIPCODE = bllBase.String(rw["RELATIONSHIPCODE"], true),
                          CDEALERCODE = bllBase.String(rw["DEALERCODE"], true),
                          CEMAIL = maskContacts ? bllBase.String(rw["EMAILID"], true) : bllBase.MaskEmailId(bllBase.String(rw["EMAILID"], true)),
                          CMOBILENO = maskContacts ? bllBase.String(rw["MOBILE_NO"], true) : bllBase.MaskMobileNumber(bllBase.String(rw["MOBILE_NO"], true), 1, 2),
                          CBRANCHNAME = bllBase.String(rw["BRANCH_NAME"], true),
                          CROCODE = bllBase.String(rw["ROCODE"], true),
                          CRONAME = bllBase.String(rw["RONAME"], true),
                          CZOCODE = bllBase.String(rw["ZOCODE"], true),
                          CZONAME = bllBase.String(rw["ZONAME"], true),
                          CSUBCODE = bllBase.String(rw["SUBCODE"], true),
                          CTERMCODE = bllBase.String(rw["TERMCODE"], true)
                          ,
                          CFAMILY = dt.Columns.Contains("CFAMILY") ? bllBase.String(rw["CFAMILY"], true) : "",
                          CSUBFAMILYNAME = dt.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(rw["CSUBFAMILYNAME"], true) : "",
                          CDEALERNAME = dt.Columns.Contains("CDEALERNAME") ? bllBase.String(rw["CDEALERNAME"], true) : "",
                          CTEAMLEADERNAME = dt.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(rw["CTEAMLEADERNAME"], true) : "",
                          CINTRODUCERNAME = dt.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(rw["CINTRODUCERNAME"], true) : "",
                          CRELATIONSHIPNAME = dt.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(rw["CRELATIONSHIPNAME"], true) : "",
                          Cnationalheadcode = dt.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(rw["CNATIONALHEADCODE"], true) : "",
                          Cnationalheadname = dt.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(rw["CNATIONALHEADNAME"], true) : "",
                          Cregionalheadcode = dt.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(rw["CREGIONALHEADCODE"], true) : "",
                          Cregionalheadname = dt.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(rw["CREGIONALHEADNAME"], true) : "",
                          Cregionalmanagercode = dt.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(rw["CREGIONALMANAGERCODE"], true) : "",
                          Cregionalmanagername = dt.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(rw["CREGIONALMANAGERNAME"], true) : "",
                          Careamanagercode = dt.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(rw["CAREAMANAGERCODE"], true) : "",
                          Careamanagername = dt.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(rw["CAREAMANAGERNAME"], true) : "",
                          Cbranchmanagercode = dt.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(rw["CBRANCHMANAGERCODE"], true) : "",
                          Cbranchmanagername = dt.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(rw["CBRANCHMANAGERNAME"], true) : "",
                          Cclusterheadcode = dt.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(rw["CCLUSTERHEADCODE"], true) : "",
                          Cclusterheadname = dt.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(rw["CCLUSTERHEADNAME"], true) : "",
                          Cteammanagercode = dt.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(rw["CTEAMMANAGERCODE"], true) : "",
                          Cteammanagername = dt.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(rw["CTEAMMANAGERNAME"], true) : ""
                        }).ToList();
      }
      finally
      {
      }

      // Returns one LienFundSC per inactive-client row with the masking choice applied the same
      // way to every row.
      return lstUserCodes;
    }

    /// <summary>
    /// Maps trade rows in which each core column name comes from a string-table entry. Every value
    /// is read without a column check, so all those columns must exist. The CREC_ and CGIV_ column
    /// groups are optional, are read through StringWithoutTrim, and fall back to "".
    /// </summary>
    private List<LienFundSC> fnTradeToConvert(DataTable dt)
    {
      List<LienFundSC> lstUserCodes = new List<LienFundSC>();
      try
      {
        lstUserCodes = (from DataRow rw in dt.Rows
                        select new LienFundSC()
                        {
                          // Quantities, rates and strike price go through bllBase.Double, and the
                          // rest go through bllBase.String, with the same column-name lookup on
                          // every row.
                          CTRADENUMBER = bllBase.String(rw[Reports.StringTable.Get(213756)], true),
                          CSCRIPCODE = bllBase.String(rw[Reports.StringTable.Get(204161)], true),
                          CSCRIPNAME = bllBase.String(rw[Reports.StringTable.Get(204140)], true),
                          NSTRIKEPRICE = bllBase.Double(rw[Reports.StringTable.Get(207370)]),
                          COPTIONTYPE = bllBase.String(rw[Reports.StringTable.Get(207420)], true),
                          CBOUGHTCODE = bllBase.String(rw[Reports.StringTable.Get(1378131)], true),
                          CSOLDCODE = bllBase.String(rw[Reports.StringTable.Get(1378154)], true),
                          NBUYQUANTITY = bllBase.Double(rw[Reports.StringTable.Get(292561)]),
                          NBUYMARKETRATE = bllBase.Double(rw[Reports.StringTable.Get(1378173)]),
                          CBOUGHTNAME = bllBase.String(rw[Reports.StringTable.Get(1378202)], true),
                          CSOLDNAME = bllBase.String(rw[Reports.StringTable.Get(1378225)], true),
                          CEXCHCODE = bllBase.String(rw[Reports.StringTable.Get(204031)], true),
                          CBOOKTYPE = bllBase.String(rw[Reports.StringTable.Get(204071)], true),
                          NVALLAN = bllBase.String(rw[Reports.StringTable.Get(205014)], true),
                          DSOLDDATE = Convert.ToDateTime(bllBase.String(rw[Reports.StringTable.Get(1378244)], true)).ToString("dd-MM-yyyy"),
                          NSELLQUANTITY = bllBase.Double(rw[Reports.StringTable.Get(292615)]),
                          CBOUGHTBRANCHCODE = bllBase.String(rw[Reports.StringTable.Get(1378263)], true),
                          CBOUGHTDEALERCODE = bllBase.String(rw[Reports.StringTable.Get(1378290)], true),
                          CBOUGHTFAMILY = bllBase.String(rw[Reports.StringTable.Get(1378325)], true),
                          CBOUGHTINTRODUCERCODE = bllBase.String(rw[Reports.StringTable.Get(1378352)], true),
                          CBOUGHTRELATIONSHIPCODE = bllBase.String(rw[Reports.StringTable.Get(1378395)], true),
                          CBOUGHTSUBCODE = bllBase.String(rw[Reports.StringTable.Get(1378442)], true),
                          CBOUGHTSUBFAMILY = bllBase.String(rw[Reports.StringTable.Get(1378471)], true),
                          CBOUGHTTEAMLEADER = bllBase.String(rw[Reports.StringTable.Get(1378504)], true),
                          CBOUGHTTERMCODE = bllBase.String(rw[Reports.StringTable.Get(1378539)], true),
                          CSALEBRANCHCODE = bllBase.String(rw[Reports.StringTable.Get(1378570)], true),
                          CBGCOLOR = bllBase.String(rw[Reports.StringTable.Get(1378263)], true).Equals(bllBase.String(rw[Reports.StringTable.Get(1378570)], true)) ? Reports.StringTable.Get(14870) : Reports.StringTable.Get(220993),
                          CSOLDDEALERCODE = bllBase.String(rw[Reports.StringTable.Get(1378601)], true),
                          CSOLDFAMILY = bllBase.String(rw[Reports.StringTable.Get(1378632)], true),
                          CSOLDINTRODUCERCODE = bllBase.String(rw[Reports.StringTable.Get(1378655)], true),
                          CSOLDRELATIONSHIPCODE = bllBase.String(rw[Reports.StringTable.Get(1378694)], true),
                          CSOLDSUBCODE = bllBase.String(rw[Reports.StringTable.Get(1378737)], true),
                          CSOLDSUBFAMILY = bllBase.String(rw[Reports.StringTable.Get(1378762)], true),
                          CSOLDTEAMLEADER = bllBase.String(rw[Reports.StringTable.Get(1378791)], true),
                          CSOLDTERMCODE = bllBase.String(rw[Reports.StringTable.Get(1378822)], true),
                          CRECfamilyname = dt.Columns.Contains("CREC_FAMILYNAME") ? bllBase.StringWithoutTrim(rw["CREC_FAMILYNAME"], true) : "",
                          CRECsubfamilyname = dt.Columns.Contains("CREC_SUBFAMILYNAME") ? bllBase.StringWithoutTrim(rw["CREC_SUBFAMILYNAME"], true) : "",
                          CRECdealername = dt.Columns.Contains("CREC_DEALERNAME") ? bllBase.StringWithoutTrim(rw["CREC_DEALERNAME"], true) : "",
                          CRECteamleadername = dt.Columns.Contains("CREC_TEAMLEADERNAME") ? bllBase.StringWithoutTrim(rw["CREC_TEAMLEADERNAME"], true) : "",
                          CRECintroducername = dt.Columns.Contains("CREC_INTRODUCERNAME") ? bllBase.StringWithoutTrim(rw["CREC_INTRODUCERNAME"], true) : "",
                          CRECrelationshipname = dt.Columns.Contains("CREC_RELATIONSHIPNAME") ? bllBase.StringWithoutTrim(rw["CREC_RELATIONSHIPNAME"], true) : "",
                          CRECnationalheadcode = dt.Columns.Contains("CREC_NATIONALHEADCODE") ? bllBase.StringWithoutTrim(rw["CREC_NATIONALHEADCODE"], true) : "",
                          CRECnationalheadname = dt.Columns.Contains("CREC_NATIONALHEADNAME") ? bllBase.StringWithoutTrim(rw["CREC_NATIONALHEADNAME"], true) : "",
                          CRECregionalheadcode = dt.Columns.Contains("CREC_REGIONALHEADCODE") ? bllBase.StringWithoutTrim(rw["CREC_REGIONALHEADCODE"], true) : "",
                          CRECregionalheadname = dt.Columns.Contains("CREC_REGIONALHEADNAME") ? bllBase.StringWithoutTrim(rw["CREC_REGIONALHEADNAME"], true) : "",
                          CRECregionalmanagercode = dt.Columns.Contains("CREC_REGIONALMANAGERCODE") ? bllBase.StringWithoutTrim(rw["CREC_REGIONALMANAGERCODE"], true) : "",
                          CRECregionalmanagername = dt.Columns.Contains("CREC_REGIONALMANAGERNAME") ? bllBase.StringWithoutTrim(rw["CREC_REGIONALMANAGERNAME"], true) : "",
                          CRECareamanagercode = dt.Columns.Contains("CREC_AREAMANAGERCODE") ? bllBase.StringWithoutTrim(rw["CREC_AREAMANAGERCODE"], true) : "",
                          CRECareamanagername = dt.Columns.Contains("CREC_AREAMANAGERNAME") ? bllBase.StringWithoutTrim(rw["CREC_AREAMANAGERNAME"], true) : "",
                          CRECbranchmanagercode = dt.Columns.Contains("CREC_BRANCHMANAGERCODE") ? bllBase.StringWithoutTrim(rw["CREC_BRANCHMANAGERCODE"], true) : "",
                          CRECbranchmanagername = dt.Columns.Contains("CREC_BRANCHMANAGERNAME") ? bllBase.StringWithoutTrim(rw["CREC_BRANCHMANAGERNAME"], true) : "",
                          CRECclusterheadcode = dt.Columns.Contains("CREC_CLUSTERHEADCODE") ? bllBase.StringWithoutTrim(rw["CREC_CLUSTERHEADCODE"], true) : "",
                          CRECclusterheadname = dt.Columns.Contains("CREC_CLUSTERHEADNAME") ? bllBase.StringWithoutTrim(rw["CREC_CLUSTERHEADNAME"], true) : "",
                          CRECteammanagercode = dt.Columns.Contains("CREC_TEAMMANAGERCODE") ? bllBase.StringWithoutTrim(rw["CREC_TEAMMANAGERCODE"], true) : "",
                          CRECteammanagername = dt.Columns.Contains("CREC_TEAMMANAGERNAME") ? bllBase.StringWithoutTrim(rw["CREC_TEAMMANAGERNAME"], true) : "",
                          CRECbranchname = dt.Columns.Contains("CREC_BRANCHNAME") ? bllBase.StringWithoutTrim(rw["CREC_BRANCHNAME"], true) : "",
                          CRECROCODE = dt.Columns.Contains("CREC_ROCODE") ? bllBase.StringWithoutTrim(rw["CREC_ROCODE"], true) : "",
                          CRECZOCODE = dt.Columns.Contains("CREC_ZOCODE") ? bllBase.StringWithoutTrim(rw["CREC_ZOCODE"], true) : "",
                          CRECRONAME = dt.Columns.Contains("CREC_RONAME") ? bllBase.StringWithoutTrim(rw["CREC_RONAME"], true) : "",
                          CRECZONAME = dt.Columns.Contains("CREC_ZONAME") ? bllBase.StringWithoutTrim(rw["CREC_ZONAME"], true) : "",
                          CGIVfamilyname = dt.Columns.Contains("CGIV_FAMILYNAME") ? bllBase.StringWithoutTrim(rw["CGIV_FAMILYNAME"], true) : "",
                          CGIVsubfamilyname = dt.Columns.Contains("CGIV_SUBFAMILYNAME") ? bllBase.StringWithoutTrim(rw["CGIV_SUBFAMILYNAME"], true) : "",
                          CGIVdealername = dt.Columns.Contains("CGIV_DEALERNAME") ? bllBase.StringWithoutTrim(rw["CGIV_DEALERNAME"], true) : "",
                          CGIVteamleadername = dt.Columns.Contains("CGIV_TEAMLEADERNAME") ? bllBase.StringWithoutTrim(rw["CGIV_TEAMLEADERNAME"], true) : "",
                          CGIVintroducername = dt.Columns.Contains("CGIV_INTRODUCERNAME") ? bllBase.StringWithoutTrim(rw["CGIV_INTRODUCERNAME"], true) : "",
                          CGIVrelationshipname = dt.Columns.Contains("CGIV_RELATIONSHIPNAME") ? bllBase.StringWithoutTrim(rw["CGIV_RELATIONSHIPNAME"], true) : "",
                          CGIVnationalheadcode = dt.Columns.Contains("CGIV_NATIONALHEADCODE") ? bllBase.StringWithoutTrim(rw["CGIV_NATIONALHEADCODE"], true) : "",
                          CGIVnationalheadname = dt.Columns.Contains("CGIV_NATIONALHEADNAME") ? bllBase.StringWithoutTrim(rw["CGIV_NATIONALHEADNAME"], true) : "",
                          CGIVregionalheadcode = dt.Columns.Contains("CGIV_REGIONALHEADCODE") ? bllBase.StringWithoutTrim(rw["CGIV_REGIONALHEADCODE"], true) : "",
                          CGIVregionalheadname = dt.Columns.Contains("CGIV_REGIONALHEADNAME") ? bllBase.StringWithoutTrim(rw["CGIV_REGIONALHEADNAME"], true) : "",
                          CGIVregionalmanagercode = dt.Columns.Contains("CGIV_REGIONALMANAGERCODE") ? bllBase.StringWithoutTrim(rw["CGIV_REGIONALMANAGERCODE"], true) : "",
                          CGIVregionalmanagername = dt.Columns.Contains("CGIV_REGIONALMANAGERNAME") ? bllBase.StringWithoutTrim(rw["CGIV_REGIONALMANAGERNAME"], true) : "",
                          CGIVareamanagercode = dt.Columns.Contains("CGIV_AREAMANAGERCODE") ? bllBase.StringWithoutTrim(rw["CGIV_AREAMANAGERCODE"], true) : "",
                          CGIVareamanagername = dt.Columns.Contains("CGIV_AREAMANAGERNAME") ? bllBase.StringWithoutTrim(rw["CGIV_AREAMANAGERNAME"], true) : "",
                          CGIVbranchmanagercode = dt.Columns.Contains("CGIV_BRANCHMANAGERCODE") ? bllBase.StringWithoutTrim(rw["CGIV_BRANCHMANAGERCODE"], true) : "",
                          CGIVbranchmanagername = dt.Columns.Contains("CGIV_BRANCHMANAGERNAME") ? bllBase.StringWithoutTrim(rw["CGIV_BRANCHMANAGERNAME"], true) : "",
                          CGIVclusterheadcode = dt.Columns.Contains("CGIV_CLUSTERHEADCODE") ? bllBase.StringWithoutTrim(rw["CGIV_CLUSTERHEADCODE"], true) : "",
                          CGIVclusterheadname = dt.Columns.Contains("CGIV_CLUSTERHEADNAME") ? bllBase.StringWithoutTrim(rw["CGIV_CLUSTERHEADNAME"], true) : "",
                          CGIVteammanagercode = dt.Columns.Contains("CGIV_TEAMMANAGERCODE") ? bllBase.StringWithoutTrim(rw["CGIV_TEAMMANAGERCODE"], true) : "",
                          CGIVteammanagername = dt.Columns.Contains("CGIV_TEAMMANAGERNAME") ? bllBase.StringWithoutTrim(rw["CGIV_TEAMMANAGERNAME"], true) : "",
                          CGIVbranchname = dt.Columns.Contains("CGIV_BRANCHNAME") ? bllBase.StringWithoutTrim(rw["CGIV_BRANCHNAME"], true) : "",
                          CGIVROCODE = dt.Columns.Contains("CGIV_ROCODE") ? bllBase.StringWithoutTrim(rw["CGIV_ROCODE"], true) : "",
                          CGIVZOCODE = dt.Columns.Contains("CGIV_ZOCODE") ? bllBase.StringWithoutTrim(rw["CGIV_ZOCODE"], true) : "",
                          CGIVRONAME = dt.Columns.Contains("CGIV_RONAME") ? bllBase.StringWithoutTrim(rw["CGIV_RONAME"], true) : "",
                          CGIVZONAME = dt.Columns.Contains("CGIV_ZONAME") ? bllBase.StringWithoutTrim(rw["CGIV_ZONAME"], true) : ""
                        }).ToList();
      }
      finally
      {
      }

      // Returns the mapped trades in fetched order; getLienFundTransfer compresses them unsorted.
      return lstUserCodes;
    }

    /// <summary>
    /// Maps the main lien fund rows used by the "LienFundPdf/Csv" option. Unlike the other mappers,
    /// it reads ROCODE, RONAME, ZOCODE and ZONAME without a column check. The branch code and
    /// family code columns are named through string-table entries. Amounts such as REQUIREDAMT and
    /// FREEBAL go through bllBase.Double.
    /// </summary>
    private List<LienFundSC> fnDataTableToConvert(DataTable dt)
    {
      List<LienFundSC> lstUserCodes = new List<LienFundSC>();
      try
      {
        lstUserCodes = (from DataRow rw in dt.Rows
                        select new LienFundSC()
                        {
                          // TRDATE is converted from the raw cell before any bllBase helper is
                          // applied. A DBNull cell makes Convert.ToDateTime throw, so every row
                          // needs a transaction date, and the text is then formatted as
                          // dd-MM-yyyy.
                          TRDATE = bllBase.String(Convert.ToDateTime(rw["TRDATE"]).ToString("dd-MM-yyyy"), true),
                          TRNUMBER = bllBase.Double(rw["TRNUMBER"]),
                          CLIENTCODE = bllBase.String(rw["CLIENTCODE"], true),
                          CLIENTNAME = bllBase.String(rw["CLIENTNAME"], true),
                          BANKCODE = bllBase.String(rw["BANKCODE"], true),
                          BANKNAME = bllBase.String(rw["BANKNAME"], true),
                          BANKBRANCH = bllBase.String(rw["BANKBRANCH"], true),
                          ACCNUMBER = bllBase.String(rw["ACCNUMBER"], true),
                          REQUIREDAMT = bllBase.Double(rw["REQUIREDAMT"]),
                          FREEBAL = bllBase.Double(rw["FREEBAL"]),
                          PRODDESC = bllBase.String(rw["PRODUCTCODE"], true),
                          RESDESC = bllBase.String(rw["RESPONSECODE"], true),
                          CFAMILYCODE = bllBase.String(rw[Reports.StringTable.Get(193469)], true),
                          CSUBFAMILY = bllBase.String(rw["SUBFAMILYCODE"], true),
                          CTEAMLEADER = bllBase.String(rw["TEAMLEADER"], true),
                          CINTRODUCERCODE = bllBase.String(rw["INTRODUCERCODE"], true),
                          CRELATIONSHIPCODE = bllBase.String(rw["RELATIONSHIPCODE"], true),
                          CTERMCODE = bllBase.String(rw["TERMCODE"], true),
                          CDEALERCODE = bllBase.String(rw["DEALERCODE"], true),
                          CTERMINALCODE = bllBase.String(rw["TERMINALCODE"], true),
                          CROCODE = bllBase.String(rw["ROCODE"], true),
                          CRONAME = bllBase.String(rw["RONAME"], true),
                          CZOCODE = bllBase.String(rw["ZOCODE"], true),
                          CZONAME = bllBase.String(rw["ZONAME"], true),
                          CBRANCHCODE = dt.Columns.Contains(Reports.StringTable.Get(131578)) ? bllBase.String(rw[Reports.StringTable.Get(131578)], true) ?? "" : "",
                          CBRANCHNAME = dt.Columns.Contains("BRANCH_NAME") ? bllBase.String(rw["BRANCH_NAME"], true) ?? "" : "",
                          CFAMILY = dt.Columns.Contains("CFAMILY") ? bllBase.String(rw["CFAMILY"], true) ?? "" : "",
                          CSUBFAMILYNAME = dt.Columns.Contains("CSUBFAMILYNAME") ? bllBase.String(rw["CSUBFAMILYNAME"], true) ?? "" : "",
                          CTEAMLEADERNAME = dt.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(rw["CTEAMLEADERNAME"], true) ?? "" : "",
                          CINTRODUCERNAME = dt.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(rw["CINTRODUCERNAME"], true) ?? "" : "",
                          CRELATIONSHIPNAME = dt.Columns.Contains("CRELATIONSHIPNAME") ? bllBase.String(rw["CRELATIONSHIPNAME"], true) ?? "" : "",
                          CDEALERNAME = dt.Columns.Contains("CDEALERNAME") ? bllBase.String(rw["CDEALERNAME"], true) ?? "" : "",
                          Cnationalheadcode = dt.Columns.Contains("CNATIONALHEADCODE") ? bllBase.String(rw["CNATIONALHEADCODE"], true) : "",
                          Cnationalheadname = dt.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(rw["CNATIONALHEADNAME"], true) : "",
                          Cregionalheadcode = dt.Columns.Contains("CREGIONALHEADCODE") ? bllBase.String(rw["CREGIONALHEADCODE"], true) : "",
                          Cregionalheadname = dt.Columns.Contains("CREGIONALHEADNAME") ? bllBase.String(rw["CREGIONALHEADNAME"], true) : "",
                          Cregionalmanagercode = dt.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(rw["CREGIONALMANAGERCODE"], true) : "",
                          Cregionalmanagername = dt.Columns.Contains("CREGIONALMANAGERNAME") ? bllBase.String(rw["CREGIONALMANAGERNAME"], true) : "",
                          Careamanagercode = dt.Columns.Contains("CAREAMANAGERCODE") ? bllBase.String(rw["CAREAMANAGERCODE"], true) : "",
                          Careamanagername = dt.Columns.Contains("CAREAMANAGERNAME") ? bllBase.String(rw["CAREAMANAGERNAME"], true) : "",
                          Cbranchmanagercode = dt.Columns.Contains("CBRANCHMANAGERCODE") ? bllBase.String(rw["CBRANCHMANAGERCODE"], true) : "",
                          Cbranchmanagername = dt.Columns.Contains("CBRANCHMANAGERNAME") ? bllBase.String(rw["CBRANCHMANAGERNAME"], true) : "",
                          Cclusterheadcode = dt.Columns.Contains("CCLUSTERHEADCODE") ? bllBase.String(rw["CCLUSTERHEADCODE"], true) : "",
                          Cclusterheadname = dt.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(rw["CCLUSTERHEADNAME"], true) : "",
                          Cteammanagercode = dt.Columns.Contains("CTEAMMANAGERCODE") ? bllBase.String(rw["CTEAMMANAGERCODE"], true) : "",
                          Cteammanagername = dt.Columns.Contains("CTEAMMANAGERNAME") ? bllBase.String(rw["CTEAMMANAGERNAME"], true) : ""
                        }).ToList();
      }
      finally
      {
      }

      // This list is what getLienFundTransfer sorts by CLIENTCODE or CLIENTNAME, so those two
      // fields are the only ones the ordering depends on.
      return lstUserCodes;
    }
  }
}
