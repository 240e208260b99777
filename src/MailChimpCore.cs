/*
 * Sends one listSubscribe request per Subscribe call as a GET query string and hands the parsed
 * XML reply to a callback. Subscribe builds the URL from apiUrl or else from the data center, and
 * Send runs as a coroutine on the instance. Send sets isErrored before calling back, so the
 * callback can read it; a failed request yields an empty XmlDocument, and an error element in the
 * reply also counts as failure.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;

/// <summary>
/// Sends sign-ups to the MailChimp API v1.3 (listSubscribe, XML output) and hands the answer to a callback.
/// </summary>
public class MailChimpCore : MonoBehaviour {

    public string apiKey;
    public string listId;
    public string dataCenter;
    public string groupingsName;
    public string groupValue;
    public string apiUrl = string.Empty;
    public bool isErrored = false;

    public delegate void Callback(XmlDocument doc);

    private static MailChimpCore instance;

    public static MailChimpCore Instance() {
        if (instance == null) {
            instance = new GameObject("MailChimpCore").AddComponent<MailChimpCore>();
        }
        return instance;
    }

    /// <summary>
    /// An empty apiUrl means the real API of the data center.
    /// </summary>
    public void Subscribe(string firstName, string lastName, string email, Callback cb) {
        string url = this.apiUrl != string.Empty ? this.apiUrl : "https://" + this.dataCenter + ".api.mailchimp.com/1.3/";
        // Each escaped field must be non-null, because Uri.EscapeDataString throws on null; this
        // includes groupValue once groupingsName is set.
        url += "?method=listSubscribe&output=xml&apikey=" + Uri.EscapeDataString(this.apiKey) +
            "&id=" + Uri.EscapeDataString(this.listId) +
            "&email_address=" + Uri.EscapeDataString(email) +
            "&merge_vars[FNAME]=" + Uri.EscapeDataString(firstName) +
            "&merge_vars[LNAME]=" + Uri.EscapeDataString(lastName);
        if (!string.IsNullOrEmpty(this.groupingsName)) {
            url += "&merge_vars[GROUPINGS][0][name]=" + Uri.EscapeDataString(this.groupingsName) +
                "&merge_vars[GROUPINGS][0][groups]=" + Uri.EscapeDataString(this.groupValue);
        }
        StartCoroutine(this.Send(url, cb));
    }

    private IEnumerator Send(string url, Callback cb) {
        WWW www = new WWW(url);
        yield return www;
        XmlDocument doc = new XmlDocument();
        this.isErrored = !string.IsNullOrEmpty(www.error);
        if (!this.isErrored) {
            doc.LoadXml(www.text);
            this.isErrored = doc.GetElementsByTagName("error").Count > 0;
        }
        cb(doc);
    }
}
