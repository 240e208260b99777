// Stand-in for the MailChimp API v1.3: a small working replacement on localhost for the one call the project makes,
// listSubscribe with XML output. The list's members are kept in memory.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

public class MailChimpApi {
    public string url;
    string apiKey, listId;
    HashSet<string> members = new HashSet<string>();
    HttpListener listener = new HttpListener();

    public MailChimpApi(string apiKey, string listId) {
        this.apiKey = apiKey;
        this.listId = listId;
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        url = "http://localhost:" + ((IPEndPoint)free.LocalEndpoint).Port + "/1.3/";
        free.Stop();
        listener.Prefixes.Add(url);
        listener.Start();
        listener.BeginGetContext(Answer, null);
    }

    void Answer(IAsyncResult result) {
        HttpListenerContext context = listener.EndGetContext(result);
        listener.BeginGetContext(Answer, null);
        byte[] body = Encoding.UTF8.GetBytes(Subscribe(context.Request.QueryString));
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    /// <summary>
    /// Grouping merge vars are ignored here and the address is added at once, whereas the real
    /// listSubscribe files it under the named group and by default first sends a double opt-in
    /// confirmation.
    /// </summary>
    string Subscribe(System.Collections.Specialized.NameValueCollection query) {
        string email = query["email_address"] ?? "";
        lock (members) {
            string error = query["apikey"] != apiKey ? "104 Invalid API key"
                : query["id"] != listId ? "200 No list with that id"
                : !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") ? "502 Invalid email address"
                : !members.Add(email) ? "214 That address is already on the list" : null;
            Console.WriteLine("MailChimp API: " + query["merge_vars[FNAME]"] + " " + query["merge_vars[LNAME]"] + " <" + email + "> " + (error ?? "subscribed"));
            return error == null ? "<MCAPI type=\"boolean\">true</MCAPI>"
                : "<MCAPI type=\"array\"><error>" + error.Substring(4) + "</error><code>" + error.Substring(0, 3) + "</code></MCAPI>";
        }
    }
}
