/*
 * Updates the HUD's text fields and two indicator images in response to calls from gameplay
 * components such as Evasion. Counters are shown as fixed prefixes followed by the number.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasHandler : MonoBehaviour
{
    public GameObject canvas;
    public Image evadeImage;
    public Image tossImage;
    public Text userName;
    public Text hits;
    public Text deaths;
    public Text score;
    public Text lastHitInfo;
    public Text broadcastInfo;

    /// <summary>
    /// Each pair uses the same hue. Alpha 205 marks the action as available and alpha 50 dims it
    /// while unavailable.
    /// </summary>
    private static Color rightControllerHasShurikenColor = new Color32(205, 50, 50, 205);      // red color
    private static Color rightControllerNoShurikenColor = new Color32(205, 50, 50, 50);       // red color with transparency
    private static Color leftControllerCanEvadeColor = new Color32(205, 205, 50, 205);          // yellow color
    private static Color leftControllerEvadeInCdColor = new Color32(205, 205, 50, 50);         // yellow color with transparency

    private static string hitsPrefix = "Hit: ";
    private static string deathsPrefix = "Death: ";
    private static string scorePrefix = "Score: ";

    private static string lastHitInfoPrefixPassive = "You were hit by ";
    private static string lastHitInfoPrefixActive = "You hit ";

    public void HasShuriken()
    {
        tossImage.color = rightControllerHasShurikenColor;
    }

    public void NoShuriken()
    {
        tossImage.color = rightControllerNoShurikenColor;
    }

    public void CanEvade()
    {
        evadeImage.color = leftControllerCanEvadeColor;
    }

    public void EvadeInCd()
    {
        evadeImage.color = leftControllerEvadeInCdColor;
    }

    public void SetUserName(string value)
    {
        userName.text = value;
    }

    public void UpdateScore(int s)
    {
        // String concatenation formats the int, so UpdateScore(12) shows "Score: 12".
        score.text = scorePrefix + s;
    }

    public void UpdateHits(int h)
    {
        hits.text = hitsPrefix + h;
    }

    public void UpdateDeaths(int d)
    {
        deaths.text = deathsPrefix + d;
    }

    public void UpdateStreak(int value)
    {
        // This only writes a log message. No HUD element is touched.
        Debug.Log("update evasions");
    }

    public void UpdateLongestStreak(int value)
    {
        Debug.Log("update longest streak");
    }

    public void UpdateEvasions(int value)
    {
        Debug.Log("update evasions");
    }

    public void UpdateLastHitInfo(string otherName, bool isActive)
    {
        // The flag picks the wording. For example, ("Rival", false) gives "You were hit by Rival"
        // and ("Rival", true) gives "You hit Rival".
        lastHitInfo.text = (isActive ? lastHitInfoPrefixActive : lastHitInfoPrefixPassive) + otherName;
    }

    public void UpdateBroadcastInfo(string value)
    {
        broadcastInfo.text = value;
    }
}
