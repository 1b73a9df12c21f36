/*
 * Polls a login endpoint on localhost in an endless loop and counts each response whose body
 * contains "UPC-200" as a success, showing that count in the console title and log. Any other body
 * stops the loop once the user presses Enter. Web or I/O errors are printed and retried after the
 * pause.
 */
using System;
using System.IO;
using System.Net;

namespace CronjobAPIWallet
{
    class Program
    {
        static void Main(string[] args)
        {

            #region Auto_Checking_Server_API_Upcredit

            // chk grows only on successful rounds, so errors and the final failure leave it
            // unchanged while it labels each log line.
            int chk = 0;
            HttpWebResponse webResponse;
            Stream stream = null;
            StreamReader reader = null;
            while (true)
            {
                // A new request is built every round because an HttpWebRequest object cannot be
                // sent twice.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://localhost/_system/api/login.php");
                request.AutomaticDecompression = DecompressionMethods.GZip;
                Console.Title = " [lorlenia] ระบบ cornjob [" + chk + "] ครั่ง ในเวลา [" + DateTime.Now.ToString("HH:mm:ss tt") + "] delay [10] นาที";
                // GetResponse throws on non-2xx statuses or connection errors; the catch below
                // prints it and the next round tries again.
                try
                {
                using (webResponse = (HttpWebResponse)request.GetResponse())
                {
                    using (stream = webResponse.GetResponseStream())
                    {
                        using (reader = new StreamReader(stream))
                        {
                            // The whole body is read, and the marker may sit anywhere in it, so a
                            // body like "code UPC-200 ok" still counts as success.
                            if (reader.ReadToEnd().IndexOf("UPC-200") > -1)
                            {
                                chk = chk + 1;
                                Console.WriteLine("[" + chk + "] [meltalix] -> Token success At " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss tt"));
                            }
                            else
                            {
                                Console.WriteLine("["+chk+"] [meltalix] -> Token fail");
                                // Waits for Enter so the failure stays on screen before break ends
                                // the loop and Main returns.
                                Console.ReadLine();
                                break;
                            }
                        }

                    }

                }
                }
                catch (Exception ex) when (ex is WebException || ex is IOException)
                {
                    Console.WriteLine("[" + chk + "] [meltalix] -> Token error " + ex.Message);
                }
                System.Threading.Thread.Sleep(100000);// 100 sec.=100,000 millis
            }

            #endregion
        }
    }
}
