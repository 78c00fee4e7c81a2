/*
 * Holds a list of paper form definitions, saves and loads it as XML through XmlSerializer, and
 * maps between list positions and display names. The display name is ProductNumber and Name joined
 * by one space. GetPaperName builds that name from an index, and GetPaperIdx searches the list for
 * it.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;

namespace alviDor
{
    public class FormData
    {
        public String   ProductNumber;
        public String   FormatNumber;
        public String   Name;
        public String   Description;
        public String   Notice;
        public String   PaperSize;
        public float  PaperWidth;
        public float  PaperHeight;
        public float  LeftMargin;
        public float  TopMargin;
        public float  PrintWidth;
        public float  PrintHeight;
        public float  Overlap;
    }

    public class FormInfo
    {
        public String Title = "welrorix つなげて大きくプリント 用紙情報ファイル";
        /// <summary>
        /// The order of this list sets the indices that GetPaperName takes and GetPaperIdx returns.
        /// </summary>
        public List<FormData> FormList = new List<FormData>();
    }

    public class FormManage
    {
        /// <summary>
        /// A successful load replaces this object entirely, so a reference a caller kept to the old
        /// FormInfo won't see the loaded data.
        /// </summary>
        public FormInfo     FormInfo = new FormInfo();


        public void SaveToXML(string fileName)
        {
            var serializer = new XmlSerializer(typeof(FormInfo));
            // The false flag overwrites any existing file, and UTF8Encoding(false) writes no
            // byte-order mark, the same encoding the reader uses.
            var sw = new StreamWriter(fileName, false, new System.Text.UTF8Encoding(false));
            serializer.Serialize(sw, FormInfo);
            sw.Close();
        }

        public void LoadFromXML(string fileName)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(FormInfo));
                using (var sr = new StreamReader(fileName, new System.Text.UTF8Encoding(false)))
                {
                    // Any failure while opening or deserializing is swallowed, so a missing or
                    // malformed file leaves the previous FormInfo in place; FormInfo is replaced
                    // only after a successful Deserialize. The file is closed either way.
                    FormInfo = (FormInfo)serializer.Deserialize(sr);
                }
            }
            catch {
            }
        }

        public string GetPaperName(int idx)
        {
            // An out-of-range index returns null instead of throwing: with 3 entries, idx 3 or -1
            // gives null.
            if (idx < 0 || FormInfo.FormList.Count <= idx)
                return null;

            return FormInfo.FormList[idx].ProductNumber + " " + FormInfo.FormList[idx].Name;
        }
        public int GetPaperIdx(string PaperName)
        {
            for (int i = 0; i < FormInfo.FormList.Count; i++)
            {
                // For example, ProductNumber "A1" and Name "Photo" give "A1 Photo". With duplicate
                // names the first index wins, and -1 means no match.
                var name = FormInfo.FormList[i].ProductNumber + " " + FormInfo.FormList[i].Name;
                if (name == PaperName)
                    return i;
            }
            return -1;
        }
    }
}
