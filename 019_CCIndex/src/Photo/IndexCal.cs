namespace CCIndex
{
    /// <summary>
    /// Photo numbering. New names count down from 20000 (PagePhoto.PhotoNewSno), so a photo number
    /// n stands GetVal(n) = 20000 - n steps from the top; within a folder a photo is the first
    /// (Index 0) or second (1) of pair SmallIndex.
    /// </summary>
    public static class IndexCal
    {
        public const int Max = 20000;

        public static int GetVal(int number)
        {
            return Max - number;
        }

        /// <summary>
        /// The photo's position in its folder: by pairs when defaultPhotoType is 0, else its own
        /// position.
        /// </summary>
        public static int CreateNewIndex(string type, int index, int smallIndex, int thisIndex, int defaultPhotoType)
        {
            return defaultPhotoType == 0 ? GetNVal(index, thisIndex, smallIndex) : thisIndex;
        }

        public static int GetNVal(int index, int thisIndex, int smallIndex)
        {
            return smallIndex * 2 + index;
        }

        /// <summary>
        /// The exposure a position belongs to, the same for every camera of the set: the pair when
        /// defaultPhotoType is 0, else the position.
        /// </summary>
        public static int GetNIndex(int nVal, int nowCameraPdChoose, int defaultPhotoType)
        {
            return defaultPhotoType == 0 ? nVal / 2 : nVal;
        }
    }
}
