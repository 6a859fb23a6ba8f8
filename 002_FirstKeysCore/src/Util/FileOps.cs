/*
 * Helps with file handling. It builds FileInfo and DirectoryInfo objects from a folder and a name,
 * checks that a bare file name has no path characters, dots or edge spaces, and adds a dictionary
 * lookup by key that compares keys with Equals.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

// ReSharper disable once CheckNamespace
namespace FirstKeysCore.Util
{
    class FileOps
    {
        public static FileInfo FilePath(string folderPath, string fileName, string extension)
        {
            // The extension is appended as given, so it must include its dot, for example ".xml".
            string filePath = Path.Combine(folderPath, fileName + extension);
            return new FileInfo(filePath);
        }

        public static DirectoryInfo DirectoryPath(string folderPath, string childName)
        {
            string filePath = Path.Combine(folderPath, childName);
            return new DirectoryInfo(filePath);
        }

        public static bool IsNameValid(string name)
        {
            // Rejects the empty string before any character is indexed.
            if (name == string.Empty) return false;
            string invalidChars = "\\/:?\"*<>|";
            foreach (char c in invalidChars.ToCharArray())
            {
                if (name.Contains(c)) return false;
            }
            // Leading or trailing spaces are rejected: " a" and "a " fail, "a b" passes.
            if (name[0].Equals(' ') || name[name.Length - 1].Equals(' ')) return false;
            // Any dot fails, so names must be passed without their extension: "Report 20240105
            // 001" passes and "Report.xml" does not.
            if (name.Contains(".")) return false;
            return true;
        }
    }

    static class FindItemInDictionaryExtension
    {
        /// <summary>
        /// Scans the pairs in enumeration order and returns the first whose key Equals the given
        /// key, throwing KeyNotFoundException when none does.
        /// </summary>
        public static KeyValuePair<TKey, TValue> ItemWithKey<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            foreach (KeyValuePair<TKey, TValue> pair in dictionary)
            {
                if (pair.Key.Equals(key))
                {
                    return pair;
                }
            }
            throw new KeyNotFoundException();
        }
    }
}
