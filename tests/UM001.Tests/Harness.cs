using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using GALSATOR.ET.UM.UM001;
using GALSATOR.ET.UM.UM001.Data;
using System.Threading;
using System.Windows.Forms;

namespace UM001.Tests
{
    /// <summary>The stand-in server, started fresh for each test class and stopped after it.</summary>
    public sealed class StandIn : IDisposable
    {
        public static readonly string Root = findRoot();
        private readonly Process server;

        public StandIn()
        {
            string files = Path.Combine(Path.GetTempPath(), "um001-test-files-" + Guid.NewGuid().ToString("N"));
            server = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.Combine(Root, "stubs/server/bin/Debug/net10.0/UM001Server.dll") + "\" --files \"" + files + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            server.OutputDataReceived += (s, e) => { };
            server.BeginOutputReadLine();
            Wait.Until(() => { try { using (new TcpClient("127.0.0.1", 7100)) using (new TcpClient("127.0.0.1", 443)) return true; } catch (SocketException) { return false; } }, 20000);
        }

        public void Dispose()
        {
            try { Client.Close(); }
            finally { try { server.Kill(); server.WaitForExit(5000); } catch (Exception) { } }
        }

        /// <summary>GET on the stand-in's own admin paths (a server-side event no client starts).</summary>
        public static string Admin(string pathAndQuery)
        {
            return new GALSATOR.ET.UM.UM001.Util.UtilHttpSendFile().getHttpsGet("https://talk.hospital.example:443" + pathAndQuery);
        }

        private static string findRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (dir != null && !Directory.Exists(Path.Combine(dir, "stubs", "server"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }

    public static class Wait
    {
        public static void Until(Func<bool> condition, int ms = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > ms) throw new TimeoutException("condition not met in " + ms + " ms");
                Thread.Sleep(50);
            }
        }
    }

    /// <summary>One STA thread runs the WinForms message loop for every form the tests open.</summary>
    public static class Ui
    {
        private static readonly Control host = start();

        private static Control start()
        {
            Control form = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                // An exception on this thread is printed and the loop goes on, instead of Mono's
                // modal error dialog, which nobody would close.
                Application.ThreadException += (s, e) => Console.Error.WriteLine("UI thread: " + e.Exception);
                form = new Control();
                IntPtr handle = form.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            return form;
        }

        public static T Run<T>(Func<T> f) { return (T)host.Invoke(f); }

        public static void Run(Action a) { host.Invoke(a); }

        /// <summary>The open form of type T (newest), read on the UI thread; null when none.</summary>
        public static T Find<T>() where T : Form
        {
            return Run(() => Application.OpenForms.OfType<T>().LastOrDefault());
        }
    }

    /// <summary>
    /// A raw session of another user on the kmx line protocol, the "other side" of a test: it sends
    /// calls and collects the events the server pushes.
    /// </summary>
    public sealed class Peer : IDisposable
    {
        private readonly TcpClient tcp;
        private readonly List<string> lines = new List<string>();
        public readonly string User;

        public Peer(string user, string password)
        {
            User = user;
            tcp = new TcpClient("127.0.0.1", 7100);
            Thread reader = new Thread(() =>
            {
                try
                {
                    StreamReader r = new StreamReader(tcp.GetStream(), new UTF8Encoding(false));
                    string line;
                    while ((line = r.ReadLine()) != null) lock (lines) lines.Add(line);
                }
                catch (Exception) { }
            });
            reader.IsBackground = true;
            reader.Start();
            Call("KmxLogInServerUM", user, password, "", "test", 0, 0);
            Wait.Until(() => { lock (lines) return lines.Any(l => l.StartsWith("LOGIN ")); });
        }

        public void Call(string fn, params object[] args)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { fn, args }) + "\n");
            tcp.GetStream().Write(bytes, 0, bytes.Length);
        }

        public List<JObject> Events(int evt)
        {
            string head = "EVENT " + evt + " ";
            lock (lines) return lines.Where(l => l.StartsWith(head)).Select(l => JObject.Parse(l.Substring(l.IndexOf('{')))).ToList();
        }

        /// <summary>Waits for the first event evt whose payload matches, and returns its payload.</summary>
        public JObject WaitEvent(int evt, Func<JObject, bool> match = null, int ms = 10000)
        {
            JObject found = null;
            Wait.Until(() => (found = Events(evt).FirstOrDefault(j => match == null || match(j))) != null, ms);
            return found;
        }

        public void Dispose() { tcp.Close(); }
    }

    /// <summary>
    /// The program as a user runs it: the Login form (which makes the one CoreManager), signed in
    /// through its own fields and button.
    /// </summary>
    public static class Client
    {
        public static Login Login;
        public static CoreManager Core;

        public static FrmMain Main { get { return Ui.Find<FrmMain>(); } }

        /// <summary>Types the id and password into the Login form and presses its button.</summary>
        public static void Start(string user, string password)
        {
            Close();
            Ui.Run(() =>
            {
                Login = new Login();
                Login.Show();
                Field<TextBox>(Login, "txtId").Text = user;
                Field<TextBox>(Login, "txtPassword").Text = password;
                Field<Button>(Login, "btnLogin").PerformClick();
            });
            Core = Field<CoreManager>(Login, "core");
        }

        /// <summary>Signs in and waits for the main window.</summary>
        public static FrmMain SignIn(string user, string password)
        {
            Start(user, password);
            Wait.Until(() => Main != null && Ui.Run(() => Main.Visible), 20000);
            return Main;
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>Logs out as the main window's button does and closes what is left.</summary>
        public static void Close()
        {
            if (Login == null) return;
            Ui.Run(() =>
            {
                FrmMain main = Application.OpenForms.OfType<FrmMain>().FirstOrDefault();
                if (main != null) main.logout();
                else Core.logout();
            });
            Wait.Until(() => Main == null);
            Ui.Run(() => { foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Close(); });
            Login = null;
            Core = null;
        }
    }
}
