using System;
using System.Collections.Generic;
using System.Data;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The transaction book's pledge pick-up values and SEBI MTF OTP save (bllTransactionBook.7).</summary>
    public class R3aTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        // The pick-up values come back one a row, in the table's order, read by column name.
        [Fact]
        public void PledgePickupValuesKeepTheRowsAndTheirOrder()
        {
            DataTable t = new DataTable();
            foreach (string c in new[] { "tots", "markval", "hcpick", "adddet" })
                t.Columns.Add(c, typeof(double));
            for (int i = 1; i <= 50; i++)
                t.Rows.Add(i * 4.0, i * 1.0, i * 2.0, i * 3.0);

            List<getpledgepickupvalue> list = new bllTransactionBook(User()).Fillpledgepickupvalue(t);

            Assert.Equal(50, list.Count);
            Assert.Equal(7.0, list[6].markval);
            Assert.Equal(14.0, list[6].hcpick);
            Assert.Equal(21.0, list[6].adddet);
            Assert.Equal(200.0, list[49].tots);
        }

        // A trade file name that leads out of the download folder is refused before any file is read.
        [Fact]
        public void SaveSebiMtfOtpRefusesAFileNameOutsideTheDownloadFolder()
        {
            ArgumentException ex = Assert.Throws<ArgumentException>(() => new bllTransactionBook(User()).saveSEBIMtfOTP("../../../otp.obp", "10.0.0.1", "HO", null));
            Assert.Equal("fileName", ex.ParamName);
        }
    }
}
