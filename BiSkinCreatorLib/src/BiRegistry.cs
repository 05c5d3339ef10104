using Microsoft.Win32;

namespace BiSkinCreatorLib {
    /// <summary>
    /// Remembers small settings, such as the last folder chosen, under the current user's key.
    /// </summary>
    public class BiRegistry {
        private static readonly string s_strKey = @"Software\BiSkinCreator";

        /// <summary>
        /// The stored string, or null when nothing is stored under that name.
        /// </summary>
        public string GetRegistData(string name) {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(s_strKey)) {
                return key == null ? null : key.GetValue(name) as string;
            }
        }

        public void WTRegEdit(string name, string value) {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(s_strKey)) {
                key.SetValue(name, value);
            }
        }
    }
}
