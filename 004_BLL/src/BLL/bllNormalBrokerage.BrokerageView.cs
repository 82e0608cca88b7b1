/*
 * Turns brokerage, trade-shift, template and interest-rate data from the data layer into one
 * compressed payload, and passes brokerage updates through with an error check.
 * GetNormalBrokerageView logs the view, fetches the caller's rights, runs one data-layer query,
 * and hands each DataSet table to the private Parse method that matches the option type. Each
 * Parse method maps the rows of one DataTable into a list of model objects. Compressor then
 * combines the lists in a fixed part order that callers must follow. The only state shared between
 * methods is CurrUserObj, which every data-layer object here is built with.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
	public partial class bllNormalBrokerage : BllDisposable
	{
		/// <summary>
		/// Builds one compressed payload for the view picked by lcOptionType. The same code selects
		/// the history entry, the rights check, the data-layer query and the payload layout.
		/// Callers must unpack the parts in the order each branch below adds them.
		/// </summary>
		public clsZipFile GetNormalBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton)
		{
            // opt_answer is the text written to the option history. It starts empty, but every arm
            // of the following if/else assigns it, and the last arm is an unconditional else, so
            // the empty value is never logged.
            string opt_answer = String.Empty;
            // 15 stays only for "R". "T" sets 3133, and every other option type, including "S",
            // "SC", "E" and "D", falls to 2412 below.
            int frm_id = 15;

            // Every option type other than "R" and "T" gets the interest-rate text, and there is
            // no separator before lcCalledFor in that text.
            if (lcOptionType == "R")
                opt_answer = "Normal Brokerage View, Called For " + lcCalledFor + "";
			else if (lcOptionType == "T")
            {
                // The trailing + "" adds nothing, so lcCalledFor ends the text. For example,
                // lcCalledFor "X" gives "Trade Shift Brokerage View, Called For X", and a null
                // lcCalledFor gives text ending in "Called For ".
                opt_answer = "Trade Shift Brokerage View, Called For " + lcCalledFor + "";
                frm_id = 3133;
            }
            else
            {
                // With lcCalledFor "X", the logged text is "Interest Rate Master ViewX". This text
                // is also what "D" and any unknown option type log, even though those types are
                // later shown as normal brokerage rows.
                opt_answer = "Interest Rate Master View" + lcCalledFor + "";
                // Only the "R", "T" and else arms set frm_id, so its value depends on lcOptionType
                // alone and not on any other argument.
                frm_id = 2412;
            }
            
            // The same literal answer value is logged for every option type. Only opt_answer and
            // frm_id change from one call to the next, so two views can be told apart in the
            // history only by those two values.
            string opt_usr_answer = "1001";
            // The view is logged before rights are checked and before any data is read. A later
            // failure still leaves the history entry written.
            new DAL.dalLDClassLibrary(CurrUserObj).OptionHistory(opt_usr_answer, opt_answer, frm_id, "900", "", "", 0, true, 1);
            // RoleButton is an out parameter, so it must be assigned on every path before the
            // method returns or throws.
            RoleButton = null;
			// "R" and "T" share the normal-brokerage right names. "SC" has its own names, and
			// every other type uses the Sb names.
			if (lcOptionType == "R")
				RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("NormBrok_Modify", "NormBrok_Add", "NormBrok_Delete");
			else if (lcOptionType == "SC")
				RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("InterestRateMstr_Modify", "InterestRateMstr_Add", "InterestRateMstr_Delete");
            else if (lcOptionType == "T")
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("NormBrok_Modify", "NormBrok_Add", "NormBrok_Delete");
            else
                RoleButton = new DAL.dalLDClassLibrary(CurrUserObj).RolesCheck("SbBrokModif", "SbBrokAdd", "SbBrokDel");

            // ds stays null only if no query arm runs, which cannot happen because the query chain
            // ends in an unconditional else. Every payload branch below reads ds.Tables[0] with no
            // null or count check. The data layer must therefore return a DataSet with at least
            // one table, or an exception is thrown before anything is compressed.
            DataSet ds = null;

            
            // Each branch below replaces this list. The empty instance is only what would be
            // compressed if no branch assigned it.
            var _saveList = new List<Model.ListContainer>();

            // "D" goes to the device query with lcDevice. "T" passes lcDevice in the position
            // where "R" and the default branch pass lcOptionType. vCount and vMaxBrok come only
            // from these calls.
            if (lcOptionType == "R")
				ds = new DAL.dalNormalBrokerage(CurrUserObj).GetNormalBrokerageView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcOptionType, out vCount, out vMaxBrok);
			else if (lcOptionType == "D")
				ds = new DAL.dalNormalBrokerage(CurrUserObj).GetNormalBrokerageDeviceView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcDevice, out vCount, out vMaxBrok);
			else if (lcOptionType == "T")
				ds = new DAL.dalNormalBrokerage(CurrUserObj).GetNormalBrokerageView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcDevice, out vCount, out vMaxBrok);
			else
				ds = new DAL.dalNormalBrokerage(CurrUserObj).GetNormalBrokerageView(vRecordnumber, AllRecords, SearchRecord, lcOownCode, lcOptionType, out vCount, out vMaxBrok);



            // For "S", Tables[0] holds template detail rows and Tables[1], when present, holds
            // template masters. The payload puts the details first and the masters second.
            if (lcOptionType == "S")
            {
                // Both lists are created empty. The detail list is always replaced on the next
                // line. The master list is replaced only when a second table exists, and otherwise
                // it is never serialized at all.
                var lstclientSpecificTemplateMaster = new List<Model.ClientSpecificTemplateMasterSC>();
                var lstclientSpecificTemplateMasterdetail = new List<Model.ClientSpecificTemplateMasterSCdetail>();

                // ParseTemplateDetails maps rows one at a time over AsEnumerable, so the first
                // payload part keeps the row order of Tables[0]. An empty table still yields an
                // empty list, and that list is sent.
                lstclientSpecificTemplateMasterdetail = ParseTemplateDetails(ds.Tables[0]);

                // Masters are read only when there are exactly two tables. Any other count sends
                // the details alone.
                if (ds.Tables.Count == 2)
                {

                    // Tables[1] must carry the pf columns that ParseTemplateMasters reads. The
                    // charge columns of Tables[0] are neither read nor needed here.
                    lstclientSpecificTemplateMaster = ParseTemplateMasters(ds.Tables[1]);

                    // The argument order of AddCollection sets the part order: the detail list is
                    // part one and the master list is part two. Unlike "SC" and "E", both lists go
                    // to ExeByte directly, with no chunking step.
                    _saveList = Compressor.AddCollection(
                        Compressor.ExeByte(lstclientSpecificTemplateMasterdetail),
                        Compressor.ExeByte(lstclientSpecificTemplateMaster)
                    );
                }
                else
                {
                    // With one table, or with three or more, the "S" payload has a single part. A
                    // caller therefore has to check how many parts arrived before it tries to read
                    // a master list.
                    _saveList = Compressor.AddCollection(
                        Compressor.ExeByte(lstclientSpecificTemplateMasterdetail)
                    );
                }
            }
            else if (lcOptionType == "SC")
            {
                // Both lists are replaced by the parsers below. Because both parsers read
                // Tables[0], they return lists of the same length, one item per row, and both are
                // empty when the table has no rows.
                var lstClientInterestMstSc = new List<Model.ClientInterestMstSc>();
                var lstClientInterestMstdetailSc = new List<Model.ClientInterestMstdetailSc>();

                // Both the "SC" detail list and the "SC" master list are read from Tables[0].
                lstClientInterestMstdetailSc = ParseClientInterestDetailsParallel(ds.Tables[0]);

                // The detail rows are chunked and serialized, but only splitMst goes into the
                // payload for "SC".
                var rangeChunks = Compressor.SplitIntoChunks(lstClientInterestMstdetailSc, 50000);
                // SerializeLargeData takes the chunk variable by ref, so the callee may reassign
                // rangeChunks. Nothing after this line reads rangeChunks, so such a reassignment
                // has no effect in this method.
                var splitRange = Compressor.SerializeLargeData(ref rangeChunks);

                // Only mstcode and own_code_token are read here, so Tables[0] must also carry
                // those columns.
                lstClientInterestMstSc = ParseClientInterestsParallel(ds.Tables[0]);

                // The master list is split with the same 50000 argument as the detail list above.
                // An empty Tables[0] gives an empty master list, which is still split and
                // serialized, so the single "SC" part is always present.
                var tblChunks = Compressor.SplitIntoChunks(lstClientInterestMstSc, 50000);
                // tblChunks is passed by ref in the same way as rangeChunks. splitMst is the only
                // value computed in this branch that reaches the payload.
                var splitMst = Compressor.SerializeLargeData(ref tblChunks);

                // "SC" always returns a single part, holding the chunked masters.
                _saveList = Compressor.AddCollection(
                    Compressor.ExeByte(splitMst)
                );
            }
            else if (lcOptionType == "E")
            {
                // These start values are overwritten by the parsers. The master list keeps its
                // empty start value only when the DataSet lacks a second table, and in that case
                // it is never split or serialized.
                var lstClientInterestMstSc = new List<Model.ClientInterestMstSc>();
                var lstClientInterestMstdetailSc = new List<Model.ClientInterestMstdetailSc>();

                // For "E", the detail rows come from Tables[0] and always become the first payload
                // part.
                lstClientInterestMstdetailSc = ParseClientInterestDetailsCached(ds.Tables[0]);

                // Unlike "S", the "E" detail list is split and serialized before ExeByte wraps it.
                // Part one therefore holds the serialized chunks and not the list object itself.
                var rangeChunks = Compressor.SplitIntoChunks(lstClientInterestMstdetailSc, 50000);
                // splitRange is needed by both outcomes of the table-count check below, so it is
                // built before that check. Both the one-part and the two-part payload use it as
                // part one.
                var splitRange = Compressor.SerializeLargeData(ref rangeChunks);

                // The chunked masters are added as the second part only when the DataSet has
                // exactly two tables.
                if (ds.Tables.Count == 2)
                {
                    // Unlike "SC", which reads its masters from Tables[0], "E" reads mstcode and
                    // own_code_token from the separate Tables[1]. That second table must therefore
                    // carry those two columns.
                    lstClientInterestMstSc = ParseClientInterestsFromSecondTable(ds.Tables[1]);

                    // The masters go through the same split-then-serialize steps, with the same
                    // 50000 argument, as the detail list. Both parts of the "E" payload are thus
                    // built in the same way.
                    var tblChunks = Compressor.SplitIntoChunks(lstClientInterestMstSc, 50000);
                    var splitMst = Compressor.SerializeLargeData(ref tblChunks);

                    // This ensures both chunked datasets are returned as separate byte arrays
                    _saveList = Compressor.AddCollection(
                        Compressor.ExeByte(splitRange),  // First result
                        Compressor.ExeByte(splitMst)     // Second result
                    );
                }
                else
                {
                    // For any table count other than two, only the detail chunks are returned and
                    // the master list is never parsed. A third table, if present, is ignored
                    // together with the second.
                    _saveList = Compressor.AddCollection(
                        Compressor.ExeByte(splitRange)   // First result
                    );
                }
            }
            else if (lcOptionType == "T")
            {
                // For "T", Tables[0] holds the square-off/add brokerage rows. Tables[1], when it
                // is the second of exactly two tables, holds their details and is sent as the
                // second part.
                var lstGetSqOffAddBrokerage = ParseSqOffAddBrokerages(ds.Tables[0]);
                // The count must be exactly two. With three or more tables the details are dropped
                // entirely, even though Tables[1] exists.
                if (ds.Tables.Count == 2)

                {
                    // Tables[1] is mapped into the square-off/add detail model and not the normal
                    // detail model, even though both parsers read the same column names.
                    var lstGetSqOffAddBrokerageDetails = ParseSqOffAddBrokerageDetails(ds.Tables[1]);
                    // Part one is the square-off/add list and part two is the detail list. Both
                    // are passed straight to ExeByte, with no chunking, as in the default branch.
                    _saveList = Compressor.AddCollection(Compressor.ExeByte(lstGetSqOffAddBrokerage), Compressor.ExeByte(lstGetSqOffAddBrokerageDetails));


                }

                else
                {
                    // A DataSet with one table, or with more than two, yields a single-part
                    // payload that holds only the square-off/add rows.
                    _saveList = Compressor.AddCollection(Compressor.ExeByte(lstGetSqOffAddBrokerage));
                }
            }
            else
            {
				// Handles "R", "D" and any option type not matched above. Tables[0] holds the
				// brokerage rows and the optional Tables[1] holds the details, in that order.
				var lstGetNormalBrokerage = ParseNormalBrokerages(ds.Tables[0]);
				// As with "T", any table count other than two sends only the brokerage rows.
				// Results from the "D" device query also take this path, so that query must return
				// the same columns as the normal query, or ParseNormalBrokerages throws.
				if (ds.Tables.Count == 2)

				{
					// ParseNormalBrokerageDetails maps Tables[1] sequentially, so the items follow
					// the order of its rows.
					var lstGetNormalBrokerageDetails = ParseNormalBrokerageDetails(ds.Tables[1]);
					// The layout is the same two-part one as "T": brokerage rows first and details
					// second, each passed to ExeByte as a plain list.
					_saveList = Compressor.AddCollection(Compressor.ExeByte(lstGetNormalBrokerage), Compressor.ExeByte(lstGetNormalBrokerageDetails));


				}

				else
				{
					// For any other table count, the payload holds only the brokerage rows, and
					// Tables[1] onward is ignored.
					_saveList = Compressor.AddCollection(Compressor.ExeByte(lstGetNormalBrokerage));
				}
			}

			// Every branch converges here, so each option type yields one compressed clsZipFile.
			return Compressor.Execute(_saveList, true);
        }
        /// <summary>
        /// AsOrdered keeps the output in DataTable row order even though rows are mapped in
        /// parallel. Without it, items could come back in any order.
        /// </summary>
        private List<Model.ClientInterestMstSc> ParseClientInterestsParallel(DataTable tb)
        {
            List<ClientInterestMstSc> lstClientInterestMstSc = null;
            // The empty finally lets any exception from BLLConverter or a missing column
            // propagate, and a null list is never returned.
            try
            {
                // Rows are mapped on several threads at once, so the lambda must only read its own
                // row and build a new object. Adding writes to shared state here would make
                // threads race. An empty table yields an empty list.
                lstClientInterestMstSc = tb.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                                .Select(dataRow => new Model.ClientInterestMstSc
                                {
                                    mstcode = BLLConverter.GetString(dataRow, "mstcode"),
                                    own_code_token = BLLConverter.GetString(dataRow, "own_code_token")

                                }).ToList();

            }
            finally
            {
            }

            // The returned list has exactly one entry per row of tb, and entry i comes from row i.
            return lstClientInterestMstSc;
        }
        /// <summary>
        /// This is the same mapping as ParseClientInterestsParallel. It is used by "E" on the
        /// second table.
        /// </summary>
        private List<Model.ClientInterestMstSc> ParseClientInterestsFromSecondTable (DataTable tb)
		{
			// As in ParseClientInterestsParallel, the null start value is never returned. Either
			// the query assigns a list, or an exception leaves the method.
			List<ClientInterestMstSc> lstClientInterestMstSc = null;
			try
			{
				// The mapping runs in parallel with AsOrdered, so item i comes from row i of the
				// table passed in, which is Tables[1] for "E".
				lstClientInterestMstSc = tb.Rows.AsParallel().AsOrdered().Cast<DataRow>()
								.Select(dataRow => new Model.ClientInterestMstSc
								{
									mstcode = BLLConverter.GetString(dataRow, "mstcode"),
									own_code_token = BLLConverter.GetString(dataRow, "own_code_token")

								}).ToList();

			}
			finally
			{
			}
			return lstClientInterestMstSc;
		}

		/// <summary>
		/// This is order-preserving parallel mapping of the slab and rate rows. Each row becomes
		/// one item, in table order.
		/// </summary>
		private List<Model.ClientInterestMstdetailSc> ParseClientInterestDetailsParallel(DataTable tb)
        {
			// The null start value is never returned. With no catch, the method either returns the
			// mapped list or lets the exception out.
			List<ClientInterestMstdetailSc> lstClientInterestMstdetailSc = null;
			try
			{
                // Parallel and ordered, so the chunks built from this list later follow the row
                // order of Tables[0]. slab and rate are read as doubles through GetDouble, while
                // mstcode stays a string.
                lstClientInterestMstdetailSc = tb.Rows.AsParallel().AsOrdered().Cast<DataRow>()
                                .Select(dataRow => new Model.ClientInterestMstdetailSc
                                {
                                    mstcode = BLLConverter.GetString(dataRow, "mstcode"),
                                    slab = BLLConverter.GetDouble(dataRow, "slab"),
                                    rate = BLLConverter.GetDouble(dataRow, "rate")

                                }).ToList();
            }
			finally
			{
			}
			return lstClientInterestMstdetailSc;
		}
		/// <summary>
		/// This is identical in behaviour to ParseClientInterestDetailsParallel, and it is the
		/// version used by "E".
		/// </summary>
		private List<Model.ClientInterestMstdetailSc> ParseClientInterestDetailsCached(DataTable tb)
		{
			// This method and ParseClientInterestDetailsParallel hold separate copies of the same
			// three-column mapping. A column added to one is not picked up by the other, so "SC"
			// and "E" payloads can drift apart.
			List<ClientInterestMstdetailSc> lstClientInterestMstdetailSc = null;
			try
			{
				// The parallel, ordered mapping gives one item per row in row order, so the chunks
				// built from it for "E" keep the table order.
				lstClientInterestMstdetailSc = tb.Rows.AsParallel().AsOrdered().Cast<DataRow>()
								.Select(dataRow => new Model.ClientInterestMstdetailSc
								{
									mstcode = BLLConverter.GetString(dataRow, "mstcode"),
									slab = BLLConverter.GetDouble(dataRow, "slab"),
									rate = BLLConverter.GetDouble(dataRow, "rate")

								}).ToList();
			}
			finally
			{
			}
			return lstClientInterestMstdetailSc;
		}
		/// <summary>
		/// This is a sequential mapping. Every column, including the charge columns, is kept as a
		/// string, so no numeric parsing happens here.
		/// </summary>
		private List<Model.ClientSpecificTemplateMasterSCdetail> ParseTemplateDetails(DataTable tb)
        {
			// The null start value is replaced by the query result or left behind by an exception,
			// so callers never receive null.
			List<ClientSpecificTemplateMasterSCdetail> lstClientSpecificTemplateMasterSCdetail = null;
			try
			{
                // The mapping is sequential over AsEnumerable, so item order equals row order.
                // Every one of the thirteen columns must be present under exactly these names,
                // including the spelling own_alise.
                lstClientSpecificTemplateMasterSCdetail = tb.AsEnumerable()
                                .Select(dataRow => new Model.ClientSpecificTemplateMasterSCdetail
                                {
                                    own_code = BLLConverter.GetString(dataRow, "own_code"),
                                    own_alise = BLLConverter.GetString(dataRow, "own_alise"),
                                    own_name = BLLConverter.GetString(dataRow, "own_name"),
                                    segment = BLLConverter.GetString(dataRow, "segment"),
                                    sub_segment = BLLConverter.GetString(dataRow, "sub_segment"),
                                    exchange = BLLConverter.GetString(dataRow, "exchange"),
                                    script_code = BLLConverter.GetString(dataRow, "script_code"),
                                    script = BLLConverter.GetString(dataRow, "script"),
                                    buy_charges = BLLConverter.GetString(dataRow, "buy_charges"),
                                    sell_charges = BLLConverter.GetString(dataRow, "sell_charges"),
                                    sl_buy_charges = BLLConverter.GetString(dataRow, "sl_buy_charges"),
                                    sl_sell_charges = BLLConverter.GetString(dataRow, "sl_sell_charges"),
                                    r_state = BLLConverter.GetString(dataRow, "r_state")
                                }).ToList();
            }
			finally
			{
			}
			return lstClientSpecificTemplateMasterSCdetail;
		}
		/// <summary>
		/// Master rows carry the pf columns where the detail rows carry the charge columns. The
		/// first eight columns are read the same way in both.
		/// </summary>
		private List<Model.ClientSpecificTemplateMasterSC> ParseTemplateMasters(DataTable tb)
        {
			// The null start is always replaced on success. With no catch, a failure inside
			// BLLConverter leaves the method as an exception.
			List<ClientSpecificTemplateMasterSC> lstClientSpecificTemplateMasterSC = null;
			try
			{

				// The mapping is sequential and order-preserving like ParseTemplateDetails. For
				// "S", the result becomes the second payload part, after the details.
				lstClientSpecificTemplateMasterSC = tb.AsEnumerable()
								.Select(dataRow => new Model.ClientSpecificTemplateMasterSC
								{
									own_code = BLLConverter.GetString(dataRow, "own_code"),
									own_alise = BLLConverter.GetString(dataRow, "own_alise"),
									own_name = BLLConverter.GetString(dataRow, "own_name"),
									segment = BLLConverter.GetString(dataRow, "segment"),
									sub_segment = BLLConverter.GetString(dataRow, "sub_segment"),
									exchange = BLLConverter.GetString(dataRow, "exchange"),
									script_code = BLLConverter.GetString(dataRow, "script_code"),
									script = BLLConverter.GetString(dataRow, "script"),
									stockpf = BLLConverter.GetString(dataRow, "stockpf"),
									peakpf = BLLConverter.GetString(dataRow, "peakpf"),
									optionpf = BLLConverter.GetString(dataRow, "optionpf"),
									r_state = BLLConverter.GetString(dataRow, "r_state")
								}).ToList();
			}
			finally
			{
			}
			return lstClientSpecificTemplateMasterSC;
		}

		/// <summary>
		/// Returns the initial limit minus the current limit, floored at zero. For example, 1500 -
		/// 1000 gives 500, while 1000 - 1500 gives 0. A limit whose column check fails counts as 0.
		/// </summary>
		private double GetDifferenceValue(string lcInitialLimit, string lcCurrLimit, DataTable tb, DataRow CurrRows)
        {
            // Each value starts at 0d, so when a read is skipped the subtraction still has a
            // defined operand. For example, if neither value is read, 0 - 0 gives 0.
            var lnInitialLimit = 0d;
            var lnCurrLimit = 0d;
            // The initial 0d is always overwritten by the subtraction below, so it only serves as
            // a declaration.
            var lnMaxtradelimit = 0d;

            if (tb.Columns.Contains(lcInitialLimit))
                lnInitialLimit = BLLConverter.GetDouble(CurrRows, "LDInitialLimit");
            if (tb.Columns.Contains(lcInitialLimit))
                lnCurrLimit = BLLConverter.GetDouble(CurrRows, "CurrTWLimit");
            
			// The difference can be negative when the current limit exceeds the initial one. That
			// case is clamped below.
			lnMaxtradelimit = lnInitialLimit - lnCurrLimit;
			// Only negative differences are clamped. A zero difference is returned through the
			// else as 0, and a positive one such as 250.5 is returned unchanged.
			if (lnMaxtradelimit < 0)
				return 0;
			else
				return lnMaxtradelimit;


		}

        /// <summary>
        /// The DataTable indexer throws if a named column is absent, so the query must return every
        /// column listed.
        /// </summary>
        private List<Model.GetNormalBrokerage> ParseNormalBrokerages(DataTable tb)
		{
			
			// The list starts empty and is replaced by the query result, so an empty table yields
			// an empty list and not null.
			var lstGetNormalBrokerage = new List<GetNormalBrokerage>();
			try
			{
				// The query runs over tb.Rows one row at a time, so items keep row order. If any
				// one of the columns named here is missing, the whole call throws and no partial
				// list is returned.
				lstGetNormalBrokerage =  (from DataRow CurrRows in tb.Rows
										select new GetNormalBrokerage()
										{
											// ToString on a DBNull value yields an empty string,
											// so null string columns arrive as "" rather than
											// null. Numeric columns go through BLLConverter
											// instead.
											slNo = CurrRows["slNo"].ToString(),
											Client = CurrRows["Client"].ToString(),
											oqty = CurrRows["oqty"].ToString(),
											O_date_time = CurrRows["O_date_time"].ToString(),
											t_qty = CurrRows["t_qty"].ToString(),
											mapid = CurrRows["mapid"].ToString(),
											mapname = CurrRows["mapname"].ToString(),
											opentrade = CurrRows["opentrade"].ToString(),
											Broktype = CurrRows["Broktype"].ToString(),
											BrokValue = CurrRows["BrokValue"].ToString(),
											Open_price = CurrRows["Open_price"].ToString(),
											Open_lot = CurrRows["Open_lot"].ToString(),
											Own_Code = CurrRows["Own_Code"].ToString(),
											MapCode = CurrRows["MapCode"].ToString(),
											Susptrd = CurrRows["Susptrd"].ToString(),
											lot = CurrRows["lot"].ToString(),
											Value = CurrRows["Value"].ToString(),
											Balance = CurrRows["Balance"].ToString(),
											BrokPaid = CurrRows["BrokPaid"].ToString(),
											rate = CurrRows["rate"].ToString(),
											lastbp = CurrRows["lastbp"].ToString(),
											lastsp = CurrRows["lastsp"].ToString(),
											netpl = CurrRows["netpl"].ToString(),
											b_s = CurrRows["b_s"].ToString(),
											SQLot = CurrRows["SQLot"].ToString(),
											Scripcode = CurrRows["Scripcode"].ToString(),
											ScripName = CurrRows["ScripName"].ToString(),
											Segment = CurrRows["Segment"].ToString(),
											StkOpt = CurrRows["StkOpt"].ToString(),
											Sub_Segment = CurrRows["Sub_Segment"].ToString(),
											Sufix = CurrRows["Sufix"].ToString(),
											charge = CurrRows["charge"].ToString(),
											Expiry = CurrRows["Expiry"].ToString(),
											level = CurrRows["level"].ToString(),
											psquareoff = CurrRows["psquareoff"].ToString(),
											shortbroktype = CurrRows["shortbroktype"].ToString(),
											open = CurrRows["open"].ToString(),
											IsSqOffEnabled = CurrRows["IsSqOffEnabled"].ToString(),
											IsNormalBrokEnabled = CurrRows["IsNormalBrokEnabled"].ToString(),
											IsTradeShiftEnabled = CurrRows["IsTradeShiftEnabled"].ToString(),
											BrokageAdd = CurrRows["BrokageAdd"].ToString(),
											BrokageAdd1 = CurrRows["BrokageAdd1"].ToString(),
											BrokageAdd2 = CurrRows["BrokageAdd2"].ToString(),
											BrokageAdd3 = CurrRows["BrokageAdd3"].ToString(),
											BrokageAdd4 = CurrRows["BrokageAdd4"].ToString(),
											BrokageAdd5 = CurrRows["BrokageAdd5"].ToString(),
											BrokageAdd6 = CurrRows["BrokageAdd6"].ToString(),
											BrokageAdd7 = CurrRows["BrokageAdd7"].ToString(),
											BrokageAdd8 = CurrRows["BrokageAdd8"].ToString(),
											BrokageAdd9 = CurrRows["BrokageAdd9"].ToString(),
											LotSize = BLLConverter.GetInt32(CurrRows, "LotSize"),
											DateFrom = CurrRows["DateFrom"].ToString(),
											DateTo = CurrRows["DateTo"].ToString(),
											DeductPrc = BLLConverter.GetDouble(CurrRows, "DeductPrc"),
											FixedDedPrc = BLLConverter.GetDouble(CurrRows, "FixedDedPrc"),
											BrokAmt = BLLConverter.GetInt32(CurrRows, "BrokAmt"),
											HitId = BLLConverter.GetInt32(CurrRows, "HitId"),
											MapTargetAmt = BLLConverter.GetInt32(CurrRows, "MapTargetAmt"),
											BrokTable = BLLConverter.GetInt32(CurrRows, "BrokTable"),
											BrokCatg = CurrRows["BrokCatg"].ToString(),
											BrokAdjustPerc = BLLConverter.GetDouble(CurrRows, "BrokAdjustPerc"),
											BrokAdjustbal = BLLConverter.GetDouble(CurrRows, "BrokAdjustbal"),
											CallRCoverSl = BLLConverter.GetDouble(CurrRows, "CallRCoverSl"),
											State = BLLConverter.GetInt32(CurrRows, "State"),
											flgExa = BLLConverter.GetInt32(CurrRows, "flgExa"),
											RealizeProfit = BLLConverter.GetDouble(CurrRows, "RealizeProfit"),
											own_name = CurrRows["own_name"].ToString(),
											HandleBy = CurrRows["HandleBy"].ToString(),
											PgId = CurrRows["PgId"].ToString(),
											opt_qty = CurrRows["opt_qty"].ToString(),
											MiddleOffice = CurrRows["MiddleOffice"].ToString(),
											RmsManager = CurrRows["RmsManager"].ToString(),
											father_id = CurrRows["father_id"].ToString(),
											Mobile_Number = CurrRows["Mobile_Number"].ToString(),
											Email_ID = CurrRows["Email_ID"].ToString(),
											LimitType = CurrRows["LimitType"].ToString(),
											cl_Limit = BLLConverter.GetDouble(CurrRows, "cl_Limit"),
											Isprimium = CurrRows["Isprimium"].ToString(),
											BrokAdjustDate = CurrRows["BrokAdjustDate"].ToString(),
											RecordNumber = BLLConverter.GetInt32(CurrRows, "RecordNumber"),
											ColorCnt = BLLConverter.GetInt32(CurrRows, "ColorCnt"),
											MaxTradeLimit = BLLConverter.GetDouble(CurrRows, "MaxTradeLimit"),
											HitValue = BLLConverter.GetInt32(CurrRows, "HitValue"),
											SplitTyp = CurrRows["SplitTyp"].ToString(),
											PqOffLot = BLLConverter.GetInt32(CurrRows, "PqOffLot")
										}).ToList();
			}
			finally
			{
			}
			return lstGetNormalBrokerage;
		}

		/// <summary>
		/// Rows are mapped sequentially, so the list keeps table order.
		/// </summary>
		private List<Model.GetSqOffAddBrokerage> ParseSqOffAddBrokerages(DataTable tb)
		{
			// The null start is either replaced by the query or abandoned by an exception, so null
			// is never returned.
			List<GetSqOffAddBrokerage> lstGetSqOffAddBrokerage = null;
			try
			{
				// The types are mixed: SLNo, typ and opn_qty are read as Int32, price, value and
				// limit fields as double, and the rest as strings. The result becomes the first
				// part of the "T" payload.
				lstGetSqOffAddBrokerage = tb.AsEnumerable()
								.Select(dataRow => new Model.GetSqOffAddBrokerage
								{
                                    SLNo = BLLConverter.GetInt32(dataRow, "SLNo"),
                                    own_code = BLLConverter.GetString(dataRow, "own_code"),
                                    own_alise = BLLConverter.GetString(dataRow, "own_alise"),
                                    own_name = BLLConverter.GetString(dataRow, "own_name"),
                                    scripcode = BLLConverter.GetString(dataRow, "scripcode"),
                                    exchange = BLLConverter.GetString(dataRow, "exchange"),
                                    scripName = BLLConverter.GetString(dataRow, "scripName"),
                                    Segment  = BLLConverter.GetString(dataRow, "Segment"),
                                    sub_segment = BLLConverter.GetString(dataRow, "sub_segment"),
                                    stkopt = BLLConverter.GetString(dataRow, "stkopt"),
                                    expiry = BLLConverter.GetString(dataRow, "expiry"),
                                    buyValue = BLLConverter.GetDouble(dataRow, "buyValue"),
                                    sellValue = BLLConverter.GetDouble(dataRow, "sellValue"),
                                    b_s = BLLConverter.GetString(dataRow, "b_s"),
                                    broktype = BLLConverter.GetString(dataRow, "broktype"),
                                    brokvalue = BLLConverter.GetDouble(dataRow, "brokvalue"),
                                    sqoffpl  = BLLConverter.GetDouble(dataRow, "sqoffpl"),
                                    addlot = BLLConverter.GetDouble(dataRow, "addlot"),
                                    sqoff_dt = BLLConverter.GetString(dataRow, "sqoff_dt"),
                                    brok_cal_dt = BLLConverter.GetString(dataRow, "brok_cal_dt"),
                                    addlotbuyprc = BLLConverter.GetDouble(dataRow, "addlotbuyprc"),
                                    addlotsellprc = BLLConverter.GetDouble(dataRow, "addlotsellprc"),
                                    typ = BLLConverter.GetInt32(dataRow, "typ"),
                                    IsSqOffEnabled = BLLConverter.GetString(dataRow, "IsSqOffEnabled"),
                                    IsNormalBrokEnabled = BLLConverter.GetString(dataRow, "IsNormalBrokEnabled"),
                                    IsTradeShiftEnabled = BLLConverter.GetString(dataRow, "IsTradeShiftEnabled"),
                                    cl_Limit = BLLConverter.GetDouble(dataRow, "cl_Limit"),
                                    initial_limit = BLLConverter.GetDouble(dataRow, "initial_limit"),
                                    own_father_id = BLLConverter.GetString(dataRow, "own_father_id"),
                                    own_mob = BLLConverter.GetString(dataRow, "own_mob"),
                                    own_email = BLLConverter.GetString(dataRow, "own_email"),
                                    father_own_code = BLLConverter.GetString(dataRow, "father_own_code"),
                                    father_own_name = BLLConverter.GetString(dataRow, "father_own_name"),
                                    Align_Own_Code = BLLConverter.GetString(dataRow, "Align_Own_Code"),
                                    Align_Own_Alise = BLLConverter.GetString(dataRow, "Align_Own_Alise"),
                                    Align_Own_Name = BLLConverter.GetString(dataRow, "Align_Own_Name"),
                                    for_remarks = BLLConverter.GetString(dataRow, "for_remarks"),
                                    opn_qty = BLLConverter.GetInt32(dataRow, "opn_qty"),
                                    opn_val = BLLConverter.GetDouble(dataRow, "opn_val"),
                                }).ToList();
			}
			finally
			{
			}
			return lstGetSqOffAddBrokerage;
		}

		/// <summary>
		/// Every field is a string taken from the row indexer. A missing column throws, and a null
		/// value becomes "".
		/// </summary>
		private List<Model.GetDeliveryBrokerage> ParseDeliveryBrokerages(DataTable tb)
        {

			// The list starts empty and is replaced, so a table with no rows returns an empty
			// list.
			var lstGetDeliveryBrokerage = new List<GetDeliveryBrokerage>();
			try
			{
				// Every value goes through the DataRow indexer and ToString. Dates and numbers are
				// therefore formatted by the current culture, and their text depends on the
				// thread's culture settings.
				lstGetDeliveryBrokerage = (from DataRow CurrRows in tb.Rows
									  select new GetDeliveryBrokerage()
									  {
										  // Of col2 to col15, this mapping reads every column
										  // except col5 and col12, so the query need not return
										  // those two. The detail parsers, by contrast, read every
										  // column from col4 to col37.
										  brok_cal_dt = CurrRows["brok_cal_dt"].ToString(),
										  own_code = CurrRows["own_code"].ToString(),
										  own_alise = CurrRows["own_alise"].ToString(),
										  own_name = CurrRows["own_name"].ToString(),
										  scripcode = CurrRows["scripcode"].ToString(),
										  ScripName = CurrRows["ScripName"].ToString(),
										  exchange = CurrRows["exchange"].ToString(),
										  broktype = CurrRows["broktype"].ToString(),
										  brokvalue = CurrRows["brokvalue"].ToString(),
										  delqty = CurrRows["delqty"].ToString(),
										  delto = CurrRows["delto"].ToString(),
										  finalbrok = CurrRows["finalbrok"].ToString(),
										  col2 = CurrRows["col2"].ToString(),
										  col3 = CurrRows["col3"].ToString(),
										  col4 = CurrRows["col4"].ToString(),
										  col6 = CurrRows["col6"].ToString(),
										  col7 = CurrRows["col7"].ToString(),
										  col8 = CurrRows["col8"].ToString(),
										  col9 = CurrRows["col9"].ToString(),
										  col10 = CurrRows["col10"].ToString(),
										  col11 = CurrRows["col11"].ToString(),
										  col13 = CurrRows["col13"].ToString(),
										  col14 = CurrRows["col14"].ToString(),
										  col15 = CurrRows["col15"].ToString(),
										  daystopaid = CurrRows["daystopaid"].ToString(),
										  shortbroktype = CurrRows["shortbroktype"].ToString(),
										  coverclsdt = CurrRows["coverclsdt"].ToString(),
										  IsSqOffEnabled = CurrRows["IsSqOffEnabled"].ToString(),
										  IsNormalBrokEnabled = CurrRows["IsNormalBrokEnabled"].ToString(),
										  IsTradeShiftEnabled = CurrRows["IsTradeShiftEnabled"].ToString(),
										  cl_Limit = CurrRows["cl_Limit"].ToString(),
										  initial_limit = CurrRows["initial_limit"].ToString(),
										  own_father_id = CurrRows["own_father_id"].ToString(),
										  own_mob = CurrRows["own_mob"].ToString(),
										  own_email = CurrRows["own_email"].ToString(),
										  father_own_code = CurrRows["father_own_code"].ToString(),
										  father_own_name = CurrRows["father_own_name"].ToString(),
										  Align_Own_Code = CurrRows["Align_Own_Code"].ToString(),
										  Align_Own_Alise = CurrRows["Align_Own_Alise"].ToString(),
										  Align_Own_Name = CurrRows["Align_Own_Name"].ToString(),
										  for_remarks = CurrRows["for_remarks"].ToString(),
										  SLNo = CurrRows["SLNo"].ToString(),
										  Client = CurrRows["Client"].ToString(),
										  MapCode = CurrRows["MapCode"].ToString(),
										  Susptrd = CurrRows["Susptrd"].ToString(),
										  lot = CurrRows["lot"].ToString(),
										  Value = CurrRows["Value"].ToString(),
										  Balance = CurrRows["Balance"].ToString(),
										  O_date_time = CurrRows["O_date_time"].ToString(),
										  opentrade = CurrRows["opentrade"].ToString(),
										  rate = CurrRows["rate"].ToString(),
										  mapid = CurrRows["mapid"].ToString(),
										  mapname = CurrRows["mapname"].ToString(),
										  BrokPaid = CurrRows["BrokPaid"].ToString(),
										  lastbp = CurrRows["lastbp"].ToString(),
										  lastsp = CurrRows["lastsp"].ToString(),
										  netpl = CurrRows["netpl"].ToString(),
										  oqty = CurrRows["oqty"].ToString(),
										  t_qty = CurrRows["t_qty"].ToString(),
										  b_s = CurrRows["b_s"].ToString(),
										  SQLot = CurrRows["SQLot"].ToString(),
										  Segment = CurrRows["Segment"].ToString(),
										  StkOpt = CurrRows["StkOpt"].ToString(),
										  Sub_Segment = CurrRows["Sub_Segment"].ToString(),
										  charge = CurrRows["charge"].ToString(),
										  shortExpiry = CurrRows["shortExpiry"].ToString(),
										  NormalBrokRow = CurrRows["NormalBrokRow"].ToString(),
										  TradeShiftBrokRow = CurrRows["TradeShiftBrokRow"].ToString(),
										  CurrTWLimit = CurrRows["CurrTWLimit"].ToString(),
										  CurrBrokComAmt = CurrRows["CurrBrokComAmt"].ToString(),
										  MaxTradeLimit = CurrRows["MaxTradeLimit"].ToString(),
										  TradeLimit = CurrRows["TradeLimit"].ToString(),
										  RemarkFindColumn = CurrRows["RemarkFindColumn"].ToString(),
										  NewMaxTradeLimit = CurrRows["NewMaxTradeLimit"].ToString()
									  }).ToList();
			}
			finally
			{
			}
			return lstGetDeliveryBrokerage;
		}

		/// <summary>
		/// String and number columns alternate from col4 to col37, and each is read with the
		/// converter matching its model type.
		/// </summary>
		private List<Model.GetNormalBrokerageDetails> ParseNormalBrokerageDetails(DataTable tb)
		{
			// The null start is always replaced when the query succeeds. A failure leaves the
			// method as an exception, never as a null result.
			List<GetNormalBrokerageDetails> lstNormalBrokerDetails = null;
			try
			{
				// The mapping is sequential, so items follow row order. Column names such as
				// DefualtLong and Own_Alise are passed as literals, so the query must return them
				// with exactly this spelling.
				lstNormalBrokerDetails = tb.AsEnumerable()
									.Select(dataRow => new Model.GetNormalBrokerageDetails
									{
										Slno = BLLConverter.GetInt32(dataRow, "Slno"),
										date = BLLConverter.GetString(dataRow, "date"),
										Usertime = BLLConverter.GetString(dataRow, "Usertime"),
										TdCd = BLLConverter.GetInt32(dataRow, "TdCd"),
										oname = BLLConverter.GetString(dataRow, "oname"),
										exchange = BLLConverter.GetString(dataRow, "exchange"),
										isin = BLLConverter.GetString(dataRow, "isin"),
										b_s = BLLConverter.GetString(dataRow, "b_s"),
										lot = BLLConverter.GetDouble(dataRow, "lot"),
										rate = BLLConverter.GetDouble(dataRow, "rate"),
										val = BLLConverter.GetDouble(dataRow, "val"),
										charge = BLLConverter.GetDouble(dataRow, "charge"),
										net_total = BLLConverter.GetDouble(dataRow, "net_total"),
										ord_typ = BLLConverter.GetString(dataRow, "ord_typ"),
										date_matched = BLLConverter.GetString(dataRow, "date_matched"),
										match_id = BLLConverter.GetString(dataRow, "match_id"),
										pending = BLLConverter.GetString(dataRow, "pending"),
										Hit_id = BLLConverter.GetInt32(dataRow, "Hit_id"),
										MaxOrderpriceGap = BLLConverter.GetInt32(dataRow, "MaxOrderpriceGap"),
										MinmaxOrderpriceGap = BLLConverter.GetInt32(dataRow, "MinmaxOrderpriceGap"),
										normalminmaxpricegap = BLLConverter.GetInt32(dataRow, "normalminmaxpricegap"),
										MapCode = BLLConverter.GetString(dataRow, "MapCode"),
										Own_Code = BLLConverter.GetString(dataRow, "Own_Code"),
										DefualtLong = BLLConverter.GetInt32(dataRow, "DefualtLong"),
										DefualtShort = BLLConverter.GetInt32(dataRow, "DefualtShort"),
										MaxLot = BLLConverter.GetInt32(dataRow, "MaxLot"),
										MinLot = BLLConverter.GetInt32(dataRow, "MinLot"),
										MaxOrderValue = BLLConverter.GetInt32(dataRow, "MaxOrderValue"),
										normalmaxlot = BLLConverter.GetInt32(dataRow, "normalmaxlot"),
										tradingNormal = BLLConverter.GetInt32(dataRow, "tradingNormal"),
										tradingHedge = BLLConverter.GetInt32(dataRow, "tradingHedge"),
										overnightNormal = BLLConverter.GetInt32(dataRow, "overnightNormal"),
										overnightHedge = BLLConverter.GetInt32(dataRow, "overnightHedge"),
										Level = BLLConverter.GetInt32(dataRow, "Level"),
										Own_Alise = BLLConverter.GetString(dataRow, "Own_Alise"),
										gap_on = BLLConverter.GetString(dataRow, "gap_on"),
										gap_on1 = BLLConverter.GetString(dataRow, "gap_on1"),
										maxscrip = BLLConverter.GetInt32(dataRow, "maxscrip"),
										maxscriplot = BLLConverter.GetInt32(dataRow, "maxscriplot"),
										maxbuyvlm = BLLConverter.GetInt32(dataRow, "maxbuyvlm"),
										maxsellvlm = BLLConverter.GetInt32(dataRow, "maxsellvlm"),
										Isprimium = BLLConverter.GetInt32(dataRow, "Isprimium"),
										Close_QuoteLimit = BLLConverter.GetInt32(dataRow, "Close_QuoteLimit"),
										UseMasterSquareOff = BLLConverter.GetInt32(dataRow, "UseMasterSquareOff"),
										Close_QuoteLimit_Ld = BLLConverter.GetInt32(dataRow, "Close_QuoteLimit_Ld"),
										Open_LTP = BLLConverter.GetInt32(dataRow, "Open_LTP"),
										Open_LTP_Ld = BLLConverter.GetInt32(dataRow, "Open_LTP_Ld"),
										State = BLLConverter.GetInt32(dataRow, "State"),
										hedgeminmaxpricegap = BLLConverter.GetInt32(dataRow, "hedgeminmaxpricegap"),
										futuremaxlot = BLLConverter.GetInt32(dataRow, "futuremaxlot"),
										exposuremaxlot = BLLConverter.GetInt32(dataRow, "exposuremaxlot"),
										Scripcode = BLLConverter.GetString(dataRow, "Scripcode"),
										Scripname = BLLConverter.GetString(dataRow, "Scripname"),
										Expiry = BLLConverter.GetString(dataRow, "Expiry"),
										Segment = BLLConverter.GetString(dataRow, "Segment"),
										Sub_Segment = BLLConverter.GetString(dataRow, "Sub_Segment"),
										StkOpt = BLLConverter.GetString(dataRow, "StkOpt"),
										LotSize = BLLConverter.GetInt32(dataRow, "LotSize"),
										Sufix = BLLConverter.GetString(dataRow, "Sufix"),
										Group_Name = BLLConverter.GetString(dataRow, "Group_Name"),
										col4 = BLLConverter.GetString(dataRow, "col4"),
										col5 = BLLConverter.GetInt32(dataRow, "col5"),
										col6 = BLLConverter.GetString(dataRow, "col6"),
										col7 = BLLConverter.GetInt32(dataRow, "col7"),
										col8 = BLLConverter.GetString(dataRow, "col8"),
										col9 = BLLConverter.GetInt32(dataRow, "col9"),
										col10 = BLLConverter.GetString(dataRow, "col10"),
										col11 = BLLConverter.GetInt32(dataRow, "col11"),
										col12 = BLLConverter.GetString(dataRow, "col12"),
										col13 = BLLConverter.GetInt32(dataRow, "col13"),
										col14 = BLLConverter.GetString(dataRow, "col14"),
										col15 = BLLConverter.GetInt32(dataRow, "col15"),
										col16 = BLLConverter.GetString(dataRow, "col16"),
										col17 = BLLConverter.GetInt32(dataRow, "col17"),
										col18 = BLLConverter.GetString(dataRow, "col18"),
										col19 = BLLConverter.GetInt32(dataRow, "col19"),
										col20 = BLLConverter.GetString(dataRow, "col20"),
										col21 = BLLConverter.GetInt32(dataRow, "col21"),
										col22 = BLLConverter.GetString(dataRow, "col22"),
										col23 = BLLConverter.GetInt32(dataRow, "col23"),
										col24 = BLLConverter.GetString(dataRow, "col24"),
										col25 = BLLConverter.GetInt32(dataRow, "col25"),
										col26 = BLLConverter.GetString(dataRow, "col26"),
										col27 = BLLConverter.GetInt32(dataRow, "col27"),
										col28 = BLLConverter.GetString(dataRow, "col28"),
										col29 = BLLConverter.GetInt32(dataRow, "col29"),
										col30 = BLLConverter.GetString(dataRow, "col30"),
										col31 = BLLConverter.GetInt32(dataRow, "col31"),
										col32 = BLLConverter.GetString(dataRow, "col32"),
										col33 = BLLConverter.GetInt32(dataRow, "col33"),
										col34 = BLLConverter.GetString(dataRow, "col34"),
										col35 = BLLConverter.GetInt32(dataRow, "col35"),
										col36 = BLLConverter.GetString(dataRow, "col36"),
										col37 = BLLConverter.GetInt32(dataRow, "col37")
									}).ToList();
			}
			finally
			{
			}
			return lstNormalBrokerDetails;
		}

		/// <summary>
		/// The column set and types are the same as ParseNormalBrokerageDetails, mapped into the
		/// square-off/add model.
		/// </summary>
		private List<Model.GetSqOffAddBrokerageDetails> ParseSqOffAddBrokerageDetails(DataTable tb)
		{
			// This holds square-off/add items despite its name. Like the other parsers, it never
			// returns its null start value.
			List<GetSqOffAddBrokerageDetails> lstNormalBrokerDetails = null;
			try
			{
                // The column names and converters are the same as in ParseNormalBrokerageDetails,
                // but the mapping is a separate copy. A column change made in one does not reach
                // the other, so "T" and the default view can diverge.
                lstNormalBrokerDetails = tb.AsEnumerable()
                				.Select(dataRow => new Model.GetSqOffAddBrokerageDetails
				{
					Slno = BLLConverter.GetInt32(dataRow, "Slno"),
					date = BLLConverter.GetString(dataRow, "date"),
					Usertime = BLLConverter.GetString(dataRow, "Usertime"),
					TdCd = BLLConverter.GetInt32(dataRow, "TdCd"),
					oname = BLLConverter.GetString(dataRow, "oname"),
					exchange = BLLConverter.GetString(dataRow, "exchange"),
					isin = BLLConverter.GetString(dataRow, "isin"),
					b_s = BLLConverter.GetString(dataRow, "b_s"),
					lot = BLLConverter.GetDouble(dataRow, "lot"),
					rate = BLLConverter.GetDouble(dataRow, "rate"),
					val = BLLConverter.GetDouble(dataRow, "val"),
					charge = BLLConverter.GetDouble(dataRow, "charge"),
					net_total = BLLConverter.GetDouble(dataRow, "net_total"),
					ord_typ = BLLConverter.GetString(dataRow, "ord_typ"),
					date_matched = BLLConverter.GetString(dataRow, "date_matched"),
					match_id = BLLConverter.GetString(dataRow, "match_id"),
					pending = BLLConverter.GetString(dataRow, "pending"),
					Hit_id = BLLConverter.GetInt32(dataRow, "Hit_id"),
					MaxOrderpriceGap = BLLConverter.GetInt32(dataRow, "MaxOrderpriceGap"),
					MinmaxOrderpriceGap = BLLConverter.GetInt32(dataRow, "MinmaxOrderpriceGap"),
					normalminmaxpricegap = BLLConverter.GetInt32(dataRow, "normalminmaxpricegap"),
					MapCode = BLLConverter.GetString(dataRow, "MapCode"),
					Own_Code = BLLConverter.GetString(dataRow, "Own_Code"),
					DefualtLong = BLLConverter.GetInt32(dataRow, "DefualtLong"),
					DefualtShort = BLLConverter.GetInt32(dataRow, "DefualtShort"),
					MaxLot =  BLLConverter.GetInt32(dataRow, "MaxLot"),
					MinLot =  BLLConverter.GetInt32(dataRow, "MinLot"),
					MaxOrderValue = BLLConverter.GetInt32(dataRow, "MaxOrderValue"),
					normalmaxlot = BLLConverter.GetInt32(dataRow, "normalmaxlot"),
					tradingNormal = BLLConverter.GetInt32(dataRow, "tradingNormal"),
					tradingHedge = BLLConverter.GetInt32(dataRow, "tradingHedge"),
					overnightNormal = BLLConverter.GetInt32(dataRow, "overnightNormal"),
					overnightHedge = BLLConverter.GetInt32(dataRow, "overnightHedge"),
					Level = BLLConverter.GetInt32(dataRow, "Level"),
					Own_Alise = BLLConverter.GetString(dataRow, "Own_Alise"),
					gap_on = BLLConverter.GetString(dataRow, "gap_on"),
					gap_on1 = BLLConverter.GetString(dataRow, "gap_on1"),
					maxscrip = BLLConverter.GetInt32(dataRow, "maxscrip"),
					maxscriplot = BLLConverter.GetInt32(dataRow, "maxscriplot"),
					maxbuyvlm = BLLConverter.GetInt32(dataRow, "maxbuyvlm"),
					maxsellvlm = BLLConverter.GetInt32(dataRow, "maxsellvlm"),
					Isprimium = BLLConverter.GetInt32(dataRow, "Isprimium"),
					Close_QuoteLimit = BLLConverter.GetInt32(dataRow, "Close_QuoteLimit"),
					UseMasterSquareOff = BLLConverter.GetInt32(dataRow, "UseMasterSquareOff"),
					Close_QuoteLimit_Ld = BLLConverter.GetInt32(dataRow, "Close_QuoteLimit_Ld"),
					Open_LTP = BLLConverter.GetInt32(dataRow, "Open_LTP"),
					Open_LTP_Ld = BLLConverter.GetInt32(dataRow, "Open_LTP_Ld"),
					State = BLLConverter.GetInt32(dataRow, "State"),
					hedgeminmaxpricegap = BLLConverter.GetInt32(dataRow, "hedgeminmaxpricegap"),
					futuremaxlot = BLLConverter.GetInt32(dataRow, "futuremaxlot"),
					exposuremaxlot = BLLConverter.GetInt32(dataRow, "exposuremaxlot"),
					Scripcode = BLLConverter.GetString(dataRow, "Scripcode"),
					Scripname = BLLConverter.GetString(dataRow, "Scripname"),
					Expiry = BLLConverter.GetString(dataRow, "Expiry"),
					Segment = BLLConverter.GetString(dataRow, "Segment"),
					Sub_Segment = BLLConverter.GetString(dataRow, "Sub_Segment"),
					StkOpt = BLLConverter.GetString(dataRow, "StkOpt"),
					LotSize = BLLConverter.GetInt32(dataRow, "LotSize"),
					Sufix = BLLConverter.GetString(dataRow, "Sufix"),
					Group_Name = BLLConverter.GetString(dataRow, "Group_Name"),
					col4 = BLLConverter.GetString(dataRow, "col4"),
					col5 = BLLConverter.GetInt32(dataRow, "col5"),
					col6 = BLLConverter.GetString(dataRow, "col6"),
					col7 = BLLConverter.GetInt32(dataRow, "col7"),
					col8 = BLLConverter.GetString(dataRow, "col8"),
					col9 = BLLConverter.GetInt32(dataRow, "col9"),
					col10 = BLLConverter.GetString(dataRow, "col10"),
					col11 = BLLConverter.GetInt32(dataRow, "col11"),
					col12 = BLLConverter.GetString(dataRow, "col12"),
					col13 = BLLConverter.GetInt32(dataRow, "col13"),
					col14 = BLLConverter.GetString(dataRow, "col14"),
					col15 = BLLConverter.GetInt32(dataRow, "col15"),
					col16 = BLLConverter.GetString(dataRow, "col16"),
					col17 = BLLConverter.GetInt32(dataRow, "col17"),
					col18 = BLLConverter.GetString(dataRow, "col18"),
					col19 = BLLConverter.GetInt32(dataRow, "col19"),
					col20 = BLLConverter.GetString(dataRow, "col20"),
					col21 = BLLConverter.GetInt32(dataRow, "col21"),
					col22 = BLLConverter.GetString(dataRow, "col22"),
					col23 = BLLConverter.GetInt32(dataRow, "col23"),
					col24 = BLLConverter.GetString(dataRow, "col24"),
					col25 = BLLConverter.GetInt32(dataRow, "col25"),
					col26 = BLLConverter.GetString(dataRow, "col26"),
					col27 = BLLConverter.GetInt32(dataRow, "col27"),
					col28 = BLLConverter.GetString(dataRow, "col28"),
					col29 = BLLConverter.GetInt32(dataRow, "col29"),
					col30 = BLLConverter.GetString(dataRow, "col30"),
					col31 = BLLConverter.GetInt32(dataRow, "col31"),
					col32 = BLLConverter.GetString(dataRow, "col32"),
					col33 = BLLConverter.GetInt32(dataRow, "col33"),
					col34 = BLLConverter.GetString(dataRow, "col34"),
					col35 = BLLConverter.GetInt32(dataRow, "col35"),
					col36 = BLLConverter.GetString(dataRow, "col36"),
					col37 = BLLConverter.GetInt32(dataRow, "col37")
				}).ToList();
			}
			finally
			{
			}
			return lstNormalBrokerDetails;
		}


		/// <summary>
		/// Unlike the typed detail parsers, this one keeps every column as a string.
		/// </summary>
		private List<Model.GetDeliveryBrokerageDetails> ParseDeliveryBrokerageDetails(DataTable tb)
		{

			// The list starts empty and is replaced, so an empty table returns an empty list and
			// not null.
			var lstGetDeliveryBrokerageDetails = new List<GetDeliveryBrokerageDetails>();
			try
			{
				// Each field comes from the indexer and ToString, so a DBNull cell becomes "" and
				// a numeric cell becomes its culture-formatted text.
				lstGetDeliveryBrokerageDetails = (from DataRow CurrRows in tb.Rows
											 select new GetDeliveryBrokerageDetails()
											 {
												 // Slno through col37 follow the same order as the
												 // typed detail parsers. Here, though, a numeric cell
												 // arrives as text, and a missing column throws from
												 // the indexer.
												 Slno = CurrRows["Slno"].ToString(),
												 date = CurrRows["date"].ToString(),
												 Usertime = CurrRows["Usertime"].ToString(),
												 TdCd = CurrRows["TdCd"].ToString(),
												 oname = CurrRows["oname"].ToString(),
												 exchange = CurrRows["exchange"].ToString(),
												 isin = CurrRows["isin"].ToString(),
												 b_s = CurrRows["b_s"].ToString(),
												 lot = CurrRows["lot"].ToString(),
												 rate = CurrRows["rate"].ToString(),
												 val = CurrRows["val"].ToString(),
												 charge = CurrRows["charge"].ToString(),
												 net_total = CurrRows["net_total"].ToString(),
												 ord_typ = CurrRows["ord_typ"].ToString(),
												 date_matched = CurrRows["date_matched"].ToString(),
												 match_id = CurrRows["match_id"].ToString(),
												 pending = CurrRows["pending"].ToString(),
												 Hit_id = CurrRows["Hit_id"].ToString(),
												 MaxOrderpriceGap = CurrRows["MaxOrderpriceGap"].ToString(),
												 MinmaxOrderpriceGap = CurrRows["MinmaxOrderpriceGap"].ToString(),
												 normalminmaxpricegap = CurrRows["normalminmaxpricegap"].ToString(),
												 MapCode = CurrRows["MapCode"].ToString(),
												 Own_Code = CurrRows["Own_Code"].ToString(),
												 DefualtLong = CurrRows["DefualtLong"].ToString(),
												 DefualtShort = CurrRows["DefualtShort"].ToString(),
												 MaxLot = CurrRows["MaxLot"].ToString(),
												 MinLot = CurrRows["MinLot"].ToString(),
												 MaxOrderValue = CurrRows["MaxOrderValue"].ToString(),
												 normalmaxlot = CurrRows["normalmaxlot"].ToString(),
												 tradingNormal = CurrRows["tradingNormal"].ToString(),
												 tradingHedge = CurrRows["tradingHedge"].ToString(),
												 overnightNormal = CurrRows["overnightNormal"].ToString(),
												 overnightHedge = CurrRows["overnightHedge"].ToString(),
												 Level = CurrRows["Level"].ToString(),
												 Own_Alise = CurrRows["Own_Alise"].ToString(),
												 gap_on = CurrRows["gap_on"].ToString(),
												 gap_on1 = CurrRows["gap_on1"].ToString(),
												 maxscrip = CurrRows["maxscrip"].ToString(),
												 maxscriplot = CurrRows["maxscriplot"].ToString(),
												 maxbuyvlm = CurrRows["maxbuyvlm"].ToString(),
												 maxsellvlm = CurrRows["maxsellvlm"].ToString(),
												 Isprimium = CurrRows["Isprimium"].ToString(),
												 Close_QuoteLimit = CurrRows["Close_QuoteLimit"].ToString(),
												 UseMasterSquareOff = CurrRows["UseMasterSquareOff"].ToString(),
												 Close_QuoteLimit_Ld = CurrRows["Close_QuoteLimit_Ld"].ToString(),
												 Open_LTP = CurrRows["Open_LTP"].ToString(),
												 Open_LTP_Ld = CurrRows["Open_LTP_Ld"].ToString(),
												 State = CurrRows["State"].ToString(),
												 hedgeminmaxpricegap = CurrRows["hedgeminmaxpricegap"].ToString(),
												 futuremaxlot = CurrRows["futuremaxlot"].ToString(),
												 exposuremaxlot = CurrRows["exposuremaxlot"].ToString(),
												 Scripcode = CurrRows["Scripcode"].ToString(),
												 Scripname = CurrRows["Scripname"].ToString(),
												 Expiry = CurrRows["Expiry"].ToString(),
												 Segment = CurrRows["Segment"].ToString(),
												 Sub_Segment = CurrRows["Sub_Segment"].ToString(),
												 StkOpt = CurrRows["StkOpt"].ToString(),
												 LotSize = CurrRows["LotSize"].ToString(),
												 Sufix = CurrRows["Sufix"].ToString(),
												 Group_Name = CurrRows["Group_Name"].ToString(),
												 col4 = CurrRows["col4"].ToString(),
												 col5 = CurrRows["col5"].ToString(),
												 col6 = CurrRows["col6"].ToString(),
												 col7 = CurrRows["col7"].ToString(),
												 col8 = CurrRows["col8"].ToString(),
												 col9 = CurrRows["col9"].ToString(),
												 col10 = CurrRows["col10"].ToString(),
												 col11 = CurrRows["col11"].ToString(),
												 col12 = CurrRows["col12"].ToString(),
												 col13 = CurrRows["col13"].ToString(),
												 col14 = CurrRows["col14"].ToString(),
												 col15 = CurrRows["col15"].ToString(),
												 col16 = CurrRows["col16"].ToString(),
												 col17 = CurrRows["col17"].ToString(),
												 col18 = CurrRows["col18"].ToString(),
												 col19 = CurrRows["col19"].ToString(),
												 col20 = CurrRows["col20"].ToString(),
												 col21 = CurrRows["col21"].ToString(),
												 col22 = CurrRows["col22"].ToString(),
												 col23 = CurrRows["col23"].ToString(),
												 col24 = CurrRows["col24"].ToString(),
												 col25 = CurrRows["col25"].ToString(),
												 col26 = CurrRows["col26"].ToString(),
												 col27 = CurrRows["col27"].ToString(),
												 col28 = CurrRows["col28"].ToString(),
												 col29 = CurrRows["col29"].ToString(),
												 col30 = CurrRows["col30"].ToString(),
												 col31 = CurrRows["col31"].ToString(),
												 col32 = CurrRows["col32"].ToString(),
												 col33 = CurrRows["col33"].ToString(),
												 col34 = CurrRows["col34"].ToString(),
												 col35 = CurrRows["col35"].ToString(),
												 col36 = CurrRows["col36"].ToString(),
												 col37 = CurrRows["col37"].ToString()
											 }).ToList();
			}
			finally
			{
			}
			return lstGetDeliveryBrokerageDetails;
		}

		/// <summary>
		/// Only date_matched is read, so each row becomes an item with that single field set.
		/// </summary>
		private List<Model.GetMaxBrokAllowed> ParseMaxBrokAllowed(DataTable tb)
		{
			// The null start is replaced by the query or abandoned by an exception, so callers get
			// a list or an exception.
			List<GetMaxBrokAllowed> lstGetMaxBrokAlllowed = null;
			try
			{
				// An empty table gives an empty list. Each item carries only date_matched, so
				// every other field of the model keeps its default value.
				lstGetMaxBrokAlllowed = tb.AsEnumerable()
								.Select(dataRow => new Model.GetMaxBrokAllowed
								{
									date_matched = BLLConverter.GetString(dataRow, "date_matched"),
								}).ToList();
			}
			finally
			{
			}
			return lstGetMaxBrokAlllowed;
		}

		/// <summary>
		/// Passes the data layer's response through unchanged. If ErrorHelper finds an error in it,
		/// a plain Exception carrying the extracted message is thrown instead.
		/// </summary>
		public string GetNormalBrokerageUpdate(NormalBrokerageParam vNormalBrokerageParam, string UserAction, string tcOptionType)
		{
			// A new data-layer object is created for each call with CurrUserObj, in the same way
			// as the reads in GetNormalBrokerageView. The response string is what both the error
			// check and the return value use.
			string response = new DAL.dalNormalBrokerage(CurrUserObj).GetNormalBrokerageUpdate(vNormalBrokerageParam, UserAction, tcOptionType);

			// The callee must assign an out parameter before it returns normally, so this
			// string.Empty start value is always overwritten whenever HasError returns.
			string errorMessage = string.Empty;
			// HasError inspects the response text and fills errorMessage. The update call has
			// already run by the time this check happens.
			if (DAL.ErrorHelper.HasError(response, out errorMessage))
			{
				// The thrown Exception carries only the extracted message, so a caller that
				// catches it does not see the full response text.
				throw new Exception(errorMessage);
			}
			// A response without an error is returned exactly as the data layer produced it, with
			// no parsing or trimming.
			return response;
		}

		/// <summary>
		/// Uses the same error rule as GetNormalBrokerageUpdate, applied to the square-off/add
		/// update response.
		/// </summary>
		public string GetSqOffAddBrokerageUpdate(SqOffAddBrokerageParam vNormalBrokerageParam, string UserAction, string tcOptionType)
		{
			// The square-off/add parameter is passed under the name vNormalBrokerageParam to the
			// data layer's SqOffAddBrokerageUpdate. The call runs before the error check below.
			string response = new DAL.dalNormalBrokerage(CurrUserObj).SqOffAddBrokerageUpdate(vNormalBrokerageParam, UserAction, tcOptionType);

			// Like GetNormalBrokerageUpdate, this start value is replaced because HasError must
			// assign its out parameter.
			string errorMessage = string.Empty;
			// The same HasError rule used for normal brokerage updates decides whether this
			// response counts as a failure.
			if (DAL.ErrorHelper.HasError(response, out errorMessage))
			{
				// Only the message reaches the caller, and the raw response is discarded on this
				// path.
				throw new Exception(errorMessage);
			}
			// On success the caller receives the unmodified response string.
			return response;
		}


	}






}
