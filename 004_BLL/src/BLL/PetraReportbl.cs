/*
 * Exports one CSV file of branch figures read from the data layer and then records a mail log
 * entry. GetPetraReport gets a table, a folder path and a last date from the data layer, and
 * writes a first line holding a date, a fixed header, one line per row and a closing row count.
 * Nothing is written or logged when the table is null or empty. The file goes to ManualPath when
 * one is given, otherwise to the folder the data layer returns.
 */
using BLL.Mailing;
using Model;
using System;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;

namespace BLL
{
    public class PetraReportbl: BllDisposable
    {
        public PetraReportbl(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
        public PetraReportbl()
        {
            
        }

        Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// ManualPath must not be null, because Equals is called on it; the empty default means the
        /// data layer's folder is used.
        /// </summary>
        public void GetPetraReport(string UserName, string PassWord, string dataString, string Firmno, DateTime TranDate,string EtlType, Model.EmailLog log, string FinancialYear, string ManualPath="")
        {
            DAL.PetraReportdl dal = new DAL.PetraReportdl();
            StringBuilder sb = new StringBuilder();
            string FolderPath = string.Empty;
            string Path;
            DateTime lastdate;
            // FolderPath and lastdate come back as out values from this same call, and both are
            // used later for the file name and the log.
            DataTable dt = dal.GetPetraReport(UserName, PassWord, dataString, Firmno, TranDate, EtlType, out FolderPath, out lastdate);

            if (EtlType.Equals(Global.DataImport))
            {
                // For a data import the header date is the last date from the data layer, not the
                // requested TranDate.
                sb.AppendLine(lastdate.ToString("dd-MM-yyyy"));
            }
            else {
                sb.AppendLine(TranDate.ToString("dd-MM-yyyy"));
            }
            sb.AppendLine("Branch,AccBal,Li,Si,TD,PD,FCSaving,FCCurrent,Instacash,LAD,DPD,Loan,Govt");
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow item in dt.Rows)
                    {
                        // Each cell is turned into text with ToString, so a DBNull cell gives an
                        // empty field; the values are joined without quoting.
                        var data = item.ItemArray.Select(x => x.ToString());
                        sb.AppendLine(string.Join(",", data));
                    }
                    // The trailer is the data row count, so three branches give a final line of
                    // "3".
                    sb.AppendLine(dt.Rows.Count.ToString());
                    if (ManualPath.Equals(""))
                    {
                        // If the data layer gives a blank folder, no file is written, but the mail
                        // log below is still inserted.
                        if (!string.IsNullOrWhiteSpace(FolderPath))
                        {
                            if (!Directory.Exists(FolderPath))
                            {
                                var dir1 = Directory.CreateDirectory(FolderPath);
                            }
                            if (EtlType.Equals(Global.DataImport))
                            {
                                Path = string.Format("BranchPetra-{0}.csv", lastdate.ToString("dd-MM-yyyy"));
                                FolderPath = string.Format("{0}\\{1}", FolderPath, Path);
                            }
                            else {
                                Path = string.Format("PetraBranchTotal-{0}.csv", TranDate.ToString("dd-MM-yyyy"));
                                FolderPath = string.Format("{0}\\{1}", FolderPath, Path);
                            }
                                
                            // WriteAllText replaces any file already there, so a rerun for the
                            // same date overwrites the earlier export.
                            File.WriteAllText(FolderPath, sb.ToString());
                        }
                    }
                    else {
                        if (!Directory.Exists(ManualPath))
                        {
                            var dir1 = Directory.CreateDirectory(ManualPath);
                        }
                        if (EtlType.Equals(Global.DataImport))
                        {
                            Path = string.Format("BranchPetra-{0}.csv", lastdate.ToString("dd-MM-yyyy"));
                            ManualPath = string.Format("{0}\\{1}", ManualPath, Path);
                        }
                        else
                        {
                            Path = string.Format("PetraBranchTotal-{0}.csv", TranDate.ToString("dd-MM-yyyy"));
                            ManualPath = string.Format("{0}\\{1}", ManualPath, Path);
                        }
                        File.WriteAllText(ManualPath, sb.ToString());
                    }
                    MailFactory mf = new MailFactory();
                    // TradeDate is always set from lastdate, even when TranDate chose the file
                    // name.
                    log.TradeDate = lastdate;
                    mf.InsertMailLog(true, log, FinancialYear);
                }
            }
        }


    }
}
