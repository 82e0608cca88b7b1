/*
 * Loads trade transactions for clients, scrips or groups through the notional profit-and-loss data
 * access class and returns them in several shapes: a raw DataTable, JSON text, a compressed list,
 * an XML report file, a zipped text print, or per-client confirmation statements. FillTransactions
 * is the shared mapper that turns a result table into TransactionEntity objects, filling defaults
 * for absent columns and splitting each row into buy and sell figures by sign. getConfirmation is
 * the one path that uses the instance fields: it stores filters in them, starts two worker threads
 * that fill the transaction and notional lists, waits on both events, then groups the results by
 * client code. Apart from getConfirmation and its two loaders, the methods work only from their
 * arguments and the current user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Microsoft.VisualBasic;
using DAL;
using Model;
using System.Threading;
namespace BLL
{
	/// <summary>
	/// Each instance keeps the user passed to its constructor and hands it to every data access and
	/// business object it creates; the other fields carry one getConfirmation run's filters and
	/// results between threads, and each getConfirmation call overwrites them.
	/// </summary>
	public class bllTransactions : BllDisposable
	{

		private modUser _CurrUserObj;

		private modUser CurrUserObj {
			get { return _CurrUserObj; }
			set { _CurrUserObj = value; }
		}

		/// <summary>
		/// The stored user is the one every DAL and BLL object built by this class receives.
		/// </summary>
		public bllTransactions(modUser vCurrUserObj) {
			CurrUserObj = vCurrUserObj;
		}

		/// <summary>
		/// Filters read by both loader threads. getConfirmation sets only the angle and the cash
		/// and F&amp;O settlement strings, so the stock exchange code and the client code and name
		/// ranges keep the values the criteria object already had.
		/// </summary>
		NotionalPrfLossFilterCriteria objNotionalTransactionFilterCriteria = new NotionalPrfLossFilterCriteria();
		/// <summary>
		/// Client and scrip filters for the two loaders; getConfirmation blanks both when
		/// EntireClients is 1.
		/// </summary>
		string gcClientCode = string.Empty;
		string gcSecurityCode = string.Empty;
		/// <summary>
		/// Results written by the loaders and read by getConfirmation only after both events are
		/// set.
		/// </summary>
		List<NotionalProfitLossDerEntity> objNotionalProfitLossDerList = new List<NotionalProfitLossDerEntity>();
		List<TransactionEntity> objTransactions = new List<TransactionEntity>();
		List<ConfirmStatementEntity> objConfirmStatement = new List<ConfirmStatementEntity>();
		/// <summary>
		/// Index 0 is signalled by the transaction loader and index 1 by the notional loader;
		/// getConfirmation creates both before starting the threads and blocks until both are set.
		/// </summary>
		private ManualResetEvent[] _doneEvents;
		/// <summary>
		/// Both loaders hold this lock for their whole fetch and mapping, so the two reads run one
		/// after the other and never write the result fields at the same moment.
		/// </summary>
		object lockTransactionsRead = new object();
		/// <summary>
		/// Holds the first failure from either loader, and a second failure does not replace it.
		/// getConfirmation clears it before a run and rethrows it, wrapped, after the wait.
		/// </summary>
		Exception loadException;

		//thread safe
		public void getFillTransaction(object counter)
		{
			lock (lockTransactionsRead)
			{
				try
				{
					DataTable dt = new DataTable();
					// Uses the filters stored by getConfirmation; the four empty strings fill the
					// cash and F&O having filters and transaction-type filters, left blank here.
					dt = (new DAL.dalNotionalProfitLossDer(CurrUserObj)).getTransactions(objNotionalTransactionFilterCriteria.NotationalAngleSelection, gcClientCode, gcSecurityCode, "", "", "", "", objNotionalTransactionFilterCriteria.CashString, objNotionalTransactionFilterCriteria.FoString, objNotionalTransactionFilterCriteria.StockExchangeCode, objNotionalTransactionFilterCriteria.tcStartclientcode, objNotionalTransactionFilterCriteria.tcEndclientcode, objNotionalTransactionFilterCriteria.tcStartclientname, objNotionalTransactionFilterCriteria.tcEndclientname);
					// FillTransactions returns null for a null table, and objTransactions then
					// holds null.
					objTransactions = FillTransactions(dt, true);
				}
				catch (Exception ex)
				{
					// Only the first failure across both threads is kept.
					if (loadException == null)
						loadException = ex;
					// Signals in the failure path so the waiting getConfirmation call wakes; the
					// event stays set, so the Set after the lock leaves it unchanged.
					this._doneEvents[0].Set();
				}
			}
			// Releases the wait in getConfirmation on success. A ManualResetEvent stays signalled,
			// so WaitAll still sees it if it is set before the wait begins.
			bool tltest = this._doneEvents[0].Set();
		}

		//thread safe
		public void getFillNotional(object counter)
		{
			lock (lockTransactionsRead)
			{
				try
				{
					DataTable dt = new DataTable();
					// Notional figures are always read with angle 1, not the angle stored in the
					// criteria, but with the same client and scrip filters as the transaction
					// loader.
					dt = (new DAL.dalNotionalProfitLossDer(CurrUserObj)).getNotionalProfitLoss(1, gcClientCode, gcSecurityCode, "", "", "", "", objNotionalTransactionFilterCriteria.CashString, objNotionalTransactionFilterCriteria.FoString, false, objNotionalTransactionFilterCriteria.tlOptionsatprevclose);
					// This table is mapped by bllNotionalProfitLossDer rather than by
					// FillTransactions.
					objNotionalProfitLossDerList = (new bllNotionalProfitLossDer(CurrUserObj)).FillNotionalPrtLoss(dt);
				}
				catch (Exception ex)
				{
					if (loadException == null)
						loadException = ex;
					bool tltest = this._doneEvents[1].Set();
				}
			}
			// Signals index 1 just as the transaction loader signals index 0; WaitAll in
			// getConfirmation returns only once both are set.
			bool tltest1 = this._doneEvents[1].Set();
		}

		public List<ConfirmStatementEntity> getConfirmation(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, int EntireClients)
		{
			// EntireClients equal to 1 blanks the client and scrip filters; any other value passes
			// the given filters through.
			if ((EntireClients == 1))
			{
				gcClientCode = "";
				gcSecurityCode = "";
			}
			else
			{
				gcClientCode = tcClientfilter;
				gcSecurityCode = tcScripfilter;
			}
			objNotionalTransactionFilterCriteria.NotationalAngleSelection = tnAngleselection;
			objNotionalTransactionFilterCriteria.CashString = tcCashsettlementfilter;
			objNotionalTransactionFilterCriteria.FoString = tcFosettlementfilter;
			// Cleared before the threads start so that a failure left from an earlier call is not
			// rethrown.
			loadException = null;
			objConfirmStatement = new List<ConfirmStatementEntity>();
			// Each event is created before its thread starts, since the thread signals it by
			// index.
			_doneEvents = new ManualResetEvent[2];
			Thread tth1 = new Thread(getFillTransaction);
			_doneEvents[0] = new ManualResetEvent(false);
			tth1.Start(0);

			// The same variable is reused for the second thread while the first keeps running.
			tth1 = new Thread(getFillNotional);
			_doneEvents[1] = new ManualResetEvent(false);
			tth1.Start(1);

			WaitHandle[] waitHandles = _doneEvents;
			// Blocks until both loaders have signalled, whether they succeeded or failed.
			WaitHandle.WaitAll(waitHandles);
			// The first loader failure becomes the inner exception, so callers get no partial
			// statement list.
			if (loadException != null)
				throw new Exception("Loading confirmation data failed.", loadException);

			// GroupBy keeps the order in which each client code first appears in objTransactions.
			// Example: transactions for A, B, A yield keys A then B.
			var transactionEntities = objTransactions.GroupBy(c => new { c.ClientCode }).Select(c => c.Key);

			transactionEntities.ToList().ForEach(c =>
			{
				// Every transaction and notional row for the client is attached. Keys come from
				// transactions alone, so a client found only in the notional list gets no
				// statement. Example: for A, B, A the entry for A holds both A transactions.
				var transactions = objTransactions.Where(x => (x.ClientCode.Equals(c.ClientCode))).ToList();
				var notionalPL = objNotionalProfitLossDerList.Where(x => (x.ClientCode.Equals(c.ClientCode))).ToList();
				
				// Entries are appended to the instance list, which each call replaces with a new
				// list before loading.
				objConfirmStatement.Add(new ConfirmStatementEntity
				{
					ClientCode = c.ClientCode,
					ListOfTransactionEntity = transactions,
					ListOfNotionalProfitLoss = notionalPL
				});
			});
			// The returned list is the same instance held in objConfirmStatement, which the next
			// call replaces.
			return objConfirmStatement;
		}

		/// <summary>
		/// Maps each row to a TransactionEntity, reading a column only when the table has it:
		/// absent text columns give empty strings, numbers give 0 and dates give DateTime.Now. A
		/// null table yields null, while a table with no rows yields an empty list.
		/// </summary>
		public List<TransactionEntity> FillTransactions(DataTable dt, bool IsHalfOrderName = false)
		{
			List<TransactionEntity> objlist = null;

			if ((dt == null))
				return objlist;

			// PSTotal adds BuyVolume and SellVolume. The B and S fields split each row by sign:
			// quantity and net rate go to the buy side when Quantity is above 0 and to the sell
			// side when below, while BAmount and SAmount follow the sign of Amount, and sell
			// values are made positive. Example: Quantity -10, NetRate 5, Amount -50 gives
			// SQuantity 10, SNetRate 5, SAmount 50, zeros on the buy side and BuySell S. A
			// Quantity of 0 leaves both sides at 0 and BuySell B.
			objlist = (from DataRow dr in dt.Rows
					   select new TransactionEntity
					   {
						   // Lots need both Quantity and Nlot columns: BuyLot takes Nlot for
						   // positive Quantity, SellLot for negative, and NetLot is Nlot for
						   // positive Quantity and its negation otherwise, so Quantity 0 with Nlot
						   // 2 gives NetLot -2. BuySell, BNetRate and SNetRate read Quantity
						   // without checking for that column, so the table must carry it.
						   // Careamanagercode, Cclusterheadcode and Cteammanagercode come from the
						   // Cfamilymanagercode, Csupermanagercode and Csubmanagercode columns.
						   // The region, zone, branch, family and related name fields become an
						   // empty string when the converter returns null.
						   ClientCode = ( dt.Columns.Contains("ClientCode") ?bllBase.StringWithoutTrim(dr["ClientCode"], true) : "" ),
						   ClientName = ( dt.Columns.Contains("ClientName") ?bllBase.String(dr["ClientName"], true) : "" ),

						   TermCode = ( dt.Columns.Contains("TermCode") ?bllBase.StringWithoutTrim(dr["TermCode"], true) : "" ),
						   Family= ( dt.Columns.Contains("FamilyCode") ?bllBase.StringWithoutTrim(dr["FamilyCode"], true) : ""),
						   SubCode = ( dt.Columns.Contains("SubCode") ?bllBase.StringWithoutTrim(dr["SubCode"], true) : "" ),
						   BrCode = ( dt.Columns.Contains("BrCode") ?bllBase.StringWithoutTrim(dr["BrCode"], true) : "" ),
						   SubFamily = ( dt.Columns.Contains("SubFamilyCode") ?bllBase.StringWithoutTrim(dr["SubFamilyCode"], true) : "" ),

						   DealerCode = ( dt.Columns.Contains("DealerCode") ?bllBase.StringWithoutTrim(dr["DealerCode"], true) : "" ),
						   TeamLeader = ( dt.Columns.Contains("TeamLeader") ?bllBase.StringWithoutTrim(dr["TeamLeader"], true) : "" ),
						   IntroCode = ( dt.Columns.Contains("IntroCode") ?bllBase.StringWithoutTrim(dr["IntroCode"], true) : "" ),
						   RelationCode= ( dt.Columns.Contains("RelationCode") ?bllBase.StringWithoutTrim(dr["RelationCode"], true) : ""),
						   ScripName = ( dt.Columns.Contains("ScripName") ?bllBase.String(dr["ScripName"], true) : "" ),
						   ProductCode = ( dt.Columns.Contains("ProductCode") ?bllBase.Int32(dr["ProductCode"]) : 0 ),
						   PRODUCTDESCRIPTION = ( dt.Columns.Contains("PRODUCTDESCRIPTION") ?bllBase.StringWithoutTrim(dr["PRODUCTDESCRIPTION"], true) : "" ),
						   Multiplier = ( dt.Columns.Contains("Multiplier") ?bllBase.Int32(dr["Multiplier"]) : 0 ),
						   ExchangeName = ( dt.Columns.Contains("ExchangeName") ?bllBase.String(dr["ExchangeName"], true) : "" ),
						   BookType = ( dt.Columns.Contains("BookType") ?bllBase.String(dr["BookType"], true) : "" ),
						   Settlement = ( dt.Columns.Contains("Settlement") ?bllBase.Int32(dr["Settlement"]) : 0 ),
						   TransactionDate = ( dt.Columns.Contains("TransactionDate") ?bllBase.DateTime(dr["TransactionDate"]) : DateTime.Now ),
						   StrikePrice = ( dt.Columns.Contains("StrikePrice") ?bllBase.Double(dr["StrikePrice"]) : 0.0 ),
						   Optiontype = ( dt.Columns.Contains("Optiontype") ?bllBase.String(dr["Optiontype"], true) : "" ),
						   InstructionType = ( dt.Columns.Contains("InstructionType") ?bllBase.String(dr["InstructionType"], true) : "" ),
						   BaseUnit = ( dt.Columns.Contains("BaseUnit") ?bllBase.Double(dr["BaseUnit"]) : 0.0 ),

						   UnitOfMeasurement = ( dt.Columns.Contains("UnitOfMeasurement") ?bllBase.String(dr["UnitOfMeasurement"], true) : "" ),
						   UnitOfTrading = ( dt.Columns.Contains("UnitOfTrading") ?bllBase.String(dr["UnitOfTrading"], true) : "" ),
						   PriceNumerator = ( dt.Columns.Contains("PriceNumerator") ?bllBase.Double(dr["PriceNumerator"]) : 0.0 ),
						   PriceDenominator = ( dt.Columns.Contains("PriceDenominator") ?bllBase.Double(dr["PriceDenominator"]) : 0.0 ),
						   GeneralNumerator = ( dt.Columns.Contains("GeneralNumerator") ?bllBase.Double(dr["GeneralNumerator"]) : 0.0 ),
						   GeneralDeNominator = ( dt.Columns.Contains("GeneralDeNominator") ?bllBase.Double(dr["GeneralDeNominator"]) : 0.0 ),
						   ExpiryDate= ( dt.Columns.Contains("ExpiryDate") ?bllBase.DateTime(dr["ExpiryDate"]) : DateTime.Now ),
						   Operation= ( dt.Columns.Contains("Operation") ?bllBase.String(dr["Operation"], true) : ""),
						   CINTERNALBOOKCODE = ( dt.Columns.Contains("CINTERNALBOOKCODE") ?bllBase.String(dr["CINTERNALBOOKCODE"], true) : "" ),
						   MarketRate = ( dt.Columns.Contains("MarketRate") ?bllBase.Double(dr["MarketRate"]) : 0.0 ),
						   MarketValue = ( dt.Columns.Contains("MarketValue") ?bllBase.Double(dr["MarketValue"]) : 0.0 ),
						   ProfitLoss = ( dt.Columns.Contains("ProfitLoss") ?bllBase.Double(dr["ProfitLoss"]) : 0.0 ),
						   ScripCode= ( dt.Columns.Contains("ScripCode") ?bllBase.StringWithoutTrim(dr["ScripCode"], true) : ""),
						   Saudatype = ( dt.Columns.Contains("Saudatype") ?bllBase.String(dr["Saudatype"], true) : "" ),
						   Specialind = ( dt.Columns.Contains("Specialind") ?bllBase.String(dr["Specialind"], true) : "" ),
						   BrokPerContarct = ( dt.Columns.Contains("BrokPerContarct") ?bllBase.Double(dr["BrokPerContarct"]) : 0.0 ),
						   ValuzalriFenage = ( dt.Columns.Contains("ValuzalriFenage") ?bllBase.Double(dr["ValuzalriFenage"]) : 0.0 ),
						   OrderNumber = ( dt.Columns.Contains("OrderNumber") ?bllBase.String(dr["OrderNumber"], true) : "" ),
						   TradeNumber= ( dt.Columns.Contains("TradeNumber") ?bllBase.String(dr["TradeNumber"], true) : ""),
						   OrderTime = ( dt.Columns.Contains("OrderTime") ?bllBase.String(dr["OrderTime"], true) : "" ),
						   TradeTime = ( dt.Columns.Contains("TradeTime") ?bllBase.String(dr["TradeTime"], true) : "" ),
						   TradingMemberCode = ( dt.Columns.Contains("TradingMemberCode") ?bllBase.String(dr["TradingMemberCode"], true) : "" ),
						   EltalioTerminalID = ( dt.Columns.Contains("EltalioTerminalID") ?bllBase.String(dr["EltalioTerminalID"], true) : "" ),
						   EltalioOrderNumber = ( dt.Columns.Contains("EltalioOrderNumber") ?bllBase.String(dr["EltalioOrderNumber"], true) : "" ),
						   Quantity = ( dt.Columns.Contains("Quantity") ?bllBase.Double(dr["Quantity"]) : 0.0 ),
						   NetRate= ( dt.Columns.Contains("NetRate") ?bllBase.Double(dr["NetRate"]) : 0.0),
						   Amount = ( dt.Columns.Contains("Amount") ?bllBase.Double(dr["Amount"]) : 0.0 ),

						   STerminal = ( dt.Columns.Contains("STerminal") ?bllBase.String(dr["STerminal"], true) : "" ),
						   BookTypeCode = ( dt.Columns.Contains("BookTypeCode") ?bllBase.String(dr["BookTypeCode"], true) : "" ),
						   FutureTurnOver = ( dt.Columns.Contains("FutureTurnOver") ?bllBase.Double(dr["FutureTurnOver"]) : 0.0 ),
						   OptTurnOver = ( dt.Columns.Contains("OptTurnOver") ?bllBase.Double(dr["OptTurnOver"]) : 0.0 ),
						   DerTurnOver = ( dt.Columns.Contains("DerTurnOver") ?bllBase.Double(dr["DerTurnOver"]) : 0.0 ),
						   BuyQty = ( dt.Columns.Contains("BuyQty") ?bllBase.Double(dr["BuyQty"]) : 0.0 ),
						   SellQty = ( dt.Columns.Contains("SellQty") ?bllBase.Double(dr["SellQty"]) : 0.0 ),
						   TotalQty= ( dt.Columns.Contains("TotalQty") ?bllBase.Double(dr["TotalQty"]) : 0.0),
						   NetQty = ( dt.Columns.Contains("NetQty") ?bllBase.Double(dr["NetQty"]) : 0.0 ),
						   BuyVolume = ( dt.Columns.Contains("BuyVolume") ?bllBase.Double(dr["BuyVolume"]) : 0.0 ),
						   SellVolume = ( dt.Columns.Contains("SellVolume") ?bllBase.Double(dr["SellVolume"]) : 0.0 ),
						   PSTotal = ( dt.Columns.Contains("BuyVolume") ?bllBase.Double(dr["BuyVolume"]) : 0.0 ) + ( dt.Columns.Contains("SellVolume") ?bllBase.Double(dr["SellVolume"]) : 0.0 ),
						   BuyAvg = ( dt.Columns.Contains("BuyAvg") ?bllBase.Double(dr["BuyAvg"]) : 0.0 ),
						   SellAvg = ( dt.Columns.Contains("SellAvg") ?bllBase.Double(dr["SellAvg"]) : 0.0 ),

						   NetAvg = ( dt.Columns.Contains("NetAvg") ?bllBase.Double(dr["NetAvg"]) : 0.0 ),
						   CashTurnOver = ( dt.Columns.Contains("CashTurnOver") ?bllBase.Double(dr["CashTurnOver"]) : 0.0 ),
						   TotalBrok = ( dt.Columns.Contains("TotalBrok") ?bllBase.Double(dr["TotalBrok"]) : 0.0 ),
						   BQuantity = dt.Columns.Contains("Quantity") ?(bllBase.Double(dr["Quantity"]) > 0d ? bllBase.Double(dr["Quantity"]) : 0d) : 0d,
						   BNetRate = dt.Columns.Contains("NetRate") ?(bllBase.Double(dr["Quantity"]) > 0d ? bllBase.Double(dr["NetRate"]) : 0d) : 0d,
						   BAmount = dt.Columns.Contains("Amount") ? (bllBase.Double(dr["Amount"]) > 0d ? bllBase.Double(dr["Amount"]) : 0d) : 0d,

						   BuyLot = dt.Columns.Contains("Quantity") && dt.Columns.Contains("Nlot") ? (bllBase.Double(dr["Quantity"]) > 0d ? bllBase.Double(dr["Nlot"]) : 0d) : 0d,
						   SellLot = dt.Columns.Contains("Quantity") && dt.Columns.Contains("Nlot") ? (bllBase.Double(dr["Quantity"]) < 0d ? bllBase.Double(dr["Nlot"]) : 0d) : 0d,
						   NetLot = dt.Columns.Contains("Quantity") && dt.Columns.Contains("Nlot") ? (bllBase.Double(dr["Quantity"]) > 0d ? bllBase.Double(dr["Nlot"]) : bllBase.Double(dr["Nlot"]) * -1) : 0d,
						   SQuantity = dt.Columns.Contains("Quantity") ? (bllBase.Double(dr["Quantity"]) < 0d ? bllBase.Double(dr["Quantity"]) * -1 : 0d) : 0d,
						   SNetRate = dt.Columns.Contains("NetRate") ? (bllBase.Double(dr["Quantity"]) < 0d ? bllBase.Double(dr["NetRate"]) : 0d) : 0d,
						   SAmount = dt.Columns.Contains("Amount") ? (bllBase.Double(dr["Amount"]) < 0d ? bllBase.Double(dr["Amount"]) * -1 : 0d) : 0d,

						   BuySell = bllBase.Double(dr["Quantity"]) < 0d ? "S" : "B",

						   Cregioncode= ( dt.Columns.Contains("Cregioncode") ? bllBase.String(dr["Cregioncode"], true) : null ) ?? "",

						   Cregionname = (dt.Columns.Contains("Cregionname") ? bllBase.String(dr["Cregionname"], true) : null) ?? "",
						   Czonalcode = (dt.Columns.Contains("Czonalcode") ? bllBase.String(dr["Czonalcode"], true) : null) ?? "",
						   Czonalname = (dt.Columns.Contains("Czonalname") ? bllBase.String(dr["Czonalname"], true) : null) ?? "",
						   Cbranchname= (dt.Columns.Contains("Cbranchname") ? bllBase.String(dr["Cbranchname"], true) : null) ?? "",
						   Cfamilyname = (dt.Columns.Contains("Cfamilyname") ? bllBase.String(dr["Cfamilyname"], true) : null) ?? "",


						   Csubfamilyname = (dt.Columns.Contains("Csubfamilyname") ? bllBase.String(dr["Csubfamilyname"], true) : null) ?? "",
						   Cteamleadername = (dt.Columns.Contains("Cteamleadername") ? bllBase.String(dr["Cteamleadername"], true) : null) ?? "",
						   Cintroducername = (dt.Columns.Contains("Cintroducername") ? bllBase.String(dr["Cintroducername"], true) : null) ?? "",
						   Crelationshipname= (dt.Columns.Contains("Crelationshipname") ? bllBase.String(dr["Crelationshipname"], true) : null) ?? "",
						   Cdealername = (dt.Columns.Contains("Cdealername") ? bllBase.String(dr["Cdealername"], true) : null) ?? "",

						   Cnationalheadcode = dt.Columns.Contains("Cnationalheadcode") ? bllBase.String(dr["Cnationalheadcode"], true) : "",
						   Cnationalheadname = dt.Columns.Contains("Cnationalheadname") ? bllBase.String(dr["Cnationalheadname"], true) : "",
						   Cregionalheadcode = dt.Columns.Contains("Cregionalheadcode") ? bllBase.String(dr["Cregionalheadcode"], true) : "",
						   Cregionalheadname = dt.Columns.Contains("Cregionalheadname") ? bllBase.String(dr["Cregionalheadname"], true) : "",
						   Cregionalmanagercode = dt.Columns.Contains("Cregionalmanagercode") ? bllBase.String(dr["Cregionalmanagercode"], true) : "",
						   Cregionalmanagername = dt.Columns.Contains("Cregionalmanagername") ? bllBase.String(dr["Cregionalmanagername"], true) : "",
						   Careamanagercode = dt.Columns.Contains("Cfamilymanagercode") ? bllBase.String(dr["Cfamilymanagercode"], true) : "",
						   Careamanagername = dt.Columns.Contains("Careamanagername") ? bllBase.String(dr["Careamanagername"], true) : "",
						   Cbranchmanagercode = dt.Columns.Contains("Cbranchmanagercode") ? bllBase.String(dr["Cbranchmanagercode"], true) : "",
						   Cbranchmanagername = dt.Columns.Contains("Cbranchmanagername") ? bllBase.String(dr["Cbranchmanagername"], true) : "",
						   Cclusterheadcode = dt.Columns.Contains("Csupermanagercode") ? bllBase.String(dr["Csupermanagercode"], true) : "",
						   Cclusterheadname = dt.Columns.Contains("Cclusterheadname") ? bllBase.String(dr["Cclusterheadname"], true) : "",
						   Cteammanagercode = dt.Columns.Contains("Csubmanagercode") ? bllBase.String(dr["Csubmanagercode"], true) : "",
						   Cteammanagername = dt.Columns.Contains("Cteammanagername") ? bllBase.String(dr["Cteammanagername"], true) : "",
						   cLendborrowseries = dt.Columns.Contains("Series") ? bllBase.String(dr["Series"], true) : "",
						   cNseseries = BLLConverter.GetString(dr, "cNseseries"),
						   cNseSymbol = BLLConverter.GetString(dr, "NSESYMBOL"),
						   cBsecode = BLLConverter.GetString(dr, "BSECODE"),
						   cIsincode = BLLConverter.GetString(dr, "ISINCODE"),
						   nlot = dt.Columns.Contains("NLOT") ? bllBase.Double(dr["NLOT"]) : 0.0
					   }).ToList();


			// ToList builds every entity at once, so later changes to the table do not alter the
			// list.
			return objlist;
		}

		/// <summary>
		/// Returns the mapped entities packed by Compressor.Execute into a zip model.
		/// </summary>
		public Model.clsZipFile getTransactions(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, int tnStockExchangeCode, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
		{
			// When the client filter starts with KV and CheckStockExchange accepts it, the angle
			// is forced to 2 and NSE~ in the cash settlement filter becomes BSE~, unless the
			// filter already holds BSE~ in any case. Example: NSE~101 becomes BSE~101. Replace is
			// case sensitive, so a lowercase nse~ stays as it is. A null client filter throws on
			// StartsWith.
			if (tcClientfilter.StartsWith("KV") && new bllClientBill(CurrUserObj).CheckStockExchange(tcClientfilter)) {
				tnAngleselection = 2;
				if (!tcCashsettlementfilter.ToUpper().Contains("BSE~"))
					tcCashsettlementfilter = tcCashsettlementfilter.Replace("NSE~", "BSE~");
			}
			// Unlike the DataTable overload, this one has no EntireClients switch and sends the
			// filters to the data layer as given.
			DataTable dt = (new DAL.dalNotionalProfitLossDer(CurrUserObj)).getTransactions(tnAngleselection, tcClientfilter, tcScripfilter, tcCashhavingfilter, tcFohavingfilter, tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter, tcFosettlementfilter, tnStockExchangeCode, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname);
			return Compressor.Execute(FillTransactions(dt, false), true, false, "");
		}

		public string getTransactions_Api(string tcClientcode, bool tlCashsegment)
		{
			// Angle 1 when the cash segment is requested, 32 otherwise; every other filter is
			// blank and the exchange code is 0.
			int tnAngleselection = (tlCashsegment) ? 1 : 32;
			string tcClientfilter = tcClientcode;
			string tcScripfilter = "";
			string tcCashhavingfilter = "";
			string tcFohavingfilter = "";
			string tcCashSettlemnetfilter = "";
			string tcFoSettlementfilter = "";
			int tnStockExchangeCode = 0;

			// The client code goes in both as the client filter and as the start and end of the
			// client code range, so the filter and the range name the same client.
			DataTable dt = new DAL.dalNotionalProfitLossDer(CurrUserObj).getTransactions(tnAngleselection, tcClientfilter, tcScripfilter, tcCashhavingfilter, tcFohavingfilter, "", "", tcCashSettlemnetfilter, tcFoSettlementfilter, tnStockExchangeCode, tcClientcode, tcClientcode, "", "");

			// The table goes to JSON directly, without mapping through FillTransactions.
			return bllCommon.DataTableToJsonObj(dt);
		}

		/// <summary>
		/// Returns the raw table. EntireClients 1 sends blank client and scrip filters and any
		/// other value sends the given ones; the range and settlement filters always pass through.
		/// </summary>
		public DataTable getTransactions(int tnAngleselection, string tcClientfilter, string tcScripfilter, string tcCashhavingfilter, string tcFohavingfilter, string tcCashTransactiontype, string tcFoTransactiontype, string tcCashsettlementfilter, string tcFosettlementfilter, int EntireClients, int tnStockExchangeCode, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname)
		{
			string tcClientCode = string.Empty;
			string tcSecurityCode = string.Empty;
			DataTable dt = new DataTable();

			if ((EntireClients == 1))
			{
				tcClientCode = "";
				tcSecurityCode = "";
			}
			else
			{
				tcClientCode = tcClientfilter;
				tcSecurityCode = tcScripfilter;
			}
			dt = (new DAL.dalNotionalProfitLossDer(CurrUserObj)).getTransactions(tnAngleselection, tcClientCode, tcSecurityCode, tcCashhavingfilter, tcFohavingfilter, tcCashTransactiontype, tcFoTransactiontype, tcCashsettlementfilter, tcFosettlementfilter, tnStockExchangeCode, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname);
			return dt;
		}

		public DataTable getConfContractDetails(int tnAngleselection, string tcClientfilter, string tcContractSettlementFilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcCashSettlementFilter, string tcFOSettlementFilter)
		{
			// The three replacements run in order on the contract settlement filter. Example:
			// ALL~*,NSE~CASH becomes NSE~F&O,NSC~CASH, and a separate NSE~* also becomes NSE~F&O.
			// The NSE~F&O text produced first cannot match NSE~C, so the second replacement leaves
			// it alone. A null filter throws on the first Replace.
			tcContractSettlementFilter = tcContractSettlementFilter.Replace("ALL~*", "NSE~F&O");
			tcContractSettlementFilter = tcContractSettlementFilter.Replace("NSE~C", "NSC~C");
			tcContractSettlementFilter = tcContractSettlementFilter.Replace("NSE~*", "NSE~F&O");
			DataTable dt = new DataTable();
			dt = (new DAL.dalNotionalProfitLossDer(CurrUserObj)).getConfContractDetails(tnAngleselection, tcClientfilter, tcContractSettlementFilter, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcCashSettlementFilter, tcFOSettlementFilter);
			return dt;
		}

		/// <summary>
		/// Writes the filtered transactions as XML with schema and returns the base name of the
		/// report. The name carries a new Guid, so two runs within the same second write to
		/// files of their own.
		/// </summary>
		public string GetTxnReportName(Model.NotionalPrfLossFilterCriteria objNotionalProfitLoss)
		{
			// The N format gives 32 hex digits with no hyphens.
			string tcReportname = string.Format("Contract_{0}", Guid.NewGuid().ToString("N"));
			DataTable dtTemp = new DataTable();
			// Stays 0 when FormType is none of Client, Group or Scrip, and both filters then stay
			// blank as well.
			int tnAngleselection = 0;
			string gcClientCode = string.Empty;
			string gcSecurityCode = string.Empty;

			if ((objNotionalProfitLoss.FormType == Model.FormTypeName.Client))
				tnAngleselection = 1;
			else if ((objNotionalProfitLoss.FormType == Model.FormTypeName.Group))
				tnAngleselection = 2;
			else if ((objNotionalProfitLoss.FormType == Model.FormTypeName.Scrip))
				tnAngleselection = 3;

			// Client and Group both use OOWNCODE as a client code; Scrip uses it as a security
			// code.
			if ((objNotionalProfitLoss.FormType == Model.FormTypeName.Client || objNotionalProfitLoss.FormType == Model.FormTypeName.Group))
				gcClientCode = objNotionalProfitLoss.OOWNCODE;
			else if ((objNotionalProfitLoss.FormType == Model.FormTypeName.Scrip))
				gcSecurityCode = objNotionalProfitLoss.OOWNCODE;

			// Entire accounts clears both filters here, and getTransactions applies the same rule
			// for the same flag.
			if ((objNotionalProfitLoss.EntireAccounts == 1))
				gcClientCode = gcSecurityCode = string.Empty;
			
			dtTemp = getTransactions(tnAngleselection: tnAngleselection, tcClientfilter: gcClientCode, tcScripfilter: gcSecurityCode, tcCashhavingfilter: "", tcFohavingfilter: "", tcCashTransactiontype: "", tcFoTransactiontype: "", tcCashsettlementfilter: objNotionalProfitLoss.CashString, tcFosettlementfilter: objNotionalProfitLoss.FoString, EntireClients: objNotionalProfitLoss.EntireAccounts, tnStockExchangeCode: objNotionalProfitLoss.StockExchangeCode, tcStartclientcode: objNotionalProfitLoss.tcStartclientcode, tcEndclientcode: objNotionalProfitLoss.tcEndclientcode, tcStartclientname: objNotionalProfitLoss.tcStartclientname, tcEndclientname: objNotionalProfitLoss.tcEndclientname);
			// The table name becomes the element name of every row in the written XML and its
			// schema.
			dtTemp.TableName = "TmpDS";
			string AppPath = string.Format("{0}Reports/Transactions/", AppDomain.CurrentDomain.BaseDirectory);

			// Writes to an XMLSettings folder under Reports/Transactions in the application base
			// directory, named after the report with _Contracts.XML appended. The schema goes with
			// the data so the file can be read back with its column types. WriteXml does not
			// create the folder, so it must already exist.
			dtTemp.WriteXml(AppPath + @"\XMLSettings\" + tcReportname + @"_Contracts.XML", XmlWriteMode.WriteSchema);

			// The returned name does not include the folder or the _Contracts.XML suffix.
			return tcReportname;
		}

		/// <summary>
		/// Builds a text print of transactions for one client, scrip or group through the Ledger
		/// printer, then returns the printed file zipped.
		/// </summary>
		public Model.clsZipFile getTransactionDosFile(string ClientCode, Model.NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria)
		{
			List<TransactionEntity> lstTransactions = new List<TransactionEntity>();
			DataTable dt = new DataTable();
			BLL.DosReports.QweryData.ClientWiseDetails.Transactions.TransactionDOSPrint.Ledger objLedger;
			int LedType = 0;
			string Clcode = string.Empty;
			string TscripCode = string.Empty;

			// Client uses angle 1 with ClientCode as the client filter, plus the criteria's scrip
			// code when that is not blank; Scrip uses angle 3 with ClientCode as the scrip filter.
			if ((objNotionalPrfLossFilterCriteria.FormType == Model.FormTypeName.Client) || (objNotionalPrfLossFilterCriteria.FormType == Model.FormTypeName.Scrip))
			{
				Clcode = string.Empty;
				TscripCode = string.Empty;

				LedType = (objNotionalPrfLossFilterCriteria.FormType == Model.FormTypeName.Client) ? 1 : 3;

				if ((objNotionalPrfLossFilterCriteria.FormType == Model.FormTypeName.Client))
				{
					Clcode = ClientCode;
					if (!string.IsNullOrWhiteSpace(objNotionalPrfLossFilterCriteria.CScripcode))
						TscripCode = objNotionalPrfLossFilterCriteria.CScripcode;
				}
				else if ((objNotionalPrfLossFilterCriteria.FormType == Model.FormTypeName.Scrip))
				{
					TscripCode = ClientCode;
				}
				dt = (new DAL.dalNotionalProfitLossDer(CurrUserObj)).getTransactions(LedType, Clcode, TscripCode, "", "", "", "", objNotionalPrfLossFilterCriteria.CashString, objNotionalPrfLossFilterCriteria.FoString, objNotionalPrfLossFilterCriteria.StockExchangeCode, objNotionalPrfLossFilterCriteria.tcStartclientcode, objNotionalPrfLossFilterCriteria.tcEndclientcode, objNotionalPrfLossFilterCriteria.tcStartclientname, objNotionalPrfLossFilterCriteria.tcEndclientname);
			}
			else if ((objNotionalPrfLossFilterCriteria.FormType == Model.FormTypeName.Group))
			{
				// Group uses angle 2 with ClientCode as the client filter. For any other FormType
				// the table stays empty, the mapped list is empty, and no body is printed.
				dt = (new DAL.dalNotionalProfitLossDer(CurrUserObj)).getTransactions(2, ClientCode, "", "", "", "", "", objNotionalPrfLossFilterCriteria.CashString, objNotionalPrfLossFilterCriteria.FoString, objNotionalPrfLossFilterCriteria.StockExchangeCode, objNotionalPrfLossFilterCriteria.tcStartclientcode, objNotionalPrfLossFilterCriteria.tcEndclientcode, objNotionalPrfLossFilterCriteria.tcStartclientname, objNotionalPrfLossFilterCriteria.tcEndclientname);
			}
			lstTransactions = FillTransactions(dt, false);

			objLedger = new BLL.DosReports.QweryData.ClientWiseDetails.Transactions.TransactionDOSPrint.Ledger(CurrUserObj);

			// Only the file name part of FileName is kept, with .txt appended. Example: out/conf
			// becomes conf.txt.
			objLedger.tcOutputfile = System.IO.Path.GetFileName(objNotionalPrfLossFilterCriteria.FileName) + ".txt";
			objLedger.tnTotcopies = objNotionalPrfLossFilterCriteria.NoOfCopies;
			objLedger.gcFinancialyear = CurrUserObj.FinancialYear;
			objLedger.gcFirmname = CurrUserObj.CompanyName;

			// Only an exact, case-sensitive ContractIn&Out passes through; every other report type
			// prints as CONFirmation.
			if ((objNotionalPrfLossFilterCriteria.ReportType == "ContractIn&Out"))
				objLedger.tcReportselect = objNotionalPrfLossFilterCriteria.ReportType; 
			else
				objLedger.tcReportselect = "CONFirmation";

			// Client and Group both print by client, keyed on ClientCode; Scrip prints by scrip,
			// with ClientCode serving as the scrip code.
			if ((objNotionalPrfLossFilterCriteria.FormType == Model.FormTypeName.Client) || (objNotionalPrfLossFilterCriteria.FormType == Model.FormTypeName.Group))
			{
				objLedger.PrintBodyByClient(lstTransactions, objNotionalPrfLossFilterCriteria, ClientCode);
			}
			else if ((objNotionalPrfLossFilterCriteria.FormType == Model.FormTypeName.Scrip))
			{
				objLedger.PrintBodyByScrip(lstTransactions, objNotionalPrfLossFilterCriteria, ClientCode);
			}
			// Zips the file named in tcOutputfile, so the print must have written it before this
			// call.
			return ServerZip.fnZipData(objLedger.tcOutputfile);
		}

	}
}
