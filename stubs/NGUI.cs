// Stand-in for NGUI's popup list and localization, a Unity UI asset that no registry serves: the members LanguageSelection calls.
using System.Collections.Generic;
using UnityEngine;

// A new selection is sent as functionName to eventReceiver, when one is set.
public class UIPopupList : MonoBehaviour {
    public List<string> items = new List<string>();
    public GameObject eventReceiver;
    public string functionName;
    string mSelection;

    public string selection {
        get { return mSelection; }
        set {
            if (mSelection == value) return;
            mSelection = value;
            if (eventReceiver != null) eventReceiver.SendMessage(functionName, value);
        }
    }
}

public class Localization {
    public static Localization instance;
    public TextAsset[] languages;
    public string currentLanguage;
}
