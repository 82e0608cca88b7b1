/*
 * Starts a file-scanning pass on a BackgroundWorker supplied by the caller. One method attaches
 * the work, progress and completion handlers, enables progress reporting and cancellation, then
 * launches the worker. Completion and progress events come back to the other two handlers.
 */
using System;
using System.Data;
using System.Data.Sql;
using System.ComponentModel;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;
using DAL;
using Ldcommon;
using System.Data.OleDb;
using Microsoft.VisualBasic;
using MySqlX.XDevAPI.Relational;

namespace DAL
{
    public partial class dalBankRecoSummary : DalDispose
    {

       
        private void doingSomthing(DateTime vdfonDate, Ldcommon.ldclasslibrary oCommonMethods, DataTable dtAllFiles,
            string vdsfDescription,
            ref DataTable dtResult, BackgroundWorker bwFileScanner)
        {
            DataTable dtResults = new DataTable();
            // Handlers are added on every call, so reusing the same worker attaches them again and
            // each event then fires once per attachment.
            bwFileScanner.DoWork += new DoWorkEventHandler(bwFileScanner_DoWork);
            bwFileScanner.ProgressChanged += new ProgressChangedEventHandler(bwFileScanner_ProgressChanged);
            bwFileScanner.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwFileScanner_RunWorkerCompleted);
            bwFileScanner.WorkerReportsProgress = true;
            bwFileScanner.WorkerSupportsCancellation = true;
          
            // RunWorkerAsync throws InvalidOperationException while the worker is still busy, so a
            // second pass must wait until the previous run completes.
            bwFileScanner.RunWorkerAsync();
        }

        private void bwFileScanner_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancellation is checked first, and the error is only looked at when the run was not
            // cancelled.
            if (e.Cancelled)
            {


            }
            else if (e.Error != null)
            {
                return;
            }
        }

        private void bwFileScanner_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
    }
}
