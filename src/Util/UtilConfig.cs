/*
 * Reads and writes the appSettings of an exe's configuration file, reopening the file on every
 * call under one static lock so saves from this process don't interleave; the DEC pair stores
 * values as Base64 of Windows DPAPI output.
 */
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace GALSATOR.ET.UM.UM001.Util
{
    /// <summary>
    /// Settings live in the appSettings of the exe's own .config file. A missing key reads as "".
    /// The DEC pair keeps a value (password, PIN) protected for the current user.
    /// </summary>
    class UtilConfig
    {
        private static readonly object configLock = new object();

        public static string GetSetting(string exePath, string key)
        {
            lock (configLock)
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(exePath);
                KeyValueConfigurationElement element = config.AppSettings.Settings[key];
                // A key whose element exists but carries no value also reads as "".
                return element == null || element.Value == null ? "" : element.Value;
            }
        }

        public static void SetSetting(string exePath, string key, string value)
        {
            lock (configLock)
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(exePath);
                // Add for a new key, overwrite for an existing one, so a key never appears twice.
                if (config.AppSettings.Settings[key] == null)
                {
                    config.AppSettings.Settings.Add(key, value);
                }
                else
                {
                    config.AppSettings.Settings[key].Value = value;
                }
                config.Save(ConfigurationSaveMode.Modified);
            }
        }

        public static void SetSettingDEC(string exePath, string key, string value)
        {
            string stored = "";
            // Null or empty input stores "" instead of protected bytes, which GetSettingDEC maps
            // straight back to "".
            if (value != null && value.Length > 0)
            {
                // No extra entropy is used; CurrentUser scope lets only the same Windows account
                // unprotect it.
                byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser);
                stored = Convert.ToBase64String(data);
            }
            SetSetting(exePath, key, stored);
        }

        public static string GetSettingDEC(string exePath, string key)
        {
            string stored = GetSetting(exePath, key);
            if (stored.Length == 0)
            {
                return "";
            }
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (Exception)
            {
                // Bad Base64 or data protected by another account reads as "", the same as an
                // unset key.
                return "";
            }
        }
    }
}
