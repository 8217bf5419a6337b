/*
 * Keeps every value of a utility entry as text, keyed by iItemID: name, version, silent
 * parameters, icon, allow and deny lists for VIDDID, MBID and market name, a .NET version and a
 * registry version path.
 */
namespace DRAVAVIK
{ 
    // ==================================================
    // 負責Def_Util_Path.ini中的section定義
    // ==================================================
    internal struct sSubItem
    {
        public int iItemID;
        public string SubItemName;
        public string SubItemVersion;
        public string SubItemSilentPara;
        public string SubItemIcon;
        public string SubItemVIDDID;
        public string SubItemDenyVIDDID;
        public string SubItemMBID;
        public string SubItemDenyMBID;
        public string SubItemMarketName;
        public string SubItemDenyMarketName;
        public string SubItemDotNetVersion;
        public string SubItemPelravelMBTotalOnly;
        public string SubItemRegVerPath;
    }
}
