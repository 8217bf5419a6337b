/*
 * Ties a per-OS setup program to a sub-item by iSubItemID, with its path plus the silent-install
 * parameters and path.
 */
namespace DRAVAVIK
{ 
    // ==================================================
    // 負責InstallShiledItem的定義結構(Util)
    // ==================================================
    internal struct sSubItemSetupItem
    {
        public int iSubItemID;
        public string SubItemSetupItemOS;
        public string SubItemSetupItemPath;
        public string SubItemSetupItemSilentPara;
        public string SubItemSetupItemSilentPath;
    }
}
