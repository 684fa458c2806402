using System;
using Microsoft.Win32;

namespace SyreLio
{
    /// <summary>
    /// Keeps the machine's ID as the GUID value under HKCU\SOFTWARE\Ralretra\RalretraGames.
    /// </summary>
    class GuidRegistering
    {
        public static string GenerateNewGuid()
        {
            Guid guid = Guid.NewGuid();
            return guid.ToString();
        }

        public static string CurrentGuid
        {
            get
            {
                if (IsRegistered)
                {
                    RegistryKey key = Registry.CurrentUser;
                    key = key.OpenSubKey("SOFTWARE", false);
                    key = key.OpenSubKey("Ralretra", false);
                    key = key.OpenSubKey("RalretraGames", false);
                    return (string)key.GetValue("GUID");
                }
                // Null when no ID is stored.
                return null;
            }
        }

        public static bool IsRegistered
        {
            get
            {
                // OpenSubKey returns null for a missing key, so any missing level raises an
                // exception that is caught and reported as not registered.
                try
                {
                    RegistryKey key = Registry.CurrentUser;
                    key = key.OpenSubKey("SOFTWARE", false);
                    key = key.OpenSubKey("Ralretra", false);
                    key = key.OpenSubKey("RalretraGames", false);

                    foreach (string value in key.GetValueNames())
                    {
                        if (value == "GUID")
                            return true;
                    }

                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public static void UnRegisterGuid()
        {
            if (IsRegistered)
            {
                RegistryKey key = Registry.CurrentUser;
                key = key.OpenSubKey("SOFTWARE", true);
                key = key.OpenSubKey("Ralretra", true);
                // Removes the whole RalretraGames key, so the next Register creates and stores a
                // fresh ID.
                key.DeleteSubKeyTree("RalretraGames");
            }
        }

        public static void RegisterNewGuid(string newGuid)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser;
                key = key.OpenSubKey("SOFTWARE", true);
                // CreateSubKey opens an existing key instead of failing, so re-registering
                // overwrites only the GUID value.
                key.CreateSubKey("Ralretra");
                key = key.OpenSubKey("Ralretra", true);
                key.CreateSubKey("RalretraGames");
                key = key.OpenSubKey("RalretraGames", true);
                key.SetValue("GUID", newGuid);
            }
            catch (Exception)
            {
                // Rethrows so callers see registry failures.
                throw;
            }
        }

        public static void RegisterNewGuid()
        {
            string guid = Guid.NewGuid().ToString();
            RegisterNewGuid(guid);
        }
    }
}
