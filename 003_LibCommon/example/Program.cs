// Example of LibCommon: loads a translation table and translates a small form with TransLib.TranslateForm.
// Usage: mono Example.exe [TABLE.csv [LANGUAGE]]   (default: example.csv en)
using System;
using System.Windows.Forms;
using LibCommon;

namespace LibCommonExample
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            TransLib.FilePath = args.Length > 0 ? args[0] : "example.csv";
            TransLib.Language = args.Length > 1 ? args[1] : "en";

            Form form = new Form { Text = "Primer" };
            Panel panel = new Panel { Dock = DockStyle.Fill };
            Label label = new Label { Text = "Ime:", Top = 10 };
            Button button = new Button { Text = "Shrani", Top = 40 };
            panel.Controls.Add(label);
            panel.Controls.Add(button);
            form.Controls.Add(panel);

            // "Primer.Shrani" is in the table; "Primer.Ime:" is not, so "Ime:" is looked up on its own.
            TransLib.TranslateForm(form, "Primer");
            Console.WriteLine(form.Text + " | " + label.Text + " | " + button.Text);
        }
    }
}
