namespace Useful_Function
{
    class Useful_Class
    {
        /// <summary>
        /// PELRAVELMessageBox cases: (int)2 and (int)3 come from PELRAVELMessageBox(int), 4 from
        /// the sync-finished message of ClassPELRAVELShared.
        /// </summary>
        public enum TM_Operating_State
        {
            SyncEditing = 1,
            SyncFileErr = 2,
            Connect_WebSide = 3,
            SyncFileNoReady = 4
        }
    }
}
