/*
 * Keeps one per-user machine ID that other code reads through CurrentGuid. IsRegistered is the
 * gate: CurrentGuid returns null and UnRegisterGuid does nothing until a GUID value exists.
 * RegisterNewGuid creates any missing keys and writes the value.
 */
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
            // Gives the hyphenated form, 32 hex digits in groups of 8-4-4-4-12.
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Returns null when the key path or the GUID value is absent, so callers must handle null.
        /// </summary>
        public static string CurrentGuid
        {
            get
            {
                if (IsRegistered)
                {
                    using (RegistryKey software = Registry.CurrentUser.OpenSubKey("SOFTWARE", false))
                    using (RegistryKey ralretra = software.OpenSubKey("Ralretra", false))
                    using (RegistryKey key = ralretra.OpenSubKey("RalretraGames", false))
                        return (string)key.GetValue("GUID");
                }
                return null;
            }
        }

        public static bool IsRegistered
        {
            get
            {
                try
                {
                    // OpenSubKey returns null for a missing key, so the next OpenSubKey call
                    // throws, and the catch below turns that into false.
                    using (RegistryKey software = Registry.CurrentUser.OpenSubKey("SOFTWARE", false))
                    using (RegistryKey ralretra = software.OpenSubKey("Ralretra", false))
                    using (RegistryKey key = ralretra.OpenSubKey("RalretraGames", false))
                    {
                        foreach (string value in key.GetValueNames())
                        {
                            // Only the exact, case-sensitive name "GUID" counts; the stored
                            // content is not checked.
                            if (value == "GUID")
                                return true;
                        }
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

        /// <summary>
        /// Registry errors such as denied access are passed on to the caller.
        /// </summary>
        public static void RegisterNewGuid(string newGuid)
        {
            try
            {
                // CreateSubKey opens an existing key instead of failing, so re-registering
                // overwrites only the GUID value. Each key it returns is writable and is closed here.
                using (RegistryKey software = Registry.CurrentUser.OpenSubKey("SOFTWARE", true))
                using (RegistryKey ralretra = software.CreateSubKey("Ralretra"))
                using (RegistryKey key = ralretra.CreateSubKey("RalretraGames"))
                    key.SetValue("GUID", newGuid);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Stores a fresh random ID without contacting the web service.
        /// </summary>
        public static void RegisterNewGuid()
        {
            RegisterNewGuid(GenerateNewGuid());
        }
    }
}
