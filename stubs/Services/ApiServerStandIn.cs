/*
 * Stand-in for the game's API server: a small HTTP server on 127.0.0.1 at a free port that
 * answers from what it was sent. A route (the path below the root) starting with "missing" gets
 * 404 and one starting with "fail" gets 500; any other gets 200 with
 * {"error":0,"message":{"method","route","values","authorization"[,"stored"]}}, where values are
 * the query and form fields. A POST stores its values under its route, and a later GET of that
 * route returns them as "stored".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace VellaDor.HTTP.StandIn
{
    public class ApiServerStandIn
    {
        readonly Dictionary<string, JObject> stored = new Dictionary<string, JObject>();
        HttpListener listener;

        /// <summary>"http://127.0.0.1:PORT/" while running.</summary>
        public string Root { get; private set; }

        public string Start()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Root = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(Root);
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
            return Root;
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string route = request.Url.AbsolutePath.TrimStart('/');
            JObject reply;
            int status = 200;
            if (route.StartsWith("missing"))
            {
                status = 404;
                reply = new JObject { { "error", 404 }, { "message", "not found" } };
            }
            else if (route.StartsWith("fail"))
            {
                status = 500;
                reply = new JObject { { "error", 500 }, { "message", "server error" } };
            }
            else
            {
                JObject values = new JObject();
                AddFields(values, request.Url.Query.TrimStart('?'));
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    AddFields(values, reader.ReadToEnd());
                }
                JObject message = new JObject
                {
                    { "method", request.HttpMethod },
                    { "route", route },
                    { "values", values },
                    { "authorization", request.Headers["Authorization"] ?? "" }
                };
                lock (stored)
                {
                    if (request.HttpMethod == "POST")
                    {
                        stored[route] = values;
                    }
                    else if (stored.ContainsKey(route))
                    {
                        message["stored"] = stored[route].DeepClone();
                    }
                }
                reply = new JObject { { "error", 0 }, { "message", message } };
            }
            byte[] body = Encoding.UTF8.GetBytes(reply.ToString(Newtonsoft.Json.Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>Adds the fields of "a=1&amp;b=x%20y" to values; a later field wins.</summary>
        static void AddFields(JObject values, string encoded)
        {
            foreach (string pair in encoded.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                values[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : "";
            }
        }
    }
}
