using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace BLL
{
    /// <summary>
    /// The error log and the unzip step the scheduler's pieces call, which no piece declares:
    /// joined to Ldcommon.ldclasslibrary's error log and to SpanSplit's gzip reader; and the
    /// finished job's notice text, the SMS text's chunks, the SMS provider's row mapper and the
    /// SMS delivery log, written from their callers.
    /// </summary>
    public partial class BLLIequateScheduler
    {
        private void WriteToErrorLog(string tcMessage, string tcStkTrace, string tcTitle, string tcFirmnumber, string tcClientcode)
        {
            new Ldcommon.ldclasslibrary().WriteToErrorLog(tcMessage, tcStkTrace, tcTitle, tcFirmnumber, tcClientcode);
        }

        private string GunZip(string tcFile)
        {
            return new SpanSplit().GunZip(new FileInfo(tcFile));
        }

        /// <summary>
        /// The notice of a finished job: its name, status, remarks and start, one item a line for
        /// the mail ("iRequate") and on one line for an SMS.
        /// </summary>
        private string BuildJobLogMessage(Model.IequateFinishJobLog param, string tcFor)
        {
            string[] lcItems = { "Job: " + param.JobName, "Status: " + param.Status, "Remarks: " + param.JobRemarks,
                "Started: " + param.StartDate.ToString("dd/MM/yyyy") + " " + param.StartTime };
            return string.Join(tcFor == "Sms" ? "; " : Environment.NewLine, lcItems);
        }

        /// <summary>The text cut into pieces of at most tnSize characters, in order; no piece for an empty text.</summary>
        private static string[] SplitIntoChunks(string tcText, int tnSize)
        {
            List<string> lcChunks = new List<string>();
            for (int i = 0; tcText != null && i < tcText.Length; i += tnSize)
                lcChunks.Add(tcText.Substring(i, Math.Min(tnSize, tcText.Length - i)));
            return lcChunks.ToArray();
        }

        /// <summary>The SMS provider's rows, each row's columns into the Model.SMSModel properties of the same name.</summary>
        private static List<Model.SMSModel> ConvertToSmsModels(DataTable vDataTable)
        {
            return CommonMethods.ColToList<Model.SMSModel>(vDataTable);
        }

        /// <summary>
        /// Records the SMS delivery log file through the built dalSendSMS.SMSLogWrite (its file
        /// name and folder, the provider and the licence value as the message type when it is a
        /// number) and hands back what it answers: "Saved" when the log is stored.
        /// </summary>
        private string WriteSmsLog(int tnSmsCode, string tcFile, string tcFileName, string tcResult)
        {
            int lnMessageType;
            int.TryParse(tcResult, out lnMessageType);
            return new DAL.dalSendSMS(CurrUserObj).SMSLogWrite(tnSmsCode, tcFileName, lnMessageType, Path.GetDirectoryName(tcFile));
        }
    }
}
