/*
 * Reads the semicolon-separated Translations.txt under the current directory's Prevodi folder and
 * returns one item per data row for the requested language. The first line names the languages,
 * one per column after the key column. Each later line holds a key and then its texts in the same
 * column order. A missing file throws to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EltaNix.Prevodi
{
    public class Translations
    {
        public string Key { get; set; }
        public string Language { get; set; }
        public string Translation { get; set; }

        public static List<Translations> PopulateTranslations(string sJezik)
        {
            List<Translations> tempTrans = new List<Translations>();
            string targetDir = String.Format(@"{0}\Prevodi\Translations.txt", Environment.CurrentDirectory);
            bool isFirstLine = false;

            using (StreamReader sr = new StreamReader(targetDir))
            {
                List<string> fields2 = new List<string>();

                while (!sr.EndOfStream)
                {
                    var row = sr.ReadLine();
                    var values = row.Split(';');

                    var numberOfLangs = values.Count()-1;

                    if (isFirstLine == false)
                    {
                        // Header columns from 1 onward are stored, so fields2[i - 1] is the
                        // language of column i.
                        for (int i=1;i<=numberOfLangs;i++)
                        {
                            fields2.Add(values[i]);
                        }
                        isFirstLine = true;
                    }
                    else
                    {
                        string iKey = values[0];

                        for (int i = 1; i <= numberOfLangs; i++)
                        {
                            // For example, header Key;sl;en with row Save;Shrani;Save and sJezik
                            // en yields one item with Key Save and Translation Save. A language
                            // absent from the header gives an empty list.
                            if (fields2[i - 1] == sJezik)
                            {
                                Translations Trans = new Translations();
                                Trans.Key = iKey;
                                Trans.Language = fields2[i - 1];
                                Trans.Translation = values[i];

                                tempTrans.Add(Trans);

                            }
                        }
                    }

                }
            }

            return tempTrans;
        }

        public class Prevod
        {
            public string Key;
            public string Translation;
        }
    }
}
