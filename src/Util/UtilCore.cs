/*
 * Static helpers used by the client: UTF-8 string marshalling to and from unmanaged memory, epoch
 * milliseconds, SQL IN-list building, and hospital-code checks. Several methods take a code or
 * read the HOSPITAL setting and compare it with three fixed codes to choose between two hosts.
 * loadPicture chains getReplaceUrl into an HTTP image download.
 */
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001.Util
{
    class UtilCore
    {
        /// <summary>
        /// Unix epoch in UTC, the base for CurrentTimeMillis.
        /// </summary>
        private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Each code is compared by calling Equals on the constant, so a null code never matches
        /// any of them.
        /// </summary>
        private static string hospitalCode0 = "00";
        private static string hospitalCode1 = "10";
        private static string hospitalCode2 = "01";

        /// <summary>
        /// Copies pval as UTF-8 into AllocHGlobal memory followed by a zero byte, so "ab" takes 3
        /// bytes. The caller owns the pointer and must release it with Marshal.FreeHGlobal.
        /// </summary>
        public static IntPtr GetString(String pval)
        {
            byte[] buff = System.Text.Encoding.UTF8.GetBytes(pval);
            IntPtr buffptr = Marshal.AllocHGlobal(buff.Length + 1);
            Marshal.Copy(buff, 0, buffptr, buff.Length);
            Marshal.WriteByte(buffptr, buff.Length, 0);

            return buffptr;
        }

        public static String GetIntPtrtoString(IntPtr pval)
        {
            if (pval == IntPtr.Zero)
            {
                return String.Empty;
            }

            List<byte> listBuffer = new List<byte>();

            int nIndex = 0;
            // Reads one byte at a time up to a zero byte, so the memory must be zero-terminated.
            while (true)
            {
                byte marshalByte = Marshal.ReadByte(pval, nIndex++);
                if (marshalByte == 0) break;

                listBuffer.Add(marshalByte);
            }

            return System.Text.Encoding.UTF8.GetString(listBuffer.ToArray(), 0, listBuffer.Count);
        }

        public static long CurrentTimeMillis()
        {
            // Casting to long truncates fractional milliseconds.
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }

        public static string getInQuery(string data)
        {
            // Wraps the text in quotes and doubles any embedded quotes, then turns every comma
            // into quote-comma-quote. So "a,b" becomes 'a','b', and null becomes ''.
            string strIn = "'" + (data ?? "").Replace("'", "''") + "'";
            strIn = strIn.Trim().Replace(",", "','");
            return strIn;
        }

        /// <summary>
        /// Maps the listed two-character codes to fixed strings; any other code, including null,
        /// returns an empty string.
        /// </summary>
        public static string getHospitalDCode(string code)
        {
            string rststr = "";
            if (("00").Equals(code))
            {
                rststr = "00_00";
            }
            else if (("10").Equals(code))
            {
                rststr = "1000";
            }
            else if (("20").Equals(code))
            {
                rststr = "20-20";
            }
            else if (("30").Equals(code))
            {
                rststr = "30-30";
            }
            else if (("40").Equals(code))
            {
                rststr = "40-40";
            }
            else if (("50").Equals(code))
            {
                rststr = "50-50";
            }
            else if (("60").Equals(code))
            {
                rststr = "60-60";
            }
            else if (("70").Equals(code))
            {
                rststr = "70-70";
            }
            else if (("80").Equals(code))
            {
                rststr = "80-ABAA";
            }
            return rststr;
        }

        public static bool isHospitalView(string code)
        {
            bool isView = true;
            // Returns false only for "00" and "01"; "10", any other code and null give true.
            if (hospitalCode0.Equals(code) || hospitalCode2.Equals(code))
            {
                isView = false;
            }
            else
            {
                isView = true;
            }
            return isView;
        }

        public static string getReplaceUrl(string url)
        {
            string host = "talk.hospital.example";
            string host2 = "talk2.hospital.example";

            string HospitalCode = UtilConfig.GetSetting(Application.ExecutablePath, "HOSPITAL");
            // For the three fixed codes the URL is returned as is. For any other setting, every
            // occurrence of the first host is replaced with the second.
            if (hospitalCode0.Equals(HospitalCode) || hospitalCode1.Equals(HospitalCode) || hospitalCode2.Equals(HospitalCode))
            {
                return url;
            }
            else
            {
                if (url.Contains(host))
                {
                    url = url.Replace(host, host2);
                }
            }
            return url;
        }

        public static string getServerUrl()
        {
            string url = "https://talk.hospital.example:443";
            string url2 = "https://talk2.hospital.example:443";
            string HospitalCode = UtilConfig.GetSetting(Application.ExecutablePath, "HOSPITAL");
            // Uses the same code test as getReplaceUrl: the three fixed codes select the first
            // server URL, and anything else selects the second.
            if (hospitalCode0.Equals(HospitalCode) || hospitalCode1.Equals(HospitalCode) || hospitalCode2.Equals(HospitalCode))
            {
                return url;
            }
            else
            {
                return url2;
            }
        }

        public static bool isHospital(string code)
        {
            // Returns false for the three fixed codes and true for anything else, including null.
            if (hospitalCode0.Equals(code) || hospitalCode1.Equals(code) || hospitalCode2.Equals(code))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static Image loadPicture(string _url)
        {
            // A null URL returns null before any request is made; otherwise the host is rewritten
            // for the configured code before ImageDownload runs.
            if (_url == null)
            {
                return null;
            }
            UtilHttpSendFile http = new UtilHttpSendFile();
            _url = UtilCore.getReplaceUrl(_url);
            return http.ImageDownload(_url);

        }


    }
}
