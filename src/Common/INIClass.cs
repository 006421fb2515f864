/*
 * Reads and writes key=value lines grouped under [section] headers in a UTF-8 text file. Every
 * call reloads the whole file, and every write rewrites it completely. A section runs from its
 * header line up to the next line that starts with '['.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace 读取EXCEL
{
    /// <summary>
    /// INI配置文件读写类：纯文本，[节]下每行一个 键=值
    /// </summary>
    public class INIClass
    {
        public string inipath;

        public INIClass(string INIPath)
        {
            inipath = INIPath;
        }

        private List<string> readlines()
        {
            // A missing file reads as empty, so the first write creates it.
            return File.Exists(inipath) ? new List<string>(File.ReadAllLines(inipath, Encoding.UTF8)) : new List<string>();
        }

        /// <summary>
        /// 写入INI文件，已有的键改值，没有的键加到该节末尾，没有的节加到文件末尾
        /// </summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            List<string> lines = readlines();
            // The header must match the whole line exactly, with no surrounding spaces.
            int sectionline = lines.IndexOf("[" + Section + "]");
            if (sectionline < 0)
            {
                lines.Add("[" + Section + "]");
                lines.Add(Key + "=" + Value);
            }
            else
            {
                int i = sectionline + 1;
                for (; i < lines.Count && !lines[i].StartsWith("["); i++)
                {
                    if (lines[i].StartsWith(Key + "="))
                    {
                        lines[i] = Key + "=" + Value;
                        break;
                    }
                }
                // This is true when the loop ended at the end of the file or at the next header
                // without finding a match, so the new key goes at the end of the section. After a
                // match, i points at the replaced line.
                if (i == lines.Count || lines[i].StartsWith("["))
                {
                    lines.Insert(i, Key + "=" + Value);
                }
            }
            File.WriteAllLines(inipath, lines.ToArray(), Encoding.UTF8);
        }

        /// <summary>
        /// 读出INI文件，没有的键读出空串
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            List<string> lines = readlines();
            // A missing section makes IndexOf return -1, so i starts at 0. The i > 0 test then
            // ends the loop at once and the method returns an empty string.
            for (int i = lines.IndexOf("[" + Section + "]") + 1; i > 0 && i < lines.Count && !lines[i].StartsWith("["); i++)
            {
                // Matching on "Key=" keeps key "a" from matching "ab=…". The first matching line
                // wins.
                if (lines[i].StartsWith(Key + "="))
                {
                    return lines[i].Substring(Key.Length + 1);
                }
            }
            return "";
        }
    }
}
