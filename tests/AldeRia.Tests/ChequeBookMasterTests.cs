using System;
using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The cheque book master screen: its list of cheque books and its save, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ChequeBookMasterTests
    {
        // The firm's cheque books come back with the series as the book number; a new book is
        // saved through the insert procedure with the year's first four characters.
        [Fact]
        public void ChequeBooksListWithTheirSeriesAndANewBookIsInserted()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM bankchqmaster", Given.Table(new[] { "BankCode", "BankName", "ChqBookSeries", "StartNum", "EndNum", "nrownumber" },
                new object[] { "HDFC01", "HDFC BANK", 12m, 100001m, 100050m, 1m }));
            bllChequeBookMaster screen = new bllChequeBookMaster(Given.User());

            GetChequeBookMaster book = Assert.Single(Given.Unpack<GetChequeBookMaster>(screen.getWholeChequeBookbll("Cheque")));
            string saved = screen.GetChqBookDetails(new GetChequeBookMaster { BankCode = "HDFC01", BookNumber = 13, StartNum = 100051, EndNum = 100100, icuact = "A" }, "A");

            Assert.Equal(new object[] { "HDFC01", "HDFC BANK", 12.0, 100001.0, 100050.0, 1 }, new object[] { book.BankCode, book.BankName, book.BookNumber, book.StartNum, book.EndNum, book.NROWNUMBER });
            Assert.Null(saved);
            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "SPGETCHEQUEBOOKMASTERINSERT");
            Assert.Equal("2026", Convert.ToString(insert["sqpFinYear"]));
            Assert.Equal("HDFC01", Convert.ToString(insert["sqpBankIFSCode"]));
            Assert.Equal("100051", Convert.ToString(insert["sqpChqStartNum"]));
        }
    }
}
