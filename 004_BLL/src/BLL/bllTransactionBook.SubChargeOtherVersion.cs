/*
 * Converts a sub-charge DataTable into ModSubCharStatus records and hands them to the data layer
 * for processing, and can first dump the raw table to an XML file. PostDataTable is the entry
 * point. When a process name is given, it reads the XML-logging switch and target folder from
 * configuration and starts a separate thread to write the table out. It then calls
 * GetSubChargeStatus to map the rows and dalTransactionBook.ProcessSubCharge to apply them,
 * returning that call's integer result. GetSubChargeStatus accepts partial tables by filling
 * defaults for absent columns, and failures surface as plain Exceptions whose message has gone
 * through clearMessage.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;

namespace BLL
{
    public partial class bllTransactionBook:BllDisposable
    {
        #region SubCharge
        /// <summary>
        /// Maps each row to one ModSubCharStatus, so the list has the same count and order as
        /// dtable.Rows, and an empty table yields an empty list. Values are read by column name, so
        /// a caller may supply any subset of columns. A missing date column becomes DateTime.Now, a
        /// missing string column becomes an empty string, and a missing numeric column becomes 0.
        /// </summary>
        public List<ModSubCharStatus> GetSubChargeStatus(DataTable dtable)
        {
            // The column check is repeated for every row and DateTime.Now is read per row, so two
            // rows missing the same date column can get slightly different timestamps.
            // NCLEARINGMEMBER is read as Int32 and NUNIONTERRITORY as Int16, while every other
            // numeric column, including NGSTSTATECODE, is read as double.
            return dtable.Rows.Cast<DataRow>().Select(dr => new ModSubCharStatus()
            {
                DDTOFTRAN = dtable.Columns.Contains("DDTOFTRAN") == true? BLLConverter.GetDateTime(dr, "DDTOFTRAN"):System.DateTime.Now,
                CACCOUNTCODE = dtable.Columns.Contains("CACCOUNTCODE") == true ? BLLConverter.GetString(dr, "CACCOUNTCODE") : string.Empty,
                CCLIENTCODE = dtable.Columns.Contains("CCLIENTCODE") == true ? BLLConverter.GetString(dr, "CCLIENTCODE") : string.Empty,
                CCLIENTNAME = dtable.Columns.Contains("CCLIENTNAME") == true ? BLLConverter.GetString(dr, "CCLIENTNAME") : string.Empty,
                CFAMILYCODE = dtable.Columns.Contains("CFAMILYCODE") == true ? BLLConverter.GetString(dr, "CFAMILYCODE") : string.Empty,
                CSUBCODE = dtable.Columns.Contains("CSUBCODE") == true ? BLLConverter.GetString(dr, "CSUBCODE") : string.Empty,
                CTERMINALCODE = dtable.Columns.Contains("CTERMINALCODE") == true ? BLLConverter.GetString(dr, "CTERMINALCODE") : string.Empty,
                CSUBFAMILY=dtable.Columns.Contains("CSUBFAMILY")==true?BLLConverter.GetString(dr,"CSUBFAMILY"):"",
                CDEALERCODE= dtable.Columns.Contains("CDEALERCODE") == true ? BLLConverter.GetString(dr, "CDEALERCODE") : "",
                CTEAMLEADER= dtable.Columns.Contains("CTEAMLEADER") == true ? BLLConverter.GetString(dr, "CTEAMLEADER") : "",
                CINTRODUCERCODE= dtable.Columns.Contains("CINTRODUCERCODE") == true ? BLLConverter.GetString(dr, "CINTRODUCERCODE") : "",
                CRELATIONSHIPCODE= dtable.Columns.Contains("CRELATIONSHIPCODE") == true ? BLLConverter.GetString(dr, "CRELATIONSHIPCODE") : "",
                DRECEIPTDATE= dtable.Columns.Contains("DRECEIPTDATE") == true ? BLLConverter.GetDateTime(dr, "DRECEIPTDATE") : System.DateTime.Now,
                DENDDATE= dtable.Columns.Contains("DENDDATE") == true ? BLLConverter.GetDateTime(dr, "DENDDATE") : System.DateTime.Now,
                DEXPIRYDATE= dtable.Columns.Contains("DEXPIRYDATE") == true ? BLLConverter.GetDateTime(dr, "DEXPIRYDATE") : System.DateTime.Now,
                DVALIDUPTO= dtable.Columns.Contains("DVALIDUPTO") == true ? BLLConverter.GetDateTime(dr, "DVALIDUPTO") : System.DateTime.Now,
                NCREDITAMOUNT= dtable.Columns.Contains("NCREDITAMOUNT") == true ? BLLConverter.GetDouble(dr, "NCREDITAMOUNT") :0,
                NDEBITAMOUNT= dtable.Columns.Contains("NDEBITAMOUNT") == true ? BLLConverter.GetDouble(dr, "NDEBITAMOUNT"):0,
                NBALANCECREDIT= dtable.Columns.Contains("NBALANCECREDIT") == true ? BLLConverter.GetDouble(dr, "NBALANCECREDIT"):0,
                CCHARGEINTERVAL= dtable.Columns.Contains("CCHARGEINTERVAL") == true ? BLLConverter.GetString(dr, "CCHARGEINTERVAL"):"",
                NDAYSPENDING= dtable.Columns.Contains("NDAYSPENDING") == true? BLLConverter.GetDouble(dr, "NDAYSPENDING"):0,
                NUTILPERCENT= dtable.Columns.Contains("NUTILPERCENT") == true ?BLLConverter.GetDouble(dr, "NUTILPERCENT"):0,
                CBRANCHCODE =dtable.Columns.Contains("CBRANCHCODE") == true ?BLLConverter.GetString(dr,"CBRANCHCODE"):"",
                CEXCHANGE= dtable.Columns.Contains("CEXCHANGE") == true ? BLLConverter.GetString(dr, "CEXCHANGE"):"",
                NBGAMOUNT= dtable.Columns.Contains("NBGAMOUNT") == true ? BLLConverter.GetDouble(dr, "NBGAMOUNT"):0,
                NBLOCKAMT= dtable.Columns.Contains("NBLOCKAMT") == true ? BLLConverter.GetDouble(dr, "NBLOCKAMT"):0,
                NCASHAMOUNT= dtable.Columns.Contains("NCASHAMOUNT") == true ?BLLConverter.GetDouble(dr, "NCASHAMOUNT"):0,
                NCOVERBGAMOUNT= dtable.Columns.Contains("NCOVERBGAMOUNT") == true ?BLLConverter.GetDouble(dr, "NCOVERBGAMOUNT"):0,
                NFDAMOUNT= dtable.Columns.Contains("NFDAMOUNT") ==true ? BLLConverter.GetDouble(dr, "NFDAMOUNT"):0,
                NGOVTSEC= dtable.Columns.Contains("NGOVTSEC") == true ?BLLConverter.GetDouble(dr, "NGOVTSEC"):0,
                NMFAMOUNT= dtable.Columns.Contains("NMFAMOUNT") == true ? BLLConverter.GetDouble(dr, "NMFAMOUNT"):0,
                NOTHERCASH= dtable.Columns.Contains("NOTHERCASH") ==true? BLLConverter.GetDouble(dr, "NOTHERCASH"):0,
                NSTOCKVALUE= dtable.Columns.Contains("NSTOCKVALUE") ==true ? BLLConverter.GetDouble(dr, "NSTOCKVALUE"):0,
                NUNUSEDCOLL= dtable.Columns.Contains("NUNUSEDCOLL") == true ? BLLConverter.GetDouble(dr, "NUNUSEDCOLL"):0,
                NCLEARINGMEMBER = dtable.Columns.Contains("NCLEARINGMEMBER") == true ? BLLConverter.GetInt32(dr, "NCLEARINGMEMBER"):0,
                NPROSTOCKVALUE= dtable.Columns.Contains("NPROSTOCKVALUE") == true ? BLLConverter.GetDouble(dr, "NPROSTOCKVALUE"):0,
                NCLCASHAMOUNT= dtable.Columns.Contains("NCLCASHAMOUNT") ==true ? BLLConverter.GetDouble(dr, "NCLCASHAMOUNT"):0,
                NCLFDAMOUNT= dtable.Columns.Contains("NCLFDAMOUNT") == true ?BLLConverter.GetDouble(dr, "NCLFDAMOUNT"):0,
                NADDCLIENTALCCASH= dtable.Columns.Contains("NADDCLIENTALCCASH") == true ? BLLConverter.GetDouble(dr, "NADDCLIENTALCCASH"):0,
                NCLIENTBGAMOUNT= dtable.Columns.Contains("NCLIENTBGAMOUNT") == true ? BLLConverter.GetDouble(dr, "NCLIENTBGAMOUNT"):0,
                NUNALLOCATEDFUNDS= dtable.Columns.Contains("NUNALLOCATEDFUNDS") == true ? BLLConverter.GetDouble(dr, "NUNALLOCATEDFUNDS"):0,
                NPREFERENCE= dtable.Columns.Contains("NPREFERENCE")==true?BLLConverter.GetDouble(dr, "NPREFERENCE"):0,
                CCOUNTRY= dtable.Columns.Contains("CCOUNTRY") == true ? BLLConverter.GetString(dr, "CCOUNTRY"):"",
                CGSTNUMBER= dtable.Columns.Contains("CGSTNUMBER")==true?BLLConverter.GetString(dr, "CGSTNUMBER"):"",
                CSTATE= dtable.Columns.Contains("CSTATE") ==true? BLLConverter.GetString(dr, "CSTATE"):"",
                CNCDXSTATECODE= dtable.Columns.Contains("CNCDXSTATECODE") == true? BLLConverter.GetString(dr, "CNCDXSTATECODE"):"",
                CSTAMPSTATE= dtable.Columns.Contains("CSTAMPSTATE") == true? BLLConverter.GetString(dr, "CSTAMPSTATE"):"",
                NCGSTPERCENT= dtable.Columns.Contains("NCGSTPERCENT") == true? BLLConverter.GetDouble(dr, "NCGSTPERCENT"):0,
                NGSTSTATECODE= dtable.Columns.Contains("NGSTSTATECODE") == true ? BLLConverter.GetDouble(dr, "NGSTSTATECODE"):0,
                NIGSTPERCENT= dtable.Columns.Contains("NIGSTPERCENT") == true ?BLLConverter.GetDouble(dr, "NIGSTPERCENT"):0,
                NNOSERVICETAX= dtable.Columns.Contains("NNOSERVICETAX") == true ?BLLConverter.GetDouble(dr, "NNOSERVICETAX"):0,
                NSGSTPERCENT= dtable.Columns.Contains("NSGSTPERCENT") == true ?BLLConverter.GetDouble(dr, "NSGSTPERCENT"):0,
                NUGSTPERCENT= dtable.Columns.Contains("NUGSTPERCENT") == true ?BLLConverter.GetDouble(dr, "NUGSTPERCENT"):0,
                NUNIONTERRITORY= dtable.Columns.Contains("NUNIONTERRITORY") ==true ?BLLConverter.GetInt16(dr, "NUNIONTERRITORY"):0,
                CGSTSTATEADDRESS=dtable.Columns.Contains("CGSTSTATEADDRESS") ==true ? BLLConverter.GetString(dr, "CGSTSTATEADDRESS") :string.Empty,
            }
            
            ).ToList();
        }
        #endregion


        /// <summary>
        /// Returns whatever integer ProcessSubCharge returns for the mapped rows. A null or empty
        /// process skips the XML dump entirely, but process is still passed unchanged to
        /// ProcessSubCharge.
        /// </summary>
        public int PostDataTable(DataTable dtable,string process)
        {
            int result;
            try
            {
                try
                {
                    if (!string.IsNullOrEmpty(process))
                    {
                        // The switch is trimmed and upper-cased, then resolved through
                        // LoadCodeFile, whose result replaces it. Only a resolved value equal to
                        // "FALSE" in any letter case turns the dump off. For example, "false"
                        // becomes "FALSE" and skips it, while "TRUE", "YES" or an empty string all
                        // go on to write the file.
                        string IsXMLPath = BLLConstant.IsXMLPath.ToString().Trim().ToUpper();
                        if (IsXMLPath != "FALSE" || IsXMLPath != "TRUE")
                        {
                            IsXMLPath = BLLCommonConfigController.LoadCodeFile(IsXMLPath);
                        }
                        if (IsXMLPath.ToUpper() != "FALSE")
                        {
                            // The folder setting is upper-cased before LoadCodeFile resolves it.
                            // An empty or null result skips the dump.
                            string filePath = BLLConstant.XMLPath.ToString().Trim().ToUpper();
                            if (filePath != "FALSE" || filePath != "TRUE")
                            {
                                filePath = BLLCommonConfigController.LoadCodeFile(filePath);
                            }

                            if (!string.IsNullOrEmpty(filePath))
                            {
                                // The name is appended to filePath with no separator, so the
                                // configured folder must end in a path separator for the file to
                                // land inside it. The resulting name starts with "File Name: " and
                                // carries the ToLogTime stamp, giving folder + "File Name:
                                // SubCharge_Posting_" + stamp + ".xml".
                                string timeStamp = "File Name: SubCharge_Posting_" + BLLCommonVariableController.ToLogTime() + ".xml";
                                string text = filePath + timeStamp;
                                // The dump runs on its own thread so posting does not wait for
                                // disk I/O, and the table copy is taken on that thread. Any
                                // exception raised there is not caught by this method's handlers.
                                // A plain Thread is a foreground thread, so it keeps the process
                                // alive until the write ends.
                                new Thread(delegate (object obj)
                                {
                                    XmlFileWriter.DataTableToXml(dtable.Copy(), text, true);
                                }).Start();
                            }
                        }
                    }
                    // Mapping starts right after the dump thread is launched and does not wait for
                    // it, so both read the same dtable.
                    List<ModSubCharStatus> subcahargestatus = this.GetSubChargeStatus(dtable);
                    // A new dalTransactionBook is created for each call, and its return value
                    // becomes this method's result.
                    result = new dalTransactionBook().ProcessSubCharge(subcahargestatus, process);
                }
                catch (Exception exception)
                {
                    // Only the message is carried forward. The original exception type and stack
                    // trace are not attached as an InnerException.
                    throw new Exception(clearMessage(exception.Message));
                }
            }
            catch(Exception ex)
            {
                // The inner catch's rethrow lands here and is wrapped again, so a failure's
                // message passes through clearMessage twice before leaving the method.
                throw new Exception(clearMessage(ex.Message));
            }
            // This line is reached only when ProcessSubCharge returned normally, so result is
            // always assigned here.
            return result;
        }

     };
};
