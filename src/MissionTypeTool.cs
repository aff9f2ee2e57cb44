/*
 * Maps a mission type to the color and the English label used to mark it in the UI. Any other
 * value gets opaque white or an empty string, plus a log line.
 */
using UnityEngine;

public class MissionTypeTool
{
    public static Color GetColor(MissionType MyType)
    {
        Color Color;

        switch (MyType)
        {
            case MissionType.MISSION_DAILY:
                // Channels are 0 to 255 values divided by 255 into Unity's 0 to 1 range. Alpha is
                // 1 in every case.
                Color = new Color(115f / 255, 210f / 255, 255f / 255, 255f / 255);
                break;

            case MissionType.MISSION_NORMAL:
                Color = new Color(132f / 255, 131f / 255, 183f / 255, 255f / 255);
                break;

            case MissionType.MISSION_SERIES:
                Color = new Color(255f / 255, 211f / 255, 63f / 255, 255f / 255);
                break;

            default:
                // PopupTopDesignMgr reaches this branch by passing MISSION_NONE for unknown type
                // ids.
                Color = new Color(255f / 255, 255f / 255, 255f / 255, 255f / 255);
                Debug.Log("MissionTypeId Error!!!");
                break;
        }
        return Color;
    }

    public static string GetText(MissionType MyType)
    {
        string Text;

        switch (MyType)
        {
            case MissionType.MISSION_DAILY:
                Text = "DAILY";
                break;

            case MissionType.MISSION_NORMAL:
                Text = "NORMAL";
                break;

            case MissionType.MISSION_SERIES:
                Text = "SERIES";
                break;

            default:
                Text = string.Empty;
                Debug.Log("MissionTypeId Error!!!");
                break;
        }
        return Text;
    }
}
