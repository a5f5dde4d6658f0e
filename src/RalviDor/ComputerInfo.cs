/*
 * Reads Windows version details and the installation type from the local machine registry. Each
 * property queries the same CurrentVersion key through TryGetRegistryKey, and missing values give
 * 0 or an empty string.
 */
using Microsoft.Win32;

namespace RalviDor
{
    public static class ComputerInfo
    {
        /// <summary>
        /// Prefers the numeric CurrentMajorVersionNumber value; without it, the property parses the
        /// dotted CurrentVersion string.
        /// </summary>
        public static int WinMajorVersion
        {
            get
            {
                object value;

                // Windows 10 major version
                if (TryGetRegistryKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentMajorVersionNumber", out value))
                {
                    // A registry DWORD comes back boxed as an int, which is what this cast
                    // expects.
                    return (int)value;
                }

                // Windows NT 3.51 and older
                if (!TryGetRegistryKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion", out value))
                    return 0;

                // Example: "6.3" splits into "6" and "3" and gives 6. A string that does not split
                // into exactly two parts, or whose first part is not an integer, gives 0.
                var version = ((string)value).Split('.');
                if (version.Length != 2)
                {
                    return 0;
                }

                int majorAsInt;
                if (!int.TryParse(version[0], out majorAsInt))
                {
                    return 0;
                }

                return majorAsInt;
            }
        }

        /// <summary>
        /// Uses the same lookup order as WinMajorVersion but takes the part after the dot, so "6.3"
        /// gives 3.
        /// </summary>
        public static int WinMinorVersion
        {
            get
            {
                object value;

                // Windows 10 minor version
                if (TryGetRegistryKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentMinorVersionNumber", out value))
                {
                    return (int)value;
                }

                // Windows NT 3.51 and older
                if (!TryGetRegistryKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion", out value))
                    return 0;

                var version = ((string)value).Split('.');
                if (version.Length != 2)
                {
                    return 0;
                }

                int minorAsInt;
                if (!int.TryParse(version[1], out minorAsInt))
                {
                    return 0;
                }

                return minorAsInt;
            }
        }

        /// <summary>
        /// Returns the build number as the stored string; a missing value gives an empty string.
        /// </summary>
        public static string WinBuildNumber
        {
            get
            {
                object value;

                if (TryGetRegistryKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuildNumber", out value))
                {
                    return value as string;
                }

                return "";
            }
        }

        /// <summary>
        /// Returns 1 for any InstallationType other than "Client", and 0 for "Client" or when the
        /// value is missing.
        /// </summary>
        public static int IsServer
        {
            get
            {
                object value;
                if (TryGetRegistryKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "InstallationType", out value))
                {
                    if (value.Equals("Client"))
                        return 0;
                    else
                        return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Returns false for a missing key, a missing value or any registry exception, so callers
        /// never see a failure.
        /// </summary>
        private static bool TryGetRegistryKey(string path, string key, out object value)
        {
            value = null;
            try
            {
                var rk = Registry.LocalMachine.OpenSubKey(path);
                if (rk == null)
                {
                    return false;
                }
                // A null from GetValue means the value is absent, which the return below turns
                // into false.
                value = rk.GetValue(key);
                rk.Close();
                return value != null;
            }
            catch
            {
                return false;
            }
        }
    }
}
