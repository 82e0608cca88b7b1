/*
 * Declares the state of a nested Ledger printer, which derives from DosPrinting, inside an outer
 * class whose only shown member is an empty constructor. Ledger fields are counters, text buffers,
 * double amounts, flags and entity lists, set up by their initialisers before the constructor body
 * runs. The constructor's only step is to store the user object it is given in a private property.
 */
using Model.MainReport;
using Model;
using Reports;
using System;
using System.Collections.Generic;

public partial class CommonContractDosLorvoliaPrint
{
	/// <summary>
	/// Takes no arguments and sets nothing, because the outer class declares no fields of its own
	/// here.
	/// </summary>
	public CommonContractDosLorvoliaPrint()
	{
	}

	public partial class Ledger : DosPrinting
	{
		private bool flagValue01;
		/// <summary>
		/// Set to today's date with the time of day dropped, taken when each Ledger is constructed.
		/// Two instances built on different days therefore hold different dates, and callers can
		/// overwrite the value because the field is public.
		/// </summary>
		public DateTime tdContractDate = DateTime.Now.Date;
		private int countValue01 = 0, countValue02 = 0, countValue03 = 0,
			countValue04 = 0, countValue05 = 0, countValue06 = 0,
			amountWidth = 0, countValue08 = 0, countValue09 = 0,
			countValue10 = 0, countValue11 = 0, countValue12 = 0,
			countValue13 = 0, countValue14 = 0, countValue15 = 0,
			countValue16 = 0, countValue17 = 0, countValue18 = 0,
			countValue19 = 0, countValue20 = 0, countValue21 = 0,
			countValue22 = 0, countValue23 = 0, countValue24 = 0,
			countValue25 = 0, countValue26 = 0, countValue27 = 0,
			countValue28 = 0, countValue29 = 0, countValue30 = 0,
			countValue31 = 0, countValue32 = 0, countValue33 = 0,
			countValue34 = 0;
		/// <summary>
		/// headerText is the only string field here that starts from a string table entry, looked
		/// up by the key shown. Every other string field starts as String.Empty.
		/// </summary>
		private string headerText = StringTable.Get(109889),
			headerCode = String.Empty, textValue02 = String.Empty,
			textValue03 = String.Empty, textValue04 = String.Empty,
			textValue05 = String.Empty, textValue06 = String.Empty,
			textValue07 = String.Empty, textValue08 = String.Empty,
			textValue09 = String.Empty, bodyCode = String.Empty,
			textValue11 = String.Empty, textValue12 = String.Empty,
			footerCode = String.Empty, textValue14 = String.Empty,
			textValue15 = String.Empty, textValue16 = String.Empty;
		private int countValue35 = 0;
		private string textValue17 = String.Empty, textValue18 = String.Empty,
			textValue19 = String.Empty, textValue20 = String.Empty,
			textValue21 = String.Empty, textValue22 = String.Empty;
		private int countValue36 = 0, countValue37 = 0, countValue38 = 0;
		private string textValue23 = String.Empty, textValue24 = String.Empty,
			textValue25 = String.Empty, textValue26 = String.Empty;
		private int countValue39 = 0;
		private int countValue40 = 0;
		private string textValue27 = String.Empty, textValue28 = String.Empty,
			textValue29 = String.Empty, textValue30 = String.Empty;
		private int countValue41 = 0, countValue42 = 0;
		private string textValue31 = String.Empty;
		/// <summary>
		/// Public, so callers can set it directly; it starts at zero.
		/// </summary>
		public int lnLinestoskip = 0;
		private string textValue32 = String.Empty, textValue33 = String.Empty,
			textValue34 = String.Empty, textValue35 = String.Empty,
			textValue36 = String.Empty;
		private double amountValue01 = 0, amountValue02 = 0, amountValue03 = 0,
			amountValue04 = 0, amountValue05 = 0, amountValue06 = 0,
			amountValue07 = 0, amountValue08 = 0, amountValue09 = 0,
			amountValue10 = 0, amountValue11 = 0, amountValue12 = 0,
			amountValue13 = 0, amountValue14 = 0, amountValue15 = 0,
			amountValue16 = 0, amountValue17 = 0;
		private string firstAmountText = String.Empty, secondAmountText = String.Empty, amountText = String.Empty, textValue40 = String.Empty, textValue41 = String.Empty,
			textValue42 = String.Empty, textValue43 = String.Empty, textValue44 = String.Empty, textValue45 = String.Empty,
			textValue46 = String.Empty, textValue47 = String.Empty, textValue48 = String.Empty, textValue49 = String.Empty,
			lineBuffer = String.Empty, textValue51 = String.Empty,
			textValue52 = String.Empty, textValue53 = String.Empty, textValue54 = String.Empty, textValue55 = String.Empty,
			textValue56 = String.Empty, textValue57 = String.Empty, textValue58 = String.Empty, textValue59 = String.Empty,
			textValue60 = String.Empty, amountInWordsLine = String.Empty, textValue62 = String.Empty, textValue63 = String.Empty,
			textValue64 = String.Empty, textValue65 = String.Empty,
			textValue66 = String.Empty, textValue67 = String.Empty,
			extraAmountText = String.Empty, textValue69 = String.Empty,
			textValue70 = String.Empty, textValue71 = String.Empty,
			textValue72 = String.Empty, itemText = String.Empty,
			textValue74 = String.Empty, textValue75 = String.Empty,
			textValue76 = String.Empty, textValue77 = String.Empty,
			targetContractNumber = String.Empty, textValue79 = String.Empty;
		private bool flagValue02 = false;
		private double amountValue18 = 0, amountValue19 = 0, amountValue20 = 0,
			amountValue21 = 0;
		/// <summary>
		/// Every other int field here starts at zero; this one alone starts at 173.
		/// </summary>
		private int countValue43 = 173;
		/// <summary>
		/// Public int that starts at zero, so callers can set it from outside.
		/// </summary>
		public int chktnGSTContract = 0;
		private string textValue80 = String.Empty, textValue81 = String.Empty, textValue82 = String.Empty,
			textValue83 = String.Empty, textValue84 = String.Empty, textValue85 = String.Empty,
			footerText = String.Empty, textValue87 = String.Empty;
		private int countValue44 = 0, countValue45 = 0;
		private string textValue88 = String.Empty;
		/// <summary>
		/// These three lists start as null, not as empty lists. Reading Count or iterating one
		/// before it is assigned throws a NullReferenceException.
		/// </summary>
		private List<CpmmonContractEntity> entityList01 = null,
			entityList02 = null, entityList03 = null;
		/// <summary>
		/// Unlike the lists, it starts as a new instance, so its members can be read right after
		/// construction without a null check.
		/// </summary>
		private CpmmonContractEntity currentEntity = new CpmmonContractEntity();
		private bool flagValue03 = false;
		private double amountValue22 = 0.0;

		/// <summary>
		/// Stores the given user as it is, without checking it. A null argument is therefore kept
		/// without error.
		/// </summary>
		public Ledger(modUser vCurrUserObj)
		{
			this.CurrUserObj = vCurrUserObj;
		}
		/// <summary>
		/// Both the getter and the setter are private, so only code inside Ledger can read the user
		/// or replace it after construction.
		/// </summary>
		private modUser CurrUserObj { get; set; }
	}
}
