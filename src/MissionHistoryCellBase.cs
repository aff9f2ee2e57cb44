/*
 * Base for mission history cells: it fills the name, brief, room type and site labels from a
 * mission row and checks whether the player has a work for a mission.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionHistoryCellBase : MonoBehaviour {
	[SerializeField]
	protected string BaseUrl;
	[SerializeField]
	protected Text Name;
	[SerializeField]
	protected Text Info;
	[SerializeField]
	protected Text RoomType;
	[SerializeField]
	protected Text Site;

	protected void BaseInit(MissionMeta Mission)
	{
		// Name and Info need their ids to exist in MissionContentMeta, because Get returns null
		// for a missing id; the two lines below fall back to an empty string instead.
		Name.text = MissionContentMeta.Get(Mission.MissionNameId).TextContent;
		Info.text = MissionContentMeta.Get(Mission.MissionBriefId).TextContent;
		RoomType.text =TextContentMeta.GetText(Mission.SceneTypeId);
		Site.text = TextContentMeta.GetText(Mission.MissionLocationId);
	}

	protected bool IsMissionFinish(int MissionId)
	{
		// Returns true on the first work whose missionId matches; an empty list gives false.
		foreach (var item in PlayerData.Instance.GetWorksAll())
		{
			if (item.missionId == MissionId)
				return true;
		}
		return false;
	}
}
