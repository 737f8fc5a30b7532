/*
 * Tests for TransLib, which loads a semicolon-separated translation table whose header row names
 * the language columns. Each test writes its table to a temp file, loads it into an instance or
 * the static table, and checks the translations, the fallbacks and the translation of a user
 * control's texts.
 */
using System.IO;
using LibCommon;
using Xunit;

// The user-control case connects to the X display in this process, while the start-mode tests start
// processes that use it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AppStarter.Tests
{
    public class TransLibTests
    {
        /// <summary>
        /// Writes the text to a new temp file and returns its path; the file is left behind after
        /// the test.
        /// </summary>
        static string Table(string text)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void HeaderRowPicksTheLanguageColumn()
        {
            // The header "Key;sl;en" lets each instance pick its column by language code, so one
            // file gives "Save" for en and "Shrani" for sl.
            string file = Table("Key;sl;en\nShrani;Shrani;Save\n");
            TransLib en = new TransLib(file, "en");
            en.Load();
            Assert.Equal("Save", en.TranslateText("Shrani"));
            TransLib sl = new TransLib(file, "sl");
            sl.Load();
            Assert.Equal("Shrani", sl.TranslateText("Shrani"));
        }

        [Fact]
        public void MissingKeyComesBackAsItself()
        {
            TransLib t = new TransLib(Table("Key;sl;en\nShrani;Shrani;Save\n"), "en");
            t.Load();
            Assert.Equal("Odpri", t.TranslateText("Odpri"));
        }

        [Fact]
        public void MissingFileLeavesAnEmptyTable()
        {
            TransLib t = new TransLib(Path.Combine(Path.GetTempPath(), "no-such-table.csv"), "en");
            // Load throws, yet the instance still answers afterwards, giving each key back
            // unchanged.
            Assert.Throws<FileNotFoundException>(() => t.Load());
            Assert.Equal("Shrani", t.TranslateText("Shrani"));
        }

        [Fact]
        public void PrefixedKeyFallsBackToThePlainKey()
        {
            // The only test that loads the static table (it is loaded once per process).
            TransLib.FilePath = Table("Key;sl;en\nMain.Save;Shrani vse;Save all\nSave;Shrani;Save\n");
            TransLib.Language = "en";
            // "Main" with "Save" finds Main.Save and gives "Save all". "Other" has no Other.Save
            // row, so it falls back to the plain Save row. "Open" matches no row and comes back as
            // itself.
            Assert.Equal("Save all", TransLib.Trans("Main", "Save"));
            Assert.Equal("Save", TransLib.Trans("Other", "Save"));
            Assert.Equal("Open", TransLib.Trans("Main", "Open"));
            // The texts inside a user control are translated too.
            System.Windows.Forms.Label label = new System.Windows.Forms.Label { Text = "Save" };
            System.Windows.Forms.UserControl control = new System.Windows.Forms.UserControl();
            control.Controls.Add(label);
            // The label's text is looked up under the prefix "Main", so it becomes "Save all".
            TransLib.TranslateComponent(control, "Main");
            Assert.Equal("Save all", label.Text);
        }
    }
}
