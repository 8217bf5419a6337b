/*
 * Describes one UI element: its group index, name, images and message. Its left, top, width and
 * height are kept as strings rather than numbers.
 */
namespace DRAVAVIK
{ 
    // ==================================================
    // 負責界面上的Element定義結構
    // ==================================================
    internal struct sItem
    {
        public int iGroupID;
        public string ItemName;
        public string ItemImage;
        public string ItemButtonImage;
        public string ItemPositionLeft;
        public string ItemPositionTop;
        public string ItemPositionWidth;
        public string ItemPositionHeight;
        public string ItemMessage;
    }
}
