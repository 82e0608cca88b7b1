/*
 * Reshapes a summary DataTable into a fixed fifteen-column layout and appends it, as text, to an
 * output file. It renames known source columns, adds empty output columns, drops every other
 * column and sets the final order. It then builds a sequence number and a record named trailer,
 * which is written before the body. For provider "CREGH" the body is built row by row as
 * semicolon-separated lines; otherwise it comes from TableToText. The written text is returned and
 * the sequence number is passed out through SeqNo.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {
        /// <summary>
        /// Dt is changed in place, so the caller's table keeps the renamed, added and removed
        /// columns afterwards.
        /// </summary>
        private string ExportBankRecoSummary(DataTable Dt, string FileName, string Dir, out string SeqNo, ModBankSumParamSC desc)
        {
            SeqNo = "";

            if (Dt.Columns.Contains("UploadSummaryID"))
                Dt.Columns["UploadSummaryID"].ColumnName = "ISSUING_MEMBER_CODE";
            if (Dt.Columns.Contains("CreationTimeOfFile"))
                Dt.Columns["CreationTimeOfFile"].ColumnName = "PAYMENT_DATE";
            if (Dt.Columns.Contains("NoOfDebitRecords"))
                Dt.Columns["NoOfDebitRecords"].ColumnName = "TOTAL_CREDIT_TRANSACTION_AMOUNT";
            if (Dt.Columns.Contains("RecordIndicator"))
                Dt.Columns["RecordIndicator"].ColumnName = "SUMMARY_DENOMINATION_ID";
            if (Dt.Columns.Contains("NoofCreditTransfers"))
                Dt.Columns["NoofCreditTransfers"].ColumnName = "TOTAL_NET_SETTLEMENT_AMOUNT";
            // DataColumnCollection.Add throws DuplicateNameException if Dt already has any of
            // these names, so a table that has been through this method once cannot be passed in
            // again.
            Dt.Columns.Add(new DataColumn("RECONCILIATION_DATE", typeof(string)));
            Dt.Columns.Add(new DataColumn("VALIDATION1_RESULT", typeof(string)));
            Dt.Columns.Add(new DataColumn("RESPONSE_CODE", typeof(string)));
            Dt.Columns.Add(new DataColumn("VALIDATION1_REASON", typeof(string)));
            Dt.Columns.Add(new DataColumn("ACQUIRING_AGENCY_INDICATOR", typeof(string)));
            Dt.Columns.Add(new DataColumn("system_ref", typeof(string)));

            if (Dt.Columns.Contains("creationTime"))
                Dt.Columns["creationTime"].ColumnName = "SUMMARY_COUNT";
            if (Dt.Columns.Contains("debitValueDate"))
                Dt.Columns["debitValueDate"].ColumnName = "ISSUING_AGENCY_INDICATOR";
            if (Dt.Columns.Contains("AMOUNT_CARD_HOLDER_BILLING"))
                Dt.Columns["AMOUNT_CARD_HOLDER_BILLING"].ColumnName = "SESSION_ID";

            // A column whose name is a single space becomes WALLET_NAME under either condition.
            if (desc.ExchProvider == "CREGH" && Dt.Columns.Contains(" "))
                Dt.Columns[" "].ColumnName = "WALLET_NAME";
            else if (Dt.Columns.Contains(" "))
                Dt.Columns[" "].ColumnName = "WALLET_NAME";

            string templatelist = @"ISSUING_MEMBER_CODE,TOTAL_CREDIT_TRANSACTION_AMOUNT,SUMMARY_DENOMINATION_ID,TOTAL_NET_SETTLEMENT_AMOUNT,PAYMENT_DATE,SUMMARY_COUNT,ISSUING_AGENCY_INDICATOR,SESSION_ID,RECONCILIATION_DATE,VALIDATION1_RESULT,RESPONSE_CODE,VALIDATION1_REASON,ACQUIRING_AGENCY_INDICATOR,system_ref,WALLET_NAME";

            List<string> columnsToRemove = new List<string>();

            foreach (DataColumn column in Dt.Columns)
            {
                // This is a case-insensitive substring test against the whole list, so a name that
                // is a fragment of the list, such as "CODE" or "ID", is also kept.
                if (!templatelist.ToUpper().Contains(column.ColumnName.ToUpper()))
                {
                    columnsToRemove.Add(column.ColumnName);
                }
            }

            // Removal happens in a second loop because changing Dt.Columns inside the foreach
            // above would throw.
            foreach (string colname in columnsToRemove)
            {
                Dt.Columns.Remove(colname);
            }

            // Each indexer returns null for a missing column, so the source must have supplied
            // every renamed column, including creationTime, debitValueDate and
            // AMOUNT_CARD_HOLDER_BILLING, or this throws NullReferenceException.
            Dt.Columns["ISSUING_MEMBER_CODE"].SetOrdinal(0);
            Dt.Columns["TOTAL_CREDIT_TRANSACTION_AMOUNT"].SetOrdinal(1);
            Dt.Columns["SUMMARY_DENOMINATION_ID"].SetOrdinal(2);
            Dt.Columns["TOTAL_NET_SETTLEMENT_AMOUNT"].SetOrdinal(3);
            Dt.Columns["PAYMENT_DATE"].SetOrdinal(4);
            Dt.Columns["SUMMARY_COUNT"].SetOrdinal(5);
            Dt.Columns["ISSUING_AGENCY_INDICATOR"].SetOrdinal(6);
            Dt.Columns["SESSION_ID"].SetOrdinal(7);
            Dt.Columns["RECONCILIATION_DATE"].SetOrdinal(8);
            Dt.Columns["VALIDATION1_RESULT"].SetOrdinal(9);
            Dt.Columns["RESPONSE_CODE"].SetOrdinal(10);
            Dt.Columns["VALIDATION1_REASON"].SetOrdinal(11);
            Dt.Columns["ACQUIRING_AGENCY_INDICATOR"].SetOrdinal(12);
            Dt.Columns["system_ref"].SetOrdinal(13);
            Dt.Columns["WALLET_NAME"].SetOrdinal(14);

            string FileBody = desc.ExchProvider == "CREGH" ? "" : TableToText(Dt) + Reports.StringTable.Get(468690);
            string bank = desc.ExchProvider == "CREGH" ? getSetupMemCode("ISSUING_MEMBER_CODE").Trim() : getSetupMemCode("BankCode");
            int seqNo = getSeqNo("BANK_ISS_RECO");

            // PadLeft pads but never truncates: bank "123" with sequence 42 gives "00123" +
            // ddMMyyyy + "0000042".
            string paddedSeqnoHeader = bank.PadLeft(5, '0');
            SeqNo = paddedSeqnoHeader + DateTime.Now.ToString("ddMMyyyy") + seqNo.ToString().PadLeft(7, '0');

            string trailer = "701619061" + SeqNo + "804";
            if (desc.ExchProvider == "NSS")
            {
                trailer = "100" + bllBase.WebConfigVal(CurrUserObj, "NIBSS_SOLUTIONS_ID") + "801" + SeqNo + "N01" + Dt.Rows.Count.ToString() + "400";
            }
            if (desc.ExchProvider == "CREGH")
            {
                // CREGH uses a different layout: date first, bank unpadded, then a six-digit
                // sequence.
                SeqNo = DateTime.Now.ToString("ddMMyyyy") + bank + seqNo.ToString().PadLeft(6, '0');
                XmlFileWriter.DataTableToXml(Dt, "", true);

                double totalCreditAmount = 0;

                foreach (DataRow dr in Dt.Rows)
                {
                    totalCreditAmount += Convert.ToDouble(dr["SESSION_ID"]);

                    string wallet = "";
                    // seqNo++ numbers the lines: the first row gets the fetched value, and each
                    // later row gets one more.
                    FileBody += string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11}\n",
                        seqNo++,
                        dr["ISSUING_MEMBER_CODE"],
                        dr["TOTAL_CREDIT_TRANSACTION_AMOUNT"],
                        dr["SUMMARY_DENOMINATION_ID"],
                        dr["TOTAL_NET_SETTLEMENT_AMOUNT"],
                        dr["PAYMENT_DATE"],
                        dr["SUMMARY_COUNT"],
                        dr["ISSUING_AGENCY_INDICATOR"],
                        dr["SESSION_ID"],
                        wallet,
                        Reports.StringTable.Get(109942),
                        bank
                    );
                }

                // Drops the final "\n" left by the last row, so "a\nb\n" becomes "a\nb".
                if (!string.IsNullOrWhiteSpace(FileBody))
                    FileBody = FileBody.Substring(0, FileBody.Length - 1);

                FileBody += Reports.StringTable.Get(35550);

                // The total uses double.ToString with the current culture, so the decimal
                // separator depends on the server's culture settings.
                trailer = "BK/00044/" + SeqNo + "/" + Dt.Rows.Count.ToString() + "/" + totalCreditAmount.ToString() + ";";

                FileBody = "\n" + FileBody;
            }

            string FileNameWithTrailer = bllBase.getDownloadPath("", false) + @"CREGH//OUT//" + bllBase.getFileName() + ".txt";

            string fileData = trailer + FileBody;
            // AppendAllText creates the file if it is absent and otherwise adds to its end, so
            // repeated runs that resolve to the same name accumulate output.
            File.AppendAllText(FileNameWithTrailer, fileData);

            return fileData;
        }
    }
}
