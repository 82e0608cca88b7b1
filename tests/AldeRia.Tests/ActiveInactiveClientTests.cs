using System;
using System.Collections.Generic;
using System.IO;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The active/inactive client list screen.</summary>
    [Collection("OracleStandIn")]
    public class ActiveInactiveClientTests
    {
        // The client lists are zipped in the download folder as ClientList_ with the day's date,
        // and the screen is given that zip's name.
        [Fact]
        public void ClientListsAreZippedUnderTheDaysName()
        {
            Given.Prepare();
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "site");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in new[] { "BMExe.dll", "BMExeX64.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(site, "bin", dll), true);
            AppDomain.CurrentDomain.SetData(".appPath", site + Path.DirectorySeparatorChar);
            string list = bllBase.getDownloadPath("") + "activeinactiveclienttests_list.txt";
            File.WriteAllText(list, "C001,ACTIVE");
            string zipName = "ClientList_" + DateTime.Today.ToString("yyMMdd") + ".zip";
            File.Delete(bllBase.getDownloadPath("") + zipName);

            string name = new BLLActiveInactiveClient(Given.User()).CreateZip(new List<string> { list });

            Assert.Equal(zipName, name);
            Assert.True(File.Exists(bllBase.getDownloadPath("") + zipName));
        }
    }
}
