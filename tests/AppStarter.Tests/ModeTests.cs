/*
 * Runs the built AppStarter.exe end to end, each time as a separate process. Each test instance
 * copies the build output into a fresh temporary folder and fills an update folder with
 * gzip-compressed files plus ServerManifest.xml. It then starts an FTP, HTTP or WCF server over
 * that folder on a free loopback port, runs AppStarter with mode arguments, and checks which files
 * changed and whether the served application ran. That application is compiled once, shared by all
 * tests, and proves it was launched by writing its arguments to started.txt.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;

namespace AppStarter.Tests
{
    /// <summary>
    /// Each test starts the built AppStarter.exe as its own process from a copy in a temporary folder,
    /// against update servers on 127.0.0.1 (never the updaters in this process: they delete files under
    /// the test host's folder). Message boxes are answered with xdotool (run under xvfb-run).
    /// </summary>
    public class ModeTests : IDisposable
    {
        /// <summary>
        /// The exact argument text AppStarter must pass to the served application; AssertStarted
        /// waits until started.txt holds this string.
        /// </summary>
        const string Started = "EdFGtr45#EWSde false";
        /// <summary>
        /// Every process launched through Start, including servers that never end by themselves, so
        /// Dispose can kill whichever are still running.
        /// </summary>
        readonly List<Process> _processes = new List<Process>();
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own root; the "N" format
        /// gives 32 hex digits with no dashes.
        /// </summary>
        readonly string _root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "as-" + Guid.NewGuid().ToString("N"))).FullName;
        readonly string _app, _upd;
        /// <summary>
        /// Grows with every Serve call; the closing tag is added only when the file is written, so
        /// later entries can still be appended.
        /// </summary>
        readonly StringBuilder _manifest = new StringBuilder("<update>");

        /// <summary>
        /// Static and lazy, so mcs runs at most once per test run; later tests reuse the same bytes
        /// whenever they write or serve XPERT.exe.
        /// </summary>
        static readonly Lazy<byte[]> Xpert = new Lazy<byte[]>(() =>
        {
            // The served application: writes its arguments to started.txt beside itself.
            string src = Path.GetTempFileName() + ".cs", exe = src + ".exe";
            File.WriteAllText(src, "class P { static void Main(string[] a) { System.IO.File.WriteAllText(System.AppDomain.CurrentDomain.BaseDirectory + \"started.txt\", string.Join(\" \", a)); } }");
            // Waiting for the compiler to exit lets the output file be read complete on the next
            // line.
            Process.Start(new ProcessStartInfo("mcs", "-out:" + exe + " " + src) { UseShellExecute = false }).WaitForExit();
            return File.ReadAllBytes(exe);
        });

        public ModeTests()
        {
            _app = Directory.CreateDirectory(Path.Combine(_root, "app")).FullName;
            _upd = Directory.CreateDirectory(Path.Combine(_root, "upd")).FullName;
            // The build output folder comes from an assembly metadata attribute keyed
            // "AppStarter"; only its top-level files are copied, not subfolders.
            string built = typeof(ModeTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "AppStarter").Value;
            foreach (string f in Directory.GetFiles(built))
                File.Copy(f, Path.Combine(_app, Path.GetFileName(f)));
        }

        public void Dispose()
        {
            // Processes that have already exited are skipped. The rest are killed before the
            // recursive delete, so no server is still running over the update folder.
            foreach (Process p in _processes)
                if (!p.HasExited) p.Kill();
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Writes a bare gzip stream, not a zip archive; disposing the GZipStream writes the gzip
        /// trailer and closes the file stream.
        /// </summary>
        static void Gzip(byte[] data, string path)
        {
            using (GZipStream gz = new GZipStream(File.Create(path), CompressionMode.Compress))
                gz.Write(data, 0, data.Length);
        }

        void Serve(string name, string text, DateTime date, string folder = "", string version = "")
        {
            Serve(name, Encoding.UTF8.GetBytes(text), date, folder, version);
        }

        /// <summary>Puts NAME.myzip in the update folder and its entry in ServerManifest.xml.</summary>
        void Serve(string name, byte[] data, DateTime date, string folder = "", string version = "")
        {
            // For example, ("data.txt", "data", d, "sub") creates upd/sub/data.txt.myzip and an
            // entry with folder sub and size 4. The size is the uncompressed byte count, and the
            // date uses the sortable "s" format with no offset.
            Gzip(data, Path.Combine(Directory.CreateDirectory(Path.Combine(_upd, folder)).FullName, name + ".myzip"));
            _manifest.AppendFormat("<name file=\"{0}\"><filename>{0}.myzip</filename><version>{4}</version><date>{1:s}</date><folder>{2}</folder><size>{3}</size></name>", name, date, folder, data.Length, version);
            // The manifest is rewritten whole on each call, so it always lists every file served
            // so far.
            File.WriteAllText(Path.Combine(_upd, "ServerManifest.xml"), _manifest + "</update>");
        }

        void ServeApp()
        {
            // The executable sits at the update root and data.txt in subfolder sub;
            // AssertUpdatedAndStarted checks both.
            Serve("XPERT.exe", Xpert.Value, DateTime.UtcNow.AddDays(-1));
            Serve("data.txt", "data", DateTime.UtcNow.AddDays(-1), "sub");
        }

        static void AssertUpdatedAndStarted(string dir)
        {
            Assert.Equal("data", File.ReadAllText(Path.Combine(dir, "sub", "data.txt")));
            AssertStarted(dir);
        }

        static void AssertStarted(string dir)
        {
            string marker = Path.Combine(dir, "started.txt");
            // Polls up to 100 times at 100 ms, about 10 seconds, because the launched application
            // runs on its own and may write after AppStarter has exited. The final assert reports
            // the actual content.
            for (int i = 0; i < 100 && !(File.Exists(marker) && File.ReadAllText(marker) == Started); i++) Thread.Sleep(100);
            Assert.Equal(Started, File.ReadAllText(marker));
        }

        Process Start(string file, string args, bool output = false)
        {
            // The working directory is the copied app folder, so the relative "AppStarter.exe" in
            // Run resolves there. MONO_IOMAP=all makes Mono tolerate case and backslash
            // differences in paths.
            ProcessStartInfo info = new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = _app, RedirectStandardOutput = output };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process p = Process.Start(info);
            _processes.Add(p);
            return p;
        }

        static int FreePort()
        {
            // Port 0 makes the OS choose a free port; the listener is stopped at once so the
            // server can bind that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Points the copied AppStarter.exe.config (UpdateFolder, WCF endpoint) at the port.</summary>
        void PointWcfAt(int port)
        {
            string config = Path.Combine(_app, "AppStarter.exe.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace("127.0.0.1:8733", "127.0.0.1:" + port));
        }

        /// <summary>Starts a server on the update folder; returns the address AppStarter is given.</summary>
        string Server(string kind)
        {
            int port = FreePort();
            string address = "127.0.0.1:" + port;
            if (kind == "ftp")
                Start("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {port} -d \"{_upd}\" -u user -P pass");
            else if (kind == "http")
            {
                Start("/usr/bin/python3", $"-m http.server --bind 127.0.0.1 {port} --directory \"{_upd}\"");
                address = $"http://{address}/";
            }
            else
            {
                // The WCF host path comes from metadata keyed "UpdateServiceHost". The host gets
                // the update folder and the listen URL. The config is rewritten because the
                // target-folder mode takes no address argument.
                string host = typeof(ModeTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "UpdateServiceHost").Value;
                Start("mono", $"\"{host}\" \"{_upd}\" http://{address}/UpdateService");
                PointWcfAt(port);
                address = $"http://{address}/UpdateService/";
            }
            // Returns once the port accepts a TCP connection. After 100 failed tries at 200 ms,
            // the next SocketException no longer matches the filter and fails the test.
            for (int i = 0; ; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return address; }
                catch (SocketException) when (i < 100) { Thread.Sleep(200); }
            }
        }

        /// <summary>Presses Enter in the window whose title matches.</summary>
        static void Answer(string title)
        {
            // The title is a regular expression matched against window names, and --sync makes
            // xdotool wait for the window to appear. After 30 seconds the process is killed, and
            // the assert names the title.
            Process x = Process.Start(new ProcessStartInfo("xdotool", $"search --sync --onlyvisible --name \"{title}\" windowfocus --sync key Return") { UseShellExecute = false });
            bool done = x.WaitForExit(30000);
            if (!done) x.Kill();
            Assert.True(done && x.ExitCode == 0, "no window " + title);
        }

        int Run(string args, string dialog = null)
        {
            Process p = Start("mono", "AppStarter.exe " + args);
            // AppStarter blocks on its message box, so the dialog is answered before waiting for
            // exit.
            if (dialog != null) Answer(dialog);
            Assert.True(p.WaitForExit(30000), "AppStarter did not end");
            return p.ExitCode;
        }

        [Fact]
        public void NoArgumentShowsTheUsageMessage()
        {
            // With no arguments, a window titled exactly AppStarter is answered and exit code 0 is
            // expected.
            Assert.Equal(0, Run("", "^AppStarter$"));
        }

        [Fact]
        public void TargetFolderIsUpdatedOverWcfAndTheApplicationStartedThere()
        {
            ServeApp();
            Server("wcf");
            string target = Path.Combine(_root, "target");
            // Only a quoted target folder is passed; the server address reaches AppStarter through
            // the rewritten config.
            Run($"\"{target}\"");
            AssertUpdatedAndStarted(target);
        }

        [Fact]
        public void HttpUpdatesItsOwnFolderThenStartsTheApplication()
        {
            ServeApp();
            // Arguments: address, mode number 3, user name and password. The FTP test uses 1 with
            // an extra "/" path, and the WCF test uses 4.
            Run(Server("http") + " 3 user pass");
            AssertUpdatedAndStarted(_app);
        }

        [Fact]
        public void WcfUpdatesItsOwnFolderThenStartsTheApplication()
        {
            ServeApp();
            Run(Server("wcf") + " 4 user pass");
            AssertUpdatedAndStarted(_app);
        }

        [Fact]
        public void FtpSiteIsCheckedThenItsOwnFolderUpdatedAndTheApplicationStarted()
        {
            ServeApp();
            Run(Server("ftp") + " 1 user pass /");
            AssertUpdatedAndStarted(_app);
        }

        [Fact]
        public void StartFolderIsCreatedThenTheApplicationStarted()
        {
            // Nothing is served. The application already sits in the app folder, and mode 2 is
            // given a folder that does not exist yet.
            File.WriteAllBytes(Path.Combine(_app, "XPERT.exe"), Xpert.Value);
            string folder = Path.Combine(_root, "start", "here");
            Run($"\"{folder}\" 2");
            Assert.True(Directory.Exists(folder));
            AssertStarted(_app);
        }

        [Fact]
        public void NetworkDriveFolderIsCopiedIntoItsOwnFolderThenTheApplicationStarted()
        {
            // Mode 2 with an existing folder: its files, including sub/data.txt, must end up in
            // the app folder.
            string folder = Directory.CreateDirectory(Path.Combine(_root, "share", "sub")).Parent.FullName;
            File.WriteAllBytes(Path.Combine(folder, "XPERT.exe"), Xpert.Value);
            File.WriteAllText(Path.Combine(folder, "sub", "data.txt"), "data");
            Run($"\"{folder}\" 2");
            AssertUpdatedAndStarted(_app);
        }

        [Fact]
        public void OnExitTheLoaderFilesAreUnpackedAndUpgradeRuns()
        {
            // Each loader file is gzipped beside itself. After the run, the text before the first
            // dot names the expected copy, e.g. "LibCommon.dll" becomes LibCommon.replace. No
            // .myzip may remain.
            string[] names = { "AppStarter.exe", "ftp.dll", "LibCommon.dll" };
            foreach (string n in names)
                Gzip(File.ReadAllBytes(Path.Combine(_app, n)), Path.Combine(_app, n + ".myzip"));
            // Upgrade.cmd is a shell script here, made executable so it can be started. The loop
            // below polls for its marker file, which may appear after AppStarter has exited.
            File.WriteAllText(Path.Combine(_app, "Upgrade.cmd"), "#!/bin/sh\necho done > upgraded.txt\n");
            Process.Start("chmod", $"+x \"{_app}/Upgrade.cmd\"").WaitForExit();
            File.WriteAllBytes(Path.Combine(_app, "XPERT.exe"), Xpert.Value);
            Run($"\"{Path.Combine(_root, "start")}\" 2");
            foreach (string n in names)
                Assert.Equal(File.ReadAllBytes(Path.Combine(_app, n)), File.ReadAllBytes(Path.Combine(_app, n.Split('.')[0] + ".replace")));
            Assert.Empty(Directory.GetFiles(_app, "*.myzip"));
            for (int i = 0; i < 100 && !File.Exists(Path.Combine(_app, "upgraded.txt")); i++) Thread.Sleep(100);
            Assert.True(File.Exists(Path.Combine(_app, "upgraded.txt")));
        }

        [Fact]
        public void InstallerShowsItsMessageThenInstalls()
        {
            // Output is redirected. The dialog is answered before ReadToEnd, which blocks until
            // the installer closes its output.
            Process p = Start("mono", "/usr/lib/mono/4.5/installutil.exe AppStarter.exe", true);
            Answer("^Installer Custom Action Fired!$");
            string output = p.StandardOutput.ReadToEnd();
            Assert.True(p.WaitForExit(60000));
            Assert.Equal(0, p.ExitCode);
            Assert.Contains("OnAfterInstall", output);
        }

        [Fact]
        public void NewerOrBiggerFilesAreFetchedAndUnchangedOnesKept()
        {
            // All three local files hold "old!" (4 bytes). newer.txt is dated tomorrow and must be
            // fetched. bigger.txt is older but 6 bytes and must be fetched. same.txt is older and
            // also 4 bytes, so it must be kept.
            foreach (string n in new[] { "newer.txt", "bigger.txt", "same.txt" })
                File.WriteAllText(Path.Combine(_app, n), "old!");
            ServeApp();
            Serve("newer.txt", "new!", DateTime.UtcNow.AddDays(1));
            Serve("bigger.txt", "bigger", DateTime.UtcNow.AddDays(-1));
            Serve("same.txt", "new!", DateTime.UtcNow.AddDays(-1));
            // A three-part manifest version matches the same four-part file version (0.0.0.0).
            File.WriteAllBytes(Path.Combine(_app, "versioned.exe"), Xpert.Value);
            // The served content differs, so unchanged bytes show the matching version kept the
            // local file.
            Serve("versioned.exe", "new!", DateTime.UtcNow.AddDays(-1), version: "0.0.0");
            Run(Server("http") + " 3 user pass");
            Assert.Equal("new!", File.ReadAllText(Path.Combine(_app, "newer.txt")));
            Assert.Equal("bigger", File.ReadAllText(Path.Combine(_app, "bigger.txt")));
            Assert.Equal("old!", File.ReadAllText(Path.Combine(_app, "same.txt")));
            Assert.Equal(Xpert.Value, File.ReadAllBytes(Path.Combine(_app, "versioned.exe")));
        }

        [Fact]
        public void FileOutsideTheBaseFolderIsRefused()
        {
            ServeApp();
            // Relative to target, folder "../outside" would land in _root/t/outside. The other
            // files must still arrive while nothing is written there.
            Serve("escape.txt", "escape", DateTime.UtcNow, "../outside");
            Server("wcf");
            string target = Path.Combine(_root, "t", "target");
            Run($"\"{target}\"");
            AssertUpdatedAndStarted(target);
            Assert.False(File.Exists(Path.Combine(_root, "t", "outside", "escape.txt")));
        }

        [Fact]
        public void UnreachableServerAsksThenStartsTheExistingApplication()
        {
            string target = Directory.CreateDirectory(Path.Combine(_root, "target")).FullName;
            File.WriteAllBytes(Path.Combine(target, "XPERT.exe"), Xpert.Value);
            // Nothing listens on a freshly freed port, so the update fails. The warning dialog is
            // answered, and the existing application must still start.
            PointWcfAt(FreePort());
            Run($"\"{target}\"", "^Posodobitev opozorilo.$");
            AssertStarted(target);
        }
    }
}
