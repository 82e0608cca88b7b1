/*
 * Declares part of the brilarix class, giving it an empty public constructor.
 */
using Microsoft.VisualBasic;
using Oracle.ManagedDataAccess.Client;
using System.Data.Common;

namespace brilarix {
	public partial class brilarix {
		/// <summary>
		/// Takes no arguments and runs no setup of its own.
		/// </summary>
		public brilarix() {
		}
	}
}
