// getSeqNo of bllBankRecoSummary.8.cs, copied unchanged: that piece stays out (bllBeneficiaryHolding's
// getToken, callasync and test_2, and TableToText, which no file holds) and bllPOAPayin calls only this
// member. When that piece comes in, this one goes.
using System;

namespace BLL
{
    public partial class bllBankRecoSummary
    {
        public int getSeqNo(string FileName = "SegAlloc")
        {
            int mySeqNo = 1;
            string f = @"{0}seqno{1}.txt".Replace("seqno", FileName);
            string d = AppDomain.CurrentDomain.BaseDirectory;
            string strPath = ""; System.DateTime d1 = DateTime.Now;
            strPath = string.Format(f, d, d1.ToString("yyyyMMdd"));
            if (System.IO.File.Exists(strPath))
            {
                string strText = System.IO.File.ReadAllText(strPath);
                if (!string.IsNullOrWhiteSpace(strText))
                {
                    // If the text is not a number, TryParse leaves 0, so the counter restarts at
                    // 1. A file holding only whitespace is never updated, and 1 is returned each
                    // time.
                    bool b = int.TryParse(strText, out mySeqNo);
                    mySeqNo += 1;
                    System.IO.File.WriteAllText(strPath, mySeqNo.ToString());
                }
            }
            else
                System.IO.File.WriteAllText(strPath, mySeqNo.ToString());

            return mySeqNo;
        }
    }
}
