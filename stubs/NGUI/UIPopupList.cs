// Stand-in for NGUI's UIPopupList, EventDelegate and Localization: only the members the game's
// scripts call. No popup is drawn: setting value is the choice, and it runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback callback) { mCallback = callback; }

    // A callback already in the list is not added twice.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var del = list.Find(d => d.mCallback == callback);
        if (del == null) list.Add(del = new EventDelegate(callback));
        return del;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var del in list.ToArray()) del.mCallback();
    }
}

public class UIPopupList : MonoBehaviour
{
    // The list whose onChange is running.
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            if (value == null) return;
            var old = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = old;
        }
    }
}

// The languages come from the host (NGUI reads them from its Localization table); the choice is
// kept in PlayerPrefs under "Language".
public static class Localization
{
    public static string[] knownLanguages;

    public static string language
    {
        get { return PlayerPrefs.GetString("Language", "English"); }
        set { PlayerPrefs.SetString("Language", value); }
    }
}
