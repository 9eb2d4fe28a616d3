/*
 * Exchanges highscores with a remote service over HTTP using WebClient. get_highscores starts an
 * asynchronous GET for one game and raises gettingHighscores, which callers poll. The completion
 * handler copies up to ten name and score elements from the XML reply into Names and Score, then
 * lowers the flag. send_data posts a name and score for a game and raises sending until the upload
 * completes.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml;

namespace LanneRio.ExtraScreens.highscores
{
    public class HighscoreData
    {
        public Boolean sending = false;
        public Boolean gettingHighscores = false;
        /// <summary>
        /// Names[i] pairs with Score[i] by order of appearance, because each array has its own
        /// counter. Slots not filled by a reply keep their old values.
        /// </summary>
        public string[] Names = new string[10];
        public string[] Score = new string[10];

        public HighscoreData()
        {
        }
        public void get_highscores(short Game)
        {
            string sURL = "http://www.games-host.example/games/silverlightgamesget79865.php?game=" + Game;
            Uri uri = new Uri(sURL);
            WebClient client = new WebClient();
            client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
            client.DownloadStringAsync(uri);
            gettingHighscores = true;
        }
        void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                StringReader _stringReader = new StringReader(e.Result);
                XmlReader _xmlReader = XmlReader.Create(_stringReader);
                int nameCount = 0;
                int scoreCount = 0;
                // ReadInnerXml leaves the reader on the node after the element, which may be the
                // next element, so the loop reads on only when nothing has moved it.
                bool moved = false;
                // Only elements named name or score are read, and every other node is skipped.
                // Past ten of either, counting goes on but nothing more is stored.
                while (moved || _xmlReader.Read())
                {
                    moved = false;
                    switch (_xmlReader.NodeType)
                    {
                        case XmlNodeType.Element: // The node is an element.
                            if(_xmlReader.Name == "name")
                            {
                                if (nameCount < 10)
                                {
                                    Names[nameCount] = _xmlReader.ReadInnerXml();
                                    moved = true;
                                }
                                nameCount++;
                            }
                            else if (_xmlReader.Name == "score")
                            {
                                if (scoreCount < 10)
                                {
                                    Score[scoreCount] = _xmlReader.ReadInnerXml();
                                    moved = true;
                                }
                                scoreCount++;
                            }
                            break;
                    }
                }
            }
            // Cleared whether the download succeeded or failed, so a poller stops waiting either
            // way.
            gettingHighscores = false;
        }
        public void send_data(short Game, string name, string score)
        {
            WebClient client = new WebClient();
            client.Headers["Content-Type"] = "application/x-www-form-urlencoded";
            client.UploadStringCompleted += new UploadStringCompletedEventHandler(dataCompleted);
            string postData = string.Format("passcode={0}", "PASSCODE_PLACEHOLDER");
            // Name and score are escaped into the query string, with null treated as empty. The
            // form body carries only the passcode field.
            client.UploadStringAsync(new Uri("http://www.games-host.example/games/silverlightgamesubmit89382.php?game=" + Game + "&name=" + Uri.EscapeDataString(name ?? "") + "&score=" + Uri.EscapeDataString(score ?? "")), "post", postData);
            sending = true;
        }
        void dataCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                string returnData = e.Result;
            }
            // Cleared even when the upload failed.
            sending = false;
        }
    }
}
