// The start, doing the host's part: builds the scene, starts the MailChimp API stand-in, reads a player's actions a line each.
using System;
using System.Threading;
using UnityEngine;

class Program {
    static void Main () {
        // Points the shared core at the local MailChimpApi server, so Subscribe takes its
        // non-empty apiUrl branch and requests stay on this machine; that server gets the same key
        // and list id as the form below.
        MailChimpCore.Instance().apiUrl = new MailChimpApi("0123abcd-us1", "a1b2c3").url;
        MailChimpUI form = new GameObject("SignUpForm").AddComponent<MailChimpUI>();
        form.apiKey = "0123abcd-us1";
        form.listId = "a1b2c3";
        form.dataCenter = "us1";
        form.loadLevelOnSuccess = "Page1";
        form.isDrawn = true;

        // The tests expect the popup to list just English, Deutsch and Français, in this order,
        // with the null entry left out.
        Localization.instance = new Localization { languages = new[] { new TextAsset { name = "English" }, null, new TextAsset { name = "Deutsch" }, new TextAsset { name = "Français" } } };
        Localization.instance.currentLanguage = "English";
        UIPopupList popup = new GameObject("LanguagePopup").AddComponent<UIPopupList>();
        popup.gameObject.AddComponent<LanguageSelection>();

        GameObject page = new GameObject("Page1");
        Animator panel = new GameObject("Panel").AddComponent<Animator>();
        panel.gameObject.AddComponent<PageTurnAnimation>();
        DragObjectManager drag = page.AddComponent<DragObjectManager>();
        // Each piece starts five units left of its spot (0 against 5, 1 against 6), far past
        // snapDistance, so SceneComplete stays false until both pieces are dragged.
        drag.dragObjects = new[] { At("sun", 0), At("tree", 1) };
        drag.dropSpots = new[] { At("sunSpot", 5), At("treeSpot", 6) };
        nextLevelScript next = page.AddComponent<nextLevelScript>();
        next.thisLevelRoot = page;
        next.thisPanelToAnimate = panel.gameObject;
        next.thisDragManager = drag;
        GameObject audio = new GameObject("AudioManager");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioManager>().pageClips = new[] { new AudioClip { name = "page1" }, new AudioClip { name = "page2" } };

        // Starting from an empty line runs one pass of two frames before any input, which prints
        // the start screen; the loop ends when ReadLine returns null at the end of input.
        for (string line = ""; line != null; line = Console.ReadLine()) {
            if (line != "") Console.WriteLine("> " + line);
            // A drag line moves the piece only if its spot exists; "Email=a@" sets typed["Email"]
            // to "a@", the text for the field drawn after that label; any other non-empty line
            // clicks the button with that text.
            if (line.StartsWith("wait ")) Frames(float.Parse(line.Substring(5)));
            else if (line.StartsWith("language ") && popup.items.Contains(line.Substring(9))) popup.selection = line.Substring(9);
            else if (line.StartsWith("drag ") && GameObject.Find(line.Substring(5) + "Spot") != null)
                GameObject.Find(line.Substring(5)).transform.position = GameObject.Find(line.Substring(5) + "Spot").transform.position;
            else if (line == "next") GameObject.Find("Page1")?.SendMessage("OnClick");
            else if (line.Contains("=")) GUILayout.typed[line.Split('=')[0]] = line.Substring(line.IndexOf('=') + 1);
            else if (line != "") GUILayout.clicked = line;
            // Input is cleared at the end of each frame, so the first frame's OnGUI consumes it
            // and the second frame draws the result that the screen line shows.
            Engine.Frame();
            Engine.Frame();
            Console.WriteLine("screen: " + string.Join(" | ", GUILayout.drawn) + "\npopup: " + string.Join(", ", popup.items) + " [" + popup.selection
                + "], language " + Localization.instance.currentLanguage + "\npage: " + (GameObject.Find("Page1") == null ? "Page1 destroyed" : "Page1 at z "
                + page.transform.position.z) + ", level " + LevelManager.GetLevelIndex() + ", Forward " + panel.GetBool("Forward"));
        }
    }

    static GameObject At (string name, float x) {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, 0, 0);
        return o;
    }

    static void Frames (float seconds) {
        for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(10)) Engine.Frame();
    }
}

// Stands in for the page-turn animation's controller: a second after "Forward" is set, it plays "DoneState2".
class PageTurnAnimation : MonoBehaviour {
    DateTime? forward;

    void Update () {
        Animator animator = GetComponent<Animator>();
        if (animator.GetBool("Forward") && forward == null) forward = DateTime.Now;
        // While forward is null, the lifted subtraction gives null and the comparison is false, so
        // nothing plays before Forward is set.
        if (DateTime.Now - forward > TimeSpan.FromSeconds(1)) animator.Play("DoneState2");
    }
}
