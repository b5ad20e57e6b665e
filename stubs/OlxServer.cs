/*
 * Stand-in for the OLX site, which can't be had here: it answers the plug-in's search and user
 * calls on 127.0.0.1 from a JSON list of ads, each with id, title, url, user_id and user.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Obsalin.Stubs;

/// <summary>A small OLX site on this machine.</summary>
public class OlxServer
{
    /// <summary>The address that OLX_URL is pointed at.</summary>
    public readonly string Url;

    readonly JArray ads;
    readonly HttpListener listener = new HttpListener();

    /// <summary>Starts serving ads.json, beside the program, on a free port.</summary>
    public OlxServer()
    {
        ads = JArray.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ads.json")));
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    /// <summary>Answers a search with two ads a page, by title, or a user.</summary>
    void Serve()
    {
        while (true)
        {
            var context = listener.GetContext();
            var query = context.Request.QueryString;
            var path = context.Request.Url.AbsolutePath;
            try
            {
                JToken data;
                if (path.StartsWith("/api/users/"))
                    data = ads.First(ad => (string)ad["user_id"] == path.Substring(11))["user"];
                else if (path == "/api/relevance/v4/search")
                    data = new JArray(ads.Where(ad => ((string)ad["title"]).IndexOf(query["query"], StringComparison.OrdinalIgnoreCase) >= 0)
                        .Skip(int.Parse(query["page"]) * 2 - 2).Take(2)
                        .Select(ad => new JObject(((JObject)ad).Properties().Where(field => field.Name != "user"))));
                else
                    throw new ArgumentException(path);
                var body = Encoding.UTF8.GetBytes(new JObject { ["data"] = data }.ToString());
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            catch
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }
}
