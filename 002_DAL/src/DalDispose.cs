/*
 * Releases ADO.NET and Oracle objects for data-access classes that derive from DalDispose. Each
 * helper takes its argument by ref and accepts null. It detaches what ties the object to others,
 * such as keys, relations, constraints, parameters or an open connection. It then disposes the
 * object and leaves the caller's variable null. Dispose walks the runtime type's fields through
 * reflection and disposes every DataTable it finds, and the disposed flag lets only the first call
 * act. The finalizer passes false and so touches no fields.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Class containg many methods useful for garbage collection.
    /// </summary>
    /// <remarks>
    /// DalDispose class is derived from IDisposable interface.
    /// </remarks>    
    public class DalDispose : System.IDisposable
    {
        #region :Algo: Fields & Enums
        #region :Fields:
        /// <summary>
        /// Boolean flag indicating whether dispose is called or not for the current instance of the class.
        /// </summary>
        private bool disposed = false;
        #endregion
        #endregion

        /// <summary>
        /// Default constructor. Initializes a new instance of the DalDispose class.
        /// </summary>                      
        public DalDispose()
        {
        }

        #region :Algo: DataTable, DataSet, DataRow Cleaning Methods


        /// <summary>
        /// Disposes the System.Data.DataTable. Sets its value to null.
        /// </summary>
        /// <param name="oDataTable">The System.Data.DataTable to be disposed.</param>
        public void DisposeDataTable(ref DataTable oDataTable)
        {
            // A null table is ignored and nothing is changed.
            if (oDataTable != null)
            {
                // The key and relations are dropped first so they cannot block clearing the
                // columns.
                if (oDataTable.PrimaryKey.Length != 0)
                    oDataTable.PrimaryKey = null;

                if (oDataTable.ParentRelations.Count > 0)
                    oDataTable.ParentRelations.Clear();

                if (oDataTable.ChildRelations.Count > 0)
                    oDataTable.ChildRelations.Clear();

                oDataTable.Columns.Clear();                
                // Rows are cleared after the columns are gone, so any other variable still holding
                // this table sees it with no columns and no rows.
                oDataTable.Rows.Clear();
                oDataTable.Dispose();
                // The parameter is passed by ref, so the caller's own variable becomes null.
                oDataTable = null;
            }
        }
		/// <summary>
		/// Disposes the System.Data.DataSet. Sets its value to null.
		/// </summary>
		/// <param name="oDataSet">The System.Data.DataSet to be disposed.</param>
		public void DisposeDataSet(ref DataSet oDataSet)
		{
			// Null input is skipped, and the null assignment below sits inside this check.
			if (oDataSet != null)
			{
                // Constraints are stripped only when the set has relations; a set without
                // relations goes straight to clearing its tables.
                if (oDataSet.Relations.Count > 0)
				{
					// Walks backwards so removing a constraint does not shift the ones still to
					// visit. Constraints that CanRemove rejects are left in place.
					for (int i = oDataSet.Tables.Count - 1;i >= 0;i--)
					{
						DataTable dt = oDataSet.Tables[i];
						for (int j = dt.Constraints.Count - 1;j >= 0;j--)
						{
							if (dt.Constraints.CanRemove(dt.Constraints[j]))
								dt.Constraints.Remove(dt.Constraints[j]);
						}
					}
				

					for (int i = 0;i < oDataSet.Relations.Count;i++)
					{
						oDataSet.Relations.Remove(oDataSet.Relations[i]);
					}
					// Empties the relation collection before the tables are removed from the set.
					oDataSet.Relations.Clear();
				}
				oDataSet.Tables.Clear();								
				oDataSet.Clear();
				oDataSet.Dispose();
				// oDataSet is ref, so this clears the caller's variable as well.
				oDataSet = null;
			}
		}
	   
        #endregion

        #region :Algo: IDbCommand Cleaning Method
        /// <summary>
        /// Disposes the Oracle.ManagedDataAccess.Client.OracleCommand CLASS.
        /// </summary>
        /// <param name="cmd">The Oracle.ManagedDataAccess.Client.OracleCommand to be disposed.</param>
        public void CmdDispose(ref OracleCommand cmd)
        {
            // A null command skips both the parameter clearing and Dispose.
            if (cmd != null)
            {
                // Clearing detaches the parameter objects, so they can be added to another
                // command.
                if (cmd.Parameters != null)
                    cmd.Parameters.Clear();
                // Only the command is disposed; its Connection is not closed here and stays with
                // the caller.
                cmd.Dispose();
            }
            // Set even when cmd was already null, so the caller always ends with a null reference.
            cmd = null;
        }
        /// <summary>
        /// Disposes the System.Data.DbCommand cmd.
        /// </summary>
        /// <param name="cmd">The System.Data.DbCommand to be disposed.</param>
        public void DBCmdDispose(ref DbCommand cmd)
        {
            // Same steps as CmdDispose, for a provider-neutral DbCommand.
            if (cmd != null)
            {
                if (cmd.Parameters != null)
                    cmd.Parameters.Clear();
                cmd.Dispose();
            }
            cmd = null;
        }

        #endregion

        #region  :Algo: IDbTransaction Cleaning method
        /// <summary>
        /// Disposes the Oracle.ManagedDataAccess.Client.OracleTransaction CLASS.
        /// </summary>
        /// <param name="OraTran">The Oracle.ManagedDataAccess.Client.OracleTransaction to be disposed.</param>
        public void OraTranDispose(ref OracleTransaction OraTran)
        {
            if (OraTran != null)
            {
                if (OraTran.Connection != null)
                {
                    // A connection that is not Open is neither closed nor disposed here.
                    if (OraTran.Connection.State == ConnectionState.Open )
                    {
                        // The transaction's own connection is closed and disposed too, so a caller
                        // must not reuse that connection after this call.
                        OraTran.Connection.Close();
                        OraTran.Connection.Dispose();
                    }
                }
                OraTran.Dispose();                
            }
            OraTran = null;	
        }

        #endregion

        #region :Algo: General Cleaning methods
        ///<summary>
        /// Performs application-defined tasks associated with freeing, 
        /// releasing, or resetting unmanaged resources.
        /// </summary>
	public void Dispose()
	{
		// Finalization is not suppressed, so the finalizer still runs later, but it finds disposed
		// already true and does nothing.
		Dispose(true);
	}
		protected virtual void Dispose(bool disposing)
		{
			// Later calls do nothing, so calling Dispose more than once is allowed.
			if (!disposed)
			{
				// Only an explicit Dispose call reaches this block; during finalization the
				// referenced tables may already have been finalized, so they are left alone.
				if (disposing) 
				{
					// GetType() gives the runtime type, so table fields declared by a derived
					// helper are found. Static fields are included too, so a static table is
					// disposed and set to null for every instance.
					FieldInfo[] fi = this.GetType().GetFields(BindingFlags.Instance |  BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);

					for(int i=0;i< fi.Length;i++)
					{
						// The type must match DataTable exactly, so fields typed as a DataTable
						// subclass, or as DataSet, are not touched.
						if (fi[i].FieldType == typeof(System.Data.DataTable) && fi[i].GetValue(this) != null)
						{
							(( DataTable ) fi[i].GetValue(this)).Dispose();
							// Nulling the field keeps later code on this instance from reaching
							// the disposed table.
							fi[i].SetValue(this, null);
						}
					}
				} // if disposing
				// Set in both modes, so whichever call comes first is the only one that acts.
				disposed = true;
			} // if (!disposed)
		} // dispose

		/// <summary>
		/// Passes false, so the finalizer never reads or disposes table fields.
		/// </summary>
		~DalDispose()
		{
			// Finalizer calls Dispose(false)
			Dispose(false);
		} // ~DalDispose()

        #endregion
    }
}
