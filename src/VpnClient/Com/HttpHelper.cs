/*
 * Performs a GET without a proxy and returns the body as text through result. The return value is
 * 0 on success and -1 on any exception, including the WebException that HttpWebRequest raises for
 * error statuses; result then holds the exception message instead of a body.
 */
using System;
using System.IO;
using System.Net;

namespace VpnClient.Com
{
    public class HttpHelper
    {
        public static int HttpGet(string url, out string result)
        {
            result = string.Empty;

            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                // A null proxy bypasses the system proxy settings, so the request goes straight to
                // the host.
                httpWebRequest.Proxy = null;
                httpWebRequest.Method = "GET";

                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                using (Stream stream = httpWebResponse.GetResponseStream())
                {
                    using (StreamReader streamReader =
                           new StreamReader(stream))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;

                return -1;
            }
            
            return 0;
        }
    }
}
