namespace EltaNix
{
    public delegate void CanceledEventHandler(object sender, CanceledEventArgs e);

    /// <summary>
    /// Raised by MyTableView before the focused row moves; setting Cancel keeps the old row.
    /// </summary>
    public class CanceledEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// oldRowHandle is accepted but not stored; only the target handle is exposed.
        /// </summary>
        public CanceledEventArgs(int oldRowHandle, int newRowHandle)
        {
            NewRowHandle = newRowHandle;
        }

        /// <summary>
        /// Cancel starts false, so the focus moves unless a handler sets it.
        /// </summary>
        public int NewRowHandle { get; private set; }
    }
}
