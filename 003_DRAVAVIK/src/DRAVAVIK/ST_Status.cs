namespace DRAVAVIK
{
    /// <summary>
    /// SlideButton picture states; each gives the "(default)", "(over)", "(down)" or "(disable)" file.
    /// </summary>
    internal enum ST_Status
    {
        ST_Default,
        ST_Over,
        ST_Down,
        ST_Disable
    }
}
