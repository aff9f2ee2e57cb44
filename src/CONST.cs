public class CONST
{
    /// <summary>
    /// The mission type ids under the names the design panels use.
    /// </summary>
    public enum MissionType
    {
        Single = global::MissionType.MISSION_DAILY,
        Series = global::MissionType.MISSION_SERIES,
        Festival = global::MissionType.MISSION_NORMAL,
    }
}
