/*
 * Builds model objects from DataRow results for client master, client bank, depository and early
 * pay-in records, plus a single text value, all for the enclosing bllmutualfundSM. Each mapper is
 * a stateless expression-bodied method that creates one new object per row it is given, so the
 * methods share no state and may be called in any order or repeatedly. Column names are never
 * written as literals; every one is fetched by numeric key through Reports.StringTable.Get, and
 * the same key is reused wherever the same column appears in different mappers, such as the
 * client-code key in all four object mappers. Because RowMapper is a private nested class, only
 * code inside bllmutualfundSM can call it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Model;

namespace BLL
{
    public partial class bllmutualfundSM : BllDisposable
    {
        private sealed partial class RowMapper
        {
            /// <summary>
            /// Copies one client row into a canclient field by field. Text columns pass through
            /// bllBase.String with the flag set to true, while NPINCODE and NPOAFLAG go through
            /// bllBase.Int32, so those two must hold values that helper accepts as integers.
            /// Indexing a DataRow by a column name that its table lacks throws ArgumentException,
            /// so the source query must return every column named here. NINCOME is the one field
            /// not read from the row: it is set to the constant 32 for every client, whatever the
            /// data holds.
            /// </summary>
            internal canclient MapClient(DataRow row) => new canclient()
            {
                CCLIENTCODE = bllBase.String(row[Reports.StringTable.Get(31232)], true),
                CCLIENTNAME = bllBase.String(row[Reports.StringTable.Get(31255)], true),
                CADDRESSLINE1 = bllBase.String(row[Reports.StringTable.Get(1183133)], true),
                CADDRESSLINE2 = bllBase.String(row[Reports.StringTable.Get(1183160)], true),
                CADDRESSLINE3 = bllBase.String(row[Reports.StringTable.Get(1183187)], true),
                CCITY = bllBase.String(row[Reports.StringTable.Get(278138)], true),
                COTHERCITY = bllBase.String(row[Reports.StringTable.Get(1220390)], true),
                CSTATE = bllBase.String(row[Reports.StringTable.Get(303512)], true),
                COTHERSTATE = bllBase.String(row[Reports.StringTable.Get(1220411)], true),
                CCOUNTRY = bllBase.String(row[Reports.StringTable.Get(278166)], true),
                COTHERCOUNTRY = bllBase.String(row[Reports.StringTable.Get(1220434)], true),
                NPINCODE = bllBase.Int32(row[Reports.StringTable.Get(278149)]),
                CEMAILADDRESS = bllBase.String(row[Reports.StringTable.Get(776129)], true),
                CTELEPHONE = bllBase.String(row[Reports.StringTable.Get(1146892)], true),
                CEXTENSION = bllBase.String(row[Reports.StringTable.Get(1220461)], true),
                CFAX = bllBase.String(row[Reports.StringTable.Get(480679)], true),
                TELEPHONE1 = bllBase.String(row[Reports.StringTable.Get(1140596)], true),
                CTELEPHONE2 = bllBase.String(row[Reports.StringTable.Get(608070)], true),
                CMOBILE = bllBase.String(row[Reports.StringTable.Get(291608)], true),
                COCCUPATION = bllBase.String(row[Reports.StringTable.Get(608422)], true),
                NINCOME = 32L,
                CPERSONALSTATUS = bllBase.String(row[Reports.StringTable.Get(1220482)], true),
                CTAXSTATUS = bllBase.String(row[Reports.StringTable.Get(1220513)], true),
                CCATEGORY = bllBase.String(row[Reports.StringTable.Get(1147048)], true),
                CSECONDAPPLICANT = bllBase.String(row[Reports.StringTable.Get(1220534)], true),
                CTHIRDAPPLICANT = bllBase.String(row[Reports.StringTable.Get(1220567)], true),
                CDATEOFBIRTH = bllBase.String(row[Reports.StringTable.Get(1146008)], true),
                CDATEOFBIRTH1 = bllBase.String(row[Reports.StringTable.Get(1220598)], true),
                CDATEOFBIRTH2 = bllBase.String(row[Reports.StringTable.Get(1220625)], true),
                CPANNUMBER = bllBase.String(row[Reports.StringTable.Get(316588)], true),
                CPANNUMBER1 = bllBase.String(row[Reports.StringTable.Get(1220652)], true),
                CPANNUMBER2 = bllBase.String(row[Reports.StringTable.Get(1220675)], true),
                CMINNUMBER = bllBase.String(row[Reports.StringTable.Get(1220698)], true),
                CMINNUMBER1 = bllBase.String(row[Reports.StringTable.Get(1220719)], true),
                CMINNUMBER2 = bllBase.String(row[Reports.StringTable.Get(1220742)], true),
                CECSNUMBER = bllBase.String(row[Reports.StringTable.Get(1220765)], true),
                CUINNUMBER = bllBase.String(row[Reports.StringTable.Get(1220786)], true),
                CFATHERHUSBANDNAME = bllBase.String(row[Reports.StringTable.Get(1042687)], true),
                CGUARDIANNAME = bllBase.String(row[Reports.StringTable.Get(877028)], true),
                CGUARDIANRELATIONSHIP = bllBase.String(row[Reports.StringTable.Get(1220807)], true),
                CGUARDIANDOB = bllBase.String(row[Reports.StringTable.Get(1220850)], true),
                CGUARDIANPANNUMBER = bllBase.String(row[Reports.StringTable.Get(1220875)], true),
                CGUARDIANMINNO = bllBase.String(row[Reports.StringTable.Get(1220912)], true),
                NPOAFLAG = bllBase.Int32(row[Reports.StringTable.Get(1220941)]),
                CSUBBROKER = bllBase.String(row[Reports.StringTable.Get(1220958)], true),
                CBRANCHCODE = bllBase.String(row[Reports.StringTable.Get(107871)], true),
                CGENDER = bllBase.String(row[Reports.StringTable.Get(608260)], true),
                CKYCCOMPLIANT = bllBase.String(row[Reports.StringTable.Get(1220979)], true),
                CKYCCOMPLIANT1 = bllBase.String(row[Reports.StringTable.Get(1221006)], true),
                CKYCCOMPLIANT2 = bllBase.String(row[Reports.StringTable.Get(1221035)], true),
                CNRIADDRESSLINE1 = bllBase.String(row[Reports.StringTable.Get(1221064)], true),
                CNRIADDRESSLINE2 = bllBase.String(row[Reports.StringTable.Get(1221097)], true),
                CNRIADDRESSLINE3 = bllBase.String(row[Reports.StringTable.Get(1221130)], true),
                CNRICITY = bllBase.String(row[Reports.StringTable.Get(1221163)], true),
                CNRISTATE = bllBase.String(row[Reports.StringTable.Get(1221180)], true),
                CNRIPINCODE = bllBase.String(row[Reports.StringTable.Get(1221199)], true),
                CNRICOUNTRY = bllBase.String(row[Reports.StringTable.Get(1221222)], true),
                CPARENTCODE = bllBase.String(row[Reports.StringTable.Get(1221245)], true),
                CAADHARNO = bllBase.String(row[Reports.StringTable.Get(1164195)], true),
                CFILLER1 = bllBase.String(row[Reports.StringTable.Get(1098145)], true),
                CFILLER2 = bllBase.String(row[Reports.StringTable.Get(1134322)], true),
                CFILLER3 = bllBase.String(row[Reports.StringTable.Get(1098162)], true),
                CFILLER4 = bllBase.String(row[Reports.StringTable.Get(1149272)], true),
                CFILLER5 = bllBase.String(row[Reports.StringTable.Get(1221268)], true),
                CFILLER6 = bllBase.String(row[Reports.StringTable.Get(1221285)], true),
                CADDMODIFY = bllBase.String(row[Reports.StringTable.Get(1221302)], true)
            };

            /// <summary>
            /// Maps one bank-account row for a client into a canclibank. CCLIENTCODE is read
            /// through the same string-table key as in MapClient, so both mappers expect the client
            /// code under one column name. NDEFAULTBANK and NACTIVE are converted through
            /// bllBase.Int32 and the rest through bllBase.String, as in MapClient; a missing column
            /// throws at the indexer before the object is built.
            /// </summary>
            internal canclibank MapClientBank(DataRow row) => new canclibank()
            {
                CCLIENTCODE = bllBase.String(row[Reports.StringTable.Get(31232)], true),
                CBANKACCOUNTNUMBER = bllBase.String(row[Reports.StringTable.Get(176185)], true),
                CIFSCCODE = bllBase.String(row[Reports.StringTable.Get(467215)], true),
                NDEFAULTBANK = bllBase.Int32(row[Reports.StringTable.Get(1221323)]),
                NACTIVE = bllBase.Int32(row[Reports.StringTable.Get(1073051)]),
                CBANKACCOUNTTYPE = bllBase.String(row[Reports.StringTable.Get(467234)], true)
            };

            /// <summary>
            /// Maps one depository row into a candp. Unlike the bank mapper, its CDEFAULT and
            /// CACTIVE flags are read as strings through bllBase.String rather than as integers, so
            /// callers must compare them as text. CFILLER1 uses the same lookup key as CFILLER1 in
            /// MapClient, so both tables are expected to name that column the same way.
            /// </summary>
            internal candp MapDepository(DataRow row) => new candp()
            {
                CCLIENTCODE = bllBase.String(row[Reports.StringTable.Get(31232)], true),
                CDEPOSITORY = bllBase.String(row[Reports.StringTable.Get(908524)], true),
                CDPNAME = bllBase.String(row[Reports.StringTable.Get(1045578)], true),
                CDPID = bllBase.String(row[Reports.StringTable.Get(256940)], true),
                CDPCODE = bllBase.String(row[Reports.StringTable.Get(256925)], true),
                CDEFAULT = bllBase.String(row[Reports.StringTable.Get(1045362)], true),
                CACTIVE = bllBase.String(row[Reports.StringTable.Get(228170)], true),
                CFILLER1 = bllBase.String(row[Reports.StringTable.Get(1098145)], true)
            };

            /// <summary>
            /// Returns a single column as a string using a plain cast with no bllBase conversion. A
            /// DBNull or any non-string value in that column throws InvalidCastException, and a
            /// missing column throws ArgumentException, so callers get an exception rather than an
            /// empty or default string.
            /// </summary>
            internal string ReadTextValue(DataRow row) => (string)row[Reports.StringTable.Get(65798)];

            #region early pay-in data
            /// <summary>
            /// Maps one early pay-in row into an earlypyainutility3. Unlike the mappers above, it
            /// passes the row and the column name to BLLConverter helpers instead of indexing the
            /// row itself, so how missing columns and DBNull values are handled depends on those
            /// helpers. DTRANSACTIONDATE is read with GetDateTime, codes and identifiers with
            /// GetString, and every numeric field with GetDouble, including NSNAPSHORTNO and
            /// NREASONCODE, which therefore come back as double values and not as integers.
            /// </summary>
            internal earlypyainutility3 MapEarlyPayIn(DataRow row) => new earlypyainutility3()
            {
                DTRANSACTIONDATE = BLLConverter.GetDateTime(row, Reports.StringTable.Get(317026)),
                CCLIENTCODE = BLLConverter.GetString(row, Reports.StringTable.Get(31232)),
                CCMCCCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1168392)),
                CSEGMENT = BLLConverter.GetString(row, Reports.StringTable.Get(306270)),
                NSNAPSHORTNO = BLLConverter.GetDouble(row, Reports.StringTable.Get(1221348)),
                NMARGINAMT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1221373)),
                NCASHCOMPONENT = BLLConverter.GetDouble(row, Reports.StringTable.Get(290970)),
                NNONCASHCOMPONENT = BLLConverter.GetDouble(row, Reports.StringTable.Get(1221394)),
                NEXCESSCOLL = BLLConverter.GetDouble(row, Reports.StringTable.Get(1221429)),
                NTOTALCOLL = BLLConverter.GetDouble(row, Reports.StringTable.Get(1221452)),
                NSHORTALLOC = BLLConverter.GetDouble(row, Reports.StringTable.Get(1221473)),
                NCOLLAVL = BLLConverter.GetDouble(row, Reports.StringTable.Get(1221496)),
                CREASONCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1221513)),
                COTHCC = BLLConverter.GetString(row, Reports.StringTable.Get(1221536)),
                CFIRMNUMBER = BLLConverter.GetString(row, Reports.StringTable.Get(414841)),
                NAMOUNT = BLLConverter.GetDouble(row, Reports.StringTable.Get(149039)),
                NREASONCODE = BLLConverter.GetDouble(row, Reports.StringTable.Get(1078662)),
                COTHCMCCCODE = BLLConverter.GetString(row, Reports.StringTable.Get(1221549))
            };
            #endregion
        }
    }
}
