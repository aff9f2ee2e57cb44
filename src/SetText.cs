/*
 * Fills the Text on this object with the string for TextNumber when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetText : MonoBehaviour
{
    public int TextNumber;
    private void Start()
    {
        Text myText = GetComponent<Text>();
        myText.text = TextContentMeta.GetText(TextNumber);
    }
}
