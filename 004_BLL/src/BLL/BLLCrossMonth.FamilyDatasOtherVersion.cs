/*
 * Turns every row of the class's dt_FamilyCrossData table into a getFamilyCrossMonth object and
 * returns them as a list in table order. Text columns are read with String or StringWithoutTrim,
 * and the month groups from apr through dec are read with Double. Their percentage columns also
 * pass through Format4Number with 4, and the three rank columns are read with Int64. Each column
 * is optional: when the table lacks it, the field gets an empty string or 0 instead of failing.
 * The table is not loaded here, so it must hold the wanted rows before the call, and the RowIdss
 * class field carries row numbers across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using Model;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Xml.XPath;
using Enum = System.Enum;

namespace BLL
{
    public partial class BLLCrossMonth : BllDisposable
    {
        #region 跨月数据
        /// <summary>
        /// The wherestr argument is not read here. Rows come only from whatever dt_FamilyCrossData
        /// holds at the time of the call.
        /// </summary>
        public List<getFamilyCrossMonth> getFamilyCrossDatas(string wherestr)
        {
            // Every field tests Columns.Contains before touching its cell, so a table without a
            // column yields an empty string or 0 for that field rather than an exception. Because
            // ?? binds tighter than ?:, each text field written with ?? string.Empty also ends up
            // empty when its helper returns null. Lookups ignore case when only one column
            // matches, so nJunNormalBrok and naprnormalbrok both find their columns however the
            // table spells them. CPREVIOUSYEAR has three outcomes: a cell containing 去年 gives 去年,
            // any other cell, such as abc, gives 今年, and a missing column gives an empty string.
            try
            {
                // This query is deferred, so no row is read and no field is set until the ToList
                // call below enumerates it.
                var datalist = from dr in dt_FamilyCrossData.AsEnumerable() select new Model.getFamilyCrossMonth()
                    {
                        // RowIdss is a class field that is never reset in this method. It
                        // increments once per row only when ToList enumerates the query. Numbering
                        // therefore carries on from the last call: a second call over three rows
                        // after a first call over three rows gives the values 3, 4 and 5 when
                        // starting from 0.
                        RowId = RowIdss++,
                        CFAMILYCODE = dt_FamilyCrossData.Columns.Contains("cfamilycode") ? StringWithoutTrim(dr["cfamilycode"]) ?? string.Empty : string.Empty,
                        CFAMILYNAME = dt_FamilyCrossData.Columns.Contains("cfamilyname") ? StringWithoutTrim(dr["cfamilyname"]) ?? string.Empty : string.Empty,
                        CBRANCHCODE = dt_FamilyCrossData.Columns.Contains("cbranchcode") ? String(dr["cbranchcode"]) ?? string.Empty : string.Empty,
                        CBRANCHNAME = dt_FamilyCrossData.Columns.Contains("cbranchname") ? String(dr["cbranchname"]) ?? string.Empty : string.Empty,
                        CROCODE = dt_FamilyCrossData.Columns.Contains("crocode") ? String(dr["crocode"]) ?? string.Empty : string.Empty,
                        CRONAME = dt_FamilyCrossData.Columns.Contains("croname") ? String(dr["croname"]) ?? string.Empty : string.Empty,
                        CZOCODE = dt_FamilyCrossData.Columns.Contains("czocode") ? String(dr["czocode"]) ?? string.Empty : string.Empty,
                        CZONAME = dt_FamilyCrossData.Columns.Contains("czoname") ? String(dr["czoname"]) ?? string.Empty : string.Empty,
                        NFAMILYCLIENTS = dt_FamilyCrossData.Columns.Contains("nFamilyClients") ? Double(dr["nFamilyClients"]) : 0,
                        CEXCHLEVEL = dt_FamilyCrossData.Columns.Contains("cexchlevel") ? String(dr["cexchlevel"]) ?? string.Empty : string.Empty,
                        CPREVIOUSYEAR = dt_FamilyCrossData.Columns.Contains("cpreviousyear") ? String(dr["cpreviousyear"]).Contains("去年") ? "去年" : "今年" : "",

                        NAPRNORMALBROK= dt_FamilyCrossData.Columns.Contains("naprnormalbrok") ? Double(dr["naprnormalbrok"]) : 0,
                        NAPRNORMALTURNOVER= dt_FamilyCrossData.Columns.Contains("naprnormalturnover") ? Double(dr["naprnormalturnover"]) : 0,
                        NAPRNORMALREFUND= dt_FamilyCrossData.Columns.Contains("naprnormalrefund") ? Double(dr["naprnormalrefund"]) : 0,
                        NAPRCLIENTTRADES= dt_FamilyCrossData.Columns.Contains("naprclienttrades") ? Double(dr["naprclienttrades"]) : 0,
                        NAPRDELIVERYBROK= dt_FamilyCrossData.Columns.Contains("naprdeliverybrok") ? Double(dr["naprdeliverybrok"]) : 0,
                        NAPRDELIVERYTURNOVER= dt_FamilyCrossData.Columns.Contains("naprdeliveryturnover") ? Double(dr["naprdeliveryturnover"]) : 0,
                        NAPRDELREFUND= dt_FamilyCrossData.Columns.Contains("naprdelrefund") ? Double(dr["naprdelrefund"]) : 0,
                        NAPRFUTBROK= dt_FamilyCrossData.Columns.Contains("naprfutbrok") ? Double(dr["naprfutbrok"]) : 0,
                        NAPRFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("naprfutturnover") ? Double(dr["naprfutturnover"]) : 0,
                        NAPRFUTREFUND= dt_FamilyCrossData.Columns.Contains("naprfutrefund") ? Double(dr["naprfutrefund"]) : 0,
                        NAPROPTBROK= dt_FamilyCrossData.Columns.Contains("naproptbrok") ? Double(dr["naproptbrok"]) : 0,
                        NAPROPTTURNOVER= dt_FamilyCrossData.Columns.Contains("naproptturnover") ? Double(dr["naproptturnover"]) : 0,
                        NAPROPTREFUND= dt_FamilyCrossData.Columns.Contains("naproptrefund") ? Double(dr["naproptrefund"]) : 0,
                        NAPRCURRFUTBROK= dt_FamilyCrossData.Columns.Contains("naprcurrfutbrok") ? Double(dr["naprcurrfutbrok"]) : 0,
                        NAPRCURRFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("naprcurrfutturnover") ? Double(dr["naprcurrfutturnover"]) : 0,
                        NAPRCURRFUTREFUND= dt_FamilyCrossData.Columns.Contains("naprcurrfutrefund") ? Double(dr["naprcurrfutrefund"]) : 0,
                        NAPRCURROPTBROK= dt_FamilyCrossData.Columns.Contains("naprcurroptbrok") ? Double(dr["naprcurroptbrok"]) : 0,
                        NAPRCURROPTTURNOVER= dt_FamilyCrossData.Columns.Contains("naprcurroptturnover") ? Double(dr["naprcurroptturnover"]) : 0,
                        NAPRCURROPTREFUND= dt_FamilyCrossData.Columns.Contains("naprcurroptrefund") ? Double(dr["naprcurroptrefund"]) : 0,
                        NAPRGROSSBROK= dt_FamilyCrossData.Columns.Contains("naprgrossbrok") ? Double(dr["naprgrossbrok"]) : 0,
                        NAPRGROSSTURNOVER= dt_FamilyCrossData.Columns.Contains("naprgrossturnover") ? Double(dr["naprgrossturnover"]) : 0,
                        NAPRSUBBROKERAGE= dt_FamilyCrossData.Columns.Contains("naprsubbrokerage") ? Double(dr["naprsubbrokerage"]) : 0,
                        NAPRINCLAMOUNT= dt_FamilyCrossData.Columns.Contains("naprinclamount") ? Double(dr["naprinclamount"]) : 0,
                        NAPRNETBROKERAGE= dt_FamilyCrossData.Columns.Contains("naprnetbrokerage") ? Double(dr["naprnetbrokerage"]) : 0,
                        NAPRPERCENTAGE= dt_FamilyCrossData.Columns.Contains("naprpercentage") ? Format4Number(Double(dr["naprpercentage"]), 4) : 0,
                        NAPRNETPERCENTAGE= dt_FamilyCrossData.Columns.Contains("naprnetpercentage") ? Format4Number(Double(dr["naprnetpercentage"]), 4) : 0,

                        NMAYNORMALBROK= dt_FamilyCrossData.Columns.Contains("nmaynormalbrok") ? Double(dr["nmaynormalbrok"]) : 0,
                        NMAYNORMALTURNOVER= dt_FamilyCrossData.Columns.Contains("nmaynormalturnover") ? Double(dr["nmaynormalturnover"]) : 0,
                        NMAYNORMALREFUND= dt_FamilyCrossData.Columns.Contains("nmaynormalrefund") ? Double(dr["nmaynormalrefund"]) : 0,
                        NMAYCLIENTTRADES= dt_FamilyCrossData.Columns.Contains("nmayclienttrades") ? Double(dr["nmayclienttrades"]) : 0,
                        NMAYDELIVERYBROK= dt_FamilyCrossData.Columns.Contains("nmaydeliverybrok") ? Double(dr["nmaydeliverybrok"]) : 0,
                        NMAYDELIVERYTURNOVER= dt_FamilyCrossData.Columns.Contains("nmaydeliveryturnover") ? Double(dr["nmaydeliveryturnover"]) : 0,
                        NMAYDELREFUND= dt_FamilyCrossData.Columns.Contains("nmaydelrefund") ? Double(dr["nmaydelrefund"]) : 0,
                        NMAYFUTBROK= dt_FamilyCrossData.Columns.Contains("nmayfutbrok") ? Double(dr["nmayfutbrok"]) : 0,
                        NMAYFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nmayfutturnover") ? Double(dr["nmayfutturnover"]) : 0,
                        NMAYFUTREFUND= dt_FamilyCrossData.Columns.Contains("nmayfutrefund") ? Double(dr["nmayfutrefund"]) : 0,
                        NMAYOPTBROK= dt_FamilyCrossData.Columns.Contains("nmayoptbrok") ? Double(dr["nmayoptbrok"]) : 0,
                        NMAYOPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nmayoptturnover") ? Double(dr["nmayoptturnover"]) : 0,
                        NMAYOPTREFUND= dt_FamilyCrossData.Columns.Contains("nmayoptrefund") ? Double(dr["nmayoptrefund"]) : 0,
                        NMAYCURRFUTBROK= dt_FamilyCrossData.Columns.Contains("nmaycurrfutbrok") ? Double(dr["nmaycurrfutbrok"]) : 0,
                        NMAYCURRFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nmaycurrfutturnover") ? Double(dr["nmaycurrfutturnover"]) : 0,
                        NMAYCURRFUTREFUND= dt_FamilyCrossData.Columns.Contains("nmaycurrfutrefund") ? Double(dr["nmaycurrfutrefund"]) : 0,
                        NMAYCURROPTBROK= dt_FamilyCrossData.Columns.Contains("nmaycurroptbrok") ? Double(dr["nmaycurroptbrok"]) : 0,
                        NMAYCURROPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nmaycurroptturnover") ? Double(dr["nmaycurroptturnover"]) : 0,
                        NMAYCURROPTREFUND= dt_FamilyCrossData.Columns.Contains("nmaycurroptrefund") ? Double(dr["nmaycurroptrefund"]) : 0,
                        NMAYGROSSBROK= dt_FamilyCrossData.Columns.Contains("nmaygrossbrok") ? Double(dr["nmaygrossbrok"]) : 0,
                        NMAYGROSSTURNOVER= dt_FamilyCrossData.Columns.Contains("nmaygrossturnover") ? Double(dr["nmaygrossturnover"]) : 0,
                        NMAYSUBBROKERAGE= dt_FamilyCrossData.Columns.Contains("nmaysubbrokerage") ? Double(dr["nmaysubbrokerage"]) : 0,
                        NMAYINCLAMOUNT= dt_FamilyCrossData.Columns.Contains("nmayinclamount") ? Double(dr["nmayinclamount"]) : 0,
                        NMAYNETBROKERAGE= dt_FamilyCrossData.Columns.Contains("nmaynetbrokerage") ? Double(dr["nmaynetbrokerage"]) : 0,
                        NMAYPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nmaypercentage") ? Format4Number(Double(dr["nmaypercentage"]), 4) : 0,
                        NMAYNETPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nmaynetpercentage") ? Format4Number(Double(dr["nmaynetpercentage"]), 4) : 0,

                        NJUNNORMALBROK= dt_FamilyCrossData.Columns.Contains("nJunNormalBrok") ? Double(dr["nJunNormalBrok"]) : 0,
                        NJUNNORMALTURNOVER= dt_FamilyCrossData.Columns.Contains("nJunNormalTurnover") ? Double(dr["nJunNormalTurnover"]) : 0,
                        NJUNNORMALREFUND= dt_FamilyCrossData.Columns.Contains("nJunNormalRefund") ? Double(dr["nJunNormalRefund"]) : 0,
                        NJUNCLIENTTRADES= dt_FamilyCrossData.Columns.Contains("nJunClientTrades") ? Double(dr["nJunClientTrades"]) : 0,
                        NJUNDELIVERYBROK= dt_FamilyCrossData.Columns.Contains("nJunDeliveryBrok") ? Double(dr["nJunDeliveryBrok"]) : 0,
                        NJUNDELIVERYTURNOVER= dt_FamilyCrossData.Columns.Contains("nJunDeliveryTurnover") ? Double(dr["nJunDeliveryTurnover"]) : 0,
                        NJUNDELREFUND= dt_FamilyCrossData.Columns.Contains("nJunDelRefund") ? Double(dr["nJunDelRefund"]) : 0,
                        NJUNFUTBROK= dt_FamilyCrossData.Columns.Contains("nJunFutBrok") ? Double(dr["nJunFutBrok"]) : 0,
                        NJUNFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nJunFutTurnover") ? Double(dr["nJunFutTurnover"]) : 0,
                        NJUNFUTREFUND= dt_FamilyCrossData.Columns.Contains("nJunFutRefund") ? Double(dr["nJunFutRefund"]) : 0,
                        NJUNOPTBROK= dt_FamilyCrossData.Columns.Contains("nJunOptBrok") ? Double(dr["nJunOptBrok"]) : 0,
                        NJUNOPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nJunOptTurnover") ? Double(dr["nJunOptTurnover"]) : 0,
                        NJUNOPTREFUND= dt_FamilyCrossData.Columns.Contains("nJunOptRefund") ? Double(dr["nJunOptRefund"]) : 0,
                        NJUNCURRFUTBROK= dt_FamilyCrossData.Columns.Contains("nJunCurrFutBrok") ? Double(dr["nJunCurrFutBrok"]) : 0,
                        NJUNCURRFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nJunCurrFutTurnover") ? Double(dr["nJunCurrFutTurnover"]) : 0,
                        NJUNCURRFUTREFUND= dt_FamilyCrossData.Columns.Contains("nJunCurrFutRefund") ? Double(dr["nJunCurrFutRefund"]) : 0,
                        NJUNCURROPTBROK= dt_FamilyCrossData.Columns.Contains("nJunCurrOptBrok") ? Double(dr["nJunCurrOptBrok"]) : 0,
                        NJUNCURROPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nJunCurrOptTurnover") ? Double(dr["nJunCurrOptTurnover"]) : 0,
                        NJUNCURROPTREFUND= dt_FamilyCrossData.Columns.Contains("nJunCurrOptRefund") ? Double(dr["nJunCurrOptRefund"]) : 0,
                        NJUNGROSSBROK= dt_FamilyCrossData.Columns.Contains("nJunGrossBrok") ? Double(dr["nJunGrossBrok"]) : 0,
                        NJUNGROSSTURNOVER= dt_FamilyCrossData.Columns.Contains("nJunGrossTurnover") ? Double(dr["nJunGrossTurnover"]) : 0,
                        NJUNSUBBROKERAGE= dt_FamilyCrossData.Columns.Contains("nJunSubBrokerage") ? Double(dr["nJunSubBrokerage"]) : 0,
                        NJUNINCLAMOUNT= dt_FamilyCrossData.Columns.Contains("nJunIncLAmount") ? Double(dr["nJunIncLAmount"]) : 0,
                        NJUNNETBROKERAGE= dt_FamilyCrossData.Columns.Contains("nJunNetBrokerage") ? Double(dr["nJunNetBrokerage"]) : 0,
                        NJUNPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nJunPercentage") ? Format4Number(Double(dr["nJunPercentage"]), 4) : 0,
                        NJUNNETPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nJunNetPercentage") ? Format4Number(Double(dr["nJunNetPercentage"]), 4) : 0,

                        NJULNORMALBROK= dt_FamilyCrossData.Columns.Contains("nJulNormalBrok") ? Double(dr["nJulNormalBrok"]) : 0,
                        NJULNORMALTURNOVER= dt_FamilyCrossData.Columns.Contains("nJulNormalTurnover") ? Double(dr["nJulNormalTurnover"]) : 0,
                        NJULNORMALREFUND= dt_FamilyCrossData.Columns.Contains("nJulNormalRefund") ? Double(dr["nJulNormalRefund"]) : 0,
                        NJULCLIENTTRADES= dt_FamilyCrossData.Columns.Contains("nJulClientTrades") ? Double(dr["nJulClientTrades"]) : 0,
                        NJULDELIVERYBROK= dt_FamilyCrossData.Columns.Contains("nJulDeliveryBrok") ? Double(dr["nJulDeliveryBrok"]) : 0,
                        NJULDELIVERYTURNOVER= dt_FamilyCrossData.Columns.Contains("nJulDeliveryTurnover") ? Double(dr["nJulDeliveryTurnover"]) : 0,
                        NJULDELREFUND= dt_FamilyCrossData.Columns.Contains("nJulDelRefund") ? Double(dr["nJulDelRefund"]) : 0,
                        NJULFUTBROK= dt_FamilyCrossData.Columns.Contains("nJulFutBrok") ? Double(dr["nJulFutBrok"]) : 0,
                        NJULFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nJulFutTurnover") ? Double(dr["nJulFutTurnover"]) : 0,
                        NJULFUTREFUND= dt_FamilyCrossData.Columns.Contains("nJulFutRefund") ? Double(dr["nJulFutRefund"]) : 0,
                        NJULOPTBROK= dt_FamilyCrossData.Columns.Contains("nJulOptBrok") ? Double(dr["nJulOptBrok"]) : 0,
                        NJULOPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nJulOptTurnover") ? Double(dr["nJulOptTurnover"]) : 0,
                        NJULOPTREFUND= dt_FamilyCrossData.Columns.Contains("nJulOptRefund") ? Double(dr["nJulOptRefund"]) : 0,
                        NJULCURRFUTBROK= dt_FamilyCrossData.Columns.Contains("nJulCurrFutBrok") ? Double(dr["nJulCurrFutBrok"]) : 0,
                        NJULCURRFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nJulCurrFutTurnover") ? Double(dr["nJulCurrFutTurnover"]) : 0,
                        NJULCURRFUTREFUND= dt_FamilyCrossData.Columns.Contains("nJulCurrFutRefund") ? Double(dr["nJulCurrFutRefund"]) : 0,
                        NJULCURROPTBROK= dt_FamilyCrossData.Columns.Contains("nJulCurrOptBrok") ? Double(dr["nJulCurrOptBrok"]) : 0,
                        NJULCURROPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nJulCurrOptTurnover") ? Double(dr["nJulCurrOptTurnover"]) : 0,
                        NJULCURROPTREFUND= dt_FamilyCrossData.Columns.Contains("nJulCurrOptRefund") ? Double(dr["nJulCurrOptRefund"]) : 0,
                        NJULGROSSBROK= dt_FamilyCrossData.Columns.Contains("nJulGrossBrok") ? Double(dr["nJulGrossBrok"]) : 0,
                        NJULGROSSTURNOVER= dt_FamilyCrossData.Columns.Contains("nJulGrossTurnover") ? Double(dr["nJulGrossTurnover"]) : 0,
                        NJULSUBBROKERAGE= dt_FamilyCrossData.Columns.Contains("nJulSubBrokerage") ? Double(dr["nJulSubBrokerage"]) : 0,
                        NJULINCLAMOUNT= dt_FamilyCrossData.Columns.Contains("nJulIncLAmount") ? Double(dr["nJulIncLAmount"]) : 0,
                        NJULNETBROKERAGE= dt_FamilyCrossData.Columns.Contains("nJulNetBrokerage") ? Double(dr["nJulNetBrokerage"]) : 0,
                        NJULPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nJulPercentage") ? Format4Number(Double(dr["nJulPercentage"]), 4) : 0,
                        NJULNETPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nJulNetPercentage") ? Format4Number(Double(dr["nJulNetPercentage"]), 4) : 0,

                        NAUGNORMALBROK= dt_FamilyCrossData.Columns.Contains("nAugNormalBrok") ? Double(dr["nAugNormalBrok"]) : 0,
                        NAUGNORMALTURNOVER= dt_FamilyCrossData.Columns.Contains("nAugNormalTurnover") ? Double(dr["nAugNormalTurnover"]) : 0,
                        NAUGNORMALREFUND= dt_FamilyCrossData.Columns.Contains("nAugNormalRefund") ? Double(dr["nAugNormalRefund"]) : 0,
                        NAUGCLIENTTRADES= dt_FamilyCrossData.Columns.Contains("nAugClientTrades") ? Double(dr["nAugClientTrades"]) : 0,
                        NAUGDELIVERYBROK= dt_FamilyCrossData.Columns.Contains("nAugDeliveryBrok") ? Double(dr["nAugDeliveryBrok"]) : 0,
                        NAUGDELIVERYTURNOVER= dt_FamilyCrossData.Columns.Contains("nAugDeliveryTurnover") ? Double(dr["nAugDeliveryTurnover"]) : 0,
                        NAUGDELREFUND= dt_FamilyCrossData.Columns.Contains("nAugDelRefund") ? Double(dr["nAugDelRefund"]) : 0,
                        NAUGFUTBROK= dt_FamilyCrossData.Columns.Contains("nAugFutBrok") ? Double(dr["nAugFutBrok"]) : 0,
                        NAUGFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nAugFutTurnover") ? Double(dr["nAugFutTurnover"]) : 0,
                        NAUGFUTREFUND= dt_FamilyCrossData.Columns.Contains("nAugFutRefund") ? Double(dr["nAugFutRefund"]) : 0,
                        NAUGOPTBROK= dt_FamilyCrossData.Columns.Contains("nAugOptBrok") ? Double(dr["nAugOptBrok"]) : 0,
                        NAUGOPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nAugOptTurnover") ? Double(dr["nAugOptTurnover"]) : 0,
                        NAUGOPTREFUND= dt_FamilyCrossData.Columns.Contains("nAugOptRefund") ? Double(dr["nAugOptRefund"]) : 0,
                        NAUGCURRFUTBROK= dt_FamilyCrossData.Columns.Contains("nAugCurrFutBrok") ? Double(dr["nAugCurrFutBrok"]) : 0,
                        NAUGCURRFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nAugCurrFutTurnover") ? Double(dr["nAugCurrFutTurnover"]) : 0,
                        NAUGCURRFUTREFUND= dt_FamilyCrossData.Columns.Contains("nAugCurrFutRefund") ? Double(dr["nAugCurrFutRefund"]) : 0,
                        NAUGCURROPTBROK= dt_FamilyCrossData.Columns.Contains("nAugCurrOptBrok") ? Double(dr["nAugCurrOptBrok"]) : 0,
                        NAUGCURROPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nAugCurrOptTurnover") ? Double(dr["nAugCurrOptTurnover"]) : 0,
                        NAUGCURROPTREFUND= dt_FamilyCrossData.Columns.Contains("nAugCurrOptRefund") ? Double(dr["nAugCurrOptRefund"]) : 0,
                        NAUGGROSSBROK= dt_FamilyCrossData.Columns.Contains("nAugGrossBrok") ? Double(dr["nAugGrossBrok"]) : 0,
                        NAUGGROSSTURNOVER= dt_FamilyCrossData.Columns.Contains("nAugGrossTurnover") ? Double(dr["nAugGrossTurnover"]) : 0,
                        NAUGSUBBROKERAGE= dt_FamilyCrossData.Columns.Contains("nAugSubBrokerage") ? Double(dr["nAugSubBrokerage"]) : 0,
                        NAUGINCLAMOUNT= dt_FamilyCrossData.Columns.Contains("nAugIncLAmount") ? Double(dr["nAugIncLAmount"]) : 0,
                        NAUGNETBROKERAGE= dt_FamilyCrossData.Columns.Contains("nAugNetBrokerage") ? Double(dr["nAugNetBrokerage"]) : 0,
                        NAUGPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nAugPercentage") ? Format4Number(Double(dr["nAugPercentage"]), 4) : 0,
                        NAUGNETPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nAugNetPercentage") ? Format4Number(Double(dr["nAugNetPercentage"]), 4) : 0,

                        NSEPNORMALBROK= dt_FamilyCrossData.Columns.Contains("nSepNormalBrok") ? Double(dr["nSepNormalBrok"]) : 0,
                        NSEPNORMALTURNOVER= dt_FamilyCrossData.Columns.Contains("nSepNormalTurnover") ? Double(dr["nSepNormalTurnover"]) : 0,
                        NSEPNORMALREFUND= dt_FamilyCrossData.Columns.Contains("nSepNormalRefund") ? Double(dr["nSepNormalRefund"]) : 0,
                        NSEPCLIENTTRADES= dt_FamilyCrossData.Columns.Contains("nSepClientTrades") ? Double(dr["nSepClientTrades"]) : 0,
                        NSEPDELIVERYBROK= dt_FamilyCrossData.Columns.Contains("nSepDeliveryBrok") ? Double(dr["nSepDeliveryBrok"]) : 0,
                        NSEPDELIVERYTURNOVER= dt_FamilyCrossData.Columns.Contains("nSepDeliveryTurnover") ? Double(dr["nSepDeliveryTurnover"]) : 0,
                        NSEPDELREFUND= dt_FamilyCrossData.Columns.Contains("nSepDelRefund") ? Double(dr["nSepDelRefund"]) : 0,
                        NSEPFUTBROK= dt_FamilyCrossData.Columns.Contains("nSepFutBrok") ? Double(dr["nSepFutBrok"]) : 0,
                        NSEPFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nSepFutTurnover") ? Double(dr["nSepFutTurnover"]) : 0,
                        NSEPFUTREFUND= dt_FamilyCrossData.Columns.Contains("nSepFutRefund") ? Double(dr["nSepFutRefund"]) : 0,
                        NSEPOPTBROK= dt_FamilyCrossData.Columns.Contains("nSepOptBrok") ? Double(dr["nSepOptBrok"]) : 0,
                        NSEPOPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nSepOptTurnover") ? Double(dr["nSepOptTurnover"]) : 0,
                        NSEPOPTREFUND= dt_FamilyCrossData.Columns.Contains("nSepOptRefund") ? Double(dr["nSepOptRefund"]) : 0,
                        NSEPCURRFUTBROK= dt_FamilyCrossData.Columns.Contains("nSepCurrFutBrok") ? Double(dr["nSepCurrFutBrok"]) : 0,
                        NSEPCURRFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nSepCurrFutTurnover") ? Double(dr["nSepCurrFutTurnover"]) : 0,
                        NSEPCURRFUTREFUND= dt_FamilyCrossData.Columns.Contains("nSepCurrFutRefund") ? Double(dr["nSepCurrFutRefund"]) : 0,
                        NSEPCURROPTBROK= dt_FamilyCrossData.Columns.Contains("nSepCurrOptBrok") ? Double(dr["nSepCurrOptBrok"]) : 0,
                        NSEPCURROPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nSepCurrOptTurnover") ? Double(dr["nSepCurrOptTurnover"]) : 0,
                        NSEPCURROPTREFUND= dt_FamilyCrossData.Columns.Contains("nSepCurrOptRefund") ? Double(dr["nSepCurrOptRefund"]) : 0,
                        NSEPGROSSBROK= dt_FamilyCrossData.Columns.Contains("nSepGrossBrok") ? Double(dr["nSepGrossBrok"]) : 0,
                        NSEPGROSSTURNOVER= dt_FamilyCrossData.Columns.Contains("nSepGrossTurnover") ? Double(dr["nSepGrossTurnover"]) : 0,
                        NSEPSUBBROKERAGE= dt_FamilyCrossData.Columns.Contains("nSepSubBrokerage") ? Double(dr["nSepSubBrokerage"]) : 0,
                        NSEPINCLAMOUNT= dt_FamilyCrossData.Columns.Contains("nSepIncLAmount") ? Double(dr["nSepIncLAmount"]) : 0,
                        NSEPNETBROKERAGE= dt_FamilyCrossData.Columns.Contains("nSepNetBrokerage") ? Double(dr["nSepNetBrokerage"]) : 0,
                        NSEPPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nSepPercentage") ? Format4Number(Double(dr["nSepPercentage"]), 4) : 0,
                        NSEPNETPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nSepNetPercentage") ? Format4Number(Double(dr["nSepNetPercentage"]), 4) : 0,

                        NOCTNORMALBROK= dt_FamilyCrossData.Columns.Contains("nOctNormalBrok") ? Double(dr["nOctNormalBrok"]) : 0,
                        NOCTNORMALTURNOVER= dt_FamilyCrossData.Columns.Contains("nOctNormalTurnover") ? Double(dr["nOctNormalTurnover"]) : 0,
                        NOCTNORMALREFUND= dt_FamilyCrossData.Columns.Contains("nOctNormalRefund") ? Double(dr["nOctNormalRefund"]) : 0,
                        NOCTCLIENTTRADES= dt_FamilyCrossData.Columns.Contains("nOctClientTrades") ? Double(dr["nOctClientTrades"]) : 0,
                        NOCTDELIVERYBROK= dt_FamilyCrossData.Columns.Contains("nOctDeliveryBrok") ? Double(dr["nOctDeliveryBrok"]) : 0,
                        NOCTDELIVERYTURNOVER= dt_FamilyCrossData.Columns.Contains("nOctDeliveryTurnover") ? Double(dr["nOctDeliveryTurnover"]) : 0,
                        NOCTDELREFUND= dt_FamilyCrossData.Columns.Contains("nOctDelRefund") ? Double(dr["nOctDelRefund"]) : 0,
                        NOCTFUTBROK= dt_FamilyCrossData.Columns.Contains("nOctFutBrok") ? Double(dr["nOctFutBrok"]) : 0,
                        NOCTFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nOctFutTurnover") ? Double(dr["nOctFutTurnover"]) : 0,
                        NOCTFUTREFUND= dt_FamilyCrossData.Columns.Contains("nOctFutRefund") ? Double(dr["nOctFutRefund"]) : 0,
                        NOCTOPTBROK= dt_FamilyCrossData.Columns.Contains("nOctOptBrok") ? Double(dr["nOctOptBrok"]) : 0,
                        NOCTOPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nOctOptTurnover") ? Double(dr["nOctOptTurnover"]) : 0,
                        NOCTOPTREFUND= dt_FamilyCrossData.Columns.Contains("nOctOptRefund") ? Double(dr["nOctOptRefund"]) : 0,
                        NOCTCURRFUTBROK= dt_FamilyCrossData.Columns.Contains("nOctCurrFutBrok") ? Double(dr["nOctCurrFutBrok"]) : 0,
                        NOCTCURRFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nOctCurrFutTurnover") ? Double(dr["nOctCurrFutTurnover"]) : 0,
                        NOCTCURRFUTREFUND= dt_FamilyCrossData.Columns.Contains("nOctCurrFutRefund") ? Double(dr["nOctCurrFutRefund"]) : 0,
                        NOCTCURROPTBROK= dt_FamilyCrossData.Columns.Contains("nOctCurrOptBrok") ? Double(dr["nOctCurrOptBrok"]) : 0,
                        NOCTCURROPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nOctCurrOptTurnover") ? Double(dr["nOctCurrOptTurnover"]) : 0,
                        NOCTCURROPTREFUND= dt_FamilyCrossData.Columns.Contains("nOctCurrOptRefund") ? Double(dr["nOctCurrOptRefund"]) : 0,
                        NOCTGROSSBROK= dt_FamilyCrossData.Columns.Contains("nOctGrossBrok") ? Double(dr["nOctGrossBrok"]) : 0,
                        NOCTGROSSTURNOVER= dt_FamilyCrossData.Columns.Contains("nOctGrossTurnover") ? Double(dr["nOctGrossTurnover"]) : 0,
                        NOCTSUBBROKERAGE= dt_FamilyCrossData.Columns.Contains("nOctSubBrokerage") ? Double(dr["nOctSubBrokerage"]) : 0,
                        NOCTINCLAMOUNT= dt_FamilyCrossData.Columns.Contains("nOctIncLAmount") ? Double(dr["nOctIncLAmount"]) : 0,
                        NOCTNETBROKERAGE= dt_FamilyCrossData.Columns.Contains("nOctNetBrokerage") ? Double(dr["nOctNetBrokerage"]) : 0,
                        NOCTPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nOctPercentage") ? Format4Number(Double(dr["nOctPercentage"]), 4) : 0,
                        NOCTNETPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nOctNetPercentage") ? Format4Number(Double(dr["nOctNetPercentage"]), 4) : 0,

                        NNOVNORMALBROK= dt_FamilyCrossData.Columns.Contains("nNovNormalBrok") ? Double(dr["nNovNormalBrok"]) : 0,
                        NNOVNORMALTURNOVER= dt_FamilyCrossData.Columns.Contains("nNovNormalTurnover") ? Double(dr["nNovNormalTurnover"]) : 0,
                        NNOVNORMALREFUND= dt_FamilyCrossData.Columns.Contains("nNovNormalRefund") ? Double(dr["nNovNormalRefund"]) : 0,
                        NNOVCLIENTTRADES= dt_FamilyCrossData.Columns.Contains("nNovClientTrades") ? Double(dr["nNovClientTrades"]) : 0,
                        NNOVDELIVERYBROK= dt_FamilyCrossData.Columns.Contains("nNovDeliveryBrok") ? Double(dr["nNovDeliveryBrok"]) : 0,
                        NNOVDELIVERYTURNOVER= dt_FamilyCrossData.Columns.Contains("nNovDeliveryTurnover") ? Double(dr["nNovDeliveryTurnover"]) : 0,
                        NNOVDELREFUND= dt_FamilyCrossData.Columns.Contains("nNovDelRefund") ? Double(dr["nNovDelRefund"]) : 0,
                        NNOVFUTBROK= dt_FamilyCrossData.Columns.Contains("nNovFutBrok") ? Double(dr["nNovFutBrok"]) : 0,
                        NNOVFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nNovFutTurnover") ? Double(dr["nNovFutTurnover"]) : 0,
                        NNOVFUTREFUND= dt_FamilyCrossData.Columns.Contains("nNovFutRefund") ? Double(dr["nNovFutRefund"]) : 0,
                        NNOVOPTBROK= dt_FamilyCrossData.Columns.Contains("nNovOptBrok") ? Double(dr["nNovOptBrok"]) : 0,
                        NNOVOPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nNovOptTurnover") ? Double(dr["nNovOptTurnover"]) : 0,
                        NNOVOPTREFUND= dt_FamilyCrossData.Columns.Contains("nNovOptRefund") ? Double(dr["nNovOptRefund"]) : 0,
                        NNOVCURRFUTBROK= dt_FamilyCrossData.Columns.Contains("nNovCurrFutBrok") ? Double(dr["nNovCurrFutBrok"]) : 0,
                        NNOVCURRFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nNovCurrFutTurnover") ? Double(dr["nNovCurrFutTurnover"]) : 0,
                        NNOVCURRFUTREFUND= dt_FamilyCrossData.Columns.Contains("nNovCurrFutRefund") ? Double(dr["nNovCurrFutRefund"]) : 0,
                        NNOVCURROPTBROK= dt_FamilyCrossData.Columns.Contains("nNovCurrOptBrok") ? Double(dr["nNovCurrOptBrok"]) : 0,
                        NNOVCURROPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nNovCurrOptTurnover") ? Double(dr["nNovCurrOptTurnover"]) : 0,
                        NNOVCURROPTREFUND= dt_FamilyCrossData.Columns.Contains("nNovCurrOptRefund") ? Double(dr["nNovCurrOptRefund"]) : 0,
                        NNOVGROSSBROK= dt_FamilyCrossData.Columns.Contains("nNovGrossBrok") ? Double(dr["nNovGrossBrok"]) : 0,
                        NNOVGROSSTURNOVER= dt_FamilyCrossData.Columns.Contains("nNovGrossTurnover") ? Double(dr["nNovGrossTurnover"]) : 0,
                        NNOVSUBBROKERAGE= dt_FamilyCrossData.Columns.Contains("nNovSubBrokerage") ? Double(dr["nNovSubBrokerage"]) : 0,
                        NNOVINCLAMOUNT= dt_FamilyCrossData.Columns.Contains("nNovIncLAmount") ? Double(dr["nNovIncLAmount"]) : 0,
                        NNOVNETBROKERAGE= dt_FamilyCrossData.Columns.Contains("nNovNetBrokerage") ? Double(dr["nNovNetBrokerage"]) : 0,
                        NNOVPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nNovPercentage") ? Format4Number(Double(dr["nNovPercentage"]), 4) : 0,
                        NNOVNETPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nNovNetPercentage") ? Format4Number(Double(dr["nNovNetPercentage"]), 4) : 0,

                        NDECNORMALBROK= dt_FamilyCrossData.Columns.Contains("nDecNormalBrok") ? Double(dr["nDecNormalBrok"]) : 0,
                        NDECNORMALTURNOVER= dt_FamilyCrossData.Columns.Contains("nDecNormalTurnover") ? Double(dr["nDecNormalTurnover"]) : 0,
                        NDECNORMALREFUND= dt_FamilyCrossData.Columns.Contains("nDecNormalRefund") ? Double(dr["nDecNormalRefund"]) : 0,
                        NDECCLIENTTRADES= dt_FamilyCrossData.Columns.Contains("nDecClientTrades") ? Double(dr["nDecClientTrades"]) : 0,
                        NDECDELIVERYBROK= dt_FamilyCrossData.Columns.Contains("nDecDeliveryBrok") ? Double(dr["nDecDeliveryBrok"]) : 0,
                        NDECDELIVERYTURNOVER= dt_FamilyCrossData.Columns.Contains("nDecDeliveryTurnover") ? Double(dr["nDecDeliveryTurnover"]) : 0,
                        NDECDELREFUND= dt_FamilyCrossData.Columns.Contains("nDecDelRefund") ? Double(dr["nDecDelRefund"]) : 0,
                        NDECFUTBROK= dt_FamilyCrossData.Columns.Contains("nDecFutBrok") ? Double(dr["nDecFutBrok"]) : 0,
                        NDECFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nDecFutTurnover") ? Double(dr["nDecFutTurnover"]) : 0,
                        NDECFUTREFUND= dt_FamilyCrossData.Columns.Contains("nDecFutRefund") ? Double(dr["nDecFutRefund"]) : 0,
                        NDECOPTBROK= dt_FamilyCrossData.Columns.Contains("nDecOptBrok") ? Double(dr["nDecOptBrok"]) : 0,
                        NDECOPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nDecOptTurnover") ? Double(dr["nDecOptTurnover"]) : 0,
                        NDECOPTREFUND= dt_FamilyCrossData.Columns.Contains("nDecOptRefund") ? Double(dr["nDecOptRefund"]) : 0,
                        NDECCURRFUTBROK= dt_FamilyCrossData.Columns.Contains("nDecCurrFutBrok") ? Double(dr["nDecCurrFutBrok"]) : 0,
                        NDECCURRFUTTURNOVER= dt_FamilyCrossData.Columns.Contains("nDecCurrFutTurnover") ? Double(dr["nDecCurrFutTurnover"]) : 0,
                        NDECCURRFUTREFUND= dt_FamilyCrossData.Columns.Contains("nDecCurrFutRefund") ? Double(dr["nDecCurrFutRefund"]) : 0,
                        NDECCURROPTBROK= dt_FamilyCrossData.Columns.Contains("nDecCurrOptBrok") ? Double(dr["nDecCurrOptBrok"]) : 0,
                        NDECCURROPTTURNOVER= dt_FamilyCrossData.Columns.Contains("nDecCurrOptTurnover") ? Double(dr["nDecCurrOptTurnover"]) : 0,
                        NDECCURROPTREFUND= dt_FamilyCrossData.Columns.Contains("nDecCurrOptRefund") ? Double(dr["nDecCurrOptRefund"]) : 0,
                        NDECGROSSBROK= dt_FamilyCrossData.Columns.Contains("nDecGrossBrok") ? Double(dr["nDecGrossBrok"]) : 0,
                        NDECGROSSTURNOVER= dt_FamilyCrossData.Columns.Contains("nDecGrossTurnover") ? Double(dr["nDecGrossTurnover"]) : 0,
                        NDECSUBBROKERAGE= dt_FamilyCrossData.Columns.Contains("nDecSubBrokerage") ? Double(dr["nDecSubBrokerage"]) : 0,
                        NDECINCLAMOUNT= dt_FamilyCrossData.Columns.Contains("nDecIncLAmount") ? Double(dr["nDecIncLAmount"]) : 0,
                        NDECNETBROKERAGE= dt_FamilyCrossData.Columns.Contains("nDecNetBrokerage") ? Double(dr["nDecNetBrokerage"]) : 0,
                        NDECPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nDecPercentage") ? Format4Number(Double(dr["nDecPercentage"]), 4) : 0,
                        NDECNETPERCENTAGE= dt_FamilyCrossData.Columns.Contains("nDecNetPercentage") ? Format4Number(Double(dr["nDecNetPercentage"]), 4) : 0,

                        nGrossBrokrank = dt_FamilyCrossData.Columns.Contains("nGrossBrokrank") ? Int64(dr["nGrossBrokrank"]) :0,
                        nNetBrokrank = dt_FamilyCrossData.Columns.Contains("nNetBrokrank") ? Int64(dr["nNetBrokrank"]) : 0,
                        nTurnrank = dt_FamilyCrossData.Columns.Contains("nTurnrank") ? Int64(dr["nTurnrank"]) : 0
                    };
                // The list holds one object per table row in row order, and a table with no rows
                // yields an empty list and leaves RowIdss unchanged. cfamilycode and cfamilyname
                // go through StringWithoutTrim while every other text column goes through String.
                // Any difference between those two helpers therefore shows only in the two family
                // fields.
                if (datalist != null)
                {
                    // Materialising here is the point where RowIdss advances and where each
                    // conversion helper runs. A bad cell value therefore throws from this line,
                    // not from the query above.
                    return datalist.ToList();
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while the rows are read or converted goes to the caller. No
                // partial list is returned.
                throw ex;
            }
        }
        #endregion
    }
}
