// Stand-in for the game's web API (the maker's server): a small HTTP server on 127.0.0.1 that reads
// APIManager's form, decodes its fields with the protocol's XOR and answers each Action with XOR
// encoded JSON. The activation check always refuses, the phone card answers unpaid, nothing is
// subscribed; the update messages and the location are what the run was given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

public class WebApiServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly string url;
    public string location = "VN";
    // The update messages, each a text and its link.
    public readonly List<string[]> messages = new List<string[]>();
    // Each request's decoded fields, in the order they came.
    public readonly List<Dictionary<string, string>> requests = new List<Dictionary<string, string>>();

    public WebApiServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        url = "http://127.0.0.1:" + port + "/api/index.php";
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(Serve);
    }

    // The protocol's key: Common's, with the month and year.
    static string Key
    {
        get { return "XOR_KEY_PLACEHOLDER" + DateTime.Today.ToString("MMyyyy"); }
    }

    static byte[] Xor(byte[] data)
    {
        byte[] key = Encoding.UTF8.GetBytes(Key);
        for (int i = 0; i < data.Length; i++)
            data[i] = (byte)(data[i] ^ key[i % key.Length]);
        return data;
    }

    static string Encode(string text)
    {
        return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text)));
    }

    static string Decode(string text)
    {
        return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(text)));
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            string body = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
            Dictionary<string, string> fields = body.Split('&').Where(f => f.Contains("="))
                .ToDictionary(f => WebUtility.UrlDecode(f.Substring(0, f.IndexOf('='))), f => Decode(WebUtility.UrlDecode(f.Substring(f.IndexOf('=') + 1))));
            lock (requests)
                requests.Add(fields);
            string action;
            fields.TryGetValue("Action", out action);
            Debug.Log("Web API: " + action + " " + string.Join(" ", fields.Where(f => f.Key != "Action").Select(f => f.Key + "=" + f.Value)));
            byte[] answer = Encoding.UTF8.GetBytes(Answer(action, context.Request.RemoteEndPoint.Address.ToString()));
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }
    }

    static string Json(params string[] pairs)
    {
        List<string> members = new List<string>();
        for (int i = 0; i < pairs.Length; i += 2)
            members.Add("\"" + pairs[i] + "\":\"" + Encode(pairs[i + 1]) + "\"");
        return "{" + string.Join(",", members) + "}";
    }

    string Answer(string action, string caller)
    {
        switch (action)
        {
            case "ValidateActivationCodeV3":
                // Error 29: the activation code does not exist.
                return Json("Success", "False", "Error", "29", "ApplicationIDActivatedProducts", "");
            case "ValidateCardInformation":
                // Error 17: the card is not activated or does not exist.
                return Json("Success", "False", "Error", "17", "ApplicationIDActivatedProducts", "");
            case "CheckSubscription":
                return Json("Success", "False", "Error", "0", "ApplicationIDActivatedProducts", "");
            case "InAppPurchaseUpdate":
                return Json("Success", "True", "Error", "0");
            case "CheckSystemUpdates":
                return "{\"SystemMessage\":[" + string.Join(",", messages.Select(m => Json("Action", "message", "Message", m[0], "ExternalLink", m[1], "ClearCache", "False"))) + "]}";
            case "DetectLocation":
                return Json("Location", location, "IP", caller);
        }
        return Json("Success", "False", "Error", "0");
    }

    public void Dispose()
    {
        listener.Close();
    }
}
