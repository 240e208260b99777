/*
 * Draws an immediate-mode sign-up form for first name, last name and email, keeping the typed text
 * in the options table keyed by field name. On Sign Up the entries are validated, then copied with
 * the configured settings onto the MailChimpCore instance and submitted. The response callback
 * picks an alert from the error code or, on success, shows an alert and then loads a level. The
 * Alert coroutines share alertMessage, isShowingAlert and isDrawn with OnGUI, hiding the form
 * while a notice shows and restoring it after three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class MailChimpUI : MonoBehaviour {

    public string apiKey;
    public string listId;
    public string dataCenter;
    public string loadLevelOnSuccess = string.Empty;
    public string groupingsName;
    public string groupValue;
    public string formTitle = "Register to Receive Updates";
    public bool isDrawn = false;
    public bool isShowingAlert = false;

    public delegate void Callback();

    private Hashtable options = new Hashtable();
    private string alertMessage = string.Empty;

    void OnGUI () {

        // Recreated here so that Field and Validate never work on a null table.
        if (this.options == null) {
            this.options = new Hashtable();
        }

        if (this.isDrawn) {
            // The form fills the middle half of the screen width, starting a quarter of the way
            // down; on an 800x600 screen the area is at (200,150) and sized 400x150.
            GUILayout.BeginArea(
					new Rect(
						Screen.width * 0.25f,
						Screen.height * 0.25f,
						Screen.width * 0.5f,
						Screen.height * 0.25f
						)
			);
            
            GUILayout.BeginVertical("box");
            GUILayout.Box(this.formTitle);
            this.Field("First Name", "FNAME");
            GUILayout.FlexibleSpace();
            this.Field("Last Name", "LNAME");
            GUILayout.FlexibleSpace();
            this.Field("Email", "email_address");
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();

            if (GUILayout.Button("Sign Up!")) {
                // submit the sign up!
                if (this.Validate()) {
                    // The callback's own Alert replaces this notice, whose timer then leaves it be.
                    StartCoroutine(this.Alert("Sit Tight"));
                    MailChimpCore mc = MailChimpCore.Instance();                    
                    mc.apiKey = this.apiKey;
                    mc.listId = this.listId;
                    mc.dataCenter = this.dataCenter;
                    mc.groupValue = this.groupValue;
                    mc.groupingsName = this.groupingsName;
                    // Validate has already checked that all three keys exist, so these lookups
                    // have entries to read.
                    mc.Subscribe(this.options["FNAME"].ToString(), this.options["LNAME"].ToString(), this.options["email_address"].ToString(),
                        delegate (XmlDocument doc) {
                            // On error, the text of the first code element is parsed as an
                            // integer. A value of 214 gets the already-registered message; any
                            // other value, including 0 when no code element exists, gets the
                            // generic failure message.
                            if (mc.isErrored) {                                
                                XmlNodeList nodes = doc.GetElementsByTagName("code");
                                int error = 0;
                                if (nodes.Count > 0) {
                                    error = int.Parse(nodes[0].InnerText);
                                }
                                switch (error) {
                                    case 214:
                                        StartCoroutine(Alert("According to our records, you're already registered. Also, You Rock!"));
                                        break;
                                    default:
                                        StartCoroutine(Alert("There was a problem with your submission, try again later."));
                                        break;
                                }
                            }
                            else {                                
                                // The form is hidden before the success alert. The alert's
                                // callback runs only if its three seconds pass without the notice
                                // being replaced, and then it loads loadLevelOnSuccess when that
                                // is not empty.
                                isDrawn = false;
                                StartCoroutine(Alert("You are awesome (and good looking.) We'll be in touch.",
                                    delegate {
                                        if (loadLevelOnSuccess != string.Empty) {
                                            Application.LoadLevel(loadLevelOnSuccess);
                                        }
                                        else {
                                            isDrawn = false;
                                        }
                                    }));                                
                            }
                        });
                }
                else {
                    StartCoroutine(this.Alert("There seems to be a problem with some of the values you entered, did you fill out the whole form?"));
                }
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }

        // The alert box is drawn separately from the form, at 30% across and 20% down, and sized
        // 40% by 20% of the screen.
        if (this.isShowingAlert) {
            GUILayout.BeginArea(
					new Rect(
						Screen.width * 0.3f,
						Screen.height * 0.2f,
						Screen.width * 0.4f,
						Screen.height * 0.2f
						)
			);
            GUILayout.BeginVertical("box");
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(this.alertMessage);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
    }

    private bool Validate() {
        bool isValid = false;
        if (this.options.Contains("email_address") &&
            this.options.Contains("FNAME") &&
            this.options.Contains("LNAME") &&
            this.options["email_address"].ToString().IndexOf("@") > 0 &&
            this.options["FNAME"].ToString() != string.Empty &&
            this.options["LNAME"].ToString() != string.Empty) {
            isValid = true;
        }
        return isValid;
    }

    private void Field(string label, string name) {
        GUILayout.BeginHorizontal();
        GUILayout.Label(label,GUILayout.Width(Screen.width*0.2f));
        // A missing entry is seeded with an empty string so that TextField has text to show. The
        // returned text is stored back each frame, which is how typing persists between OnGUI
        // passes.
        if(!this.options.Contains(name)){
            this.options[name]=string.Empty;
        }
        this.options[name] = GUILayout.TextField(this.options[name].ToString());
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Hides the form for three seconds, then, unless a later notice replaced it, shows it again before running cb.
    /// </summary>
    private IEnumerator Alert(string message, Callback cb=null) {
        this.alertMessage = message;
        this.isShowingAlert = true;
        this.isDrawn = false;
        yield return new WaitForSeconds(3.0f);
        // The check compares text only, so a later alert with identical text does not stop this
        // one, which then closes the notice after its own three seconds.
        if (this.alertMessage != message) yield break;
        this.isShowingAlert = false;
        this.isDrawn = true;
        this.alertMessage = string.Empty;
        if (cb!=null){
            cb();
        }
    }
}
