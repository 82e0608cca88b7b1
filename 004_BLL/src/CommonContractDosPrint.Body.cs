/*
 * Prints a contract ledger as text. PrintBody copies layout and contract settings from column 5 of
 * a settings table into fields of the Ledger class. Then, for each copy, it walks the contract
 * entries grouped by exchange, book type, settlement, trading code, contract number and
 * transaction type. Each trade is written as a ledger row through the shared writer SW, with
 * section, block, summary and report writers called at contract and page breaks, driven by the
 * counters lnPlineno and lnPageno. PrintEntities writes a given list of entries as rows. SW is
 * flushed and closed when printing ends or when a trade with contract number 0000000 is met.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model.MainReport;
using System.Text.RegularExpressions;
using System.IO;


public partial class CommonContractDosPrint
{

public partial class Ledger : DosPrinting
  {

    /// <summary>
    /// Reads rows 0 to 71 of column 5 in a fixed order, so the table needs at least 72 rows and 6
    /// columns. Any exception, such as a short table, an empty contract list or a non-numeric Int16
    /// row, lands in the catch block and is not rethrown.
    /// </summary>
    public void PrintBody(DataTable loDataTable, List<CpmmonContractEntity> listContractClientMaster
     ,DataSet dataSet,int tnGSTContract)
    {
      try
        {
        chktnGSTContract = tnGSTContract;
        GetRundate(CurrUserObj);
        // Row 0 feeds both PageCount and tnPagelength.
        PageCount = Convert.ToInt16(loDataTable.Rows[0][5]);
        tnPagelength=PageCount;
        // These three firm numbers call GetOptionSelect with true alone, and all other firms also
        // pass "HK". The same three firms get their own summary handling after each copy.
        if ((CurrUserObj.FirmNumber.ToString() == "934999") ||
            (CurrUserObj.FirmNumber.ToString() == "935020") ||
            CurrUserObj.FirmNumber.ToString() == "822821")
            this.GetOptionSelect(true);
        else
            this.GetOptionSelect(true,"HK");

        // Each Int16 row throws OverflowException outside -32768..32767, so a value such as 40000
        // stops the whole print.
        CopyCount = Convert.ToInt16(loDataTable.Rows[1][5]);
        RowIndex = Convert.ToInt16(loDataTable.Rows[2][5]);
        ColumnIndex = Convert.ToInt16(loDataTable.Rows[3][5]);
        LineCount = Convert.ToInt16(loDataTable.Rows[4][5]);
        PrintedPages = Convert.ToInt16(loDataTable.Rows[5][5]);
        TotalItems = Convert.ToInt16(loDataTable.Rows[6][5]);
        FirstPageNo = Convert.ToInt16(loDataTable.Rows[7][5]);
        LastPageNo = Convert.ToInt16(loDataTable.Rows[8][5]);
        ItemIndex = Convert.ToInt16(loDataTable.Rows[9][5]);
        GroupCount = Convert.ToInt16(loDataTable.Rows[10][5]);
        SectionIndex = Convert.ToInt16(loDataTable.Rows[11][5]);
        FontSize = Convert.ToInt16(loDataTable.Rows[12][5]);
        MarginLeft = Convert.ToInt16(loDataTable.Rows[13][5]);
        MarginTop = Convert.ToInt16(loDataTable.Rows[14][5]);
        MarginRight = Convert.ToInt16(loDataTable.Rows[15][5]);
        MarginBottom = Convert.ToInt16(loDataTable.Rows[16][5]);
        ColumnWidth = Convert.ToInt16(loDataTable.Rows[17][5]);
        LineSpacing = Convert.ToInt16(loDataTable.Rows[18][5]);
        PageLineLimit = Convert.ToInt16(loDataTable.Rows[19][5]);
        ReportMonth = Convert.ToInt16(loDataTable.Rows[20][5]);
        ContractCount = Convert.ToInt16(loDataTable.Rows[21][5]);
        SkipCount = Convert.ToInt16(loDataTable.Rows[22][5]);
        LeftOffset = Convert.ToInt16(loDataTable.Rows[23][5]);
        TopOffset = Convert.ToInt16(loDataTable.Rows[24][5]);
        PrintY = Convert.ToInt16(loDataTable.Rows[25][5]);
        PrintX = Convert.ToInt16(loDataTable.Rows[26][5]);
        Copies = Convert.ToInt16(loDataTable.Rows[27][5]);
        Quantity = Convert.ToInt16(loDataTable.Rows[28][5]);
        Sequence = Convert.ToInt16(loDataTable.Rows[29][5]);

        HeaderCode = Convert.ToString(loDataTable.Rows[30][5]);
        FooterRows = Convert.ToInt16(loDataTable.Rows[31][5]);
        HeaderRows = Convert.ToInt16(loDataTable.Rows[32][5]);
        DetailRows = Convert.ToInt16(loDataTable.Rows[33][5]);
        ContractNo = Convert.ToString(loDataTable.Rows[34][5]);
        CustomerName = Convert.ToString(loDataTable.Rows[35][5]);
        CustomerAddress = Convert.ToString(loDataTable.Rows[36][5]);
        CustomerPhone = Convert.ToString(loDataTable.Rows[37][5]);
        CustomerTaxNo = Convert.ToString(loDataTable.Rows[38][5]);
        SellerName = Convert.ToString(loDataTable.Rows[39][5]);
        SellerAddress = Convert.ToString(loDataTable.Rows[40][5]);
        SellerPhone = Convert.ToString(loDataTable.Rows[41][5]);
        ContractCode = Convert.ToString(loDataTable.Rows[42][5]);
        BankName = Convert.ToString(loDataTable.Rows[43][5]);
        BankAccount = Convert.ToString(loDataTable.Rows[44][5]);
        FooterCode = Convert.ToString(loDataTable.Rows[45][5]);
        ProjectAddress = Convert.ToString(loDataTable.Rows[46][5]);
        ContractSubject = Convert.ToString(loDataTable.Rows[47][5]);
        ContractRemark = Convert.ToString(loDataTable.Rows[48][5]);
        ContractStatus = Convert.ToInt16(loDataTable.Rows[49][5]);
        ItemName = Convert.ToString(loDataTable.Rows[50][5]);
        ItemSpec = Convert.ToString(loDataTable.Rows[51][5]);
        ItemUnit = Convert.ToString(loDataTable.Rows[52][5]);
        ItemRemark = Convert.ToString(loDataTable.Rows[53][5]);
        PaymentTerms = Convert.ToString(loDataTable.Rows[54][5]);
        DeliveryTerms = Convert.ToString(loDataTable.Rows[55][5]);
        DeliveryDays = Convert.ToInt16(loDataTable.Rows[56][5]);
        WarrantyMonths = Convert.ToInt16(loDataTable.Rows[57][5]);
        PenaltyDays = Convert.ToInt16(loDataTable.Rows[58][5]);
        SignPlace = Convert.ToString(loDataTable.Rows[59][5]);
        SignDate = Convert.ToString(loDataTable.Rows[60][5]);
        CustomerSigner = Convert.ToString(loDataTable.Rows[61][5]);
        SellerSigner = Convert.ToString(loDataTable.Rows[62][5]);
        TaxRate = Convert.ToInt16(loDataTable.Rows[63][5]);
        DiscountRate = Convert.ToInt16(loDataTable.Rows[64][5]);
        AttachmentName = Convert.ToString(loDataTable.Rows[65][5]);
        AttachmentNote = Convert.ToString(loDataTable.Rows[66][5]);
        WitnessName = Convert.ToString(loDataTable.Rows[67][5]);
        WitnessPhone = Convert.ToString(loDataTable.Rows[68][5]);
        PrintCopies = Convert.ToInt16(loDataTable.Rows[69][5]);
        PrintMode = Convert.ToInt16(loDataTable.Rows[70][5]);
        Footer = Convert.ToString(loDataTable.Rows[71][5]);

		// The file name is appended directly to this path, so the returned value is used as a
		// prefix.
		string  strPath = BLL.bllBase.getDownloadPath("", false);

        // Appends one line of asterisks per call, before any copy, creating Report.txt if it does
        // not exist.
        File.AppendAllText(strPath + "Report.txt",

          @"***********************************************" +  Environment.NewLine + "");

        // Runs tnTotcopies times, a count not set in this method. A count of zero or less prints
        // no copy, but the closing carriage return is still written.
        for ( int iCopyNo = 0 ; iCopyNo <= tnTotcopies - 1; iCopyNo++)
        {
          lnPlineno = 0;
          lnPageno = 1;
          tnPageskip = 0;
          if (tnPageskip == 1)
            {
            lnPlineno = 0;
            lnPageno = 1;
            }

          // Clearing Item42Name means the first trade of a copy cannot count as a contract change
          // in the page-break test.
          Item34Name = string.Empty;
          Item35Name = string.Empty;
          Item36Name = string.Empty;
          Item37Name = string.Empty;
          Item38Name = string.Empty;
          Item39Name = string.Empty;
          Item40Name = string.Empty;
          Item41Name = string.Empty;
          Item42Name = string.Empty;
          Item43Name = string.Empty;
          IsPrinted = false;

          // OrderBy is stable, so entries with equal trading codes keep their input order. An
          // empty list makes contractNo[0] throw.
          var  contractNo = listContractClientMaster.OrderBy(u=>u.TradingCode).ToList();

          // key1 comes from the first sorted entry, and grouping keeps first-appearance order, so
          // the first group matches it and opens no section. For contracts A, A, B, a section is
          // written only when B's group is reached.
          string key1 = String.Format("{0}-{1}-{2}-{3}-{4}", contractNo[0].Exchange.Trim(),contractNo[0].BookType.Trim(),contractNo[0].SettlementNumber,contractNo[0].TradingCode.Trim(),contractNo[0].ContractNumber.Trim());

          // TranType is part of the group key, so one contract with two transaction types yields
          // two groups.
          var grp =

            from cc in contractNo

                group cc by new
                  {
                    cc.Exchange, cc.BookType, cc.SettlementNumber,
                    cc.TradingCode, cc.ContractNumber, cc.TranType
                  }

              into g
                select g.Key;

          foreach (var grpMemb  in grp)
          {
            Ledger x = this;
            // Groups with a blank contract number skip the section check, but their trades are
            // still printed below.
            if (grpMemb.ContractNumber.Trim() != "")
            {
              // key2 leaves out TranType, so the second TranType group of the same contract does
              // not open a new section.
              string key2 = String.Format("{0}-{1}-{2}-{3}-{4}", grpMemb.Exchange.Trim(), grpMemb.BookType.Trim(), grpMemb.SettlementNumber,grpMemb.TradingCode.Trim(), grpMemb.ContractNumber.Trim());
 
              // Writes the section from the whole sorted list, resets the running amounts and
              // advances key1. IsPrinted makes the next trade write a header line.
              if (key1 != key2)
              {
                //grpMemb new contractNumber
                
                x.WriteContractSection(loDataTable, null,contractNo,dataSet);
                PaidAmount = 0;
                ReceivedAmount = 0;
                UnpaidAmount = 0;
                OverdueAmount = 0;
                key1 = String.Format("{0}-{1}-{2}-{3}-{4}", grpMemb.Exchange.Trim(), grpMemb.BookType.Trim(), grpMemb.SettlementNumber,grpMemb.TradingCode.Trim(), grpMemb.ContractNumber.Trim());
                IsPrinted = true;
              }

            }

            // Matches only ContractNumber and TranType, not exchange or trading code, and orders
            // by TradeTime. ReportList is rebuilt from the whole list for every group.
            ContractList = contractNo.Where(u => u.ContractNumber == grpMemb.ContractNumber && u.TranType == grpMemb.TranType).OrderBy(u=>u.TradeTime ).ToList();
            ReportList = contractNo.Where(HasContractNumber).ToList();

            // The last matching row wins, and no match leaves Item32Name from an earlier group.
            // With "#0.####", 12.50 gives "12.5", 0.123456 gives "0.1235" and 7 gives "7".
            for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
            {
              string ss = dataSet.Tables[0].Rows[i][0].ToString();
              if (ss.Trim() == grpMemb.TradingCode.Trim())
              {
                x.Item32Name = Convert.ToDouble(dataSet.Tables[0].Rows[i][1]).ToString("#0.####",CultureInfo.InvariantCulture);
              }
            }

            for (int i = 0; i < ContractList.Count; i++)
            {
              
              CpmmonContractEntity  rTrCday = ContractList[i];
              CurrentEntry = rTrCday;

              // The value chosen here is appended to the header lines written below.
              if (rTrCday.INSTITUTE) Item34Name = "0";
              else Item34Name = ( Align.Left);

              // This return leaves the whole method, not just this loop. Any remaining trades and
              // copies are not printed, and the final section and summary are skipped; the writer
              // is flushed and closed first.
              if (rTrCday.ContractNumber.Trim() == "0000000")
              {
                SW.Flush();
                SW.Close();
                return;
              }

              // Breaks when the line counter reaches PageLineLimit, e.g. at 60 with a limit of 60,
              // or when the contract number differs from a non-blank Item42Name.
              if (lnPlineno >= PageLineLimit || (rTrCday.ContractNumber != Item42Name && !string.IsNullOrWhiteSpace(Item42Name)))
              {
                // Only a contract change prints the summary and zeroes lnPageno; a plain page
                // overflow keeps the page number.
                if (rTrCday.ContractNumber != Item42Name)
                {
                  PrintContractSummary(loDataTable,ReportList,dataSet);
                  lnPageno = 0;
                }
                lnPlineno = 0;
                WriteContractBlock(loDataTable, rTrCday,dataSet);
                // lcPageno is held as text: null or empty counts as 0, so the first break gives
                // "1" and the next "2". It is not reset per copy in this method.
                lcPageno = ((string.IsNullOrEmpty(lcPageno) ? 0 : int.Parse(lcPageno)) + 1).ToString();
              }

              if (IsPrinted)
              {
                // PadLeft right-aligns "0" in CopyCount columns, e.g. "  0" for 3. The date is
                // formatted dd/MM/yy, and Item34Name follows it with no space.
                string wqw = "0".PadLeft(CopyCount) + " " + rTrCday.Exchange.ToString().Trim() + " " +
                             rTrCday.BookType.ToString().Trim() + " " +
                             rTrCday.SettlementNumber.ToString().Trim() + " " +
                             rTrCday.SettleDate.ToString("dd/MM/yy") + Item34Name;
                WritetoFile(1, wqw);
                // Cleared so the header line appears once per new section.
                IsPrinted = false;
              }


              // At the start of page 1 this writes general info, the title and the header line. It
              // then writes every entry sharing this contract number; that list includes the
              // current entry, which WriteLedgerRow below also writes.
              if ((lnPageno == 1) && (lnPlineno == 0))
              {
                PrintGenInfo( loDataTable,rTrCday,dataSet);

               WritetoFile(lnSameLine, Title);

                string wqwd = "0".PadLeft(CopyCount) + " " + rTrCday.Exchange.ToString().Trim() + " " +
                              rTrCday.BookType.ToString().Trim() + " " +
                              rTrCday.SettlementNumber.ToString().Trim() + " " +
                              rTrCday.SettleDate.ToString("dd/MM/yy") + Item34Name;
                
                WritetoFile(1, wqwd);

 // Matches trimmed contract numbers across the whole sorted list, ignoring TranType.
 PrintEntities(contractNo.Where(u => u.ContractNumber.Trim() == rTrCday.ContractNumber.Trim()).ToList(),loDataTable,dataSet);

              }

              WriteLedgerRow(rTrCday,loDataTable,dataSet);
            }

            // CurrentEntry holds the last trade of the group.
            if (ContractList.Count>0)
              PrintContractReport( loDataTable , CurrentEntry, listContractClientMaster,dataSet);
          }

        // Runs once per copy, after all groups, using the unsorted input list.
        WriteContractSection(loDataTable, null, listContractClientMaster,dataSet);
        
        // For these firms the summary prints only if Item42Name is non-blank, using the input
        // filtered by HasSameContractNumber. Other firms use the ReportList built for the last
        // group.
        if ( Convert.ToBoolean( CurrUserObj.FirmNumber.ToString() == "934999" || CurrUserObj.FirmNumber.ToString() == "935020" || CurrUserObj.FirmNumber.ToString() == "822821" ) )
        {
            if (!string.IsNullOrWhiteSpace(Item42Name))
              PrintContractSummary(loDataTable,listContractClientMaster.Where(HasSameContractNumber).ToList(),dataSet);
        }
        else
        {
            PrintContractSummary(loDataTable,ReportList,dataSet);
        }
        }

        // Written once after all copies; the line is a lone carriage-return character.
        this.WritetoFile(lnSameLine, string.Concat(new String(' ', 0), (char)13));
        SW.Flush();
        SW.Close();
    }
        catch (Exception ex)
        {
            // Stays 0 unless the pattern matches the stack trace at a position after its start.
            // The digits are taken from the first run of digits found six characters past the
            // marker.
            int currentLine = 0;

            if (Regex.IsMatch(ex.StackTrace, RegText.sTxtLine))
            {
                if (Regex.Match(ex.StackTrace, RegText.sTxtLine).Index > 0)
                {
                    string lineText = Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf(RegText.stxtLine, 0) + 6), @"\d+").Value;
                    int.TryParse(lineText, out currentLine);
                }
            }

            // GetCurrentMethod here yields the name of this method, PrintBody.
            string msg = "\n" +
                        ex.Message + Environment.NewLine
                        + "Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line No :" + currentLine.ToString();
        }
    }

  /// <summary>
  /// Writes each entry as a ledger row in list order; an empty list writes nothing.
  /// </summary>
  private void PrintEntities(List<CpmmonContractEntity> listContractClientMaster,
      DataTable loDataTable,
          DataSet dataSet)
  {
      foreach (var item  in listContractClientMaster)
      {
          WriteLedgerRow(item,loDataTable,dataSet);
      }
  }

}}
