/*
 * Turns one DataRow of a cross-month result table into a new Model.getExtraLevies object. It
 * copies the row column by column into the object's text codes and names, its numeric charge
 * amounts and its integer fields. The nested CrossMonthTableHolder keeps the source DataTable in
 * its Table field. MapExtraLevies checks Table.Columns before nearly every lookup, so a table that
 * lacks a column yields a default instead of an exception. Table must therefore be assigned before
 * MapExtraLevies runs, and each row passed in should belong to that table or to one with the same
 * columns. Each call builds and returns a fresh object and writes nothing back to the row or the
 * table.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        private sealed partial class CrossMonthTableHolder
        {
            /// <summary>
            /// Schema source for MapExtraLevies: each optional field is read only when
            /// Table.Columns contains its name. If Table is left null, the first Columns check
            /// throws NullReferenceException. If the row comes from a table with fewer columns, a
            /// name found here but absent from the row makes the DataRow indexer throw
            /// ArgumentException.
            /// </summary>
            public DataTable Table;

            /// <summary>
            /// Builds the model in one fixed pattern per field: a Contains check on Table, then a
            /// bllBase converter on the row value, otherwise a default. The checks test Table, not
            /// dr.Table, so the two must agree. Per row the cost is one Contains lookup plus at
            /// most one conversion for each field. Nothing is cached between calls, so mapping many
            /// rows repeats every check for every row.
            /// </summary>
            internal Model.getExtraLevies MapExtraLevies(DataRow dr)
            {
                Model.getExtraLevies objModelClient = new Model.getExtraLevies();

                // The transaction date is read without a Contains check. A row without a
                // DTRANSACTIONDATE column makes the indexer throw ArgumentException before any
                // other field is set, and any null or DBNull handling is left to bllBase.DateTime.
                objModelClient.DTRANSACTIONDATE = bllBase.DateTime(dr["DTRANSACTIONDATE"]);
                // The first five text fields (owner code, client name, scrip code and scrip name)
                // go through bllBase.StringWithoutTrim, while later codes use bllBase.String; both
                // are called with true as the second argument. Two defaults apply here: a missing
                // column gives cconstEmptyString, and a null converter result is also replaced by
                // cconstEmptyString through the ?? operator.
                objModelClient.OOWNCODE = Table.Columns.Contains(cstrOOwnCode) ? bllBase.StringWithoutTrim(dr[cstrOOwnCode], true) ?? cconstEmptyString : cconstEmptyString;
                objModelClient.CLIENTNAME = Table.Columns.Contains("CLIENTNAME") ? bllBase.StringWithoutTrim(dr["CLIENTNAME"], true) ?? cconstEmptyString : cconstEmptyString;

                objModelClient.CSCRIPCODE = Table.Columns.Contains("CSCRIPCODE") ? bllBase.StringWithoutTrim(dr["CSCRIPCODE"], true) ?? cconstEmptyString : cconstEmptyString; 
                objModelClient.CSCRIPNAME = Table.Columns.Contains("CSCRIPNAME") ? bllBase.StringWithoutTrim(dr["CSCRIPNAME"], true) ?? cconstEmptyString : cconstEmptyString;  
               
                // From here on the code fields use bllBase.String instead of StringWithoutTrim.
                // Because ?? binds tighter than ?:, each expression reads as check ? (convert ??
                // cconstEmptyString) : cconstEmptyString.
                objModelClient.CBRANCHCODE = Table.Columns.Contains("CBRANCHCODE") ? bllBase.String(dr["CBRANCHCODE"], true) ?? cconstEmptyString : cconstEmptyString; 

                objModelClient.CFAMILYCODE = Table.Columns.Contains("CFAMILYCODE") ? bllBase.String(dr["CFAMILYCODE"], true) ?? cconstEmptyString : cconstEmptyString; 
                // CEXCHLEVEL is filled from the column CEXCHCODE, not from a column of its own
                // name. Renaming either side means changing both the Contains argument and the
                // indexer on this line.
                objModelClient.CEXCHLEVEL = Table.Columns.Contains("CEXCHCODE") ? bllBase.String(dr["CEXCHCODE"], true) ?? cconstEmptyString : cconstEmptyString; 
                
                objModelClient.CSUBGROUPCODE = Table.Columns.Contains("CSUBGROUPCODE") ? bllBase.String(dr["CSUBGROUPCODE"], true) ?? cconstEmptyString : cconstEmptyString;  
                // Some column names come from cstr constants of the enclosing class. Each such
                // line passes the same constant to Contains and to the indexer, so the check and
                // the read stay in step as long as that pattern is kept.
                objModelClient.CTERMINALCODE = Table.Columns.Contains(cstrCterminalCode) ? bllBase.String(dr[cstrCterminalCode], true) ?? cconstEmptyString : cconstEmptyString;  
                // CSUBFAMILY is filled from the column CSUBFAMILYCODE, so the model field and the
                // column name differ here as well.
                objModelClient.CSUBFAMILY = Table.Columns.Contains("CSUBFAMILYCODE") ? bllBase.String(dr["CSUBFAMILYCODE"], true) ?? cconstEmptyString : cconstEmptyString;  

                objModelClient.CDEALERCODE = Table.Columns.Contains("CDEALERCODE") ? bllBase.String(dr["CDEALERCODE"], true) ?? cconstEmptyString : cconstEmptyString; 

                objModelClient.CTEAMLEADERCODE = Table.Columns.Contains("CTEAMLEADERCODE") ? bllBase.String(dr["CTEAMLEADERCODE"], true) ?? cconstEmptyString : cconstEmptyString; 
                objModelClient.CINTRODUCERCODE = Table.Columns.Contains(cstrCintroducerCode) ? bllBase.String(dr[cstrCintroducerCode], true) ?? cconstEmptyString : cconstEmptyString; 
                objModelClient.CRELATIONSHIPCODE = Table.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(dr["CRELATIONSHIPCODE"], true) ?? cconstEmptyString : cconstEmptyString; 

                objModelClient.CSTATE = Table.Columns.Contains("CSTATE") ? bllBase.String(dr["CSTATE"], true) ?? cconstEmptyString : cconstEmptyString;  
                
                // Amounts are converted with bllBase.Double and default to 0 when the column is
                // absent, so callers cannot tell a missing column from a stored zero. For example,
                // a table without NSTAX maps every row to NSTAX = 0, whatever the rows hold.
                objModelClient.NSTAX = Table.Columns.Contains("NSTAX") ? bllBase.Double(dr["NSTAX"]) : 0; 
                objModelClient.NTTAX = Table.Columns.Contains("NTTAX") ? bllBase.Double(dr["NTTAX"]) : 0; 
                objModelClient.NSTAMP = Table.Columns.Contains("NSTAMP") ? bllBase.Double(dr["NSTAMP"]) : 0; 
                objModelClient.NOTHER = Table.Columns.Contains("NOTHER") ? bllBase.Double(dr["NOTHER"]) : 0;
                objModelClient.NEXONBROK = Table.Columns.Contains("NEXONBROK") ? bllBase.Double(dr["NEXONBROK"]) : 0;
                objModelClient.NDELIVTOCHARGES = Table.Columns.Contains("NDELIVTOCHARGES") ? bllBase.Double(dr["NDELIVTOCHARGES"]) : 0;
                objModelClient.NDELIVTOCHARGES1 = Table.Columns.Contains("NDELIVTOCHARGES1") ? bllBase.Double(dr["NDELIVTOCHARGES1"]) : 0; 
                objModelClient.NCASHTURNSELL = Table.Columns.Contains("NCASHTURNSELL") ? bllBase.Double(dr["NCASHTURNSELL"]) : 0;
                objModelClient.NFUTURESTURNCHARGES = Table.Columns.Contains("NFUTURESTURNCHARGES") ? bllBase.Double(dr["NFUTURESTURNCHARGES"]) : 0; 
                objModelClient.NOPTTURNCHG = Table.Columns.Contains("NOPTTURNCHG") ? bllBase.Double(dr["NOPTTURNCHG"]) : 0;
                objModelClient.NSTTFUTURES = Table.Columns.Contains("NSTTFUTURES") ? bllBase.Double(dr["NSTTFUTURES"]) : 0; 
                objModelClient.NSTTEXCHARGES = Table.Columns.Contains("NSTTEXCHARGES") ? bllBase.Double(dr["NSTTEXCHARGES"]) : 0; 
                objModelClient.NCASHJOBTURN = Table.Columns.Contains("NCASHJOBTURN") ? bllBase.Double(dr["NCASHJOBTURN"]) : 0;
                objModelClient.NDERTURNCHG = Table.Columns.Contains("NDERTURNCHG") ? bllBase.Double(dr["NDERTURNCHG"]) : 0; 
                objModelClient.NFUTTURNSELL = Table.Columns.Contains("NFUTTURNSELL") ? bllBase.Double(dr["NFUTTURNSELL"]) : 0; 
                objModelClient.NOPTTURNSELL = Table.Columns.Contains("NOPTTURNSELL") ? bllBase.Double(dr["NOPTTURNSELL"]) : 0; 
                objModelClient.NSTTTRDCASH = Table.Columns.Contains("NSTTTRDCASH") ? bllBase.Double(dr["NSTTTRDCASH"]) : 0; 
                objModelClient.NSTTTRDCASHEQORIENT = Table.Columns.Contains("NSTTTRDCASHEQORIENT") ? bllBase.Double(dr["NSTTTRDCASHEQORIENT"]) : 0;
                objModelClient.NSTTTRDDER = Table.Columns.Contains("NSTTTRDDER") ? bllBase.Double(dr["NSTTTRDDER"]) : 0; 
                objModelClient.NDEMCHGPUR = Table.Columns.Contains("NDEMCHGPUR") ? bllBase.Double(dr["NDEMCHGPUR"]) : 0; 
                objModelClient.NCASHTURNCHG = Table.Columns.Contains("NCASHTURNCHG") ? bllBase.Double(dr["NCASHTURNCHG"]) : 0; 
                objModelClient.NCASHTURNBUYORSELL = Table.Columns.Contains("NCASHTURNBUYORSELL") ? bllBase.Double(dr["NCASHTURNBUYORSELL"]) : 0;
                objModelClient.NOPTTURNSTKPRICE = Table.Columns.Contains("NOPTTURNSTKPRICE") ? bllBase.Double(dr["NOPTTURNSTKPRICE"]) : 0; 
                objModelClient.NCESSONSTAX = Table.Columns.Contains(cstrNcessOnStax) ? bllBase.Double(dr[cstrNcessOnStax]) : 0; 
                objModelClient.NCASHTURNBUYPOS = Table.Columns.Contains("NCASHTURNBUYPOS") ? bllBase.Double(dr["NCASHTURNBUYPOS"]) : 0;
                objModelClient.NDEMCHGSALESPERSCRIP = Table.Columns.Contains("NDEMCHGSALESPERSCRIP") ? bllBase.Double(dr["NDEMCHGSALESPERSCRIP"]) : 0; 
                objModelClient.NDERTURNPREM = Table.Columns.Contains("NDERTURNPREM") ? bllBase.Double(dr["NDERTURNPREM"]) : 0;
                objModelClient.NOPTBUYSTRKPLUSPREM = Table.Columns.Contains("NOPTBUYSTRKPLUSPREM") ? bllBase.Double(dr["NOPTBUYSTRKPLUSPREM"]) : 0;
                objModelClient.NOPTSELLSTRKCHG = Table.Columns.Contains("NOPTSELLSTRKCHG") ? bllBase.Double(dr["NOPTSELLSTRKCHG"]) : 0; 
                objModelClient.NOPTTURNPREMCHG = Table.Columns.Contains("NOPTTURNPREMCHG") ? bllBase.Double(dr["NOPTTURNPREMCHG"]) : 0; 
                objModelClient.NSTTTRDOPT = Table.Columns.Contains("NSTTTRDOPT") ? bllBase.Double(dr["NSTTTRDOPT"]) : 0; 
                objModelClient.NOPTBUYTURNSTRKPRICE = Table.Columns.Contains("NOPTBUYTURNSTRKPRICE") ? bllBase.Double(dr["NOPTBUYTURNSTRKPRICE"]) : 0; 
                objModelClient.NFUTTURNBUYPOS = Table.Columns.Contains("NFUTTURNBUYPOS") ? bllBase.Double(dr["NFUTTURNBUYPOS"]) : 0; 
                objModelClient.NOPTBUYTURNPREM = Table.Columns.Contains("NOPTBUYTURNPREM") ? bllBase.Double(dr["NOPTBUYTURNPREM"]) : 0; 
                objModelClient.NOPTSELLTURNPREM = Table.Columns.Contains("NOPTSELLTURNPREM") ? bllBase.Double(dr["NOPTSELLTURNPREM"]) : 0;
                objModelClient.NDELFROMCHG = Table.Columns.Contains("NDELFROMCHG") ? bllBase.Double(dr["NDELFROMCHG"]) : 0;
                objModelClient.NDELFROMCHG1 = Table.Columns.Contains("NDELFROMCHG1") ? bllBase.Double(dr["NDELFROMCHG1"]) : 0;
                objModelClient.NSTTDELCASHCHG = Table.Columns.Contains("NSTTDELCASHCHG") ? bllBase.Double(dr["NSTTDELCASHCHG"]) : 0; 
                objModelClient.NFLATCHG = Table.Columns.Contains("NFLATCHG") ? bllBase.Double(dr["NFLATCHG"]) : 0; 
                objModelClient.NSMSCHARGES = Table.Columns.Contains("NSMSCHARGES") ? bllBase.Double(dr["NSMSCHARGES"]) : 0; 
                objModelClient.NCASHTURN2 = Table.Columns.Contains("NCASHTURN2") ? bllBase.Double(dr["NCASHTURN2"]) : 0; 
                objModelClient.NDEMATCHGSALES2 = Table.Columns.Contains("NDEMATCHGSALES2") ? bllBase.Double(dr["NDEMATCHGSALES2"]) : 0; 
                objModelClient.NFUTTURN2 = Table.Columns.Contains("NFUTTURN2") ? bllBase.Double(dr["NFUTTURN2"]) : 0; 
                objModelClient.NOPTTURNPREM2 = Table.Columns.Contains("NOPTTURNPREM2") ? bllBase.Double(dr["NOPTTURNPREM2"]) : 0;
                objModelClient.NOPTTURNPREM21 = Table.Columns.Contains("NOPTTURNPREM21") ? bllBase.Double(dr["NOPTTURNPREM21"]) : 0; 
                objModelClient.NDERTURNPREM2 = Table.Columns.Contains("NDERTURNPREM2") ? bllBase.Double(dr["NDERTURNPREM2"]) : 0;
                objModelClient.NDERTURNSTKPLUSPREM2 = Table.Columns.Contains("NDERTURNSTKPLUSPREM2") ? bllBase.Double(dr["NDERTURNSTKPLUSPREM2"]) : 0; 
                objModelClient.NCASHTURNACTIVE = Table.Columns.Contains("NCASHTURNACTIVE") ? bllBase.Double(dr["NCASHTURNACTIVE"]) : 0;
                objModelClient.NCASHTURNPASSIVE = Table.Columns.Contains("NCASHTURNPASSIVE") ? bllBase.Double(dr["NCASHTURNPASSIVE"]) : 0;
                objModelClient.NVATCHARGES = Table.Columns.Contains("NVATCHARGES") ? bllBase.Double(dr["NVATCHARGES"]) : 0;
                objModelClient.NCERTCHARGES = Table.Columns.Contains("NCERTCHARGES") ? bllBase.Double(dr["NCERTCHARGES"]) : 0;
                objModelClient.NCNFCHARGES = Table.Columns.Contains("NCNFCHARGES") ? bllBase.Double(dr["NCNFCHARGES"]) : 0;
                objModelClient.NORDERCHARGES = Table.Columns.Contains("NORDERCHARGES") ? bllBase.Double(dr["NORDERCHARGES"]) : 0; 
                objModelClient.NINCLSERV = Table.Columns.Contains("NINCLSERV") ? bllBase.Double(dr["NINCLSERV"]) : 0; 
                objModelClient.NINCLTURN = Table.Columns.Contains("NINCLTURN") ? bllBase.Double(dr["NINCLTURN"]) : 0; 
                objModelClient.NINCLSTAMP = Table.Columns.Contains("NINCLSTAMP") ? bllBase.Double(dr["NINCLSTAMP"]) : 0; 
                objModelClient.NINCLSTT = Table.Columns.Contains("NINCLSTT") ? bllBase.Double(dr["NINCLSTT"]) : 0; 
                objModelClient.NINCLOTHERS = Table.Columns.Contains("NINCLOTHERS") ? bllBase.Double(dr["NINCLOTHERS"]) : 0; 
                objModelClient.NCASHTURN3 = Table.Columns.Contains("NCASHTURN3") ? bllBase.Double(dr["NCASHTURN3"]) : 0;
                objModelClient.NCASHTURNCHG1 = Table.Columns.Contains("NCASHTURNCHG1") ? bllBase.Double(dr["NCASHTURNCHG1"]) : 0; 
                objModelClient.NDELFROMCHG2 = Table.Columns.Contains("NDELFROMCHG2") ? bllBase.Double(dr["NDELFROMCHG2"]) : 0;
                objModelClient.NDELFROMCHG3 = Table.Columns.Contains("NDELFROMCHG3") ? bllBase.Double(dr["NDELFROMCHG3"]) : 0;
                objModelClient.NDELIVTOCHARGES2 = Table.Columns.Contains("NDELIVTOCHARGES2") ? bllBase.Double(dr["NDELIVTOCHARGES2"]) : 0; 
                objModelClient.NDELIVTOCHARGES3 = Table.Columns.Contains("NDELIVTOCHARGES3") ? bllBase.Double(dr["NDELIVTOCHARGES3"]) : 0;
                objModelClient.NFUTTURN3 = Table.Columns.Contains("NFUTTURN3") ? bllBase.Double(dr["NFUTTURN3"]) : 0; 
                objModelClient.NOPTTURNPREM3 = Table.Columns.Contains("NOPTTURNPREM3") ? bllBase.Double(dr["NOPTTURNPREM3"]) : 0; 
                objModelClient.NOPTTURNPREM4 = Table.Columns.Contains("NOPTTURNPREM4") ? bllBase.Double(dr["NOPTTURNPREM4"]) : 0; 
                // The agri and non-agri futures turnover charges are separate columns next to
                // NFUTURESTURNCHARGES. Each is read on its own, and none is computed from the
                // others.
                objModelClient.NAGRIFUTURESTURNCHARGES = Table.Columns.Contains("NAGRIFUTURESTURNCHARGES") ? bllBase.Double(dr["NAGRIFUTURESTURNCHARGES"]) : 0;
                objModelClient.NNONAGRIFUTURESTURNCHARGES = Table.Columns.Contains("NNONAGRIFUTURESTURNCHARGES") ? bllBase.Double(dr["NNONAGRIFUTURESTURNCHARGES"]) : 0; 
                // NTOTALCHARGES is copied from its own column, not summed from the amounts above.
                // It therefore holds whatever the query produced, even when some charge columns
                // are missing and have defaulted to 0.
                objModelClient.NTOTALCHARGES = Table.Columns.Contains("NTOTALCHARGES") ? bllBase.Double(dr["NTOTALCHARGES"]) : 0;
                objModelClient.NRMSCHARGES = Table.Columns.Contains("NRMSCHARGES") ? bllBase.Double(dr["NRMSCHARGES"]) : 0;
                // Branch, regional-office and zone codes and names follow the same rule as the
                // earlier codes: a missing column or a null converter result both become
                // cconstEmptyString.
                objModelClient.CBRANCHNAME = Table.Columns.Contains("CBRANCHNAME") ? bllBase.String(dr["CBRANCHNAME"], true) ?? cconstEmptyString : cconstEmptyString; 
                objModelClient.CROCODE = Table.Columns.Contains(cstrCrocode) ? bllBase.String(dr[cstrCrocode], true) ?? cconstEmptyString : cconstEmptyString; 
                objModelClient.CZOCODE = Table.Columns.Contains("CZOCODE") ? bllBase.String(dr["CZOCODE"], true) ?? cconstEmptyString : cconstEmptyString; 
                objModelClient.CRONAME = Table.Columns.Contains("CRONAME") ? bllBase.String(dr["CRONAME"], true) ?? cconstEmptyString : cconstEmptyString; 
                objModelClient.CZONAME = Table.Columns.Contains("CZONAME") ? bllBase.String(dr["CZONAME"], true) ?? cconstEmptyString : cconstEmptyString; 
                objModelClient.NKKCESSONSTAX = Table.Columns.Contains("NKKCESSONSTAX") ? bllBase.Double(dr["NKKCESSONSTAX"]) : 0; 
                objModelClient.NPROCESSFEE = Table.Columns.Contains("NPROCESSFEE") ? bllBase.Double(dr["NPROCESSFEE"]) : 0; 
                // The family, subfamily, team leader, introducer, relationship and dealer names
                // use class constants for their column names and keep the same
                // null-to-cconstEmptyString fallback.
                objModelClient.Cfamilyname= Table.Columns.Contains(cstrCfamilyName) ? bllBase.String(dr[cstrCfamilyName], true) ?? cconstEmptyString : cconstEmptyString; 
                objModelClient.Csubfamilyname = Table.Columns.Contains(cstrCsubFamilyName) ? bllBase.String(dr[cstrCsubFamilyName], true) ?? cconstEmptyString : cconstEmptyString; 
                objModelClient.Cteamleadername = Table.Columns.Contains(cstrCteamLeaderName) ? bllBase.String(dr[cstrCteamLeaderName], true) ?? cconstEmptyString : cconstEmptyString; 
                objModelClient.Cintroducername = Table.Columns.Contains(cstrCintroducerName) ? bllBase.String(dr[cstrCintroducerName], true) ?? cconstEmptyString : cconstEmptyString; 
                objModelClient.Crelationshipname = Table.Columns.Contains(cstrCrelationshipName) ? bllBase.String(dr[cstrCrelationshipName], true) ?? cconstEmptyString : cconstEmptyString; 
                objModelClient.Cdealername = Table.Columns.Contains(cstrCdealerName) ? bllBase.String(dr[cstrCdealerName], true) ?? cconstEmptyString : cconstEmptyString;

                // The hierarchy fields down to Cteammanagername handle defaults differently. A
                // missing column gives the literal "", but there is no ?? here, so when the column
                // exists and bllBase.String returns null, that null is stored as is. For example,
                // a present column whose converter result is null leaves Cnationalheadcode null,
                // whereas CBRANCHCODE in the same case becomes cconstEmptyString.
                objModelClient.Cnationalheadcode = Table.Columns.Contains(cstrCnationalHeadCode) ? bllBase.String(dr[cstrCnationalHeadCode], true) : "";  
                objModelClient.Cnationalheadname = Table.Columns.Contains(cstrCnationalHeadName) ? bllBase.String(dr[cstrCnationalHeadName], true) : ""; 
                objModelClient.Cregionalheadcode = Table.Columns.Contains(cstrCregionalHeadCode) ? bllBase.String(dr[cstrCregionalHeadCode], true) : ""; 
                objModelClient.Cregionalheadname = Table.Columns.Contains(cstrCregionalHeadName) ? bllBase.String(dr[cstrCregionalHeadName], true) : ""; 
                objModelClient.Cregionalmanagercode = Table.Columns.Contains(cstrCregionalManagerCode) ? bllBase.String(dr[cstrCregionalManagerCode], true) : ""; 
                objModelClient.Cregionalmanagername = Table.Columns.Contains(cstrCregionalManagerName) ? bllBase.String(dr[cstrCregionalManagerName], true) : ""; 
                objModelClient.Careamanagercode = Table.Columns.Contains(cstrCareaManagerCode) ? bllBase.String(dr[cstrCareaManagerCode], true) : ""; 
                objModelClient.Careamanagername = Table.Columns.Contains(cstrCareaManagerName) ? bllBase.String(dr[cstrCareaManagerName], true) : ""; 
                objModelClient.Cbranchmanagercode = Table.Columns.Contains(cstrCbranchManagerCode) ? bllBase.String(dr[cstrCbranchManagerCode], true) : "";
                objModelClient.Cbranchmanagername = Table.Columns.Contains(cstrCbranchManagerName) ? bllBase.String(dr[cstrCbranchManagerName], true) : "";
                objModelClient.Cclusterheadcode = Table.Columns.Contains(cstrCclusterHeadCode) ? bllBase.String(dr[cstrCclusterHeadCode], true) : ""; 
                objModelClient.Cclusterheadname = Table.Columns.Contains(cstrCclusterHeadName) ? bllBase.String(dr[cstrCclusterHeadName], true) : ""; 
                objModelClient.Cteammanagercode = Table.Columns.Contains(cstrCteamManagerCode) ? bllBase.String(dr[cstrCteamManagerCode], true) : ""; 
                objModelClient.Cteammanagername = Table.Columns.Contains(cstrCteamManagerName) ? bllBase.String(dr[cstrCteamManagerName], true) : "";
                
                // The trade and clearing turnover charges and the GST amounts follow the
                // Double-or-0 rule. The INCL and ONTAX variants are each read from their own
                // column and are not derived from one another here.
                objModelClient.NTRDTURNCHG = Table.Columns.Contains("NTRDTURNCHG") ? bllBase.Double(dr["NTRDTURNCHG"]) : 0; 
                objModelClient.NCLRTURNCHG = Table.Columns.Contains("NCLRTURNCHG") ? bllBase.Double(dr["NCLRTURNCHG"]) : 0; 
                objModelClient.NCGST = Table.Columns.Contains("NCGST") ? bllBase.Double(dr["NCGST"]) : 0; 
                objModelClient.NSGST = Table.Columns.Contains("NSGST") ? bllBase.Double(dr["NSGST"]) : 0; 
                objModelClient.NIGST = Table.Columns.Contains("NIGST") ? bllBase.Double(dr["NIGST"]) : 0; 
                objModelClient.NUGST = Table.Columns.Contains("NUGST") ? bllBase.Double(dr["NUGST"]) : 0; 
                objModelClient.NINCLCGST = Table.Columns.Contains("NINCLCGST") ? bllBase.Double(dr["NINCLCGST"]) : 0; 
                objModelClient.NINCLSGST = Table.Columns.Contains("NINCLSGST") ? bllBase.Double(dr["NINCLSGST"]) : 0; 
                objModelClient.NINCLIGST = Table.Columns.Contains("NINCLIGST") ? bllBase.Double(dr["NINCLIGST"]) : 0; 
                objModelClient.NINCLUGST = Table.Columns.Contains("NINCLUGST") ? bllBase.Double(dr["NINCLUGST"]) : 0; 
                objModelClient.NCGSTONTAX = Table.Columns.Contains("NCGSTONTAX") ? bllBase.Double(dr["NCGSTONTAX"]) : 0; 
                objModelClient.NSGSTONTAX = Table.Columns.Contains("NSGSTONTAX") ? bllBase.Double(dr["NSGSTONTAX"]) : 0; 
                objModelClient.NIGSTONTAX = Table.Columns.Contains("NIGSTONTAX") ? bllBase.Double(dr["NIGSTONTAX"]) : 0; 
                objModelClient.NUGSTONTAX = Table.Columns.Contains("NUGSTONTAX") ? bllBase.Double(dr["NUGSTONTAX"]) : 0;


                // These integer fields are converted with bllBase.Int64 and default to 0 when the
                // column is absent. The method only copies them and applies no rule based on their
                // values.
                objModelClient.nExcludestt = Table.Columns.Contains("nExcludestt") ? bllBase.Int64(dr["nExcludestt"]) : 0;      
                objModelClient.nEtfscrip = Table.Columns.Contains("nEtfscrip") ? bllBase.Int64(dr["nEtfscrip"]) : 0; 
                objModelClient.nWarrantscrip = Table.Columns.Contains("nWarrantscrip") ? bllBase.Int64(dr["nWarrantscrip"]) : 0; 
                objModelClient.nRightsScrip = Table.Columns.Contains("nRightsScrip") ? bllBase.Int64(dr["nRightsScrip"]) : 0; 
                objModelClient.nGiltscrip = Table.Columns.Contains("nGiltscrip") ? bllBase.Int64(dr["nGiltscrip"]) : 0; 
                objModelClient.nExclude = Table.Columns.Contains("nExclude") ? bllBase.Int64(dr["nExclude"]) : 0; 
                objModelClient.nBondstampscrip = Table.Columns.Contains("nBondstampscrip") ? bllBase.Int64(dr["nBondstampscrip"]) : 0; 
                // cBSECode, CNSESeries and CNSESymbol use the "" default with no ?? fallback, like
                // the hierarchy fields, so a null converter result is kept.
                objModelClient.cBSECode = Table.Columns.Contains(cstrCbseCode) ? bllBase.String(dr[cstrCbseCode], true) : "";
                objModelClient.CNSESeries = Table.Columns.Contains("CNSESERIES") ? bllBase.String(dr["CNSESERIES"], true) : "";
                objModelClient.CNSESymbol = Table.Columns.Contains("CNSESYMBOL") ? bllBase.String(dr["CNSESYMBOL"], true) : "";
                // cIsincode is the only field read through BLLConverter.GetString, which takes the
                // row and the column name, and it has no Contains check against Table. How a
                // missing column or a null value is treated is decided inside that helper.
                objModelClient.cIsincode = BLLConverter.GetString(dr, "cIsincode");

                // The object is built fresh on each call and is handed to the caller. The method
                // keeps no reference to it, so later changes the caller makes do not affect other
                // mapped rows.
                return objModelClient;
            }
        }
    }
}
