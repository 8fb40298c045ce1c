/*
 * Submits a score to an online ranking when a local settings file enables networking, sending the
 * five arguments and the stored player name as an HTTP GET query and returning the server's first
 * response line as the exit code. It returns -1 when networking is disabled and -2 for too few
 * arguments or any file, network or parse failure.
 */
using System;
using System.Text;
using System.IO;
using System.Net;

namespace BiEarth_Net
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length >= 5)
            {
                //設定ファイル読み込み
                string savePath = "save/net_setting.dat";
                string name;
                try
                {
                    using (StreamReader cSsettingFile = new StreamReader(savePath, Encoding.GetEncoding("Shift_JIS")))
                    {
                        #region ファイル読み込み
                        string sNetFlag = cSsettingFile.ReadLine();

                        // An empty file reads null here, which also exits with -1.
                        if (sNetFlag != "True")
                        {
                            return -1;
                        }

                        // A missing second line leaves name null; UrlEncode then returns null and
                        // the name parameter goes out empty.
                        name = cSsettingFile.ReadLine();
                        #endregion
                    }
                }
                catch (System.Exception)
                {
                    return -2;
                }

                //ネットワーク接続
                string url = "http://ranking.example/biearth-1/index.cgi?mode=write&ver=" + WebUtility.UrlEncode(args[0]) + "&stage=" + WebUtility.UrlEncode(args[1]) + "&score=" + WebUtility.UrlEncode(args[2]) + "&clearflag=" + WebUtility.UrlEncode(args[3]) + "&accesskey=" + WebUtility.UrlEncode(args[4]) + "&name=" + WebUtility.UrlEncode(name);

                WebClient wc = new WebClient();

                try
                {
                    using (Stream st = wc.OpenRead(url))
                    using (StreamReader sr = new StreamReader(st, Encoding.UTF8))
                    {
                        string posStr = sr.ReadLine();

                        // A null or non-numeric line makes int.Parse throw, caught below as -2.
                        return int.Parse(posStr);
                    }
                }
                catch (System.Exception)
                {
                    return -2;
                }
            }
            return -2;
        }
    }
}
