/*
 * Writes a fixed-width text report of the rows of a DataTable, grouped by broker, once per copy.
 * PrintBody does the work: it prints the heading, a header for the first broker and one line per
 * row. It starts a new page when the inherited counter lnPlineno reaches lnPgbreak. It prints a
 * new broker header when loBrokerId differs from the previous row's. Grouping depends on row
 * order, so a broker id that returns after a different one gets a second header.
 */
using System;
using Microsoft.VisualBasic;
using AldeRia.bll;
using AldeRia.Branch;
using System.ServiceModel;
using System.Data;
using DevExpress.XtraRichEdit;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Globalization;

public class DosOptionWriterBrokerage
{

  #region "Ledger"
  /// <summary>
  /// Inherits its page counters, output stream SW and print fields from DosPrinting; the user
  /// object is read only by GetRundate.
  /// </summary>
  public class Ledger : DosPrinting
  {
    Model.modUser CurrUserObj { get; set; }

    public Ledger(Model.modUser vCurrUserObj)
    { 
      CurrUserObj = vCurrUserObj; 
    }
  public void PrintBody(DataTable loDataTable)
  {
    string lpBrokerId, lpBrokerCode, lpBrokerUserCode, lpLine;

    // The page number stays 0 unless tnPageskip is 1 after SetPrintHeading, in which case it
    // becomes 1.
    lnPageno = 0;
    GetOptionSelect(false, "");
    GetRundate(CurrUserObj);

    // Each copy reprints the whole table under its own heading, with the line counter restarted at
    // 0.
    for (int i = 0; i <= tnTotcopies - 1; i++)
    {
      lnPlineno = 0;
      tnPageskip = 0;
      SetPrintHeading();
      if (tnPageskip == 1)
      {
        lnPlineno = 0;
        lnPageno = 1;
      }

      lpBrokerId = "";
      lpBrokerCode = "";
      lpBrokerUserCode = "";

      // Rows[0] is read before the loop only when the table has rows; the first broker's header
      // is printed once up front and the loop only prints a new header when the broker id changes.
      if (loDataTable.Rows.Count > 0)
      {
      lpBrokerId = loDataTable.Rows[0]["loBrokerId"].ToString().Trim();
      lpBrokerCode = loDataTable.Rows[0]["BrokerCode"].ToString().Trim();
      lpBrokerUserCode = loDataTable.Rows[0]["BrokerUserCode"].ToString().Trim();
      // The folio rate is rounded to a whole number and fitted to exactly 8 characters. For
      // example, 12.4 becomes "      12", 0 formats as an empty string and so gives 8 spaces, and
      // 123456789 is cut to "12345678".
      lpLine = "Broker Id : " + lpBrokerCode + "  (" + lpBrokerUserCode + "  ) Folio Rate : (" + ((Convert.ToDouble(loDataTable.Rows[0]["FolioRatzalriFen"]))).ToString("################", CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + ") Name : " + loDataTable.Rows[0]["Name"].ToString().Trim() + "";
      WritetoFile(lnSameLine, lpLine);

      lnPlineno = lnPlineno + 4;
      }

      foreach (DataRow dr in loDataTable.Rows)
      {
        llBottomconfirmation = false;
        if (!(lnPlineno < lnPgbreak))
        {
			PagebreakForSyveRa();
          lnPageno = lnPageno + 1;
          SetPrintHeading();
          lnPlineno = 0;
        }

        if (!(dr["loBrokerId"].ToString().Trim() == lpBrokerId))
        {
          if (!(lnPlineno < lnPgbreak))
          {
			 PagebreakForSyveRa();
            lnPageno = lnPageno + 1;
            SetPrintHeading();
            lnPlineno = 0;
          }

          lpBrokerId = dr["loBrokerId"].ToString().Trim();
          lpBrokerCode = System.Convert.ToString(dr["BrokerCode"]).Trim();
          lpBrokerUserCode = System.Convert.ToString(dr["BrokerUserCode"]).Trim();
          // The separator is 65 dashes (64 replaced asterisks plus one) followed by the header
          // text, and it adds 4 to the line count.
          lpLine = new string('*', 64).Replace("*","-") + "-Broker Id : " + lpBrokerCode + "  (" + lpBrokerUserCode + "  ) Folio Rate : (" + ((Convert.ToDouble(dr["FolioRatzalriFen"]))).ToString("################", CultureInfo.InvariantCulture).Trim().PadLeft(8).Substring(0, 8) + ") Name : " + dr["Name"].ToString().Trim() + "";
          WritetoFile(lnSameLine, lpLine);
          lnPlineno = lnPlineno + 4;
        }

        // Each numeric column is fixed at 12 characters; for example -45 with format
        // "############" prints as "         -45", and the market lot is padded or cut to exactly
        // 3 characters.
        lpLine = "|" + ((Convert.ToDouble(dr["flEntryCount32"]))).ToString("############", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "" + ((Convert.ToDouble(dr["flValue02"]))).ToString("############", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "" + ((Convert.ToDouble(dr["flValue05"]))).ToString("################", CultureInfo.InvariantCulture).Trim().PadLeft(12).Substring(0, 12) + "" + Convert.ToString(dr["flMarketLot"]).Trim().PadRight(3).Substring(0, 3) + "";
        WritetoFile(lnSameLine, lpLine);
        lnPlineno = lnPlineno + 1;

      }
      // After each copy, a closing rule of 131 dashes plus "!!!" is written with 1 instead of
      // lnSameLine.
      WritetoFile(1, (new string('-', 131)) + "!!!");
    }
    SW.Flush();
    SW.Close();

  }


  void SetPrintHeading()
  {
    // The heading text is fixed for every page and copy, and lcDateFrom is cleared before
    // GetHeading is called with width 128.
    lcReportnumber = "DOWBR001 ";
    lcReportHeading = "Option Writer Brokers Folio Summary ";
    lcDataHeading = "Exchange Name:                                                                        Date:   to  ";
    lcDateFrom = null;
    GetHeading(lcReportnumber, lcReportHeading, lcDataHeading, lcDateFrom, 128, true, true ,false, false);
 
  }
  
  void PagebreakForSyveRa()
  {
    lcPrintLine = lcCpi12 + lcCondensemode + "!!!";
    GetPageBreak(lcPrintLine, 131, true);
  }
  #endregion
}
}
