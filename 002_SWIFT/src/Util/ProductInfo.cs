using Microsoft.Win32;
using System.Reflection;
using System.Runtime.InteropServices;
using System;
using System.Linq;
using System.Security.Principal;

namespace SWIFT.Util
{   
    /// <summary>
    /// Product identity and installed-version lookup, plus raw registry helpers.
    /// </summary>
    internal class ProductInfo
    {
        /// <summary>
        /// Restricts registry access to either read or write keys.
        /// </summary>
        private enum RegistryRights
        {
            ReadKey = 131097,
            WriteKey = 131078
        }

        /// <summary>
        /// Options to specify whether the application should open 32-bit or 64-bit keys.
        /// </summary>
        private enum RegWow64Options
        {
            None = 0,
            KEY_WOW64_64KEY = 0x0100,
            KEY_WOW64_32KEY = 0x0200
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        public static extern int RegOpenKeyEx(
            IntPtr hKey,
            string subKey,
            int ulOptions,
            int samDesired,
            out int phkResult);

        public static string Publisher { get { return "Fenmeno Systems, Inc."; } }
        public static string DisplayName { get { return "SWIFT"; } }

        /// <summary>
        /// True only when the product's InstallProperties carry both the expected publisher and
        /// display name, in which case version holds its DisplayVersion. A missing subkey throws
        /// inside the try and ends as false.
        /// </summary>
        private static bool GetDisplayVersion(RegistryKey productsKey, string product, out string version)
        {
            try
            {
                using (RegistryKey productKey = productsKey.OpenSubKey(product + "\\InstallProperties"))
                {
                string publisher = productKey.GetValue("Publisher") as string;
                string displayName = productKey.GetValue("DisplayName") as string;
                version = productKey.GetValue("DisplayVersion") as string;
                if (publisher == Publisher && displayName == DisplayName)
                    return true;
                }
            }
            catch { }
            version = "";
            return false;            
        }

        /// <summary>
        /// Searches this user's installer records for the product. Any failure, such as a missing
        /// SID key, denied access or no match, falls back to the executing assembly's version, so a
        /// value is always returned.
        /// </summary>
        public static string DisplayVersion
        {
            get
            {
                // The per-user MSI writes its install properties under HKLM, below the installing user's SID.
                try
                {
                    // the SID of the current user selects the installer's UserData key
                    string userID = WindowsIdentity.GetCurrent().User.Value;

                    // the product codes below this key are unknown, so we for-each the product key names
                    // and query for the display name/version for our software
                    string key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\" + userID + @"\Products";

                    // X64 view on a 64 bit platform, else we don't match writing from the per-user MSI
                    using (RegistryKey view64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))

                    // the key to install properties...
                    using (RegistryKey swiftKey = view64.OpenSubKey(key))

                    // for each product subkey under this, query for displayName/version
                    foreach (string subKeyName in swiftKey.GetSubKeyNames())
                    {
                        string version;
                        // The first matching product wins, and later ones are not examined.
                        if (GetDisplayVersion(swiftKey, subKeyName, out version))
                            return version;
                    }                    
                }
                catch { }
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Opens a subkey in an explicit 32- or 64-bit view through the native call. Returns null
        /// when the parent is null, the parent's handle is zero, or RegOpenKeyEx returns non-zero.
        /// </summary>
        private static RegistryKey _openSubKey(RegistryKey parentKey, string subKeyName, bool writable, RegWow64Options options)
        {
            if (parentKey == null || _getRegistryKeyHandle(parentKey) == IntPtr.Zero) return null;

            int rights = (int)RegistryRights.ReadKey;
            // Writable replaces the read rights rather than adding to them.
            if (writable) rights = (int)RegistryRights.WriteKey;

            int subKeyHandle;
            // The view flag is OR-ed into the access mask, and None keeps the default view.
            int result = RegOpenKeyEx(_getRegistryKeyHandle(parentKey), subKeyName, 0, rights | (int)options, out subKeyHandle);

            if (result != 0) return null;

            // ownsHandle is false, so disposing the returned key does not close the native handle.
            return _pointerToRegistryKey(new IntPtr(subKeyHandle), writable, false);
        }

        /// <summary>
        /// Implements a new RegistryKey constructor using the specified handle.
        /// Utilizes reflection to access the internal constructor.
        /// Because SafeRegistryHandle is internal, its type is acquired from SafeHandleMinusOneIsInvalid using the assembly.
        /// </summary>
        /// <param name="hKey">The registry handle to be associated with the RegistryKey instance.</param>
        /// <param name="writable">true if the key is writable; otherwise false.</param>
        /// <param name="ownsHandle">true if the handle should be released during the dispose operation; false if handle should not be released.</param>
        /// <returns>The instance of RegistryKey.</returns>
        private static RegistryKey _pointerToRegistryKey(IntPtr hKey, bool writable, bool ownsHandle)
        {
            // Both constructors are non-public and are reached by reflection. If their signatures
            // differ in the running framework, GetConstructor returns null and Invoke throws.
            System.Reflection.BindingFlags privateConstructors = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            Type safeRegistryHandleType = typeof(Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid).Assembly.GetType("Microsoft.Win32.SafeHandles.SafeRegistryHandle");
            Type[] safeRegistryHandleContructorTypes = new Type[] { typeof(System.IntPtr), typeof(System.Boolean) };
            System.Reflection.ConstructorInfo safeRegistryHandleConstructor = safeRegistryHandleType.GetConstructor(privateConstructors, null, safeRegistryHandleContructorTypes, null);
            object safeHandle = safeRegistryHandleConstructor.Invoke(new object[] { hKey, ownsHandle });

            Type registryKeyType = typeof(Microsoft.Win32.RegistryKey);
            Type[] registryKeyConstructorTypes = new Type[] { safeRegistryHandleType, typeof(System.Boolean) };
            System.Reflection.ConstructorInfo registryKeyConstructor = registryKeyType.GetConstructor(privateConstructors, null, registryKeyConstructorTypes, null);
            return (Microsoft.Win32.RegistryKey)registryKeyConstructor.Invoke(new object[] { safeHandle, writable });
        }

        /// <summary>
        /// Utilizes reflection to get the handle property from the specified RegistryKey instance.
        /// If the field does not exist, an exception is thrown.
        /// </summary>
        /// <param name="registryKey">The RegistryKey that contains the field to get.</param>
        /// <returns>The handle associated with the specified RegistryKey instance.</returns>
        private static IntPtr _getRegistryKeyHandle(RegistryKey registryKey)
        {
            // Reads the private hkey field. If the field is missing, GetField returns null and
            // this line throws.
            return ((System.Runtime.InteropServices.SafeHandle)typeof(RegistryKey).GetField("hkey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(registryKey)).DangerousGetHandle();
        }
    }
}
