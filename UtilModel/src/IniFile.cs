/*
 * Each public call reads the whole file anew, and each write rewrites all of it, so nothing is
 * cached between calls. FindSection and FindKey locate the lines, and FindKey's return code tells
 * WriteString whether to replace a line, insert a key into an existing section, or append a new
 * section at the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace UtilModel
{
    /// <summary>
    /// An .ini file read and written as the Windows profile calls do: section and key names match
    /// without regard to case, values are trimmed and lose one pair of surrounding quotes, and
    /// writing creates the file, the section or the key as needed.
    /// </summary>
    public class IniFile
    {
        public string FileName;

        public IniFile()
        {
            FileName = "";
        }

        public IniFile(string sFileName)
        {
            FileName = sFileName;
        }

        private List<string> ReadLines()
        {
            // A missing file reads as empty, so reads return their defaults and the first write
            // creates the file.
            if (!File.Exists(FileName))
            {
                return new List<string>();
            }
            return new List<string>(File.ReadAllLines(FileName, Encoding.Default));
        }

        private static bool IsSection(string sLine, out string sName)
        {
            string s = sLine.Trim();
            // The text needs at least two characters, so "[]" gives an empty name, while "[ Main
            // ]" gives "Main".
            sName = s.Length > 1 && s[0] == '[' && s[s.Length - 1] == ']' ? s.Substring(1, s.Length - 2).Trim() : null;
            return sName != null;
        }

        private static bool IsKey(string sLine, out string sKey, out string sValue)
        {
            int iFind = sLine.IndexOf('=');
            string s = sLine.TrimStart();
            sKey = sValue = null;
            // A line with no '=', a line starting with '=', or a ';' comment is not a key. For "
            // Host = db1 " the key is "Host" and the value is "db1".
            if (iFind <= 0 || s.StartsWith(";"))
            {
                return false;
            }
            sKey = sLine.Substring(0, iFind).Trim();
            sValue = sLine.Substring(iFind + 1).Trim();
            return true;
        }

        /// <summary>
        /// Finds the lines of a section: the index of its header (-1 when missing) and the index
        /// after its last key line.
        /// </summary>
        private static int FindSection(List<string> ayLines, string sSection, out int iEnd)
        {
            int iStart = -1;
            iEnd = ayLines.Count;
            for (int i = 0; i < ayLines.Count; i++)
            {
                string sName;
                if (!IsSection(ayLines[i], out sName))
                {
                    continue;
                }
                if (iStart >= 0)
                {
                    // Only the first section with a matching name counts; the scan stops at the
                    // next header.
                    break;
                }
                if (string.Compare(sName, sSection, true) == 0)
                {
                    iStart = i;
                }
            }
            if (iStart < 0)
            {
                return -1;
            }
            iEnd = iStart + 1;
            for (int i = iStart + 1; i < ayLines.Count; i++)
            {
                string sName;
                if (IsSection(ayLines[i], out sName))
                {
                    break;
                }
                // iEnd ends up one past the last non-blank line, so keys added later go right
                // after the section's last entry and not after trailing blank lines. For the lines
                // "[A]", "x=1", "", "[B]" the result is 0 with iEnd 2.
                if (ayLines[i].Trim().Length > 0)
                {
                    iEnd = i + 1;
                }
            }
            return iStart;
        }

        private int FindKey(List<string> ayLines, string sSection, string sKey, out string sValue, out int iEnd)
        {
            sValue = null;
            int iStart = FindSection(ayLines, sSection, out iEnd);
            for (int i = iStart + 1; iStart >= 0 && i < iEnd; i++)
            {
                string sName, s;
                if (IsKey(ayLines[i], out sName, out s) && string.Compare(sName, sKey, true) == 0)
                {
                    // One pair of matching quotes is removed: 'abc' reads as abc, while "abc with
                    // no closing quote stays as it is. Only the first matching key in the section
                    // counts.
                    if (s.Length > 1 && (s[0] == '"' || s[0] == '\'') && s[s.Length - 1] == s[0])
                    {
                        s = s.Substring(1, s.Length - 2);
                    }
                    sValue = s;
                    return i;
                }
            }
            // -1 means the section exists without the key; -2 means the section is missing.
            return iStart < 0 ? -2 : -1;
        }

        public string ReadString(string sSection, string sKey, string sDefault)
        {
            string sValue;
            int iEnd;
            return FindKey(ReadLines(), sSection, sKey, out sValue, out iEnd) >= 0 ? sValue : sDefault;
        }

        public int ReadInteger(string sSection, string sKey, int iDefault)
        {
            int iValue;
            // A missing key and a value that is not an integer both give the default.
            return int.TryParse(ReadString(sSection, sKey, ""), out iValue) ? iValue : iDefault;
        }

        public bool ValueExists(string sSection, string sKey)
        {
            string sValue;
            int iEnd;
            // This is true even when the key's value is empty.
            return FindKey(ReadLines(), sSection, sKey, out sValue, out iEnd) >= 0;
        }

        /// <summary>
        /// Fills the list with the section's key names in file order.
        /// </summary>
        public void ReadSection(string sSection, StringCollection ayKeys)
        {
            ayKeys.Clear();
            List<string> ayLines = ReadLines();
            int iEnd;
            int iStart = FindSection(ayLines, sSection, out iEnd);
            for (int i = iStart + 1; iStart >= 0 && i < iEnd; i++)
            {
                string sKey, sValue;
                if (IsKey(ayLines[i], out sKey, out sValue))
                {
                    ayKeys.Add(sKey);
                }
            }
        }

        public void WriteString(string sSection, string sKey, string sValue)
        {
            List<string> ayLines = ReadLines();
            string sOld;
            int iEnd;
            int iLine = FindKey(ayLines, sSection, sKey, out sOld, out iEnd);
            if (iLine >= 0)
            {
                // The whole line is replaced, so its original spacing is lost and the value is
                // written without quotes.
                ayLines[iLine] = sKey + "=" + sValue;
            }
            else if (iLine == -1)
            {
                ayLines.Insert(iEnd, sKey + "=" + sValue);
            }
            else
            {
                // A missing section is appended at the end of the file, with the key as its only
                // entry.
                ayLines.Add("[" + sSection + "]");
                ayLines.Add(sKey + "=" + sValue);
            }
            File.WriteAllLines(FileName, ayLines.ToArray(), Encoding.Default);
        }

        public void WriteInteger(string sSection, string sKey, int iValue)
        {
            WriteString(sSection, sKey, iValue.ToString());
        }
    }
}
