// Stands in for the game's own server: the rcp2/ routes that src/API/Manager.cs calls, over HTTP
// on 127.0.0.1. Users and votes are kept in memory; the configuration and the surveys come from
// data.json beside the program. Every reply is {status, code, description, data}, status 1 on success.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
    public class Server
    {
        class User
        {
            public int Id;
            public Dictionary<string, string> Fields = new();
            public Dictionary<int, int> Votes = new(); // survey id -> choice id
            public DateTime LastSave;
        }

        static readonly string[] PlatformIds = { "google_play_id", "apple_game_center_id", "facebook_id" };
        static readonly string[] UserFields = { "facebook_id", "apple_game_center_id", "google_play_id", "adi", "mail", "data_oyun" };
        readonly HttpListener listener = new();
        readonly JsonObject data;
        readonly List<User> users = new();

        public Server(string dataFile = null)
        {
            data = JsonNode.Parse(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
        }

        public void Start(int port)
        {
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext c;
                    try { c = await listener.GetContextAsync(); } catch { return; }
                    _ = Task.Run(() => Answer(c));
                }
            });
        }

        public void Stop() => listener.Close();

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        void Answer(HttpListenerContext c)
        {
            JsonObject reply;
            try
            {
                var f = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd());
                lock (users) reply = (c.Request.HttpMethod, c.Request.Url.AbsolutePath) switch
                {
                    ("GET", "/rcp2/get_server_configuration") => Reply(1, "ok", data["configuration"].DeepClone()),
                    ("POST", "/rcp2/get_this_user") => GetUser(f),
                    ("POST", "/rcp2/set_this_user") => SetUser(f),
                    ("GET", "/rcp2/get_all_surveys") => Reply(1, "ok", Surveys()),
                    ("POST", "/rcp2/set_user_survey_vote") => Vote(f),
                    _ => null,
                };
                c.Response.StatusCode = reply == null ? 404 : 200;
            }
            catch (Exception e)
            {
                reply = Reply(0, e.Message, null);
                c.Response.StatusCode = 500;
            }
            // A reply that cannot go out (the client has gone) is dropped.
            try
            {
                c.Response.ContentType = "application/json";
                c.Response.OutputStream.Write(Encoding.UTF8.GetBytes((reply ?? Reply(0, "no_route", null)).ToJsonString()));
                c.Response.Close();
            }
            catch (Exception)
            {
                c.Response.Abort();
            }
        }

        static JsonObject Reply(int status, string description, JsonNode data) => new()
        {
            ["status"] = status, ["code"] = status == 1 ? 200 : 400, ["description"] = description, ["data"] = data ?? new JsonObject()
        };

        /// <summary>
        /// By kisi_id when given; else on any non-empty platform id; with none, on cihaz_id.
        /// </summary>
        User Find(NameValueCollection f)
        {
            if (int.TryParse(f["kisi_id"], out int id)) return users.Find(u => u.Id == id);
            var keys = PlatformIds.Where(k => !string.IsNullOrEmpty(f[k])).DefaultIfEmpty("cihaz_id").ToList();
            return users.Find(u => keys.Any(k => !string.IsNullOrEmpty(f[k]) && u.Fields.GetValueOrDefault(k) == f[k]));
        }

        JsonObject GetUser(NameValueCollection f)
        {
            var u = Find(f);
            if (u == null) return Reply(0, "no_user", null);
            var d = new JsonObject { ["id"] = u.Id.ToString() };
            foreach (var k in UserFields) d[k] = u.Fields.GetValueOrDefault(k, "");
            d["anketler"] = new JsonArray(u.Votes.Select(v => (JsonNode)new JsonObject { ["id"] = v.Key, ["secenek_id"] = v.Value }).ToArray());
            d["tarih_son_giris"] = u.LastSave.ToString("yyyy-MM-dd HH:mm:ss");
            d["versiyon"] = int.TryParse(u.Fields.GetValueOrDefault("versiyon"), out int v) ? v : 0;
            return Reply(1, "ok", d);
        }

        JsonObject SetUser(NameValueCollection f)
        {
            var u = Find(f);
            bool created = u == null;
            if (created) users.Add(u = new User { Id = users.Count + 1 });
            foreach (string k in f.AllKeys)
                if (k != null && !string.IsNullOrEmpty(f[k])) u.Fields[k] = f[k];
            u.LastSave = DateTime.Now;
            return Reply(1, created ? "yeni_kisi_id" : "kisi_guncellendi", new JsonObject { ["kisi_id"] = u.Id.ToString() });
        }

        JsonArray Surveys()
        {
            var list = new JsonArray();
            foreach (var s in data["surveys"].AsArray())
            {
                int id = (int)s["id"];
                var votes = users.Where(u => u.Votes.ContainsKey(id)).Select(u => u.Votes[id]).ToList();
                var choices = new JsonArray();
                foreach (var ch in s["secenekler"].AsArray())
                    choices.Add(new JsonObject
                    {
                        ["id"] = (int)ch["id"], ["anket_id"] = id, ["adi"] = (string)ch["adi"],
                        ["yuzde"] = votes.Count == 0 ? 0 : 100.0 * votes.Count(v => v == (int)ch["id"]) / votes.Count
                    });
                list.Add(new JsonObject { ["id"] = id, ["adi"] = (string)s["adi"], ["secenekler"] = choices });
            }
            return list;
        }

        /// <summary>
        /// One vote per user and survey; the choice must belong to the survey.
        /// </summary>
        JsonObject Vote(NameValueCollection f)
        {
            var u = Find(f);
            if (u == null) return Reply(0, "no_user", null);
            int.TryParse(f["anket_id"], out int survey);
            int.TryParse(f["secenek_id"], out int choice);
            var s = data["surveys"].AsArray().FirstOrDefault(x => (int)x["id"] == survey);
            if (s == null || !s["secenekler"].AsArray().Any(x => (int)x["id"] == choice)) return Reply(0, "no_choice", null);
            if (u.Votes.ContainsKey(survey)) return Reply(0, "already_voted", null);
            u.Votes[survey] = choice;
            return Reply(1, "ok", new JsonObject { ["anket_id"] = survey, ["secenek_id"] = choice });
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : Server.FreePort();
            new Server().Start(port);
            Console.WriteLine($"Game server stand-in on http://127.0.0.1:{port}/rcp2/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
