/*
 * Manages the list of database services kept in Views\Configuration\ServiceList.xml under the
 * application folder. One call reads the list for display, another rewrites it after creating any
 * new financial years requested, and a third checks whether given credentials can connect to a
 * service. Both list calls first record an option-history entry under process 623 with the caption
 * SERVICE. Entries read from the file are all flagged as existing, so only entries submitted with
 * that flag cleared go through creation on save.
 */
using DAL;
using DAL.SystemSupport;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Model.SystemSupport;

namespace BLL.SystemSupport
{
    public class bllCreateNewFinancialYear : BllDisposable
    {
        public bllCreateNewFinancialYear(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }
     
        private modUser CurrUserObj { get; set; }

        public clsZipFile GetCreateNewFinancialYear()
        {
            string ProcessName = "Service View";
            string lcFormCaption = "SERVICE";
            int nProcessID = 623;
            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcFormCaption, ProcessName, nProcessID, "INSERT", "", "", 0, true, 1);
            DataTable dt = new DataTable();
            string lcPath = AppDomain.CurrentDomain.BaseDirectory + @"Views\Configuration\ServiceList.xml";
            // The table takes its columns from the file, including the schema that
            // SetNewFinancialYear writes, so the columns read here match those written there.
            dt.ReadXml(lcPath);

            if (dt.Rows.Count == 0) { throw new Exception("Error Contact to IT and Send the Screet Shot"); }
            List<modCreateNewFinancialYear> lstOut = dt_To_List(dt);              

            return Compressor.Execute<List<modCreateNewFinancialYear>>(lstOut, true, false, "");
        }
        /// <summary>
        /// Builds a throwaway user holding only the given name, password and, in DataString, the
        /// service name, then returns whatever DBHelper.TestConnection reports. The current user
        /// plays no part.
        /// </summary>
        public bool GetTestConnection(string vUserName,string vPassword,string vServiceName)
        {
            bool IsSucess  = false;
            modUser obju = new modUser();
            obju.UserName = vUserName;
            obju.Password = vPassword;
            obju.DataString = vServiceName;
            IsSucess = DBHelper.TestConnection(obju);
            return IsSucess;
        }

        /// <summary>
        /// Every row gets the current user's name and password and has EXITINGRECROD set to true,
        /// so a later save keeps it without attempting creation.
        /// </summary>
        private List<modCreateNewFinancialYear> dt_To_List(DataTable dt)
        {
            List<modCreateNewFinancialYear> lstOut = null;
            if (dt.Rows.Count > 0)
                lstOut = dt.Rows.Cast<DataRow>().Select(im =>
                                                   new modCreateNewFinancialYear()
                                                   {
                                                       CSERVICENAME = BLLConverter.GetString(im, "CSERVICENAME"),
                                                      CFAYEAR = BLLConverter.GetString(im, "CFAYEAR"),
                                                      CUSERNAME = CurrUserObj.UserName,
                                                      CPASSWORD = CurrUserObj.Password,
                                                       EXITINGRECROD = true,
                                                       firm_name = BLLConverter.GetString(im, "firm_name")
                                                   }).ToList();
            return lstOut;
        }
        public clsZipFile SetNewFinancialYear(List<modCreateNewFinancialYear> vFile)
        {

            string ProcessName = "NEW FY STEP 1 CLICK";
            string lcFormCaption = "SERVICE";
            int nProcessID = 623;
            new dalLDClassLibrary(CurrUserObj).OptionHistory(lcFormCaption, ProcessName, nProcessID, "INSERT", "", "", 0, true, 1);

            String cFilePath = String.Empty;
            string lcFilePath = AppDomain.CurrentDomain.BaseDirectory + @"Views\Configuration\ServiceList.xml";
            dalCreateNewFinancialYear obj = new dalCreateNewFinancialYear(CurrUserObj);

            DataTable newDT = new DataTable();

            newDT.TableName = "Table";

            newDT.Columns.Add("CFAYEAR", typeof(String)); 
            DataColumn dc = newDT.Columns.Add("CSERVICENAME", typeof(String));
            newDT.Columns.Add("SERVICE_NAME", typeof(String));
            DataColumn ab = newDT.Columns.Add("firm_name", typeof(String));

            foreach (modCreateNewFinancialYear itm in vFile)
            {
                // fd is the same object as the list element, so the CMESSAGE set here is visible
                // in the list returned to the caller.
                modCreateNewFinancialYear fd = itm;
                DataRow dr = newDT.NewRow();
                dr["CFAYEAR"] = fd.CFAYEAR;
                dr["CSERVICENAME"] = fd.CSERVICENAME;
                dr["SERVICE_NAME"] = fd.CSERVICENAME;
                dr["firm_name"] = fd.firm_name;

                // Only entries flagged as new are checked. A blank year is rejected, and a year
                // with no existing folder is created and keeps the data layer's message. A year
                // that already exists is reported as such without creating anything.
                if (!fd.EXITINGRECROD)
                {
                    if (string.IsNullOrWhiteSpace(fd.CFAYEAR))
                        fd.CMESSAGE = "YEAR NOT FOUND!";
                    else if (!obj.CheckNewFinancialYearExist(fd.CFAYEAR))
                        fd.CMESSAGE = obj.CreateNewFinancialYear(fd);

                    else
                        fd.CMESSAGE = "EXISTING FOLDER AVAILABLE";
                        
                }

                // Decides what the rewritten file keeps: existing entries, new ones whose creation
                // returned exactly Success, and new ones already present. A new entry with a blank
                // year or any other message is left out of the file but still carries its message
                // in the returned list.
                if (fd.EXITINGRECROD || fd.CMESSAGE == "Success" || fd.CMESSAGE == "EXISTING FOLDER AVAILABLE")
                    newDT.Rows.Add(dr);
            }
            if (newDT == null) { throw new Exception("Error Contact to IT and Send the Screet Shot"); }
            if (newDT.Rows.Count > 0)
            {
                // Overwrites the whole file, schema included, so anything not in vFile disappears.
                // A list where every entry was rejected throws instead of leaving an empty file.
                newDT.WriteXml(lcFilePath, XmlWriteMode.WriteSchema);
                cFilePath = "True";
            }
            else { throw new Exception("Error Contact to IT and Send the Screet Shot"); }

            return Compressor.Execute<List<modCreateNewFinancialYear>>(vFile, true, false, "");
        }
    }


    public class FirmDetail
    {
        public string fayear { get; set; }
        public string cservicename { get; set; }
    }
}
