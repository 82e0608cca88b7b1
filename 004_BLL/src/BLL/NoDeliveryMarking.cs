using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using BLL;
using DAL;
using Model;

namespace BLL
{
    public class bllNoDeliveryMarking : BLL.BllDisposable
    {
        public bllNoDeliveryMarking(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        private Model.modUser CurrUserObj { get; set; }

        public Model.clsZipFile NoDelGridData(string Settlementfilter, int Angleselection, string lcOptionName, DateTime vTransactionDate)
        {
          
            DataTable dt = new DAL.dalNoDeliveryMarking(CurrUserObj).GetNoDeliveryInformation(Settlementfilter, Angleselection, lcOptionName,vTransactionDate);

            List<NoDeliveryMarkingMod> DeliveryData = new List<NoDeliveryMarkingMod>();
           
            if (DeliveryData != null)
            {
                DeliveryData = UpdateOnOption(dt, lcOptionName);
            }
           

            return Compressor.Execute<List<NoDeliveryMarkingMod>>(DeliveryData, true, false, "");
        }

        private List<NoDeliveryMarkingMod> UpdateOnOption(DataTable dt, string lcOptionName)
        {
            List<NoDeliveryMarkingMod> data = null;
            try
            {
                if (lcOptionName == "NoDeliveryMarking")
                {
                    data = dt.Rows.Cast<DataRow>().Select(row => new NoDeliveryMarkingMod
                    {
                        CSCRIPCODE = bllBase.String(row["CSCRIPCODE"], true),
                        CSCRIPNAME = bllBase.String(row["CSCRIPNAME"], true),
                        CEXCHANGE = bllBase.String(row["CEXCHANGE"], true),
                        CBOOKTYPECODE = bllBase.String(row["CBOOKTYPECODE"], true),
                        CBOOKTYPE = bllBase.String(row["CBOOKTYPE"], true),
                        NVALLAN = bllBase.Int32(row["NVALLAN"]),
                        CNODELIVERY = bllBase.String(row["CNODELIVERY"], true),
                    }).ToList();
                }
                else if (lcOptionName == "MtmHavalaRate")
                {
                    data = dt.Rows.Cast<DataRow>().Select(row => new NoDeliveryMarkingMod
                    {
                        CSCRIPCODE = bllBase.String(row["CSCRIPCODE"], true),
                        CSCRIPNAME = bllBase.String(row["CSCRIPNAME"], true),
                        CEXCHANGE = bllBase.String(row["CEXCHANGE"], true),
                        CBOOKTYPECODE = bllBase.String(row["CBOOKTYPECODE"], true),
                        CBOOKTYPE = bllBase.String(row["CBOOKTYPE"], true),
                        NVALLAN = bllBase.Int32(row["NVALLAN"]),
                        NBUYERMARGIN = bllBase.Double(row["NBUYERMARGIN"]),
                        NSELLERMARGIN = bllBase.Double(row["NSELLERMARGIN"]),
                    }).ToList();
                }

                else if (lcOptionName == "MtmMktRate")
                {
                    data = dt.Rows.Cast<DataRow>().Select(row => new NoDeliveryMarkingMod
                    {
                        CSCRIPCODE = bllBase.String(row["CSCRIPCODE"], true),
                        CSCRIPNAME = bllBase.String(row["CSCRIPNAME"], true),
                        CEXCHANGE = bllBase.String(row["CEXCHANGE"], true),
                        CBOOKTYPECODE = bllBase.String(row["CBOOKTYPECODE"], true),
                        CBOOKTYPE = bllBase.String(row["CBOOKTYPE"], true),
                        NVALLAN = bllBase.Int32(row["NVALLAN"]),
                        NHAVALARATE = bllBase.Double(row["NHAVALARATE"]),
                        NBUYERMARGIN = bllBase.Double(row["NBUYERMARGIN"]),
                        NSELLERMARGIN = bllBase.Double(row["NSELLERMARGIN"]),
                    }).ToList();
                }

                else if (lcOptionName == "VolatilityRate")
                {
                    data = dt.Rows.Cast<DataRow>().Select(row => new NoDeliveryMarkingMod
                    {
                        CSCRIPCODE = bllBase.String(row["CSCRIPCODE"], true),
                        CSCRIPNAME = bllBase.String(row["CSCRIPNAME"], true),
                        CEXCHANGE = bllBase.String(row["CEXCHANGE"], true),
                        CBOOKTYPECODE = bllBase.String(row["CBOOKTYPECODE"], true),
                        CBOOKTYPE = bllBase.String(row["CBOOKTYPE"], true),
                        NVALLAN = bllBase.Int32(row["NVALLAN"]),
                        NHAVALARATE = bllBase.Double(row["NHAVALARATE"]),
                        NVOLBUYPER = bllBase.Double(row["NVOLBUYPER"]),
                        NBUYERMARGIN = bllBase.Double(row["NBUYERMARGIN"]),
                        NSELLERMARGIN = bllBase.Double(row["NSELLERMARGIN"]),
                    }).ToList();
                }
                return data;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public String UpdateDelMark(string NoDelMarking, string lcOptionName)
        {
            try
            {
                string savemessage = string.Empty;
                int lcLockStatus = 0;
                string TableNameVal = string.Empty;
                List<string> CscripCodeList = new List<string>();
                List<string> CExchangeList = new List<string>();
                List<string> CBookTypeCodeList = new List<string>();
                List<int> NValAllanList = new List<int>();

                List<string> CSellMarginTypeList = new List<string>();

                List<double> ValuePre = new List<double>();
                List<double> BuyMarginPreValue = new List<double>();
                List<double> SellMarginPreValue = new List<double>();
                List<double> VolBuyPerList = new List<double>();

                List<string> CBookType = new List<string>();

                byte[] byteData = Compressor.ConvertFileToByteArr(ResolveDownloadFile(bllBase.getDownloadPath(string.Empty, false), NoDelMarking.Replace(".zip", (""))));

                string str = bllBase.getDownloadPath(bllBase.getFileName());
                using (MemoryStream ms = new MemoryStream(byteData))
                {
                    ZipInputStream s = new ZipInputStream(ms);

                    ZipFile zf = new ZipFile(ms);

                    foreach (ZipEntry entry in zf)
                    {
                        // skip directories
                        if (!entry.IsFile)
                        {
                            continue;
                        }

                        string entryFileName = entry.Name;

                        byte[] buffer = new byte[4096];     // 4K is optimum
                        Stream zipStream = zf.GetInputStream(entry);

                        // Manipulate the output filename here as desired.
                        string fullZipToPath = Path.Combine(str);

                        using (FileStream streamWriter = File.Create(fullZipToPath))
                        {
                            StreamUtils.Copy(zipStream, streamWriter, buffer);

                        }
                    }
                }

                byte[] resi = Compressor.ConvertFileToByteArr(str);
                List<NoDeliveryMarkingMod> data1 = new List<NoDeliveryMarkingMod>();
                data1 = (List<NoDeliveryMarkingMod>)(Serialization.Server.Deserialize(resi));

                //removing the duplicated part from the data.

                IEqualityComparer<NoDeliveryMarkingMod> comparer = new ListComparer();
                List<NoDeliveryMarkingMod> result = data1.Distinct(comparer).ToList();

                switch (lcOptionName)
                {
                    case "NoDeliveryMarking":
                        TableNameVal = "CMTMSETUP";
                        break;

                    case "MtmHavalaRate":
                        TableNameVal = "CMTMSETUP";
                        break;

                    case "MtmMktRate":
                        TableNameVal = "CMTMSETUP";
                        break;

                    case "VolatilityRate":
                        TableNameVal = "CMTMSETUP";
                        break;
                }

                // checklock status for all the scrips and strategy

                for (int i = 0; i < result.Count; i++)
                {
                    lcLockStatus = new DAL.dalLDClassLibrary(CurrUserObj).checklockstatus(TableNameVal, result[i].CEXCHANGE, result[i].CBOOKTYPECODE,
                        result[i].NVALLAN, "OU", DateTime.MinValue, false);

                    if (lcLockStatus == 0)
                    {
                        savemessage = "Record is already modified for " + result[i].CEXCHANGE + "-" + result[i].CBOOKTYPE + "-" + result[i].NVALLAN.ToString() + ", please reload screen.";
                        return savemessage;
                    }
                }

                for (int i = 0; i < data1.Count; i++)
                {
                    CscripCodeList.Add(data1[i].CSCRIPCODE);
                    CExchangeList.Add(data1[i].CEXCHANGE);
                    CBookTypeCodeList.Add(data1[i].CBOOKTYPECODE);
                    NValAllanList.Add(data1[i].NVALLAN);

                    switch (lcOptionName)
                    {
                        case "NoDeliveryMarking":
                            CSellMarginTypeList.Add(data1[i].CNODELIVERY);
                            break;
                        case "MtmHavalaRate":
                            BuyMarginPreValue.Add(data1[i].NBUYERMARGIN);
                            SellMarginPreValue.Add(data1[i].NSELLERMARGIN);
                            break;
                        case "MtmMktRate":
                            ValuePre.Add(data1[i].NHAVALARATE);
                            BuyMarginPreValue.Add(data1[i].NBUYERMARGIN);
                            SellMarginPreValue.Add(data1[i].NSELLERMARGIN);
                            break;
                        case "VolatilityRate":
                            VolBuyPerList.Add(data1[i].NVOLBUYPER);
                            ValuePre.Add(data1[i].NHAVALARATE);
                            BuyMarginPreValue.Add(data1[i].NBUYERMARGIN);
                            SellMarginPreValue.Add(data1[i].NSELLERMARGIN);
                            break;
                    }


                    CBookType.Add(data1[i].CBOOKTYPE);
                }

                List<Model.StringArr> data2 = new List<Model.StringArr>();

                data2.Add(new StringArr() { strArr = CscripCodeList });
                data2.Add(new StringArr() { strArr = CExchangeList });
                data2.Add(new StringArr() { strArr = CBookTypeCodeList });
                data2.Add(new StringArr() { IntArr = NValAllanList });

                switch (lcOptionName)
                {
                    case "NoDeliveryMarking":
                        data2.Add(new StringArr() { strArr = CSellMarginTypeList });
                        break;
                    case "MtmHavalaRate":
                        data2.Add(new StringArr() { doublearr = BuyMarginPreValue });
                        data2.Add(new StringArr() { doublearr = SellMarginPreValue });

                        break;
                    case "MtmMktRate":
                        data2.Add(new StringArr() { doublearr = ValuePre });
                        data2.Add(new StringArr() { doublearr = BuyMarginPreValue });
                        data2.Add(new StringArr() { doublearr = SellMarginPreValue });

                        break;
                    case "VolatilityRate":
                        data2.Add(new StringArr() { doublearr = VolBuyPerList });
                        data2.Add(new StringArr() { doublearr = ValuePre });
                        data2.Add(new StringArr() { doublearr = BuyMarginPreValue });
                        data2.Add(new StringArr() { doublearr = SellMarginPreValue });

                        break;
                }
                data2.Add(new StringArr() { strArr = CBookType });

                switch (lcOptionName)
                {
                    case "NoDeliveryMarking":
                        savemessage = new DAL.dalNoDeliveryMarking(CurrUserObj).UpdateNoDeliMark(data2[0].strArr.ToArray(), data2[1].strArr.ToArray(),
                            data2[2].strArr.ToArray(), data2[3].IntArr.ToArray(),data2[4].strArr.ToArray());
                        break;
                    case "MtmHavalaRate":
                        savemessage = new DAL.dalNoDeliveryMarking(CurrUserObj).UpdateDailymarginRate(data2[0].strArr.ToArray(), data2[1].strArr.ToArray(),
                            data2[2].strArr.ToArray(), data2[3].IntArr.ToArray(), data2[4].doublearr.ToArray(), data2[5].doublearr.ToArray());
                        break;
                    case "MtmMktRate":
                        savemessage = new DAL.dalNoDeliveryMarking(CurrUserObj).UpdateHavalaMktRate(data2[0].strArr.ToArray(), data2[1].strArr.ToArray(),
                            data2[2].strArr.ToArray(), data2[3].IntArr.ToArray(), data2[4].doublearr.ToArray(), data2[5].doublearr.ToArray(), data2[6].doublearr.ToArray());
                        break;
                    case "VolatilityRate":
                        savemessage = new DAL.dalNoDeliveryMarking(CurrUserObj).UpdateVolatilityRate(data2[0].strArr.ToArray(), data2[1].strArr.ToArray(),
                            data2[2].strArr.ToArray(), data2[3].IntArr.ToArray(), data2[4].doublearr.ToArray(), data2[5].doublearr.ToArray(), data2[6].doublearr.ToArray(),
                            data2[7].doublearr.ToArray());
                        break;
                }

                return savemessage;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static string ResolveDownloadFile(string baseDir, string fileName)
        {
            string root = Path.GetDirectoryName(Path.GetFullPath(baseDir + "_"));
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(baseDir + fileName);
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException("Invalid file name.");
            }
            return fullPath;
        }
    }

    // This code is to check the list items rather than only the index.
    public class ListComparer : IEqualityComparer<Model.NoDeliveryMarkingMod>
    {
        public bool Equals(NoDeliveryMarkingMod obj1, NoDeliveryMarkingMod obj2)
        {
            if ((obj1.CEXCHANGE == obj2.CEXCHANGE && obj1.CBOOKTYPECODE == obj2.CBOOKTYPECODE) &&
                (obj1.NVALLAN == obj2.NVALLAN))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public int GetHashCode(NoDeliveryMarkingMod obj1)
        {
            return obj1.CEXCHANGE.GetHashCode();
        }
    }
}
