// Stand-in for the game's web server (leaderboard and score upload): /save stores a score slot
// uploaded by OnfileControl, /rank answers RankControl with the stored scores of one game mode,
// best first. Scores are kept in a JSON file, so they survive a restart.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace Server
{
    public class Score
    {
        public string name { get; set; }
        public string key { get; set; }
        public int mode { get; set; }
        public int count { get; set; }
        public int impact { get; set; }
        public int power { get; set; }
        public int time { get; set; }
        public string version { get; set; }
    }

    public class ScoreServer : IDisposable
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _file;
        private readonly List<Score> _scores;
        private readonly Thread _thread;

        public ScoreServer(int port, string file)
        {
            _file = file;
            _scores = File.Exists(file) ? JsonSerializer.Deserialize<List<Score>>(File.ReadAllText(file)) : new List<Score>();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                string reply;
                int status = 200;
                NameValueCollection query = HttpUtility.ParseQueryString(context.Request.Url.Query);
                try
                {
                    switch (context.Request.Url.AbsolutePath)
                    {
                        case "/save":
                            reply = Save(query);
                            break;
                        case "/rank":
                            reply = Rank(int.Parse(query["game_mode"]), int.Parse(query["rank_type"]));
                            break;
                        default:
                            status = 404;
                            reply = "{\"code\":404}";
                            break;
                    }
                }
                catch (Exception e) when (e is FormatException || e is ArgumentNullException)
                {
                    status = 400;
                    reply = "{\"code\":400}";
                }
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// One slot of one device is one score: an upload with the same key and mode replaces it.
        /// </summary>
        private string Save(NameValueCollection query)
        {
            Score score = new Score()
            {
                name = query["name"] ?? throw new ArgumentNullException("name"),
                key = query["key"] ?? throw new ArgumentNullException("key"),
                mode = int.Parse(query["mode"]),
                count = int.Parse(query["count"]),
                impact = int.Parse(query["impact"]),
                power = int.Parse(query["power"]),
                time = int.Parse(query["time"]),
                version = query["version"],
            };
            lock (_scores)
            {
                _scores.RemoveAll(s => s.key == score.key && s.mode == score.mode);
                _scores.Add(score);
                File.WriteAllText(_file, JsonSerializer.Serialize(_scores, Json));
            }
            return "{\"code\":0}";
        }

        /// <summary>
        /// The scores of a mode, highest first by count (1), impact (2) or power (3).
        /// </summary>
        private string Rank(int mode, int type)
        {
            Func<Score, int> value = type == 1 ? (s => s.count) : type == 2 ? (s => s.impact) : (Func<Score, int>)(s => s.power);
            List<Dictionary<string, object>> list;
            lock (_scores)
            {
                list = _scores.Where(s => s.mode == mode).OrderByDescending(value).Select(s => new Dictionary<string, object>()
                {
                    { "name", s.name }, { "key", s.key }, { "count", s.count }, { "impact", s.impact }, { "power", s.power },
                }).ToList();
            }
            return JsonSerializer.Serialize(new Dictionary<string, object>() { { "code", 0 }, { "rank_list", list } }, Json);
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    public static class Program
    {
        /// <summary>
        /// Server [port] [file]: port 18080, the one the shipped info names, and scores.json by
        /// default.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
            string file = args.Length > 1 ? args[1] : "scores.json";
            using (new ScoreServer(port, file))
            {
                Console.WriteLine("listening on http://127.0.0.1:" + port + "/, scores in " + Path.GetFullPath(file));
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
