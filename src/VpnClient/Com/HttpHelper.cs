using System;
using System.IO;
using System.Net;

namespace VpnClient.Com
{
    public class HttpHelper
    {
        public static int HttpGet(string url, out string reslut)
        {
            reslut = string.Empty;

            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Proxy = null;
                httpWebRequest.Method = "GET";

                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                using (Stream stream = httpWebResponse.GetResponseStream())
                {
                    using (StreamReader streamReader =
                           new StreamReader(stream))
                    {
                        reslut = streamReader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                reslut = ex.Message;

                return -1;
            }
            
            return 0;
        }
    }
}
