/*
 * Declares the record kept for each item in the list that the Chrome helper scans and edits,
 * pairing names, paths and status with the WPF label, images and ellipse that draw it. It also
 * declares a [Flags] enum of path-lookup bits.
 */
using System;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace DRAVAVIK
{
    // ==================================================
    // 負責製作Load動畫的物件結構
    // ==================================================
    internal struct MoveBall
    {
        public String sName;
        public String sDisplayName;
        /// <summary>
        /// Set to the Program Files chrome.exe path by the Chrome detection when no per-user copy
        /// exists.
        /// </summary>
        public String sWorkPath;
        public String sWorkPathReg;
        public String sType;
        public int iStatus;
        public Label Label_Status;
        public Image Image_Status_BG;
        public Image Image_BG;
        public Ellipse Ellipse_BG;
        public string sSubItemSetupItem;
        public string sWebsiteDownload;
        public string sItemLnkName;
        public bool bItemVisibility;
    }

    #region shortcut
    [Flags]
    public enum SLGP_FLAGS
    {
        SLGP_SHORTPATH = 0x1,
        SLGP_UNCPRIORITY = 0x2,
        SLGP_RAWPATH = 0x4
    }
    #endregion
}
