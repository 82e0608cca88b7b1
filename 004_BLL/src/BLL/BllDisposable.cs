/*
 * Releases ADO.NET tables, data sets and lists through helpers that take the variable by ref and
 * set the caller's copy to null. A Dispose pattern then uses reflection to dispose and null any
 * DataTable-typed fields of the object. A flag makes that cleanup run once, and failures are
 * logged through bllBase.WriteLog and rethrown. BllDisposable also forces garbage collection after
 * disposing, while DummyBllDisposable repeats the same helpers as a standalone class without it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;


namespace BLL
{
    /// <summary>
    /// Business Logic Layer Disposable object
    /// 1. Disposable instance can be used to insure
    /// 2. All business logic classes should inherit from this class and override method Dispose(bool disposing)
    /// </summary>
    public class BllDisposable : System.IDisposable
    {
        /// <summary>
        /// Set once the Dispose(bool) body has run, so a repeated Dispose call or the later
        /// finalizer does nothing.
        /// </summary>
        private bool _bIsDisposed = false;

        public BllDisposable()
        {
        }

        /// <summary>
        /// A null table is left alone; otherwise, setting the ref parameter to null at the end also
        /// clears the caller's variable.
        /// </summary>
        public void DisposeDataTable(ref DataTable oDataTable)
        {
            if (oDataTable != null)
            {
                // The key and relations are dropped before Columns.Clear, since columns still tied
                // to them can't be removed.
                if (oDataTable.PrimaryKey.Length > 0) oDataTable.PrimaryKey = null;
                if (oDataTable.ParentRelations.Count > 0) oDataTable.ParentRelations.Clear();
                if (oDataTable.ChildRelations.Count > 0) oDataTable.ChildRelations.Clear();
                oDataTable.Columns.Clear();
                oDataTable.Rows.Clear();
                oDataTable.Dispose();
                oDataTable = null;
            }
        }

        public void DisposeDataSet(ref DataSet oDataSet)
        {
            if (oDataSet != null)
            {
                // Line added in order to fix out of memory exceptions during mass orders multi page mailing
                if (oDataSet.Relations.Count > 0)
                {
                    //disable constraints before Relational cleanup...
                    for (int i = oDataSet.Tables.Count - 1; i >= 0; i--)
                    {
                        DataTable dt = oDataSet.Tables[i];
                        // Walks each constraint list from the end so a removal does not shift
                        // indices still to be visited; CanRemove skips constraints others depend
                        // on, such as a unique key a foreign key still uses.
                        for (int j = dt.Constraints.Count - 1; j >= 0; j--)
                            if (dt.Constraints.CanRemove(dt.Constraints[j]))
                                dt.Constraints.Remove(dt.Constraints[j]);
                    }

                    for (int i = 0; i < oDataSet.Relations.Count; i++)
                    {
                        oDataSet.Relations.Remove(oDataSet.Relations[i]);
                    }
                    oDataSet.Relations.Clear();
                }

                oDataSet.Tables.Clear();
                oDataSet.Clear();
                oDataSet.Dispose();
                oDataSet = null;
            }
        }

        /// <summary>
        /// A null list is allowed, and in either case the caller's variable ends up null.
        /// </summary>
        public void DisposeGenericList<T>(ref List<T> list)
        {
            if (list != null) list.Clear();
            list = null;
        }

        /// <summary>
        /// A text's whole number read in the given base (as parseInt reads it), as text; a blank
        /// or non-numeric text gives the empty string.
        /// </summary>
        public string StringToNumeric(string vText, int vBase)
        {
            long lnValue;
            try
            {
                // A null text is read as empty. Convert.ToInt64 accepts only bases 2, 8, 10 and
                // 16, so any other base, an overflow or a bad digit throws and is caught. Example:
                // " ff " in base 16 trims to "ff" and gives "255".
                lnValue = Convert.ToInt64((vText ?? string.Empty).Trim(), vBase);
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return lnValue.ToString();
        }

        /// <summary>
        /// Runs the cleanup, then forces two collections, the second reclaiming objects whose
        /// finalizers ran after the first. It then suppresses the finalizer because cleanup is
        /// already done.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Following code was added in order to fix a memory leak problem
            // please note that you need to rewrite child Dispose method inorder to invoke internal .dispose method
            GC.Collect();
            GC.Collect();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false, as from the finalizer, only the flag is set, because other managed
        /// objects may already have been finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                if (!_bIsDisposed)
                {
                    if (disposing)
                    {
                        // Fields are read from the runtime type, so fields declared on the derived
                        // class are found, but private fields of base classes are not; only fields
                        // declared exactly as DataTable are disposed and then nulled.
                        var fieldinfos = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static);

                        foreach (FieldInfo fi in fieldinfos)
                        {
                            if (fi.FieldType == typeof(System.Data.DataTable) && fi.GetValue(this) != null)
                            {
                                var method = fi.FieldType.GetMethod("Dispose");
                                var result = method.Invoke(fi.GetValue(this), null);

                                fi.SetValue(this, null);
                            }
                        }
                    }

                    // DataTable type should be doen in the derived class

                    _bIsDisposed = true;
                }
            }
            catch (Exception ex)
            {
                // The log title is made unique with a new GUID and carries the message and stack
                // trace before the exception is rethrown.
                bllBase.WriteLog(string.Format("BLLException-" + Guid.NewGuid().ToString()), ex.Message + "\r" + ex.StackTrace, "BllDisposable", true, true);
                throw ex;
            }
        }

        /// <summary>
        /// Has work to do only when Dispose was never called, since BllDisposable's Dispose
        /// suppresses finalization.
        /// </summary>
        ~BllDisposable()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// Same helpers and cleanup as BllDisposable but not derived from it. Its Dispose neither
    /// forces collection nor suppresses finalization, so the finalizer still runs later and finds
    /// the flag already set.
    /// </summary>
    public class DummyBllDisposable : System.IDisposable
    {
        private bool _bIsDisposed = false;

        public DummyBllDisposable()
        {
        }

        public void DisposeDataTable(ref DataTable oDataTable)
        {
            if (oDataTable != null)
            {
                if (oDataTable.PrimaryKey.Length > 0) oDataTable.PrimaryKey = null;
                if (oDataTable.ParentRelations.Count > 0) oDataTable.ParentRelations.Clear();
                if (oDataTable.ChildRelations.Count > 0) oDataTable.ChildRelations.Clear();
                oDataTable.Columns.Clear();
                oDataTable.Rows.Clear();
                oDataTable.Dispose();
                oDataTable = null;
            }
        }

        public void DisposeDataSet(ref DataSet oDataSet)
        {
            if (oDataSet != null)
            {
                // Line added in order to fix out of memory exceptions during mass orders multi page mailing
                if (oDataSet.Relations.Count > 0)
                {
                    //disable constraints before Relational cleanup...
                    for (int i = oDataSet.Tables.Count - 1; i >= 0; i--)
                    {
                        DataTable dt = oDataSet.Tables[i];
                        for (int j = dt.Constraints.Count - 1; j >= 0; j--)
                            if (dt.Constraints.CanRemove(dt.Constraints[j]))
                                dt.Constraints.Remove(dt.Constraints[j]);
                    }

                    for (int i = 0; i < oDataSet.Relations.Count; i++)
                    {
                        oDataSet.Relations.Remove(oDataSet.Relations[i]);
                    }
                    oDataSet.Relations.Clear();
                }

                oDataSet.Tables.Clear();
                oDataSet.Clear();
                oDataSet.Dispose();
                oDataSet = null;
            }
        }

        public void DisposeGenericList<T>(ref List<T> list)
        {
            if (list != null) list.Clear();
            list = null;
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            try
            {
                if (!_bIsDisposed)
                {
                    if (disposing)
                    {
                        var fieldinfos = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static);

                        foreach (FieldInfo fi in fieldinfos)
                        {
                            if (fi.FieldType == typeof(System.Data.DataTable) && fi.GetValue(this) != null)
                            {
                                var method = fi.FieldType.GetMethod("Dispose");
                                var result = method.Invoke(fi.GetValue(this), null);

                                fi.SetValue(this, null);
                            }
                        }
                    }

                    // DataTable type should be doen in the derived class

                    _bIsDisposed = true;
                }
            }
            catch (Exception ex)
            {
                bllBase.WriteLog(string.Format("BLLException-" + Guid.NewGuid().ToString()), ex.Message + "\r" + ex.StackTrace, "BllDisposable", true, true);
                throw ex;
            }
        }

        ~DummyBllDisposable()
        {
            Dispose(false);
        }
    }
}
