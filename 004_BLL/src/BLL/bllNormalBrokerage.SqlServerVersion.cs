/*
 * Reads and rewrites brokerage masters with hand-built SQL Server text run through msSQL. Read
 * methods select from table-valued functions or from BROKMST, BROKERAGESCHEME and BROKFURBROK,
 * then map each DataRow to a Model object. Every column is looked up by the name
 * StringTable.GetString returns for a numeric id. Save methods take a list and rewrite one key's
 * rows: a single DELETE for the key, then one INSERT per item, all on the same msSQL instance.
 * They return the DELETE count plus every INSERT count. String values are passed through SqlText
 * before they are placed inside quoted literals.
 */
using Microsoft.VisualBasic;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace BLL
{
    using Reports;

    public partial class bllNormalBrokerage : BllDisposable
    {
        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal; for example, O'Neil
        /// becomes O''Neil. A null input gives null, which string concatenation then turns into an
        /// empty literal ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Loads the client-interest list from FN_GETCLIENTINTERESTTYPEFORBROKERAGE, including span
        /// interest and the start and end dates. Codes and names are trimmed in SQL.
        /// </summary>
        public List<ClientInterestMstdetailSc> fnGetClientInterestTypeForBrokerage()
        {
            string cqry = "";
            var list = new List<ClientInterestMstdetailSc>();
            using (msSQL msql = new msSQL())
            {
                cqry = @"select CCLIENTCODE=LTRIM(RTRIM(CCLIENTCODE)),CCLIENTNAME=LTRIM(RTRIM(CCLIENTNAME)),NNORMALINTEREST,NCREDITINTEREST,NMTFINTEREST,NSPANINTEREST,
                                DSTARTDATE,DENDDATE,nrownum FROM [DBO].FN_GETCLIENTINTERESTTYPEFORBROKERAGE()";

                var dt = msql.GetDataTable(cqry);
                
                // Each property is read from the column whose name StringTable supplies for that
                // id. A function returning no rows gives an empty list.
                list = dt.AsEnumerable().Select(dtRow =>
                        {
                            return new ClientInterestMstdetailSc
                            {
                                CCLIENTCODE = BLLConverter.GetString(dtRow, StringTable.GetString(103447)),
                                CCLIENTNAME = BLLConverter.GetString(dtRow, StringTable.GetString(203136)),
                                NNORMALINTEREST = BLLConverter.GetDouble(dtRow, StringTable.GetString(1229870)),
                                NCREDITINTEREST = BLLConverter.GetDouble(dtRow, StringTable.GetString(1229901)),
                                NMTFINTEREST = BLLConverter.GetDouble(dtRow, StringTable.GetString(1229932)),
                                NSPANINTEREST = BLLConverter.GetDouble(dtRow, StringTable.GetString(1229957)),
                                DSTARTDATE = BLLConverter.GetDateTime(dtRow, StringTable.GetString(1120628)),
                                DENDDATE = BLLConverter.GetDateTime(dtRow, StringTable.GetString(1120649)),
                                nrownum = BLLConverter.GetInt32(dtRow, StringTable.GetString(1229984)),
                            };
                        }).ToList();
            }

            return list;
        }

        /// <summary>
        /// Browse variant of the client-interest read. It selects no span interest or dates, and
        /// reads the interest columns under different StringTable ids than the method above.
        /// </summary>
        public List<ClientInterestMstdetailSc> fnGetClientInterestTypeForBrokerageBrowse()
        {
            string cqry = "";
            var list = new List<ClientInterestMstdetailSc>();
            using (msSQL msql = new msSQL())
            {
                cqry = @"select CCLIENTCODE=LTRIM(RTRIM(CCLIENTCODE)),CCLIENTNAME=LTRIM(RTRIM(CCLIENTNAME)),NNORMALINTEREST,NCREDITINTEREST,NMTFINTEREST,nrownum FROM [DBO].FN_GETCLIENTINTERESTTYPEFORBROKERAGE_Browse()";

                var dt = msql.GetDataTable(cqry);
               
                list = dt.AsEnumerable().Select(dtRow =>
                        {
                            return new ClientInterestMstdetailSc
                            {
                                CCLIENTCODE = BLLConverter.GetString(dtRow, StringTable.GetString(103447)),
                                CCLIENTNAME = BLLConverter.GetString(dtRow, StringTable.GetString(203136)),
                                NNORMALINTEREST = BLLConverter.GetDouble(dtRow, StringTable.GetString(1230005)),
                                NCREDITINTEREST = BLLConverter.GetDouble(dtRow, StringTable.GetString(1230030)),
                                NMTFINTEREST = BLLConverter.GetDouble(dtRow, StringTable.GetString(829475)),
                                nrownum = BLLConverter.GetInt32(dtRow, StringTable.GetString(1229984)),
                            };
                        }).ToList();
            }

            return list;
        }

        /// <summary>
        /// Loads the template lines for one client from FN_GETTEMPLATECODEFORBROKERAGE, with the
        /// client code placed into the call as a quoted, SqlText-escaped argument.
        /// </summary>
        public List<ClientSpecificTemplateMasterSCdetail> fnGetInList(string cSTATION,string cCLIENTCODE)
        {
            var list = new List<ClientSpecificTemplateMasterSCdetail>();
            string cqry = "";

            // The SQL trims the code columns. NMAXPOS, NADVTIMES, NCOMPANYMAXLIMIT and
            // NMTFMAXPSLIMIT are read back as Int32, and the factor and value columns as double.
            cqry = "select CTEMPLATECODE=LTRIM(RTRIM(CTEMPLATECODE)),CSCRIPCODE=LTRIM(RTRIM(CSCRIPCODE)),CSCRIPNAME=LTRIM(RTRIM(CSCRIPNAME)),CGROUPCODE=LTRIM(RTRIM(CGROUPCODE)),NADDVALFACT,NVALFACTOR,NMAXPOS,NABSVALUE," +
                      "NADVTIMES,NCPMPANYVALFACT,NCOMPANYMAXLIMIT,NMTFMAXPSLIMIT,nrownum from FN_GETTEMPLATECODEFORBROKERAGE('" + SqlText(cCLIENTCODE) + "')";

            using (msSQL msql = new msSQL())
            {
                var dt = msql.GetDataTable(cqry);

                list = dt.AsEnumerable().Select(dtRow =>
                        {
                            return new ClientSpecificTemplateMasterSCdetail
                            {
                                CTEMPLATECODE = BLLConverter.GetString(dtRow, StringTable.GetString(1230051)),
                                CSCRIPCODE = BLLConverter.GetString(dtRow, StringTable.GetString(1230078)),
                                CSCRIPNAME = BLLConverter.GetString(dtRow, StringTable.GetString(796489)),
                                CGROUPCODE = BLLConverter.GetString(dtRow, StringTable.GetString(1230099)),
                                NADDVALFACT = BLLConverter.GetDouble(dtRow, StringTable.GetString(1230120)),
                                NVALFACTOR = BLLConverter.GetDouble(dtRow, StringTable.GetString(1230147)),
                                NMAXPOS = BLLConverter.GetInt32(dtRow, StringTable.GetString(1230164)),
                                NABSVALUE = BLLConverter.GetDouble(dtRow, StringTable.GetString(1230199)),
                                NADVTIMES = BLLConverter.GetInt32(dtRow, StringTable.GetString(1230218)),
                                NCPMPANYVALFACT =  BLLConverter.GetDouble(dtRow, StringTable.GetString(1230237)),
                                NCOMPANYMAXLIMIT =  BLLConverter.GetInt32(dtRow, StringTable.GetString(1230258)),
                                NMTFMAXPSLIMIT = BLLConverter.GetInt32(dtRow, StringTable.GetString(1230301)),
                                nrownum = BLLConverter.GetInt32(dtRow, StringTable.GetString(1229984)),
                            };
                        }).ToList();
            }

            return list;
        }

        /// <summary>
        /// Browse variant of fnGetInList. It calls FN_GETTEMPLATECODEFORBROKERAGE_BROWSE and also
        /// returns the trimmed CISINCODE.
        /// </summary>
        public List<ClientSpecificTemplateMasterSC> fnGetInListBrowse(string cSTATION, string cCLIENTCODE)
        {
            var list = new List<ClientSpecificTemplateMasterSC>();
            string cqry = "";

            cqry = "select CTEMPLATECODE=LTRIM(RTRIM(CTEMPLATECODE)),CSCRIPCODE=LTRIM(RTRIM(CSCRIPCODE)),CSCRIPNAME=LTRIM(RTRIM(CSCRIPNAME)),CISINCODE=LTRIM(RTRIM(CISINCODE)),CGROUPCODE=LTRIM(RTRIM(CGROUPCODE)),NADDVALFACT,NVALFACTOR,NMAXPOS,NABSVALUE," +
                      "NADVTIMES,NCPMPANYVALFACT,NCOMPANYMAXLIMIT,NMTFMAXPSLIMIT,nrownum from FN_GETTEMPLATECODEFORBROKERAGE_BROWSE('" + SqlText(cCLIENTCODE) + "')";

            using (msSQL msql = new msSQL())
            {
                var dt = msql.GetDataTable(cqry);

                list = dt.AsEnumerable().Select(dtRow =>
                        {
                            return new ClientSpecificTemplateMasterSC
                            {
                                CTEMPLATECODE = BLLConverter.GetString(dtRow, StringTable.GetString(1230051)),
                                CSCRIPCODE = BLLConverter.GetString(dtRow, StringTable.GetString(1230078)),
                                CSCRIPNAME = BLLConverter.GetString(dtRow, StringTable.GetString(796489)),
                                CISINCODE = BLLConverter.GetString(dtRow, StringTable.GetString(1230332)),
                                CGROUPCODE = BLLConverter.GetString(dtRow, StringTable.GetString(1230099)),
                                NADDVALFACT = BLLConverter.GetDouble(dtRow, StringTable.GetString(1230120)),
                                NVALFACTOR = BLLConverter.GetDouble(dtRow, StringTable.GetString(1230147)),
                                NMAXPOS = BLLConverter.GetInt32(dtRow, StringTable.GetString(1230164)),
                                NABSVALUE = BLLConverter.GetDouble(dtRow, StringTable.GetString(1230199)),
                                NADVTIMES = BLLConverter.GetInt32(dtRow, StringTable.GetString(1230218)),
                                NCPMPANYVALFACT = BLLConverter.GetDouble(dtRow, StringTable.GetString(1230237)),
                                NCOMPANYMAXLIMIT = BLLConverter.GetInt32(dtRow, StringTable.GetString(1230258)),
                                NMTFMAXPSLIMIT = BLLConverter.GetInt32(dtRow, StringTable.GetString(1230301)),
                                nrownum = BLLConverter.GetInt32(dtRow, StringTable.GetString(1229984)),
                            };
                        }).ToList();
            }
            return list;
        }

        /// <summary>
        /// Replaces the client-interest rows of SBROKERAGESCHEME for one ocode, broker and exchange
        /// with ldataItem, and returns the total affected-row count.
        /// </summary>
        public int fnSaveNormalBrokTypeForClientInterest(List<ClientInterestMstdetailSc> ldataItem, string contraxtid, string brokerid, string ocode)
        {
            int ldone = 0;
            string cqry = "";
            string cCLIENTCODE;
            string cCLIENTNAME;
            double NNORMALINTEREST;
            double NCREDITINTEREST;
            double NMTFINTEREST;
            double NSPANINTEREST;
            DateTime DSTARTDATE;
            DateTime DENDDATE;
            int nrownum;

            {
                using (msSQL msql = new msSQL())
                {
                    // Only rows with a null CTEMPLATECODE are deleted, so template rows for the
                    // same broker and exchange are left alone.
                    cqry = "delete from SBROKERAGESCHEME where ocode= '" + SqlText(ocode) + "' and CBROKERCODE='" + SqlText(brokerid) + "' and cexchcode='" + SqlText(contraxtid) + "' and CTEMPLATECODE IS NULL";
                    msql.SqlCommandText = cqry;
                    msql.SqlCommandType = System.Data.CommandType.Text;
                    // The count starts from the DELETE. For example, 4 old rows deleted and 3
                    // items inserted returns 7, and an empty list returns just the delete count.
                    ldone = msql.ExecuteNonQuery();

                    // Values are read from each item through BLLConverter, using the same
                    // StringTable names as fnGetClientInterestTypeForBrokerage.
                    foreach (ClientInterestMstdetailSc item in ldataItem)
                    {

                        cCLIENTCODE = BLLConverter.GetString(item, StringTable.GetString(103447));
                        cCLIENTNAME = BLLConverter.GetString(item, StringTable.GetString(203136));
                        NNORMALINTEREST = BLLConverter.GetDouble(item , StringTable.GetString(1229870));
                        NCREDITINTEREST = BLLConverter.GetDouble(item, StringTable.GetString(1229901));
                        NMTFINTEREST = BLLConverter.GetDouble(item , StringTable.GetString(1229932));
                        NSPANINTEREST = BLLConverter.GetDouble(item , StringTable.GetString(1229957));
                        // Dates are written as invariant "yyyy-MM-ddTHH:mm:ss" strings, so the
                        // culture does not change the literal the server parses.
                        DSTARTDATE = BLLConverter.GetDateTime(item , StringTable.GetString(1120628));
                        DENDDATE = BLLConverter.GetDateTime(item , StringTable.GetString(1120649));
                        nrownum = BLLConverter.GetInt32(item , StringTable.GetString(1229984));

                        // Inserts leave CTEMPLATECODE unset, which keeps these rows inside the IS
                        // NULL delete of the next save. TTIME takes the server's getdate() and NSR
                        // takes the item's nrownum.
                        cqry = "Insert into SBROKERAGESCHEME(CBROKERCODE,CEXCHCODE,CCLIENTCODE,CCLIENTNAME,NNORMALINTEREST,NCREDITINTEREST,NMTFINTEREST,NSPANINTEREST,DSTARTDATE,DENDDATE,TTIME,NSR,OCODE) Values('" + SqlText(brokerid) + "','" + SqlText(contraxtid) + "','" + SqlText(cCLIENTCODE) + "','" + SqlText(cCLIENTNAME) + "'," + NNORMALINTEREST + "," + NCREDITINTEREST + "," + NMTFINTEREST + "," + NSPANINTEREST + ",'" + DSTARTDATE.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "','" + DENDDATE.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "',getdate()," + nrownum + ",'" + SqlText(ocode) + "')";
                        msql.SqlCommandText = cqry;
                        msql.SqlCommandType = System.Data.CommandType.Text;
                        ldone += msql.ExecuteNonQuery();
                    }
                }
            }

            return ldone;
        }

        /// <summary>
        /// Browse variant of the client-interest save. The same delete is followed by inserts of
        /// the three interest values, using the browse read's StringTable names.
        /// </summary>
        public int fnSaveNormalBrokTypeForClientInterestForBrok(List<ClientInterestMstdetailSc> ldataItem, string contraxtid, string brokerid, string ocode)
        {
            int ldone = 0;
            string cqry = "";
            string cCLIENTCODE;
            string cCLIENTNAME;
            double NNORMALINTEREST;
            double NCREDITINTEREST;
            double NMTFINTEREST;
            int nrownum;

            {
                using (msSQL msql = new msSQL())
                {
                    cqry = "delete from SBROKERAGESCHEME where ocode= '" + SqlText(ocode) + "' and CBROKERCODE='" + SqlText(brokerid) + "' and cexchcode='" + SqlText(contraxtid) + "' and CTEMPLATECODE IS NULL";
                    msql.SqlCommandText = cqry;
                    msql.SqlCommandType = System.Data.CommandType.Text;
                    ldone = msql.ExecuteNonQuery();
                    
                    foreach (ClientInterestMstdetailSc item in ldataItem)
                    {

                        cCLIENTCODE = BLLConverter.GetString(item, StringTable.GetString(103447));
                        cCLIENTNAME = BLLConverter.GetString(item, StringTable.GetString(203136));
                        NNORMALINTEREST = BLLConverter.GetDouble(item, StringTable.GetString(1230005));
                        NCREDITINTEREST = BLLConverter.GetDouble(item, StringTable.GetString(1230030));
                        NMTFINTEREST = BLLConverter.GetDouble(item, StringTable.GetString(829475));
                        nrownum = BLLConverter.GetInt32(item, StringTable.GetString(1229984));

                        // NSPANINTEREST is written as 0. DSTARTDATE is the current local time
                        // formatted with objEngine.DateFormat, and DENDDATE is a fixed literal.
                        cqry = "Insert into SBROKERAGESCHEME(CBROKERCODE,CEXCHCODE,CCLIENTCODE,CCLIENTNAME,NNORMALINTEREST,NCREDITINTEREST,NMTFINTEREST,NSPANINTEREST,DSTARTDATE,DENDDATE,TTIME,NSR,OCODE) Values('" + SqlText(brokerid) + "','" + SqlText(contraxtid) + "','" + SqlText(cCLIENTCODE) + "','" + SqlText(cCLIENTNAME) + "'," + NNORMALINTEREST + "," + NCREDITINTEREST + "," + NMTFINTEREST + ",0,'" + System.DateTime.Now.ToString(objEngine.DateFormat) + "','31-Dec-2049',getdate()," + nrownum + ",'" + SqlText(ocode) + "')";
                        msql.SqlCommandText = cqry;
                        msql.SqlCommandType = System.Data.CommandType.Text;
                        ldone += msql.ExecuteNonQuery();
                    }
                }
            }

            return ldone;
        }

        /// <summary>
        /// Replaces one template's scrip and group lines in sbrokeragescheme for a broker and
        /// exchange. Returns the delete count plus each insert count.
        /// </summary>
        public int fnSaveNormalBrokTypeForSettelment(List<ClientSpecificTemplateMasterSCdetail> ldataItem, string contraxtid, string brokerid, string cTEMPLATECODE)
        {
            int ldone = 0;
            string cqry = "";
            string CTEMPLATECODE;
            string CSCRIPCODE;
            string CGROUPCODE;
            double NADDVALFACT;
            double NVALFACTOR;
            int NMAXPOS;
            double NABSVALUE;
            int NADVTIMES;
            double NCPMPANYVALFACT;
            int NCOMPANYMAXLIMIT;
            int NMTFMAXPSLIMIT;
            int nrownum;

            {
                using (msSQL msql = new msSQL())
                {
                    // The delete is keyed by the cTEMPLATECODE argument with no ocode filter,
                    // while each insert takes its template code from the item itself.
                    cqry = "delete from sbrokeragescheme where cbrokercode='" + SqlText(brokerid) + "' and cexchcode='" + SqlText(contraxtid) + "' and CTEMPLATECODE = '" + SqlText(cTEMPLATECODE) + "'";
                    msql.SqlCommandText = cqry;
                    msql.SqlCommandType = System.Data.CommandType.Text;
                    ldone = msql.ExecuteNonQuery();

                    foreach (ClientSpecificTemplateMasterSCdetail item in ldataItem)
                    {

                        CTEMPLATECODE = BLLConverter.GetString(item, StringTable.GetString(1230051));
                        CSCRIPCODE = BLLConverter.GetString(item, StringTable.GetString(1230078));
                        CGROUPCODE = BLLConverter.GetString(item, StringTable.GetString(1230099));
                        NADDVALFACT = BLLConverter.GetDouble(item, StringTable.GetString(1230120));
                        NVALFACTOR = BLLConverter.GetDouble(item, StringTable.GetString(1230147));
                        NMAXPOS = BLLConverter.GetInt32(item, StringTable.GetString(1230164));
                        NABSVALUE = BLLConverter.GetDouble(item, StringTable.GetString(1230199));
                        NADVTIMES = BLLConverter.GetInt32(item, StringTable.GetString(1230218));
                        NCPMPANYVALFACT = BLLConverter.GetDouble(item, StringTable.GetString(1230237));
                        NCOMPANYMAXLIMIT = BLLConverter.GetInt32(item, StringTable.GetString(1230258));
                        NMTFMAXPSLIMIT = BLLConverter.GetInt32(item, StringTable.GetString(1230301));
                        nrownum = BLLConverter.GetInt32(item, StringTable.GetString(1229984));

                        // Rows are inserted without OCODE; integers and doubles are appended in
                        // their default string form.
                        cqry = "insert into sbrokeragescheme(cbrokercode,cexchcode,ctemplatecode,cscripcode,cgroupcode,naddvalfact,nvalfactor,nmaxpos,nabsvalue,nadvtimes,ncpmpanyvalfact,ncompanymaxlimit,nmtfmaxpslimit,nsr) values('" + SqlText(brokerid) + "','" + SqlText(contraxtid) + "','" + SqlText(CTEMPLATECODE) + "','" + SqlText(CSCRIPCODE) + "','" + SqlText(CGROUPCODE) + "'," + NADDVALFACT + "," + NVALFACTOR + "," + NMAXPOS + "," + NABSVALUE + "," + NADVTIMES + "," + NCPMPANYVALFACT + "," + NCOMPANYMAXLIMIT + "," + NMTFMAXPSLIMIT + "," + nrownum + ")";
                        msql.SqlCommandText = cqry;
                        msql.SqlCommandType = System.Data.CommandType.Text;
                        ldone += msql.ExecuteNonQuery();
                    }
                }
            }

            return ldone;
        }

        /// <summary>
        /// Same as fnSaveNormalBrokTypeForSettelment, but the delete also matches oCode and every
        /// inserted row stores ocode. Rows for other ocodes therefore survive.
        /// </summary>
        public int fnSaveNormalBrokTypeForSettelmentForBrowse(List<ClientSpecificTemplateMasterSCdetail> ldataItem, string contraxtid, string brokerid, string cTEMPLATECODE, string ocode)
        {
            int ldone = 0;
            string cqry = "";
            string CTEMPLATECODE;
            string CSCRIPCODE;
            string CGROUPCODE;
            double NADDVALFACT;
            double NVALFACTOR;
            int NMAXPOS;
            double NABSVALUE;
            int NADVTIMES;
            double NCPMPANYVALFACT;
            int NCOMPANYMAXLIMIT;
            int NMTFMAXPSLIMIT;
            int nrownum;

            {
                using (msSQL msql = new msSQL())
                {
                    // The delete is keyed by broker, exchange, the cTEMPLATECODE argument and
                    // ocode.
                    cqry = "delete from SBROKERAGESCHEME where cbrokercode='" + SqlText(brokerid) + "' and cexchcode='" + SqlText(contraxtid) + "' and CTEMPLATECODE = '" + SqlText(cTEMPLATECODE) + "' and oCode ='" + SqlText(ocode) + "' ";
                    msql.SqlCommandText = cqry;
                    msql.SqlCommandType = System.Data.CommandType.Text;
                    ldone = msql.ExecuteNonQuery();

                    foreach (ClientSpecificTemplateMasterSCdetail item in ldataItem)
                    {

                        CTEMPLATECODE = BLLConverter.GetString(item, StringTable.GetString(1230051));
                        CSCRIPCODE = BLLConverter.GetString(item, StringTable.GetString(1230078));
                        CGROUPCODE = BLLConverter.GetString(item, StringTable.GetString(1230099));
                        NADDVALFACT = BLLConverter.GetDouble(item, StringTable.GetString(1230120));
                        NVALFACTOR = BLLConverter.GetDouble(item, StringTable.GetString(1230147));
                        NMAXPOS = BLLConverter.GetInt32(item, StringTable.GetString(1230164));
                        NABSVALUE = BLLConverter.GetDouble(item, StringTable.GetString(1230199));
                        NADVTIMES = BLLConverter.GetInt32(item, StringTable.GetString(1230218));
                        NCPMPANYVALFACT = BLLConverter.GetDouble(item, StringTable.GetString(1230237));
                        NCOMPANYMAXLIMIT = BLLConverter.GetInt32(item, StringTable.GetString(1230258));
                        NMTFMAXPSLIMIT = BLLConverter.GetInt32(item, StringTable.GetString(1230301));
                        nrownum = BLLConverter.GetInt32(item, StringTable.GetString(1229984));

                        cqry = "insert into SBROKERAGESCHEME(cbrokercode,cexchcode,ctemplatecode,cscripcode,cgroupcode,naddvalfact,nvalfactor,nmaxpos,nabsvalue,nadvtimes,ncpmpanyvalfact,ncompanymaxlimit,nmtfmaxpslimit,nsr,OCODE) values('" + SqlText(brokerid) + "','" + SqlText(contraxtid) + "','" + SqlText(CTEMPLATECODE) + "','" + SqlText(CSCRIPCODE) + "','" + SqlText(CGROUPCODE) + "'," + NADDVALFACT + "," + NVALFACTOR + "," + NMAXPOS + "," + NABSVALUE + "," + NADVTIMES + "," + NCPMPANYVALFACT + "," + NCOMPANYMAXLIMIT + "," + NMTFMAXPSLIMIT + "," + nrownum + ",'" + SqlText(ocode) + "')";
                        msql.SqlCommandText = cqry;
                        msql.SqlCommandType = System.Data.CommandType.Text;
                        ldone += msql.ExecuteNonQuery();
                    }
                }
            }

            return ldone;
        }

        /// <summary>
        /// Lists the brokers eligible for one exchange with placeholder columns. NROWNUMBER is the
        /// literal '0', and NMAXORDERBROK and NOPTIONLOTWISE are 0.
        /// </summary>
        public List<GetSqOffAddBrokerage> fnGetBrokListOnExchcode(string exchcode)
        {
            var list = new List<GetSqOffAddBrokerage>();
            string cqry = "";

            // Rows for exchange code FON are included alongside the requested code. Rows with
            // exchange 'D', group codes A, B or F, or a CBROKORUSER other than O or B are
            // excluded. Results are sorted by broker name.
            cqry = "Select NROWNUMBER='0',BROKCODE,BROKNAME,CEXCHCODE,NMAXORDERBROK=0,NOPTIONLOTWISE=0 from brokMst where (CEXCHCODE='" + SqlText(exchcode) + "' or CEXCHCODE='FON') and exchange!='D' and cgrpcode not in('A','B','F') and CBROKORUSER in('O','B') order by BROKNAME";
            using (msSQL msql = new msSQL())
            {
                var dt = msql.GetDataTable(cqry);

                // NROWNUMBER goes through bllBase.Int32, so the quoted '0' from the query arrives
                // as the integer 0.
                list = dt.AsEnumerable().Select(dtRow => new GetSqOffAddBrokerage
                {
                    BROKCODE = BLLConverter.GetString(dtRow, StringTable.GetString(986792)),
                    CEXCHCODE = BLLConverter.GetString(dtRow, StringTable.GetString(198022)),
                    BROKNAME = BLLConverter.GetString(dtRow, StringTable.GetString(986811)),
                    NMAXORDERBROK = BLLConverter.GetDouble(dtRow, StringTable.GetString(989461)),
                    NOPTIONLOTWISE = BLLConverter.GetDouble(dtRow, StringTable.GetString(1230351)),
                    NROWNUMBER = bllBase.Int32(dtRow[StringTable.GetString(1073215)]),
                }).ToList();
            }

            return list;
        }

        /// <summary>
        /// Browse variant of the broker list. It selects the stored NROWNUMBER instead of a literal
        /// and reads the name and code columns through bllBase.String.
        /// </summary>
        public List<GetSqOffAddBrokerage> fnGetBrokListOnExchcodeForBrowse(string exchcode, string sparam, string hidingscript)
        {
            var list = new List<GetSqOffAddBrokerage>();
            string cqry = "";

            using (msSQL msql = new msSQL())
            {
                cqry = "Select NROWNUMBER, BROKCODE, BROKNAME, CEXCHCODE,NMAXORDERBROK=0,NOPTIONLOTWISE=0 from brokMst where (cexchcode='" + SqlText(exchcode) + "' or CEXCHCODE='FON') and exchange!='D' and cgrpcode not in('A','B','F') and CBROKORUSER in('O','B') order by BROKNAME";

                var dt = msql.GetDataTable(cqry);

                list = dt.AsEnumerable().Select(dtRow => new GetSqOffAddBrokerage
                {
                    BROKCODE = bllBase.String(dtRow[StringTable.GetString(986792)]),
                    CEXCHCODE = bllBase.String(dtRow[StringTable.GetString(198022)]),
                    BROKNAME = bllBase.String(dtRow[StringTable.GetString(986811)]),
                    NMAXORDERBROK = BLLConverter.GetDouble(dtRow,StringTable.GetString(989461)),
                    NOPTIONLOTWISE = BLLConverter.GetDouble(dtRow, StringTable.GetString(1230351)),
                    NROWNUMBER = bllBase.Int32(dtRow[StringTable.GetString(1073215)]),
                    NBROKERAGE = hidingscript == "Y" ?  BLLConverter.GetDouble(dtRow,StringTable.GetString(1073215)) + 12.03260473588342d * 1E+16d : BLLConverter.GetDouble(dtRow, StringTable.GetString(1073215)),
                }).ToList();
            }

            
               
            return list;
        }

        /// <summary>
        /// Runs the same query and mapping as the three-argument overload.
        /// </summary>
        public List<GetSqOffAddBrokerage> fnGetBrokListOnExchcodeForBrowse(string exchcode, string sparam, string hidingscript, bool recordV)
        {
            var list = new List<GetSqOffAddBrokerage>();
            string cqry = "";

            using (msSQL msql = new msSQL())
            {
                cqry = "Select NROWNUMBER, BROKCODE, BROKNAME, CEXCHCODE,NMAXORDERBROK=0,NOPTIONLOTWISE=0 from brokMst where (cexchcode='" + SqlText(exchcode) + "' or CEXCHCODE='FON') and exchange!='D' and cgrpcode not in('A','B','F') and CBROKORUSER in('O','B') order by BROKNAME";

                var dt = msql.GetDataTable(cqry);

                list = dt.AsEnumerable().Select(dtRow => new GetSqOffAddBrokerage
                {
                    BROKCODE = bllBase.String(dtRow[StringTable.GetString(986792)]),
                    CEXCHCODE = bllBase.String(dtRow[StringTable.GetString(198022)]),
                    BROKNAME = bllBase.String(dtRow[StringTable.GetString(986811)]),
                    NMAXORDERBROK  = BLLConverter.GetDouble(dtRow,StringTable.GetString(989461)),
                    NOPTIONLOTWISE = BLLConverter.GetDouble(dtRow, StringTable.GetString(1230351)),
                    NROWNUMBER = bllBase.Int32(dtRow[StringTable.GetString(1073215)]),
                    NBROKERAGE = hidingscript == "Y" ? BLLConverter.GetDouble(dtRow,StringTable.GetString(1073215)) + 12.03260473588342d * 1E+16d : BLLConverter.GetDouble(dtRow, StringTable.GetString(1073215)),
                }).ToList();
            }

            
               
            return list;
        }

        /// <summary>
        /// Returns the slab rows (start, end, rate, BROKRS) of one broker on one exchange. Only
        /// rows with a null template code and the OCODE taken from StringTable are returned, sorted
        /// by ROWID.
        /// </summary>
        public List<GetSqOffAddBrokerageDetails> fnGetBrokDetListOnExchcodeBrokCode(string exchcode, string brokcode)
        {
            var list = new List<GetSqOffAddBrokerageDetails>();
            string cqry = "";

            cqry = "select BROKCODE,CEXCHCODE,STARTS,ENDRS,BROKRATE,BROKRS,ROWID='' from BROKERAGESCHEME where cexchcode='" + SqlText(exchcode) + "' and BROKCODE='" + SqlText(brokcode) + "' and OCODE='" + StringTable.GetString(170636) + "' and ctemplatecode is null order by ROWID";
            using (msSQL msql = new msSQL())
            {
                var dt = msql.GetDataTable(cqry);

                list = dt.AsEnumerable().Select(dtRow => new GetSqOffAddBrokerageDetails
                {
                    BROKCODE = BLLConverter.GetString(dtRow, StringTable.GetString(986792)),
                    CEXCHCODE = BLLConverter.GetString(dtRow, StringTable.GetString(198022)),
                    STARTS = BLLConverter.GetDouble(dtRow, StringTable.GetString(987052)),
                    ENDRS = BLLConverter.GetDouble(dtRow, StringTable.GetString(987067)),
                    BROKRATE = BLLConverter.GetDouble(dtRow, StringTable.GetString(987080)),
                    BROKRS = BLLConverter.GetString(dtRow, StringTable.GetString(987099)),
                    ROWID = bllBase.String(StringTable.GetString(1217400), isDBNull: true),
                }).ToList();
            }
               
            return list;
        }

        /// <summary>
        /// Replaces one broker's non-template slabs for an exchange and ocode. The same maxordbrok
        /// is stamped on every inserted row.
        /// </summary>
        public int fnSaveNormalBrokTypeForExchcodeRemarks(List<GetSqOffAddBrokerageDetails> ldataItem, string exchcode, string brokcode, int maxordbrok, string ocode)
        {
            int ldone = 0;
            string cqry = "";
            double STARTS;
            double ENDRS;
            double BROKRATE;
            string BROKRS;

            using (msSQL msql = new msSQL())
            {
                // Deleting first makes the save a full replacement, so slabs dropped from
                // ldataItem disappear.
                cqry = "delete from BROKERAGESCHEME where BROKCODE ='" + SqlText(brokcode) + "' and CEXCHCODE ='" + SqlText(exchcode) + "' and OCODE='" + SqlText(ocode) + "' and CTEMPLATECODE IS NULL";
                msql.SqlCommandText = cqry;
                msql.SqlCommandType = System.Data.CommandType.Text;
                ldone = msql.ExecuteNonQuery();

                foreach (GetSqOffAddBrokerageDetails item in ldataItem)
                {
                    STARTS = BLLConverter.GetDouble(item, StringTable.GetString(987052));
                    ENDRS = BLLConverter.GetDouble(item, StringTable.GetString(987067));
                    BROKRATE = BLLConverter.GetDouble(item, StringTable.GetString(987080));
                    BROKRS = BLLConverter.GetString(item, StringTable.GetString(987099));

                    // Blank grid lines are skipped. A row with start 0, end 0 and rate 0 is not
                    // inserted, but start 0, end 1000 and rate 0.05 is.
                    if (STARTS == 0 & ENDRS == 0 & BROKRATE == 0) continue;

                    // BROKRS is quoted as text, while the slab numbers and maxordbrok go in
                    // unquoted.
                    cqry = "Insert into BROKERAGESCHEME(BROKCODE,CEXCHCODE,STARTS,ENDRS,BROKRATE,BROKRS,NMAXORDBROK,OCODE) Values('" + SqlText(brokcode) + "','" + SqlText(exchcode) + "'," + STARTS + "," + ENDRS + "," + BROKRATE + ",'" + SqlText(BROKRS) + "'," + maxordbrok + ",'" + SqlText(ocode) + "')";
                    msql.SqlCommandText = cqry;
                    msql.SqlCommandType = System.Data.CommandType.Text;
                    ldone += msql.ExecuteNonQuery();
                }
            }

            return ldone;
        }

        /// <summary>
        /// Lists every broker slab for an ocode with the broker name. The BROKERAGESCHEME rows are
        /// joined to BROKMST on code, exchange and ocode, and DISTINCT drops repeated rows.
        /// </summary>
        public List<GetSqOffAddBrokerageBrowse> fnGetBrokListOnExchcodeRemarks_Browse(string exchcode, string ocode)
        {

            var list = new List<GetSqOffAddBrokerageBrowse>();
            string cqry = "";

            using (msSQL msql = new msSQL())
            {
                cqry = "Select DISTINCT BS.OCODE,BS.BROKCODE,BM.BROKNAME,BS.CEXCHCODE,BS.NMAXORDBROK,BS.STARTS,BS.ENDRS,BS.BROKRATE,BS.BROKRS from BROKERAGESCHEME bs, BROKMST bm where bs.OCODE='" + SqlText(ocode) + "' and BS.BROKCODE=BM.BROKCODE and BS.CEXCHCODE=BM.CEXCHCODE and BM.OCODE = BS.OCODE";
                var dt = msql.GetDataTable(cqry);

                list = dt.AsEnumerable().Select(dtRow => new GetSqOffAddBrokerageBrowse
                {
                    OOWNCODE = bllBase.String(dtRow[StringTable.GetString(132611)],isDBNull: true),
                    CBROKCODE = bllBase.String(dtRow[StringTable.GetString(986792)],isDBNull: true),
                    CBROKNAME = bllBase.String(dtRow[StringTable.GetString(986811)],isDBNull: true),
                    CEXCHCODE = bllBase.String(dtRow[StringTable.GetString(198022)],isDBNull: true),
                    NMAXORDERBROK = BLLConverter.GetDouble(dtRow, StringTable.GetString(989461)),
                    NSTARTRS = BLLConverter.GetDouble(dtRow, StringTable.GetString(987052)),
                    NENDRS = BLLConverter.GetDouble(dtRow, StringTable.GetString(987067)),
                    NBROKRATE = BLLConverter.GetDouble(dtRow, StringTable.GetString(987080)),
                    CBROKRS = BLLConverter.GetString(dtRow, StringTable.GetString(987099)),
                }).ToList();
            }

            
            return list;
        }

        /// <summary>
        /// Returns the summed NVALUE of the settings rows whose CPARAMETER equals the StringTable
        /// value.
        /// </summary>
        public double fnGetMaxBrokAllowed()
        {
            string cqry = "";
            var lst = new List<GetMaxBrokAllowed>();

            using (msSQL msql = new msSQL())
            {
                // SUM over no rows yields NULL and ISNULL turns it into 0. The query therefore
                // always returns exactly one row, which keeps lst[0] below in range.
                cqry = "SELECT ISNULL(sum(NVALUE),0) as MAXBROKALLOWED FROM SETTINGS WHERE CPARAMETER = '" + StringTable.GetString(1202799) + "'";

                var dt = msql.GetDataTable(cqry);

                lst = dt.AsEnumerable().Select(dtRow => new GetMaxBrokAllowed
                {
                    MAXBROKALLOWED = bllBase.Double(dtRow[StringTable.GetString(1202808)]),
                }).ToList();
            }
                
            return lst[0].MAXBROKALLOWED;
        }

        /// <summary>
        /// Lists delivery brokerage defaults per broker on one exchange, left-joined to BROKFURBROK
        /// so brokers without slabs still appear with zeroed values.
        /// </summary>
        public List<GetSourceDeliveryBrokerageBrowse> fnGetBrokLisBrowse(bool isSQLFO, string exchcode)
        {
            var list = new List<GetSourceDeliveryBrokerageBrowse>();
            string cqry;

            // The comparison is exact and case-sensitive; "dom" does not match. When it is false,
            // CDEVICE is selected as '' and MAXBROK as 0.
            bool optionRec = isSQLFO && exchcode == "DOM";

            using (msSQL msql = new msSQL())
            {
                // The COALESCE calls turn missing BROKFURBROK values into 0. Only rows whose OCODE
                // equals the StringTable value are kept, sorted by broker code.
                cqry = "Select 0 as NORDERSOURCE ,bm.BROKCODE," + (optionRec == true ? "CDEVICE" : "'' as CDEVICE") + ",bm.BROKNAME,BROKDEFAULT,NBROKDEFAULT=case when BROKDEFAULT='Y' then 1 else 0 end,COALESCE(bfb.MINBROK,0) as MINBROK," + (optionRec == true ? "COALESCE(bm.NMAXORDERBROK,0) as MAXBROK," : "0 as MAXBROK,") + "COALESCE(bfb.STARTS,0) as STARTS,COALESCE(bfb.ENDRS,0) as ENDRS,COALESCE(bfb.BROKRATE,0) as BROKRATE,COALESCE(bfb.BROKRS,0) as BROKRS,COALESCE(bfb.DSQUARE,0) as DSQUARE,COALESCE(bfb.DSQRS,0) as DSQRS,OCODE From BROKMST bm left join BROKFURBROK bfb ON BM.BROKCODE=BFB.BROKCODE Where BM.CEXCHCODE='" + SqlText(exchcode) + "' and BM.EXCHANGE!='D' and BM.CGRPCODE not in ('A','B','F') and CBROKORUSER in('O','B') and OCODE='" + StringTable.GetString(170636) + "' order by bm.BROKCODE";

                var dt = msql.GetDataTable(cqry);

                list = dt.AsEnumerable().Select(dtRow => 
                {
                    var data = new GetSourceDeliveryBrokerageBrowse
                    {
                        NORDERSOURCE = bllBase.Double(dtRow[StringTable.GetString(1230380)]),
                    };
                    data.BROKCODE = bllBase.String(dtRow[StringTable.GetString(986792)],isDBNull: true);
                    // CDEVICE is read only if the result has that column; otherwise it is an empty
                    // string.
                    data.CDEVICE = dtRow.Table.Columns.Contains(StringTable.GetString(989291)) ? bllBase.String(dtRow[StringTable.GetString(989291)],isDBNull: true) : string.Empty;
                    data.BROKNAME = bllBase.String(dtRow[StringTable.GetString(986811)],isDBNull: true);
                    data.BROKDEFAULT = bllBase.String(dtRow[StringTable.GetString(988057)],isDBNull: true);
                    // NBROKDEFAULT is recomputed here by comparing BROKDEFAULT with a StringTable
                    // value, rather than taken from the SQL case expression.
                    data.NBROKDEFAULT = bllBase.String(dtRow[StringTable.GetString(988057)],isDBNull: true) == StringTable.GetString(14870) ? 1 : 0;
                    data.MINBROK = bllBase.Double(dtRow[StringTable.GetString(987985)]);
                    data.MAXBROK = dtRow.Table.Columns.Contains(StringTable.GetString(989461)) ? bllBase.Double(dtRow[StringTable.GetString(989461)]) : 0;
                    data.STARTS = bllBase.Double(dtRow[StringTable.GetString(987052)]);
                    data.ENDRS = bllBase.Double(dtRow[StringTable.GetString(987067)]);
                    data.BROKRATE = bllBase.Double(dtRow[StringTable.GetString(987080)]);
                    data.BROKRS = bllBase.String(dtRow[StringTable.GetString(987099)],isDBNull: true);
                    data.DSQUARE = bllBase.Double(dtRow[StringTable.GetString(988569)]);
                    data.DSQRS = bllBase.String(dtRow[StringTable.GetString(988586)],isDBNull: true);
                    return data;
               }).ToList();
            }
                
            return list;
        }

        /// <summary>
        /// Lists F&amp;O brokerage defaults per broker on one exchange. The DOM option adds extra
        /// columns to the select, and rows are mapped to GetSourceNormalBrokerageBrowse.
        /// </summary>
        public List<GetSourceNormalBrokerageBrowse> fnGetBrokListFO(bool isSQLFO, string exchcode)
        {
            var list = new List<GetSourceNormalBrokerageBrowse>();
            string cqry ;
            // Here exchcode is trimmed and upper-cased, so " dom" also enables optionRec. The
            // WHERE clause below still uses exchcode as given.
            bool optionRec = isSQLFO && exchcode.Trim().ToUpper() == "DOM";
            // When optionRec is true, the "," start value is always replaced by the column list
            // below. Otherwise FOONLY is the StringTable string spliced before totalcontractbrok.
            string FOONLY = optionRec ? "," : StringTable.GetString(170619);

            using (msSQL msql = new msSQL())
            {
                // The three nested tests repeat the conditions already folded into optionRec.
                if (isSQLFO)
                {
                    if (optionRec)
                    {
                        if (exchcode.Trim().ToUpper() == "DOM")
                        {
                            FOONLY = ",NMINIMUMORDERPERCENTAGE, NFOMAXBROK,MAXORDSECLEGBROK ,LOTWISESECONDLEG ,OPENPOSMAXORDBROK ,OPENPOSLOTWISE ,APPLICABILITY";
                        }
                    }
                }

                // With optionRec, CDEVICE, NMAXORDERBROK and FARCONTRACTBROK come from BROKMST and
                // the FOONLY columns are added. Without it, those three are '' or 0. Every
                // BROKFURBROK value is COALESCE'd to 0.
                cqry = "Select NORDERSOURCE=0,OOWNCODE,BM.BROKCODE," + (optionRec == true ? "CDEVICE" : "'' as CDEVICE") + ",BM.BROKNAME,BROKDEFAULT,NBROKDEFAULT=case when BROKDEFAULT='Y' then 1 else 0 end,COALESCE(BFB.MINTOTALBROK,0) as MINTOTALBROK," + (optionRec == true ? "COALESCE(BM.NMAXORDERBROK,0) as MAXORDERBROK," : "0 as MAXORDERBROK,") + (optionRec == true ? "COALESCE(BM.FARCONTRACTBROK,0) as FARCONTRACTBROK," : "0 as FARCONTRACTBROK,") + "COALESCE(BFB.MINBROK,0) as MINBROK,COALESCE(BFB.STARTS,0) as STARTS,COALESCE(BFB.ENDRS,0) as ENDRS,COALESCE(BFB.BROKRATE,0) as BROKRATE,COALESCE(BFB.BROKRS,0) as BROKRS,COALESCE(BFB.DSQUARE,0) as DSQUARE,COALESCE(BFB.DSQRS,0) as DSQRS,COALESCE(BFB.VSQUARE,0) as VSQUARE,COALESCE(BFB.VSQAURERS,0) as VSQAURERS,COALESCE(BFB.OPENPOS,0) as OPENPOS,COALESCE(BFB.OPPOSRS,0) as OPPOSRS" + FOONLY +",totalcontractbrok from BROKMST bm left join BROKFURBROK bfb ON BM.BROKCODE=BFB.BROKCODE Where BM.CEXCHCODE='" + SqlText(exchcode) + "' and BM.EXCHANGE!='D' and BM.CGRPCODE not in ('A','B','F') and CBROKORUSER in('O','B') and OCODE='" + StringTable.GetString(170636) + "' order by bm.BROKCODE";
                var dt = msql.GetDataTable(cqry);

                list = dt.AsEnumerable().Select(dtRow => {

                    var data =  new GetSourceNormalBrokerageBrowse
                    {
                        NORDERSOURCE = BLLConverter.GetDouble(dtRow,StringTable.GetString(1230380)),
                    };
                    data.OOWNCODE = bllBase.String(dtRow[StringTable.GetString(132611)],isDBNull: true);
                    data.BROKCODE = bllBase.String(dtRow[StringTable.GetString(986792)],isDBNull: true);
                    data.BROKNAME = bllBase.String(dtRow[StringTable.GetString(986811)],isDBNull: true);
                    // CDEVICE is guarded by a column check like the delivery list. The columns
                    // read after it are read without any guard.
                    data.CDEVICE = dtRow.Table.Columns.Contains(StringTable.GetString(989291)) ? bllBase.String(dtRow[StringTable.GetString(989291)],isDBNull: true) : string.Empty;
                    data.MINTOTALBROK = bllBase.Double(dtRow[StringTable.GetString(991127)]);
                    data.MAXORDERBROK = bllBase.Double(dtRow[StringTable.GetString(989461)]);
                    data.FARCONTRACTBROK = bllBase.Double(dtRow[StringTable.GetString(992775)]);
                    data.NMINIMUMORDERPERCENTAGE = bllBase.Double(dtRow[StringTable.GetString(1229578)]);
                    data.NFOMAXBROK = bllBase.Double(dtRow[StringTable.GetString(1229625)]);
                    data.nTotalContractbrok = bllBase.Double(dtRow[StringTable.GetString(1230405)]);
                    data.NMAXORDSECLEGBROK = BLLConverter.GetDouble(dtRow,StringTable.GetString(1229683));
                    data.NLOTWISESECONDLEG =  BLLConverter.GetDouble(dtRow,StringTable.GetString(1229718));
                    data.NOPENPOSMAXORDBROK = BLLConverter.GetDouble(dtRow,StringTable.GetString(1229753));
                    data.NOPENPOSLOTWISE = BLLConverter.GetDouble(dtRow,StringTable.GetString(1229790));
                    data.APPLICABILITY = bllBase.String(dtRow[StringTable.GetString(1230442)],isDBNull: true);
                    data.BROKDEFAULT = bllBase.String(dtRow[StringTable.GetString(988057)],isDBNull: true);
                    data.NBROKDEFAULT = bllBase.String(dtRow[StringTable.GetString(988057)],isDBNull: true) == StringTable.GetString(14870) ? 1 : 0;
                    data.MINBROK = bllBase.Double(dtRow[StringTable.GetString(987985)]);
                    data.STARTS = bllBase.Double(dtRow[StringTable.GetString(987052)]);
                    data.ENDRS = bllBase.Double(dtRow[StringTable.GetString(987067)]);
                    data.BROKRATE = bllBase.Double(dtRow[StringTable.GetString(987080)]);
                    data.BROKRS = bllBase.String(dtRow[StringTable.GetString(987099)],isDBNull: true);
                    data.DSQUARE = bllBase.Double(dtRow[StringTable.GetString(988569)]);
                    data.DSQRS = bllBase.String(dtRow[StringTable.GetString(988586)],isDBNull: true);
                    data.VSQUARE = bllBase.Double(dtRow[StringTable.GetString(988599)]);
                    data.VSQAURERS = bllBase.String(dtRow[StringTable.GetString(988616)],isDBNull: true);
                    data.OPENPOS = bllBase.Double(dtRow[StringTable.GetString(988637)]);
                    data.OPPOSRS = bllBase.String(dtRow[StringTable.GetString(988654)],isDBNull: true);
                    return data;
                }).ToList();
            }
                
            return list;
        }
    }
}
