/*
 * Pairs an item ID with the path to that item's setup program.
 */
namespace DRAVAVIK
{ 
    // ==================================================
    // 負責InstallShiledItem的定義結構(Setup.exe)
    // ==================================================
    internal struct sSetupItem
    {
        public int iItemID;
        public string SetupItemPath;
    }
}
