// getLicDate of bllService1.2.cs, which stays out (bllPOAPayin, dalService1.LDDataTable), copied
// unchanged for bllAutoTransUpload, which calls it; when that piece comes in, this piece goes.
// It reads the licence date from the licence check (bllUserConfig.CheckLic), which refuses when
// the licence service does: the check stays in force.
using System;

namespace BLL
{
    public partial class bllService1
    {
        public string getLicDate()
        {
            string tConfigFile = new bllUserConfig(this.CurrentUser).CheckLic();
            if (tConfigFile.Contains("@#^") && !(tConfigFile.Split('~').Length < 3))
            {
                return tConfigFile.Split('~')[2].Replace("DATEEXP.", "").Split('|')[0];
            }
            else if (tConfigFile.Contains("EXP:"))
            {
                string tlicdtStr = "";
                DateTime tlicdt = Convert.ToDateTime(tConfigFile.Replace("EXP:", ""));
                tlicdtStr = tlicdt.ToString("dd-MMM-yyyy").Split('|')[0];
                bllBase.WriteLog("getLicDate", "Service Value return old config (Hard Lock version) " + tlicdtStr, "Data", true, true);
                return tlicdtStr;
            }
            return "";
        }
    }
}
