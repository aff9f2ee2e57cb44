/*
 * Rebuilds the mission map each time the object is enabled. OnEnable calls Init, which refreshes
 * the site labels and vote cells and rebinds the vote button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionMapMgr : MonoBehaviour
{
    // **************************************************

    [SerializeField]
    private MissionMapSiteCtrl SiteCtrl;
    [SerializeField]
    private MissionMapVoteCtrl VoteCtrl;
    [SerializeField]
    private Button VoteBtn;

    // **************************************************

    private void OnEnable()
    {
        Init();
    }

    private void OnDisable()
    {

    }

    // **************************************************

    public void Init()
    {
        SiteCtrl.Init();
        VoteCtrl.Init();
        // Listeners are cleared first because Init runs on every enable and would otherwise stack
        // handlers.
        VoteBtn.onClick.RemoveAllListeners();
        VoteBtn.onClick.AddListener(SkipToVote);
    }

    // **************************************************

    private void SkipToVote()
    {

    }
}
