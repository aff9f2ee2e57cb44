/// <summary>
/// Mission kinds; the values are Mission.txt's MissionTypeId.
/// </summary>
public enum MissionType
{
    MISSION_NONE = 0,
    MISSION_DAILY = 1,
    MISSION_SERIES = 2,
    MISSION_NORMAL = 3,
}
