/*
 * Loads rows for one of four setup options (NoDeliveryMarking, MtmHavalaRate, MtmMktRate,
 * VolatilityRate) from the data layer, maps them to NoDeliveryMarkingMod objects and hands the
 * list to Compressor. On the way back it reads a named zip from the download folder, unpacks and
 * deserializes the edited list, checks locks and saves the list through the data layer. The option
 * name string drives every branch: it picks the columns read in UpdateOnOption and, in
 * UpdateDelMark, the fields gathered, the order of the column arrays and the DAL update method
 * called. The only shared state is the user object given to the constructor, which is passed to
 * every new DAL instance. ListComparer treats rows as the same when exchange, book type code and
 * NVALLAN match, so each key's lock is checked once before anything is written.
 */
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
    /// <summary>
    /// Business-layer entry point for the no-delivery and MTM rate screens; each call creates its
    /// own DAL objects, so no connection or data is held between calls.
    /// </summary>
    public class bllNoDeliveryMarking : BLL.BllDisposable
    {
        /// <summary>
        /// The user object is kept for the life of this instance and given to every
        /// dalNoDeliveryMarking and dalLDClassLibrary created here.
        /// </summary>
        public bllNoDeliveryMarking(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }
        /// <summary>
        /// Private and set only in the constructor, so all reads and writes from one instance run
        /// under the same user.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Read path: the three filters and the transaction date go unchanged to the DAL query, and
        /// lcOptionName also picks which columns are mapped.
        /// </summary>
        public Model.clsZipFile NoDelGridData(string Settlementfilter, int Angleselection, string lcOptionName, DateTime vTransactionDate)
        {
          
            // The returned table must contain the columns that UpdateOnOption reads for the chosen
            // option, because DataRow's string indexer throws ArgumentException for a missing
            // column.
            DataTable dt = new DAL.dalNoDeliveryMarking(CurrUserObj).GetNoDeliveryInformation(Settlementfilter, Angleselection, lcOptionName,vTransactionDate);

            List<NoDeliveryMarkingMod> DeliveryData = new List<NoDeliveryMarkingMod>();
           
            if (DeliveryData != null)
            {
                DeliveryData = UpdateOnOption(dt, lcOptionName);
            }
           

            // The mapped list is passed to Compressor.Execute with the flags true and false and an
            // empty name, and its clsZipFile result is returned unchanged.
            return Compressor.Execute<List<NoDeliveryMarkingMod>>(DeliveryData, true, false, "");
        }

        /// <summary>
        /// Maps each DataRow to a NoDeliveryMarkingMod for the given option; an option name that
        /// matches none of the four branches leaves data null, so null is returned, and an empty
        /// table gives an empty list.
        /// </summary>
        private List<NoDeliveryMarkingMod> UpdateOnOption(DataTable dt, string lcOptionName)
        {
            List<NoDeliveryMarkingMod> data = null;
            try
            {
                // All four branches share the key columns (scrip code and name, exchange, book
                // type code and name, NVALLAN) and differ only in the extra fields: CNODELIVERY,
                // or the buyer and seller margins, plus NHAVALARATE, plus NVOLBUYPER, in that
                // order of growth.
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

        /// <summary>
        /// Write path: NoDelMarking names a zip in the download folder holding a serialized list of
        /// NoDeliveryMarkingMod. The method returns either a reload message from the lock check or
        /// the message from the DAL update for lcOptionName.
        /// </summary>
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

                // Each list below is one column for the DAL call; index i in every list belongs to
                // the same marking, so all of them must be filled in the same loop.
                List<string> CSellMarginTypeList = new List<string>();

                List<double> ValuePre = new List<double>();
                List<double> BuyMarginPreValue = new List<double>();
                List<double> SellMarginPreValue = new List<double>();
                List<double> VolBuyPerList = new List<double>();

                List<string> CBookType = new List<string>();

                // Every ".zip" in the name is removed before the path is resolved, so "abc.zip"
                // becomes "abc". ResolveDownloadFile throws before any file is read if the result
                // lands outside the download folder.
                byte[] byteData = Compressor.ConvertFileToByteArr(ResolveDownloadFile(bllBase.getDownloadPath(string.Empty, false), NoDelMarking.Replace(".zip", (""))));

                // A fresh file name under the download path receives the unpacked content, which
                // is then read back as bytes for deserialization.
                string extractedPath = bllBase.getDownloadPath(bllBase.getFileName());
                using (MemoryStream ms = new MemoryStream(byteData))
                {
                    ZipInputStream s = new ZipInputStream(ms);

                    ZipFile zf = new ZipFile(ms);

                    // ZipFile reads its entries from the MemoryStream, so this loop has to stay
                    // inside the using block that owns the stream.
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
                        string fullZipToPath = Path.Combine(extractedPath);

                        using (FileStream streamWriter = File.Create(fullZipToPath))
                        {
                            StreamUtils.Copy(zipStream, streamWriter, buffer);

                        }
                    }
                }

                // The unpacked bytes must deserialize to a List<NoDeliveryMarkingMod>; any other
                // type makes the cast throw InvalidCastException.
                byte[] resi = Compressor.ConvertFileToByteArr(extractedPath);
                List<NoDeliveryMarkingMod> markings = new List<NoDeliveryMarkingMod>();
                markings = (List<NoDeliveryMarkingMod>)(Serialization.Server.Deserialize(resi));

                //removing the duplicated part from the data.

                IEqualityComparer<NoDeliveryMarkingMod> comparer = new ListComparer();
                // One row is kept per exchange, book type code and NVALLAN key, so a key that
                // appears on several scrips is checked for its lock only once.
                List<NoDeliveryMarkingMod> result = markings.Distinct(comparer).ToList();

                // Every known option maps to CMTMSETUP; an unknown option leaves TableNameVal
                // empty.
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
                    // The lock check runs on the distinct keys, with "OU", DateTime.MinValue and
                    // false as the fixed extra arguments.
                    lcLockStatus = new DAL.dalLDClassLibrary(CurrUserObj).checklockstatus(TableNameVal, result[i].CEXCHANGE, result[i].CBOOKTYPECODE,
                        result[i].NVALLAN, "OU", DateTime.MinValue, false);

                    // A status of 0 for any key stops the method at once with a reload message
                    // built from that key, for example "NSE-Normal-12", and nothing is written for
                    // any row.
                    if (lcLockStatus == 0)
                    {
                        savemessage = "Record is already modified for " + result[i].CEXCHANGE + "-" + result[i].CBOOKTYPE + "-" + result[i].NVALLAN.ToString() + ", please reload screen.";
                        return savemessage;
                    }
                }

                // The columns are built from every deserialized row, not from the distinct list,
                // so each scrip is sent to the DAL even when several scrips share a key.
                for (int i = 0; i < markings.Count; i++)
                {
                    CscripCodeList.Add(markings[i].CSCRIPCODE);
                    CExchangeList.Add(markings[i].CEXCHANGE);
                    CBookTypeCodeList.Add(markings[i].CBOOKTYPECODE);
                    NValAllanList.Add(markings[i].NVALLAN);

                    // Only the fields that the chosen option's update needs are collected; for an
                    // unknown option only the four key columns and CBookType are filled.
                    switch (lcOptionName)
                    {
                        case "NoDeliveryMarking":
                            CSellMarginTypeList.Add(markings[i].CNODELIVERY);
                            break;
                        case "MtmHavalaRate":
                            BuyMarginPreValue.Add(markings[i].NBUYERMARGIN);
                            SellMarginPreValue.Add(markings[i].NSELLERMARGIN);
                            break;
                        case "MtmMktRate":
                            ValuePre.Add(markings[i].NHAVALARATE);
                            BuyMarginPreValue.Add(markings[i].NBUYERMARGIN);
                            SellMarginPreValue.Add(markings[i].NSELLERMARGIN);
                            break;
                        case "VolatilityRate":
                            VolBuyPerList.Add(markings[i].NVOLBUYPER);
                            ValuePre.Add(markings[i].NHAVALARATE);
                            BuyMarginPreValue.Add(markings[i].NBUYERMARGIN);
                            SellMarginPreValue.Add(markings[i].NSELLERMARGIN);
                            break;
                    }


                    CBookType.Add(markings[i].CBOOKTYPE);
                }

                // columnArrays is positional: 0 scrip codes, 1 exchanges, 2 book type codes, 3
                // NVALLAN, then the option's value columns, then book type names.
                List<Model.StringArr> columnArrays = new List<Model.StringArr>();

                columnArrays.Add(new StringArr() { strArr = CscripCodeList });
                columnArrays.Add(new StringArr() { strArr = CExchangeList });
                columnArrays.Add(new StringArr() { strArr = CBookTypeCodeList });
                // NVALLAN is the only integer column, so it travels in IntArr while the others use
                // strArr or doublearr.
                columnArrays.Add(new StringArr() { IntArr = NValAllanList });

                // This order must match the DAL parameters below. For VolatilityRate it gives 4
                // volatility buy percent, 5 havala rate, 6 buyer margin, 7 seller margin; for
                // MtmMktRate it gives 4 havala rate, 5 buyer margin, 6 seller margin.
                switch (lcOptionName)
                {
                    case "NoDeliveryMarking":
                        columnArrays.Add(new StringArr() { strArr = CSellMarginTypeList });
                        break;
                    case "MtmHavalaRate":
                        columnArrays.Add(new StringArr() { doublearr = BuyMarginPreValue });
                        columnArrays.Add(new StringArr() { doublearr = SellMarginPreValue });

                        break;
                    case "MtmMktRate":
                        columnArrays.Add(new StringArr() { doublearr = ValuePre });
                        columnArrays.Add(new StringArr() { doublearr = BuyMarginPreValue });
                        columnArrays.Add(new StringArr() { doublearr = SellMarginPreValue });

                        break;
                    case "VolatilityRate":
                        columnArrays.Add(new StringArr() { doublearr = VolBuyPerList });
                        columnArrays.Add(new StringArr() { doublearr = ValuePre });
                        columnArrays.Add(new StringArr() { doublearr = BuyMarginPreValue });
                        columnArrays.Add(new StringArr() { doublearr = SellMarginPreValue });

                        break;
                }
                columnArrays.Add(new StringArr() { strArr = CBookType });

                // Each option calls its own DAL update with arrays read from fixed positions.
                // Reading doublearr from a slot that holds strArr would give a null list, so the
                // two switches above must stay in step.
                switch (lcOptionName)
                {
                    case "NoDeliveryMarking":
                        savemessage = new DAL.dalNoDeliveryMarking(CurrUserObj).UpdateNoDeliMark(columnArrays[0].strArr.ToArray(), columnArrays[1].strArr.ToArray(),
                            columnArrays[2].strArr.ToArray(), columnArrays[3].IntArr.ToArray(),columnArrays[4].strArr.ToArray());
                        break;
                    case "MtmHavalaRate":
                        savemessage = new DAL.dalNoDeliveryMarking(CurrUserObj).UpdateDailymarginRate(columnArrays[0].strArr.ToArray(), columnArrays[1].strArr.ToArray(),
                            columnArrays[2].strArr.ToArray(), columnArrays[3].IntArr.ToArray(), columnArrays[4].doublearr.ToArray(), columnArrays[5].doublearr.ToArray());
                        break;
                    case "MtmMktRate":
                        savemessage = new DAL.dalNoDeliveryMarking(CurrUserObj).UpdateHavalaMktRate(columnArrays[0].strArr.ToArray(), columnArrays[1].strArr.ToArray(),
                            columnArrays[2].strArr.ToArray(), columnArrays[3].IntArr.ToArray(), columnArrays[4].doublearr.ToArray(), columnArrays[5].doublearr.ToArray(), columnArrays[6].doublearr.ToArray());
                        break;
                    case "VolatilityRate":
                        savemessage = new DAL.dalNoDeliveryMarking(CurrUserObj).UpdateVolatilityRate(columnArrays[0].strArr.ToArray(), columnArrays[1].strArr.ToArray(),
                            columnArrays[2].strArr.ToArray(), columnArrays[3].IntArr.ToArray(), columnArrays[4].doublearr.ToArray(), columnArrays[5].doublearr.ToArray(), columnArrays[6].doublearr.ToArray(),
                            columnArrays[7].doublearr.ToArray());
                        break;
                }

                // For an option name none of the switches know, savemessage is still empty here,
                // so an empty string is returned.
                return savemessage;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Joins fileName to baseDir and returns the full path only when it stays inside baseDir's
        /// folder; otherwise it throws UnauthorizedAccessException.
        /// </summary>
        private static string ResolveDownloadFile(string baseDir, string fileName)
        {
            // Appending "_" and taking the directory name yields the folder baseDir points into:
            // "D:\Down\" becomes "D:\Down\_" and then "D:\Down", while "D:\Down" without a
            // trailing separator becomes "D:\".
            string root = Path.GetDirectoryName(Path.GetFullPath(baseDir + "_"));
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            // GetFullPath resolves ".." segments, so baseDir "D:\Down\" with fileName "..\x"
            // becomes "D:\x", which fails the prefix test below.
            string fullPath = Path.GetFullPath(baseDir + fileName);
            // The trailing separator added to root keeps a sibling such as "D:\Downloads\f" from
            // passing as inside "D:\Down\"; the comparison ignores case.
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
        /// <summary>
        /// Two markings are equal when exchange, book type code and NVALLAN all match; scrip code,
        /// names and rate fields play no part.
        /// </summary>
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

        /// <summary>
        /// Hashing only CEXCHANGE stays consistent with Equals, since equal markings always share
        /// an exchange. CEXCHANGE must be non-null here, or GetHashCode throws
        /// NullReferenceException.
        /// </summary>
        public int GetHashCode(NoDeliveryMarkingMod obj1)
        {
            return obj1.CEXCHANGE.GetHashCode();
        }
    }
}
