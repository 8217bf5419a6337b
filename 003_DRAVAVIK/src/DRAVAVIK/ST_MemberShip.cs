namespace DRAVAVIK
{
    /// <summary>
    /// SlideButton button numbers, the first argument of SetButtonStatus.
    /// </summary>
    internal enum ST_MemberShip
    {
        ST_Close = 0,
        ST_Setting = 1,
        ST_ShareDisk = 2,
        ST_BtofP = 3,
        ST_BtofP_Back = 4,
        ST_Remote = 5
    }
}
