/*
 * Shows a stored game counter once at start, read from PlayerPrefs under the key in tag, or 0 if
 * that key is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamesStatsDisplay : MonoBehaviour
{
    Text txt;
    public string tag;
    public string prefixText;
    // Use this for initialization
    void Start()
    {
        txt = GetComponent<Text>();
        int value = PlayerPrefs.GetInt(tag);
        txt.text = prefixText + " " + value.ToString();
    }

    void Update()
    {
    }
}
