using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The stock transfer save: the screen writes its grids to the download folder, the data layer reads them back.</summary>
    [Collection("OracleStandIn")]
    public class StockTransferSaveTests
    {
        // The allocation row and both stock rows written by the screen reach the transfer insert,
        // one bound row each, with the allocation split into the kept and the transferred quantity.
        // The save runs in a domain whose base folder ends with a separator, as the hosts give it.
        [Fact]
        public void BothFilesOfTheSaveReachTheTransferInsert()
        {
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + Path.DirectorySeparatorChar };
            AppDomain host = AppDomain.CreateDomain("host", null, setup);
            try
            {
                host.DoCallBack(SaveTwoStockRows);
                Assert.Equal("Data Saved", host.GetData("result"));
                Assert.Equal(new[] { 400.0, 600.0, 0.0, 0.0 }, (double[])host.GetData("transfertype"));
                Assert.Equal(new[] { 0.0, 0.0, 40.0, 60.0 }, (double[])host.GetData("mulhold"));
            }
            finally
            {
                AppDomain.Unload(host);
            }
        }

        static void SaveTwoStockRows()
        {
            Given.Prepare();
            OracleStandIn.Load("select ab.pqty", Given.Table(new[] { "pqty" }, new object[] { 7L }));
            var stock = new List<InsertStockDetails>
            {
                new InsertStockDetails { CISINCODE = "INE001A01036", CCLIENTNAME = "Asha", CCLIENTCODE = "C001", NSERIALNO = 1, NGIVQTY = 40, NSETTLEMENT = 12, DTRANSFERDATE = new DateTime(2026, 12, 1), CSCRIPCODE = "500010" },
                new InsertStockDetails { CISINCODE = "INE002A01018", CCLIENTNAME = "Ravi", CCLIENTCODE = "C002", NSERIALNO = 2, NGIVQTY = 60, NSETTLEMENT = 12, DTRANSFERDATE = new DateTime(2026, 12, 1), CSCRIPCODE = "500325" },
            };
            var allocation = new List<DematshareInOutEditDetZoom>
            {
                new DematshareInOutEditDetZoom { NTRANSACTION = 11, NSUBTRANS = 3, CDPCode = "IN300", CDPID = "1201", NGIVQTY = 1000, NRECQTY = 0, CISINCODE = "INE001A01036", CCLIENTCODE = "C001", CBOOKTYPECODE = "RN", DEXECDATE = new DateTime(2026, 12, 1), DTOFTRAN = new DateTime(2026, 12, 1), CFLAG = "N" },
            };
            var param = new InsertStockTransferparam { TransDate = "2026-12-14", Qty = "600", SelectedBseEXchItem = new getSettlementMaster { EXCHCODE = "BSE", GROUPNAME = "Rolling", GROUPCODE = "RL", VALLAN = "245" } };

            AppDomain.CurrentDomain.SetData("result", new bllInsertStockTransfer(Given.User()).SaveInsertStockDetails(stock, allocation, param));
            OracleRun insert = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("insert into STKtrnsfromtemp"));
            AppDomain.CurrentDomain.SetData("transfertype", insert["transfertype"]);
            AppDomain.CurrentDomain.SetData("mulhold", insert["mulhold"]);
        }
    }
}
