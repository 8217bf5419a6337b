/*
 * Holds a UI group's name and the two image paths used for its picture and button.
 */
namespace DRAVAVIK
{ 
    // ==================================================
    // 負責界面上的分類定義結構
    // ==================================================
    internal struct sGroup
    {
        public string GroupName;
        public string GroupImage;
        public string GroupButtonImage;
    }
}
