/*
 * A worker takes a sequence number as its state object and picks a status string from it. It
 * fetches a client report data set for that number and stores it, with an email-status result, in
 * that slot of the shared Batch arrays. It then writes the rows of table 0 as a compressed .bin
 * file in the download folder. Unless the filter's Email matches one of two literals, it also
 * replaces Batch.Sender with that file name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq.Expressions;

namespace BLL
{
    public partial class BLLDebitCreditNote: BllDisposable
    {
        #region "Send Debit Credit Agt Reports"
        private sealed partial class ClientAgtsReportState
        {
            internal void GenerateClientAgtsReport(object state)
            {
                // The state must be a boxed int; any other type makes the unboxing cast throw.
                int Seq = (int)state;
                string _broadcaststatus = "";
                switch (Index)
                {
                    case 26:
                        {
                            int i =Seq;
                            // Adding 65 maps the sequence onto capital letters, so Seq 2 gives
                            // "Debit_Note_C_Address_SID".
                            _broadcaststatus =  "Debit_Note_" + (char)(i + 65) + "_Address_SID";
                            if (Seq == 26)
                            {
                                // Seq 26 would map past 'Z', so it gets its own fixed name
                                // instead.
                                _broadcaststatus = "Debit_Note_Address_New_SID";
                            }
                        }
                        break;
                    default:
                        {
                            // For every other Index, all sequences share the batch subject as
                            // their status.
                            _broadcaststatus = Batch.Subject;
                        }
                        break;
                }

                DAL.dalDebitCreditNote objDebitCreditNote = new DAL.dalDebitCreditNote(Batch.Filter.Owner.CurrUserObj);
                // Each call writes only its own Seq slot, so DataSets must already hold at least
                // Seq + 1 entries.
                Batch.DataSets[Seq] = objDebitCreditNote.getClientAGTSReport(Batch.Filter.FirstId, Batch.Filter.FilterCode, Batch.Filter.FilterCount, Batch.Filter.FilterName,
                    Batch.Filter.Year, Batch.Filter.Month, Batch.Filter.FromDate, Batch.Filter.ToDate, Batch.Filter.StartRow, Batch.Filter.EndRow, _broadcaststatus, Batch.Body,
                    Batch.Filter.PageSize, Batch.Filter.SearchText, Batch.Filter.Currency, Batch.Filter.IncludeVoided, Batch.Filter.Branch, Batch.Filter.Status,
                    Batch.Filter.ReportType, Batch.Filter.ReportDate, Batch.Filter.ReportTitle, Batch.Filter.Remarks, Batch.Filter.Sequence, Batch.Filter.Reference,
                    Batch.Filter.Description, Batch.Filter.Narration, Batch.Filter.Address, Batch.Recipient, "");
                objDebitCreditNote.Dispose();
                objDebitCreditNote = null;

                {
                    bllBase.WriteLog("Demo size" + Seq.ToString(),
                        string.Format("[{0}]Before Iterrate And Add Row{1}", DateTime.Now.ToLongTimeString(), Environment.NewLine), "114588", true, true);
                    // This needs the returned data set to have at least two tables; table 1 feeds
                    // the email status.
                    Batch.LogGroups[Seq] = Batch.Filter.Owner.fnEmailStatus(Batch.DataSets[Seq].Tables[1]);

                    string strFileName = "BookingVoucher_" + Seq.ToString() + "_" + Batch.Sender + ".bin";
                    bllBase.WriteLog("Demo size" + Seq.ToString(),
                       string.Format("[{0}]Before Fill Clientreported{1}", DateTime.Now.ToLongTimeString(), Environment.NewLine), "114588", true, true);


                    List<Model.ClientAGTSReportSC> lst_repo = Batch.Filter.Owner.FillClAGTSReport(Batch.DataSets[Seq].Tables[0]);
                    byte[] filebyte = Compressor.ExeByte(lst_repo, "");
                    // WriteAllBytes replaces any file already at this path.
                    File.WriteAllBytes(bllBase.getDownloadPath("", false) + strFileName, filebyte);

                    bllBase.WriteLog("Demo size" + Seq.ToString(),
                       string.Format("[{0}]After Fill Clientreported{1}", DateTime.Now.ToLongTimeString(), Environment.NewLine), "114588", true, true);

                    if (Batch.Filter.Email != "114588" && Batch.Filter.Email != "513256")
                        Batch.Sender = strFileName;
                }
            }
        }

        private sealed partial class AgtsRowContext
        {
            public DataTable Table;
        }

        #endregion
    }
}
