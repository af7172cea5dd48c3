/*
 * Fetches text and images with HttpWebRequest, logging any failure and returning an empty result
 * instead of throwing. The constructor sets the process-wide SecurityProtocol to TLS 1.2 alone,
 * which affects every later request in the process, not only this instance's.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;

namespace GALSATOR.ET.UM.UM001.Util
{
    /// <summary>
    /// HTTPS GETs to the server's REST side. A failed request gives "" (or null for an image) and
    /// is logged, as the callers treat an empty answer as no data.
    /// </summary>
    class UtilHttpSendFile
    {
        public UtilHttpSendFile()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// A plain GET; the caller builds the full url.
        /// </summary>
        public string getSafList(string url)
        {
            return getHttpsGet(url);
        }

        public string getHttpsGet(string url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                // 10000 ms covers GetResponse; a timeout or a non-success status raises
                // WebException and yields "".
                request.Timeout = 10000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    // The body is decoded as UTF-8 whatever charset the server declares.
                    return reader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                LogWriter.LogWrite("http get error url=" + url + " err=" + e.Message);
                return "";
            }
        }

        public Image ImageDownload(string url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 10000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (MemoryStream memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    // CopyTo leaves the position at the end; rewinding lets Bitmap read the image
                    // from its first byte.
                    memory.Position = 0;
                    // A body that is not an image makes the Bitmap constructor throw, giving null.
                    return new Bitmap(memory);
                }
            }
            catch (Exception e)
            {
                LogWriter.LogWrite("image download error url=" + url + " err=" + e.Message);
                return null;
            }
        }
    }
}
