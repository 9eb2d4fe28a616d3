// Stand-in for the game's highscore web server, which can't be had here. It answers on the port
// given as its argument, for any host, so a run points its HTTP proxy at it and HighscoreData's
// URLs stay as they are:
//   POST ...submit...php?game=G&name=N&score=S   keeps N and S for game G, in memory
//   GET  ...get...php?game=G                     game G's ten best, highest first, as XML
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;

namespace Stubs.HighscoreServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("highscore server on port " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            var scores = new Dictionary<string, List<KeyValuePair<string, long>>>();
            new Thread(() => Serve(listener, scores)) { IsBackground = true }.Start();
            return listener;
        }

        static void Serve(HttpListener listener, Dictionary<string, List<KeyValuePair<string, long>>> scores)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                HttpListenerRequest request = context.Request;
                string game = request.QueryString["game"] ?? "";
                string answer = "";
                long score;
                lock (scores)
                {
                    if (!scores.ContainsKey(game))
                        scores[game] = new List<KeyValuePair<string, long>>();
                    if (request.Url.AbsolutePath.Contains("submit") && long.TryParse(request.QueryString["score"], out score))
                    {
                        scores[game].Add(new KeyValuePair<string, long>(request.QueryString["name"] ?? "", score));
                        answer = "ok";
                    }
                    else if (request.Url.AbsolutePath.Contains("get"))
                    {
                        // One element a line: HighscoreData reads element by element.
                        var xml = new StringBuilder("<highscores>\n");
                        foreach (var entry in scores[game].OrderByDescending(s => s.Value).Take(10))
                            xml.Append("<name>" + SecurityElement.Escape(entry.Key) + "</name>\n<score>" + entry.Value + "</score>\n");
                        answer = xml.Append("</highscores>\n").ToString();
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/xml";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
