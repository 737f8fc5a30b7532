/*
 * Translates user-interface text from a semicolon-separated table that has one row per key and one
 * column per language. Load reads the file at the static FilePath, the header row picks the column
 * for the static Language, and each later row maps its first field to that column. Trans builds
 * one shared instance on first use, so FilePath and Language must be set before then.
 * TranslateForm and TranslateComponent walk a form's control tree and replace each Text with its
 * translation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace LibCommon
{
    public class TransLib
    {
        /// <summary>
        /// Keys are stored wrapped in angle brackets, as added by ParseLine and looked up by
        /// TranslateText.
        /// </summary>
        protected Dictionary<string, string> _dict;

        private static string sFilePath = "";
        public static string Language { get; set; }
        public static string FilePath
        {
            get { return sFilePath; }
            set { sFilePath = value; }
        }

        /// <summary>
        /// If the table has no ID entry, Trans returns the text ID itself and Convert.ToInt32
        /// throws a FormatException.
        /// </summary>
        public static int GetLanguageID()
        {
            return Convert.ToInt32(Trans("ID"));
        }

        /// <summary>
        /// Shared instance created lazily by Trans and never replaced, so a failed or partial load
        /// is kept for the rest of the run.
        /// </summary>
        private static TransLib _trans;

        /// <summary>
        /// Stays 0 until a header row matches Language, so rows read before that, or a table with
        /// no matching column, map each key to itself.
        /// </summary>
        protected int _colIndex = 0;

        public TransLib() { }

        /// <summary>
        /// Sets the static fields that the shared instance reads, not settings of this instance.
        /// </summary>
        public TransLib(string sFile, string sLanguage)
        {
            FilePath = sFile;
            Language = sLanguage;
        }

        public virtual void Load()
        {
            // The dictionary is created before the existence check, so after a missing file it is
            // empty rather than null and lookups return the key.
            _dict = new Dictionary<string, string>();

            if (System.IO.File.Exists(FilePath))
            {
                StreamReader reader = new StreamReader(FilePath, System.Text.Encoding.UTF8);
                try
                {
                    while (!reader.EndOfStream)
                    {
                        string line = reader.ReadLine();
                        ParseLine(line);
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
            else
            {
                throw new System.IO.FileNotFoundException();
            }
        }

        public virtual string TranslateText(string key)
        {
            String k = "<" + key + ">";
            string value = "";
            // A missing key yields the key itself, which Trans(parentPrefix, key) relies on to
            // detect a miss.
            if (_dict.TryGetValue(k, out value))
            {
                return value;
            }
            else
            {
                return key;
            }
        }

        protected virtual void ParseLine(string line)
        {
            string[] values = line.Split(';');

            // Any line containing Key; is treated as a header. Example: header Key;en;de with
            // Language de sets _colIndex to 2, then the row OK;OK;Ja stores <OK> as Ja.
            if (line.Contains("Key;"))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] == Language)
                    {
                        _colIndex = i;
                    }
                }
            }
            else
            {
                // Add throws on a repeated key, and a row with fewer fields than _colIndex + 1
                // throws IndexOutOfRangeException; either one stops Load midway.
                _dict.Add("<" + values[0] + ">", values[_colIndex]);
            }
        }

        public static string Trans(string key)
        {
            if (_trans == null)
            {
                // The parameterless constructor leaves the current static FilePath and Language
                // for Load to read.
                _trans = new TransLib();

                // Load errors are swallowed; the instance stays in place and keys that were not
                // loaded come back unchanged.
                try
                {
                    _trans.Load();
                }
                catch (Exception)
                {
                }
            }

            return _trans.TranslateText(key);
        }

        public static string Trans(string parentPrefix, string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                string parentPrefixWithKey = "";
                if (!string.IsNullOrEmpty(parentPrefix))
                {
                    // Example: prefix Main and key OK look up Main.OK first; if that comes back
                    // unchanged, the plain OK is looked up instead.
                    parentPrefixWithKey = string.Format("{0}.{1}", parentPrefix, key);
                }

                // With an empty prefix this looks up the empty key, and only a result equal to the
                // empty string falls back to the bare key.
                string translatedText = LibCommon.TransLib.Trans(parentPrefixWithKey);

                if (parentPrefixWithKey == translatedText)
                {
                    translatedText = LibCommon.TransLib.Trans(key);
                }

                return translatedText;
            }
            else
            {
                return "";
            }
        }

        public static void TranslateForm(Form f, string parentPrefix, bool loopThrough)
        {
            f.Text = Trans(parentPrefix, f.Text);

            // Without loopThrough only top-level Panels are descended, so other top-level controls
            // keep their text.
            if (!loopThrough) {
                foreach (System.ComponentModel.Component c in f.Controls)
                {
                    if (c is System.Windows.Forms.Panel)
                    {
                        TranslateComponent(c as System.Windows.Forms.Panel, parentPrefix);
                    }
                }
            }
            else
            {
                // Every top-level control is translated, and GroupBox, Panel and UserControl
                // children are followed recursively.
                TranslateComponent(f.Controls, parentPrefix);
            }
        }

        public static void TranslateForm(Form f, string parentPrefix)
        {
            TranslateForm(f, parentPrefix, false);
        }

        private static void TranslateComponent(System.Windows.Forms.Panel p, String parentPrefix)
        {
            foreach (System.ComponentModel.Component c in p.Controls)
            {
                TranslateComponent(c, parentPrefix);
            }
        }

        private static void TranslateComponent(GroupBox p, String parentPrefix)
        {
            foreach (System.ComponentModel.Component c in p.Controls)
            {
                TranslateComponent(c, parentPrefix);
            }
        }

        private static void TranslateComponent(Control det, String parentPrefix)
        {
            foreach (System.ComponentModel.Component c in det.Controls)
            {
                TranslateComponent(c, parentPrefix);
            }
        }


        public static void TranslateComponent(System.Windows.Forms.UserControl det, String parentPrefix)
        {
            foreach (System.ComponentModel.Component c in det.Controls)
            {
                TranslateComponent(c, parentPrefix);
            }
        }

        public static void TranslateComponent(System.Windows.Forms.Control.ControlCollection cc, String parentPrefix)
        {
            foreach (System.ComponentModel.Component c in cc)
            {
                TranslateComponent(c, parentPrefix);
            }
        }

        public static void TranslateComponent(System.ComponentModel.Component c)
        {
            TranslateComponent(c, "");
        }

        /// <summary>
        /// Replaces Text in place, so running it twice on the same control looks up the already
        /// translated text as a key.
        /// </summary>
        public static void TranslateComponent(System.ComponentModel.Component c, String parentPrefix)
        {
            if (c is System.Windows.Forms.Control)
            {
                (c as System.Windows.Forms.Control).Text = Trans(parentPrefix, (c as System.Windows.Forms.Control).Text);
            }

            // Casting to the concrete type picks the overload that walks that container's child
            // controls.
            if (c is System.Windows.Forms.GroupBox)
            {
                TranslateComponent(c as System.Windows.Forms.GroupBox, parentPrefix);
            }

            if (c is System.Windows.Forms.Panel)
            {
                TranslateComponent(c as System.Windows.Forms.Panel, parentPrefix);
            }
            if (c is System.Windows.Forms.UserControl)
            {
                TranslateComponent(c as System.Windows.Forms.UserControl, parentPrefix);
            }
        }
    }
}
