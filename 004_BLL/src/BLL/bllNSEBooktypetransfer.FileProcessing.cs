/*
 * Maps DataRows from exchange auction, IRD, depository and client-interest imports into model
 * objects, and runs one file import per index on a shared closure.
 * FileProcessingClosure.ProcessFile picks a DAL reader by the index range, passes the returned
 * table through ParseCitiBanPankRows, and stores the compressed result in that index's container.
 * Every call writes to the same FileProcessingState: Table and StatusMessage keep only the latest
 * call's values, while DownloadPaths accumulates across calls. Containers and FilePaths are read
 * by index, so both need an entry at every index passed in. A failure is written to a text file in
 * the download folder and then rethrown.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;

namespace BLL
{
    public partial class bllNSEBooktypetransfer : BllDisposable
    {
        private sealed partial class RowMapper
        {
            /// <summary>
            /// Numeric columns go through bllBase.Double and text columns through bllBase.String
            /// with its flag set to true. DAUCTIONDT must be an exact eight-digit yyyyMMdd string
            /// parsed under en-US culture. A DBNull value becomes an empty string, and that or any
            /// other layout makes ParseExact throw a FormatException.
            /// </summary>
            internal BSCAuctionFileSC ToAuctionFile(DataRow c)
            {
                return new BSCAuctionFileSC
                {
                    NMEMBERCD = bllBase.Double(c["NMEMBERCD"]),
                    NAUCTIONNO = bllBase.Double(c["NAUCTIONNO"]),
                    CNOTICENO = bllBase.String(c["CNOTICENO"], true),
                    DAUCTIONDT = System.DateTime.ParseExact(c["DAUCTIONDT"].ToString(), "yyyyMMdd", new CultureInfo("en-US")),
                    NAUCSTTNO = bllBase.Double(c["NAUCSTTNO"]),
                    CAUCTIONTP = bllBase.String(c["CAUCTIONTP"], true),
                    NSCRIPCODE = bllBase.String(c["NSCRIPCODE"], true),
                    CSCRIPNAME = bllBase.String(c["CSCRIPNAME"], true),
                    NAUCQTY = bllBase.Double(c["NAUCQTY"]),
                    NQUANTITY = bllBase.Double(c["NQUANTITY"]),
                    NCLOSEQTY = bllBase.Double(c["NCLOSEQTY"]),
                    NSTDRATE = bllBase.Double(c["NSTDRATE"]),
                    NAUCTIONRT = bllBase.Double(c["NAUCTIONRT"]),
                    NCLOSERT = bllBase.Double(c["NCLOSERT"]),
                    NAUCCOMM = bllBase.Double(c["NAUCCOMM"]),
                    NDEBIT = bllBase.Double(c["NDEBIT"]),
                    NCREDIT = bllBase.Double(c["NCREDIT"]),
                    CFLAG = bllBase.String(c["CFLAG"], true),
                    NFILLER1 = bllBase.Double(c["NFILLER1"]),
                    NFILLER2 = bllBase.Double(c["NFILLER2"]),
                    NFILLER3 = bllBase.Double(c["NFILLER3"]),
                    NFILLER4 = bllBase.Double(c["NFILLER4"]),
                    CCLIENTID = bllBase.String(c["CCLIENTID"], true)
                };
            }

            /// <summary>
            /// Only the four IRD fields are filled here; every other Bsensescripimp member keeps
            /// its default value.
            /// </summary>
            internal Bsensescripimp ToIrdRecord(DataRow c)
            {
                return new Bsensescripimp
                {
                    CQRCODE = bllBase.String(c["CQRCODE"], true),
                    CIRDNUMBER = bllBase.String(c["CIRDNUMBER"], true),
                    DIRNDATE = bllBase.DateTime(c["DIRNDATE"]),
                    NINVOICENUMBER = bllBase.Int64(c["NINVOICENUMBER"]),
                };
            }

            /// <summary>
            /// Only the depository holding fields are filled here, so a Bsensescripimp from this
            /// method carries no IRD data.
            /// </summary>
            internal Bsensescripimp ToDpRecord(DataRow c)
            {
                return new Bsensescripimp
                {
                    CDPCODE = bllBase.String(c["CDPCODE"], true),
                    CDPID = bllBase.String(c["CDPID"], true),
                    CISINCODE = bllBase.String(c["CISINCODE"], true),
                    CSCRIPNAME = bllBase.String(c["CSCRIPNAME"], true),
                    CCLIENTNAME = bllBase.String(c["CCLIENTNAME"], true),
                    CPOWEROFATTORNEY = bllBase.String(c["CPOWEROFATTORNEY"], true),
                    NDPQUANTITY = bllBase.Double(c["NDPQUANTITY"]),
                    NOURQUANTITY = bllBase.Double(c["NOURQUANTITY"]),
                    NBALANCEQTY = bllBase.Double(c["NBALANCEQTY"]),
                };
            }

            internal CCLookUp ToClientCodeLookUp(DataRow c)
            {
                return new CCLookUp
                {
                    CCCCODE = bllBase.String(c["CCCCODE"], true)
                };
            }

            /// <summary>
            /// The client code column is stored in cISINCode and the client name column in
            /// cScripcode, so readers of this lookup find those values there. Unlike
            /// ClientInterestRowContext, it reads every column without first checking that the
            /// table has it.
            /// </summary>
            internal CCLookUp ToInterestLookUp(DataRow c)
            {
                return new CCLookUp
                {
                    cISINCode = BLLConverter.GetString(c, "CCLIENTCODE"),
                    cScripcode = BLLConverter.GetString(c, "CCLIENTNAME"),
                    NCHARGEINTEREST = BLLConverter.GetDouble(c, "NCHARGEINTEREST"),
                    NCREDITINTEREST = BLLConverter.GetDouble(c, "NCREDITINTEREST"),
                    NMTFINTEREST = BLLConverter.GetDouble(c, "NMTFINTEREST"),
                    NSPANINTEREST = BLLConverter.GetDouble(c, "NSPANINTEREST"),
                    DSTARTDATE = BLLConverter.GetDateTime(c, "DSTARTDATE"),
                    DENDDATE = BLLConverter.GetDateTime(c, "DENDDATE"),
                    CNEXTSTARTDATE = BLLConverter.GetString(c, "CNEXTSTARTDATE"),
                    CNEXTENDDATE = BLLConverter.GetString(c, "CNEXTENDDATE"),
                    CVALID = BLLConverter.GetString(c, "CVALID"),
                    cRemark = BLLConverter.GetString(c, "cRemark"),
                };
            }
        }

        /// <summary>
        /// One instance is shared by all ProcessFile calls on a closure. Table and StatusMessage
        /// are overwritten on each call, so only the results of the latest file stay here.
        /// </summary>
        private sealed class FileProcessingState
        {
            public DataTable Table;
            public bllNSEBooktypetransfer Owner;
            public string StatusMessage;
            public List<ListContainer> Containers;
            public List<string> DownloadPaths;
            public modSelectioncmmon Selection;
        }

        private sealed class FileProcessingClosure
        {
            public List<string> FilePaths;
            public GetDirPath DirPath;
            public FileProcessingState Context;
            public Action<object> Callback;

            internal void ProcessFile(object pIndex)
            {
                // The argument must be a boxed int. This cast sits outside the try, so a wrong
                // type throws without writing the error file.
                int id = (int)pIndex;
                try
                {
                    // Indexes 0 to 15 are accepted. An index outside that range or a blank path
                    // returns without touching the container. For 14 and 15 the path is only
                    // checked here, because the file actually read comes from the Selection.
                    if (id < 0 || id > 15 || string.IsNullOrWhiteSpace(FilePaths[id]))
                        return;

                    DAL.dalNSEBooktypetransfer lcDal = new DAL.dalNSEBooktypetransfer(Context.Owner.CurrUserObj);
                    List<List<modCitiBanPankSC>> lc;
                    // Index 0 to 10 reads an NSE file using DirPath, 11 to 13 a BSE file, 14 the
                    // MCX file and 15 the NCDX file. The last three use the user's file directory
                    // instead of DirPath.
                    if (id <= 10)
                    {
                        Context.Table = lcDal.getNSEExchangePanStatus(Path.GetFileName(FilePaths[id]), id, DirPath, out Context.StatusMessage);
                        // The parsed rows are handed to Compressor.SplitIntoChunks with a chunk
                        // size of 100000 before serialization.
                        lc = Compressor.SplitIntoChunks<modCitiBanPankSC>(Context.Owner.ParseCitiBanPankRows(Context.Table), 100000);
                    }
                    else if (id <= 13)
                    {
                        Context.Table = lcDal.getBSEExchangePanStatus(Path.GetFileName(FilePaths[id]), "", id, bllCommon.filedirectory(Context.Owner.CurrUserObj), out Context.StatusMessage);
                        lc = Compressor.SplitIntoChunks<modCitiBanPankSC>(Context.Owner.ParseCitiBanPankRows(Context.Table), 100000);
                    }
                    else if (id == 14)
                    {
                        Context.Table = lcDal.getMCXExchangePanStatus(Context.Selection.lcFileMCX, bllCommon.filedirectory(Context.Owner.CurrUserObj), out Context.StatusMessage);
                        lc = Compressor.SplitIntoChunks<modCitiBanPankSC>(Context.Owner.ParseCitiBanPankRows(Context.Table), 100000);
                    }
                    else
                    {
                        Context.Table = lcDal.getNCDXExchangePanStatus(Context.Selection.lcFileNCDX, bllCommon.filedirectory(Context.Owner.CurrUserObj), out Context.StatusMessage);
                        lc = Compressor.SplitIntoChunks<modCitiBanPankSC>(Context.Owner.ParseCitiBanPankRows(Context.Table), 100000);
                    }
                    // Each index writes only its own slot in Containers, so the results of
                    // different files stay apart.
                    Context.Containers[id].ListItem = Compressor.ExeByte<List<clsZipFile>>(Compressor.SerializeLargeData(ref lc, nameof(modCitiBanPankSC), true), "");
                    // StatusMessage is split on '|'. When it contains "APPLICATION" and field 1 is
                    // non-blank, fields 1 and 3 are each appended to the download path. For
                    // example, "APPLICATION|a.txt|x|b.txt" adds the paths for a.txt and b.txt. A
                    // message with fewer than four fields throws, and the catch below handles it.
                    if (!string.IsNullOrWhiteSpace(Context.StatusMessage) && Context.StatusMessage.Contains("APPLICATION") && !(string.IsNullOrWhiteSpace(Context.StatusMessage.Split('|')[1])))
                    {
                        Context.DownloadPaths.Add(string.Concat(bllBase.getDownloadPath(string.Empty, false), Context.StatusMessage.Split('|')[1]));
                        Context.DownloadPaths.Add(string.Concat(bllBase.getDownloadPath(string.Empty, false), Context.StatusMessage.Split('|')[3]));
                    }
                }
                catch (Exception ex)
                {
                    // The log is named download path + getFileName() + "_" + index + ".txt", and
                    // its text holds the index and the exception message.
                    File.WriteAllText(string.Format("{0}{2}_{1}.txt", bllBase.getDownloadPath(string.Empty, false), id, bllBase.getFileName()), string.Format("Row: {0}, Message: {1}", id, ex.Message));
                    // The exception is rethrown after logging so the caller still sees that this
                    // file failed.
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Table must be set before ToClientInterest is called, because the mapping checks Table's
        /// columns to find which optional fields exist.
        /// </summary>
        private sealed class ClientInterestRowContext
        {
            public DataTable Table;

            /// <summary>
            /// The NCHARGEINTEREST column fills NNORMALINTEREST. A missing client code column gives
            /// an empty string and a missing interest column gives 0, but DSTARTDATE and DENDDATE
            /// are read without any column check.
            /// </summary>
            internal ClientInterestMstSc ToClientInterest(DataRow c)
            {
                return new ClientInterestMstSc
                {
                    CCLIENTCODE = Table.Columns.Contains("CCLIENTCODE") ? BLLConverter.GetString(c, "CCLIENTCODE") : string.Empty,
                    NNORMALINTEREST = Table.Columns.Contains("NCHARGEINTEREST") ? BLLConverter.GetDouble(c, "NCHARGEINTEREST") : 0d,
                    NCREDITINTEREST = Table.Columns.Contains("NCREDITINTEREST") ? BLLConverter.GetDouble(c, "NCREDITINTEREST") : 0d,
                    NMTFINTEREST = Table.Columns.Contains("NMTFINTEREST") ? BLLConverter.GetDouble(c, "NMTFINTEREST") : 0d,
                    NSPANINTEREST = Table.Columns.Contains("NSPANINTEREST") ? BLLConverter.GetDouble(c, "NSPANINTEREST") : 0d,
                    DSTARTDATE = BLLConverter.GetDateTime(c, "DSTARTDATE"),
                    DENDDATE = BLLConverter.GetDateTime(c, "DENDDATE"),
                };
            }
        }

        private sealed partial class NsdlRowContext
        {
            public DataTable Table;
        }
    }
}
