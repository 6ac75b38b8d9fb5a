namespace Component.UAV
{
    /// <summary>
    /// Marks the map shows besides the mission: the orbits, the point of interest and the two
    /// tether ends (999 while unknown).
    /// </summary>
    public class MiscState
    {
        public AroundState AsynAround { get; } = new AroundState();

        public AroundState GotoAround { get; } = new AroundState();

        public PoiState GotoPoi { get; } = new PoiState();

        public FlyLinkState Flylink { get; } = new FlyLinkState();
    }
}
