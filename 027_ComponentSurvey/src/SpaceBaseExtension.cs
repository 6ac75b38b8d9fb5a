namespace Component.Survey
{
    public static class SpaceBaseExtension
    {
        /// <summary>
        /// Spacing in metres; none where no turn is flown.
        /// </summary>
        public static int Size(this SpaceBase space, bool isTurn = true)
        {
            return isTurn ? (int)space : 0;
        }
    }
}
