/*
 * Adds one private string field to the partial dalAccountOpeningLetter class.
 */
using System;
using System.Data;
using Ldcommon;
using Model;
namespace DAL
{
	public partial class dalAccountOpeningLetter : DalDispose
	{
		/// <summary>
		/// Null until some member of the class assigns it.
		/// </summary>
		string errMsg;

	}
}
