using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BLL
{
    /// <summary>
    /// Business-layer entry points for the WMS detail screens. Each public call builds fresh DAL
    /// objects with the stored user and, where rows go back to the client, packs them through
    /// Compressor.
    /// </summary>
    public class bllWMSDetails : BllDisposable
    {
        /// <summary>
        /// The user given here is passed to every DAL object this class creates, so every load and
        /// update runs under that user.
        /// </summary>
        public bllWMSDetails(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// This is set only by the constructor and read by each method that calls the DAL.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// The Option code picks three things: which history entry is logged, which query name the
        /// DAL runs, and whether a package is returned. "UMSU", "DAS" and "DR" return a package;
        /// any other code still runs the query but returns null.
        /// </summary>
        public Model.clsZipFile get2or3dpdetails(string Clientcode, string Option)
        {
            List<Model.ListContainer> vList = new List<Model.ListContainer>();
            List<Model.SydaliaWMSdetSC> Sydalia;
            // Each known option logs the same "LOAD" history entry with its own window name and
            // option code. An unknown option logs nothing.
            if(Option == "DR")
            {
                string WindowName = "DP2or3";
                string FormType = "105";
                int TextileOptionCode = 2112;
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(FormType, WindowName, TextileOptionCode, "LD", "LOAD", "Load Only", 0, true);
            }
            else if (Option == "DAS")
            {
                string WindowName = "DBankDetails";
                string FormType = "105";
                int TextileOptionCode = 1394;
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(FormType, WindowName, TextileOptionCode, "LD", "LOAD", "Load Only", 0, true);
            }
            else if (Option == "UMSU")
            {
                string WindowName = "GenSubBankDetails";
                string FormType = "105";
                int TextileOptionCode = 1391;
                new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(FormType, WindowName, TextileOptionCode, "LD", "LOAD", "Load Only", 0, true);
            }

            // The label stays empty when the status lookup returns null or no rows.
            string accstatus = string.Empty;
            DataTable Clientaccstatus = new DAL.dalClientMasterBrokerage(CurrUserObj).GetClientaccstatus(Clientcode);
            // Only the first row is read: "AC" gives "Account:", and any other account group,
            // including an empty one, gives "Nominee:".
            if(Clientaccstatus != null && Clientaccstatus.Rows.Count>0)
                accstatus = Clientaccstatus.Rows[0]["caccountgroup"].ToString() == "AC" ? "Account:" : "Nominee:";


            // The option codes map to query names: UMSU to "2or3indptrans", DAS to "2or3inBank"
            // and DR to "2or3inonedetails". Any other code is passed through unchanged as the
            // query name.
            DataTable Uploaddbf = new DAL.dalWMSDetails(CurrUserObj).get2or3dpdetails(Clientcode, Option == "UMSU" ? "2or3indptrans" : Option == "DAS" ? "2or3inBank" : Option == "DR" ? "2or3inonedetails" : Option);
            
            if(Option == "UMSU")
            {

                // The tolerant mapper is used because the UMSU query's columns differ from those
                // of the other two options.
                Sydalia = GetSydaliaWMSBankdet(Uploaddbf);

                // Two serialized parts are packed in this order: the row list first, then the
                // account-status label.
                vList = Compressor.AddCollection(new byte[][]
                {
                    Compressor.ExeByte(Sydalia, ""),
                    Compressor.ExeByte(accstatus, "")
                });

                // The list is compressed into a single clsZipFile for the client.
                return Compressor.Execute(vList, true);

            }
            else if(Option == "DAS" || Option == "DR")
            {

                // DAS and DR share the same mapping and packaging as UMSU; only their query names
                // differ.
                Sydalia = GetSydaliaWMSBankdet(Uploaddbf);

                vList = Compressor.AddCollection(new byte[][]
                {
                    Compressor.ExeByte(Sydalia, ""),
                    Compressor.ExeByte(accstatus, "")
                });

                return Compressor.Execute(vList, true);
            }

            return null;
        }
    
        /// <summary>
        /// The DAL result is converted by bllCommon.FillgetClientListTableSC before compression;
        /// the seven parameters are passed through unchanged.
        /// </summary>
        public Model.clsZipFile getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {
            DataTable L_dtResult = new DAL.dalLDClassLibrary(CurrUserObj).getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, tcBackend);
            return Compressor.Execute(bllCommon.FillgetClientListTableSC(L_dtResult), true);
        }
        /// <summary>
        /// The file named by FileName is read, decompressed and deserialized into rows. Depending
        /// on Option, selected fields of those rows are written back through the matching DAL
        /// update.
        /// </summary>
        public string WMSUpdateData(string FileName, string Option) 
        {
            // The name is resolved against the download folder, and the path is rejected if it
            // resolves outside that folder.
            byte[] byteArr = Compressor.ConvertFileToByteArr(GetDownloadFilePath(FileName));
            byte[] uncompressByteArray = Compressor.getUncompressByteArray(byteArr);

            // The upload must deserialize to a list of SydaliaWMSdetSC; anything else leaves the list
            // null.
            List<Model.SydaliaWMSdetSC> SydaliaWMSdet = Serialization.Server.Deserialize(uncompressByteArray) as List<Model.SydaliaWMSdetSC>;

            // MyError stays empty when Option matches none of the three codes, so no update is
            // attempted.
            string MyError = string.Empty;

            if( Option == "UMSU")
            {
                // These arrays are built in parallel, so index i in each array belongs to the same
                // uploaded row, in list order.
                string[] cINTERNALCODE = SydaliaWMSdet.Select(T => T.CINTERNALCODE).ToArray();
                string[] CLIENTCODE = SydaliaWMSdet.Select(T => T.CCLIENTCODE).ToArray();
                string[] CLIENTDPCODE = SydaliaWMSdet.Select(T => T.CCLIDPCODE).ToArray();
                string[] CLIDPID = SydaliaWMSdet.Select(T => T.CCLIDPID).ToArray();
                double[] NDPTRANSACTIONNO = SydaliaWMSdet.Select(T => T.NDPTRANSACTIONNO).ToArray();
                string[] CWMSFLAG = SydaliaWMSdet.Select(T => T.CWMSFLAG).ToArray();


                // For UMSU the DP keys (internal code, client, DP code, DP id, transaction number)
                // are sent with each row's WMS flag.
                MyError = new DAL.dalWMSDetails(CurrUserObj).WMSDPUpdateData(cINTERNALCODE, CLIENTCODE, CLIENTDPCODE, CLIDPID, NDPTRANSACTIONNO, CWMSFLAG);
            }
            else if(Option == "DAS")
            {
                // For DAS the rows are keyed by client, bank code and transaction number.
                string[] CCLIENTCODES = SydaliaWMSdet.Select(T => T.CCLIENTCODE).ToArray();
                string[] BANKCODES = SydaliaWMSdet.Select(T => T.CBANKCODE).ToArray();
                double[] NDPNOS = SydaliaWMSdet.Select(T => T.NDPTRANSACTIONNO).ToArray();
                string[] CWMSFLAG = SydaliaWMSdet.Select(T => T.CWMSFLAG).ToArray();

                MyError = new DAL.dalWMSDetails(CurrUserObj).WMSBankUpdateData(CCLIENTCODES, BANKCODES, NDPNOS, CWMSFLAG);
            }
            else if(Option == "DR")
            {
                // For DR only the client code and the C2OR3INONE value of each row are sent.
                string[] CCLIENTCODES = SydaliaWMSdet.Select(T => T.CCLIENTCODE).ToArray();
                string[] C2OR3INONE = SydaliaWMSdet.Select(T => T.C2OR3INONE).ToArray();
                MyError = new DAL.dalWMSDetails(CurrUserObj).WMSAccGenSubUpdateData(CCLIENTCODES, C2OR3INONE);
            }

            string ErrorMessage = string.Empty;
            // An exact match with the success string skips the check. Otherwise
            // ErrorHelper.HasError decides, and any error it reports is thrown with its message.
            if (MyError != "1~Updated Successfully" && DAL.ErrorHelper.HasError(MyError, out ErrorMessage))
                throw new Exception(ErrorMessage);

            // After the literal success string this is empty. In other cases it is whatever
            // HasError put in its out value while reporting no error.
            return ErrorMessage;
            
        }


        /// <summary>
        /// The returned path is the unnormalized concatenation, but it is checked first against its
        /// normalized form.
        /// </summary>
        private static string GetDownloadFilePath(string FileName)
        {
            // A null download path counts as empty, so the name is then resolved against the
            // working directory.
            string basePath = bllBase.getDownloadPath() ?? string.Empty;
            string filePath = basePath + FileName;
            string fullPath = Path.GetFullPath(filePath);
            // Appending "_" before GetDirectoryName makes a base path with or without a trailing
            // separator resolve to the folder itself. For example, "D:\Dl\" gives "D:\Dl\_" and
            // then "D:\Dl"; "D:\Dl" gives "D:\Dl_" and then "D:\".
            string baseDir = Path.GetDirectoryName(Path.GetFullPath(basePath + "_"));
            // The trailing separator stops a sibling such as "D:\Dl2" from matching the prefix
            // "D:\Dl".
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            // The comparison ignores case. With base "D:\Dl\" and FileName "..\x.dat", the full
            // path is "D:\x.dat", which fails this test and throws.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "FileName");
            return filePath;
        }

        /// <summary>
        /// Every listed column must be present, because DataRow's string indexer throws
        /// ArgumentException for an unknown column name.
        /// </summary>
        public static List<Model.SydaliaWMSdetSC> GetSydaliaWMSdet(DataTable vDataTable)
        {
            List<Model.SydaliaWMSdetSC> vList = null;
            try
            {
                // A null table gives a null result; a table with no rows gives an empty list.
                if (vDataTable == null) return vList;
                // Rows keep their table order; values are converted by bllBase.String, Double and
                // Int32.
                vList = vDataTable.Rows.Cast<DataRow>().Select(aRow => new Model.SydaliaWMSdetSC
                {
                   
                    CCLIENTCODE = bllBase.String(aRow["cclientcode"]),
                    CCLIENTNAME = bllBase.String(aRow["cclientname"]),
                    CBRANCHCODE = bllBase.String(aRow["cbranchcode"]),
                    CTERMCODE = bllBase.String(aRow["ctermcode"]),
                    CFAMILY = bllBase.String(aRow["cfamily"]),
                    CSUBCODE = bllBase.String(aRow["csubcode"]),
                    CGROUPCODE = bllBase.String(aRow["cgroupcode"]),
                    CSUBFAMILY = bllBase.String(aRow["csubfamily"]),
                    CCLIDPCODE = bllBase.String(aRow["cclidpcode"]),
                    CCLIDPID = bllBase.String(aRow["cclidpid"]),
                    CBENIFICIARYACCTNAME = bllBase.String(aRow["cbenificiaryacctname"]),
                    CEXCHANGE = bllBase.String(aRow["cexchange"]),
                    CPOWEROFATTORNEY = bllBase.String(aRow["cpowerofattorney"]),
                    CRESTRICTOUTGOING = bllBase.String(aRow["crestrictoutgoing"]),
                    CWMSFLAG = bllBase.String(aRow["cwmsflag"]),
                    CINTERNALCODE = bllBase.String(aRow["cinternalcode"]),
                    NDPTRANSACTIONNO = bllBase.Double(aRow["ndptransactionno"]),
                    NPRODUCTCODE = bllBase.Int32(aRow["nproductcode"]),
                    CPRODUCTDESCRIPTION = bllBase.String(aRow["cproductdescription"])

                }).ToList();
           
            }
            finally { }
            return (vList);
        }

        /// <summary>
        /// Unlike GetSydaliaWMSdet, this mapping tolerates a missing column by substituting an empty
        /// string or zero, so one mapper serves all three options even though each query returns
        /// different columns.
        /// </summary>
        public static List<Model.SydaliaWMSdetSC> GetSydaliaWMSBankdet(DataTable vDataTable)
        {
            List<Model.SydaliaWMSdetSC> vList = null;
            try
            {
                if (vDataTable == null) return vList;
                // The two freeze fields both come from "tnfreezerecord". A value of 1 sets
                // tnFreezeaccount to true and fills tcFreezeaccstatus; any other value gives false
                // and an empty string.
                vList = vDataTable.Rows.Cast<DataRow>().Select(aRow => new Model.SydaliaWMSdetSC
                {
                    CCLIENTCODE = bllBase.String(aRow["cclientcode"]),
                    CCLIENTNAME = bllBase.String(aRow["cclientname"]),
                    CBRANCHCODE = bllBase.String(aRow["cbranchcode"]),
                    CTERMCODE = bllBase.String(aRow["ctermcode"]),
                    CFAMILY = bllBase.String(aRow["cfamily"]),
                    CSUBCODE = bllBase.String(aRow["csubcode"]),
                    CGROUPCODE = bllBase.String(aRow["cgroupcode"]),
                    CSUBFAMILY = bllBase.String(aRow["csubfamily"]),
                    CCLIDPCODE = vDataTable.Columns.Contains("cclidpcode") ? bllBase.String(aRow["cclidpcode"]) : "",
                    CCLIDPID = vDataTable.Columns.Contains("cclidpid") ? bllBase.String(aRow["cclidpid"]) : "",
                    CINTERNALCODE = vDataTable.Columns.Contains("cinternalcode") ? bllBase.String(aRow["cinternalcode"]) : "",
                    CBANKCODE = vDataTable.Columns.Contains("cbankcode") ? bllBase.String(aRow["cbankcode"]) : "",
                    CBANKNAME = vDataTable.Columns.Contains("cbankname") ? bllBase.String(aRow["cbankname"]) : "",
                    CBANKACCOUNTNUMBER = vDataTable.Columns.Contains("cbankaccountnumber") ? bllBase.String(aRow["cbankaccountnumber"]) : "",
                    CBANKACCOUNTTYPE = vDataTable.Columns.Contains("cbankaccounttype") ? bllBase.String(aRow["cbankaccounttype"]) : "",
                    CBANKBRANCHCODE = vDataTable.Columns.Contains("cbankbranchcode") ? bllBase.String(aRow["cbankbranchcode"]) : "",
                    CMICRBANKCODE = vDataTable.Columns.Contains("cmicrcode") ? bllBase.String(aRow["cmicrcode"]) : "",
                    CWMSFLAG = vDataTable.Columns.Contains("cwmsflag") ? bllBase.String(aRow["cwmsflag"]) : "",
                    NDPTRANSACTIONNO = vDataTable.Columns.Contains("ndptransactionno") ? bllBase.Double(aRow["ndptransactionno"]) : 0,
                    C2OR3INONE = vDataTable.Columns.Contains("c2or3inone") ? bllBase.String(aRow["c2or3inone"]) : "",
                    NPRODUCTCODE = vDataTable.Columns.Contains("nproductcode") ? bllBase.Int32(aRow["nproductcode"]) : 0,
                    CPRODUCTDESCRIPTION = vDataTable.Columns.Contains("cproductdescription") ? bllBase.String(aRow["cproductdescription"]) : "",
                    tnFreezeaccount = (BLLConverter.GetInt16(aRow, "tnfreezerecord") == 1 ? 1 : 0) != 0 ,
                    tcFreezeaccstatus = BLLConverter.GetInt16(aRow, "tnfreezerecord") == 1 ? "Frezze" : string.Empty
                }).ToList();

            }
            finally { }
            // The result is null only when the table was null.
            return (vList);
        }
    }
}
