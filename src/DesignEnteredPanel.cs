/*
 * Shows the screen after a design is entered. Init looks up the mission by id and prints the time
 * left until voting ends. It also shows the caller's house texture, tints the title by mission
 * type and fills in the score and prize rewards. A row of preset texts acts as quick picks for the
 * input field: SelectPreInput highlights one and copies its text into the field, and finishing an
 * edit clears the highlight but keeps what was typed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DesignEnteredPanel : MonoBehaviour
{
    public Image m_TitleBk;
    public Text m_Time;
    public RawImage m_HouseImage;
    public GameObject m_SeriesMission;

    public Text m_Score;
    public Text m_Money;
    public Text m_Diamond;
    public Text m_Stamina;

    public InputField m_Input;
    public Text[] m_PreInputText;
    public GameObject[] m_PreInputSelectMark;

    private void Start()
    {
        m_Input.onEndEdit.AddListener(OnEndEdit);
    }

    private void OnDisable()
    {
        // Only the reference is dropped, so the panel stops holding the texture Init was given;
        // the texture is not destroyed here.
        m_HouseImage.texture = null;
    }

    public void OnEndEdit(string text)
    {
        // An index of -1 matches no preset, so every preset greys out and every mark hides, while
        // the typed text stays.
        SelectPreInput(-1);
    }

    public void SelectPreInput(int index)
    {
        for (int i = 0; i < m_PreInputText.Length; i++)
        {
            if (i == index)
            {
                m_PreInputText[i].color = Color.white;
            }
            else
            {
                m_PreInputText[i].color = new Color32(109, 109, 109, 255);
            }
        }

        // The bounds check lets -1 or any out-of-range index clear the highlight without touching
        // the field text.
        if (index >= 0 && index < m_PreInputText.Length)
        {
            m_Input.text = m_PreInputText[index].text;
        }

        // The marks are indexed in parallel with the texts but looped separately, so the two
        // arrays may differ in length.
        for (int i = 0; i < m_PreInputSelectMark.Length; i++)
        {
            m_PreInputSelectMark[i].SetActive(i == index);
        }
    }

    public void Init(int missionId, Texture houseTexture, float score)
    {
        MissionMeta mission = MissionMeta.Get(missionId);
        if (mission == null)
        {
            return;
        }
        int targetDate = mission.VoteStartDate;
        // VoteStartDate packs year*10000 + month*100 + day, read here as UTC midnight of that day.
        DateTime voteStart = new DateTime(targetDate / 10000, (targetDate / 100) % 100, targetDate % 100, 0, 0, 0, DateTimeKind.Utc);
        // Adding both second counts gives the end of voting. Days and Hours then show whole
        // components of what remains and drop the minutes; both are zero or negative once that
        // moment has passed.
        voteStart = voteStart.AddSeconds(mission.VoteStartTime + mission.VoteEndTime);
        TimeSpan span = voteStart- DateTime.UtcNow;

        m_Time.text = string.Format("Results will be ready in {0} Day, {1} Hours.", span.Days, span.Hours);
        m_HouseImage.texture = houseTexture;

        // Mission types other than these three leave the title colour as it was.
        if (mission.MissionTypeId == (int)CONST.MissionType.Single)
        {
            m_TitleBk.color = new Color32(115, 210, 255, 255);
        }
        else if (mission.MissionTypeId == (int)CONST.MissionType.Series)
        {
            m_TitleBk.color = new Color32(255, 211, 63, 255);

        }
        else if (mission.MissionTypeId == (int)CONST.MissionType.Festival)
        {
            m_TitleBk.color = new Color32(132, 131, 183, 255);
        }

        m_SeriesMission.SetActive(mission.MissionTypeId == (int)CONST.MissionType.Series);

        MissionPrizeMeta prize = MissionPrizeMeta.Get(mission.MissionPrizeId);

        // N0 rounds the float score to a whole number with group separators, so 12345.6 shows as
        // +$12,346 in an en-US culture.
        m_Score.text = string.Format("+${0:N0}", score);
        m_Money.text = string.Format("+{0}", prize.CashNum);
        m_Diamond.text = string.Format("+{0}", prize.DiamondNum);
        m_Stamina.text = string.Format("+{0}", prize.PowerNum);
    }

    public void Share()
    {

    }

    public void Continue()
    {

    }
}
