using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WlsVerify.Tests
{
    // Runs FormWlsVerify as Program does, under Mono, in a throwaway registry of the tests' own.
    static class Harness
    {
        /// <summary>
        /// Runs before any Harness member is used, so the registry path and the setting are in
        /// place before a test touches either.
        /// </summary>
        static Harness()
        {
            // As under a debugger on Windows: a control used off its own thread throws.
            Control.CheckForIllegalCrossThreadCalls = true;
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "wlsverify-tests-" + Guid.NewGuid()));
            // Field initializers run before this body, so StandInUrl is already read here.
            Server(StandInUrl);
        }

        // Mono's settings provider reads the config of the test host's exe, so the program's setting
        // is given here the value that its WlsVerify.exe.config holds.
        public static readonly string StandInUrl = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WlsVerify.exe.config")).Root.Descendants("value").Single().Value;

        public static void Server(string url)
        {
            // Only the in-memory value changes and nothing saves it. A change lasts until the next
            // Server call.
            var settings = (SettingsBase)typeof(FormWlsVerify).Assembly.GetType("WlsVerify.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["WlsVerify_WS3SoftRegister_SoftRegister"] = url;
        }

        // null: no 360dws key at all.
        public static void Registry360dws(string response)
        {
            // With false, a missing key is not an error. This also removes any WlsResult an
            // earlier test wrote.
            Registry.LocalMachine.DeleteSubKeyTree("software\\cymelor", false);
            if (response != null)
                Registry.LocalMachine.CreateSubKey("software\\cymelor\\360dws\\Activate").SetValue("response", response);
        }

        /// <summary>
        /// A response the form takes as activated. An empty response is refused.
        /// </summary>
        public static readonly string Activated = new string('A', 256);

        // Raises one of a control's events as the user's mouse would, e.g. Raise(c, "OnClick").
        public static void Raise(Control c, string onEvent)
        {
            // Fits only On* methods taking one EventArgs. A misspelt name makes GetMethod return
            // null.
            typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        // Runs the form until it exits. Every message box is read and closed; each step runs in turn once
        // the questions are shown and OK is enabled. Returns what the boxes said.
        public static List<string> Run(params Action<Form>[] steps)
        {
            var said = new List<string>();
            Exception failure = null;
            var thread = new Thread(() =>
            {
                var form = new FormWlsVerify();
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                int next = 0;
                timer.Tick += delegate
                {
                    try
                    {
                        // Found through Mono's own type and field names. One box is closed per
                        // tick, and no step runs on that tick.
                        foreach (Form f in Application.OpenForms)
                            if (f.GetType().Name == "MessageBoxForm")
                            {
                                said.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                                f.Close();
                                return;
                            }
                        Control ok = form.Controls["btn_OK"];
                        // Steps wait while OK is hidden or disabled, i.e. while questions are
                        // fetched or answers checked.
                        if (next < steps.Length && ok.Visible && ok.Enabled)
                            steps[next++](form);
                    }
                    catch (Exception e)
                    {
                        // A failed Assert lands here on the form's thread. It is rethrown on the
                        // test thread once the form has exited.
                        failure = e;
                        form.Close();
                    }
                };
                timer.Start();
                Application.Run(form);
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "the form did not exit");
            if (failure != null)
                throw new Exception("a step failed", failure);
            return said;
        }
    }

    public class ActivationTests
    {
        [Fact]
        public void WithoutActivationTheFormSaysSoAndExits()
        {
            Harness.Registry360dws("");
            Assert.Equal(new[] { "WS3.0 not activated. Web LockSmith isn't avaliable." }, Harness.Run());

            Harness.Registry360dws(null);
            // With no key, the form shows a null-reference message.
            Assert.StartsWith("Object reference not set", Assert.Single(Harness.Run()));
        }

        [Fact]
        public void WithoutAServerTheFormCantConnect()
        {
            Harness.Registry360dws(Harness.Activated);
            // No StandIn runs for this class, so nothing answers at the configured URL.
            Assert.Equal(new[] { "Can't connect to Web LockSmith server, please check your internet connection." }, Harness.Run());
        }
    }

    // Starts the Web LockSmith stand-in (stubs/SoftRegister) on a questions file that the tests write.
    public sealed class StandIn : IDisposable
    {
        public readonly string Questions = Path.GetTempFileName();
        readonly Process server;

        public StandIn()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory; // tests/WlsVerify.Tests/bin/<Configuration>/net48/
            string dll = Path.Combine(dir, "../../../../../stubs/SoftRegister/bin", new DirectoryInfo(dir).Parent.Name, "net10.0/SoftRegister.dll");
            server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" \"" + Questions + "\"") { UseShellExecute = false });
            // Waits up to 300 × 100 ms = 30 s for port 8080 to accept.
            for (int i = 0; i < 300; i++)
            {
                try { new TcpClient("127.0.0.1", 8080).Close(); return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new Exception("the stand-in did not start");
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
        }
    }

    public class QuestionTests : IClassFixture<StandIn>
    {
        readonly StandIn standIn;

        public QuestionTests(StandIn standIn)
        {
            this.standIn = standIn;
            // Runs before every test and undoes the questions file and URL that other tests
            // change.
            File.WriteAllLines(standIn.Questions, new[] { "First pet?|Rex", "Born in?|Taipei" });
            Harness.Registry360dws(Harness.Activated);
            Harness.Server(Harness.StandInUrl);
        }

        static void Answer(Form form, string a1, string a2)
        {
            form.Controls["Edit_A1"].Text = a1;
            form.Controls["Edit_A2"].Text = a2;
            Harness.Raise(form.Controls["btn_OK"], "OnClick");
        }

        [Fact]
        public void FetchShowsEachQuestionWithItsAnswerBox()
        {
            Assert.Empty(Harness.Run(form =>
            {
                Assert.Equal("First pet?", form.Controls["Question1"].Text);
                Assert.Equal("Born in?", form.Controls["Question2"].Text);
                Assert.True(form.Controls["Edit_A2"].Visible && form.Controls["label_Q2"].Visible);
                Assert.False(form.Controls["Edit_A3"].Visible || form.Controls["label_Q3"].Visible || form.Controls["Question4"].Visible);
                Assert.True(form.Controls["btn_Cancel"].Visible);
                form.Close();
            }));
        }

        [Fact]
        public void MoreThanFourQuestionsAreRefused()
        {
            File.WriteAllLines(standIn.Questions, new[] { "1|a", "2|b", "3|c", "4|d", "5|e" });
            Assert.Equal(new[] { "Your WebLockSmith isn't available!" }, Harness.Run());
        }

        [Fact]
        public void RightAnswersAreWrittenAndCloseTheForm()
        {
            // The spaces around the answers must not count against them.
            Assert.Equal(new[] { "Your answers are correct!" }, Harness.Run(form => Answer(form, " Rex ", "Taipei ")));
            Assert.Equal(1, Registry.LocalMachine.OpenSubKey("software\\cymelor\\360dws").GetValue("WlsResult"));
        }

        [Fact]
        public void AWrongAnswerBringsTheQuestionsBack()
        {
            // The second step runs only once OK is enabled again after the wrong answer.
            List<string> said = Harness.Run(form => Answer(form, "Rex", "Paris"), form =>
            {
                Assert.True(form.Visible && form.Controls["Question2"].Visible && form.Controls["btn_OK"].Enabled);
                form.Close();
            });
            Assert.Equal(new[] { "Your answer isn't correct!" }, said);
            Assert.Null(Registry.LocalMachine.OpenSubKey("software\\cymelor\\360dws").GetValue("WlsResult"));
        }

        [Fact]
        public void ANetworkErrorInTheCheckIsShownAndTheQuestionsComeBack()
        {
            // The URL changes after the questions are fetched, so only the check fails. Nothing
            // listens on port 1.
            List<string> said = Harness.Run(form => { Harness.Server("http://127.0.0.1:1/"); Answer(form, "Rex", "Taipei"); }, form => form.Close());
            Assert.Equal(new[] { "Can't connect to WebLockSmith server, please check your internet connection.", "Your answer isn't correct!" }, said);
        }

        [Fact]
        public void ClosingTheWindowWhileTheCheckRunsEndsTheCheck()
        {
            // Port 0 gives a free port. Connections queue but are never answered, so the check
            // hangs.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            Thread check = null;
            Assert.Empty(Harness.Run(form =>
            {
                Harness.Server("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/");
                Answer(form, "Rex", "Taipei");
                // Read before closing, while the check is still waiting on the silent server.
                check = (Thread)typeof(FormWlsVerify).GetField("WlsVerifyThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                form.Close();
            }));
            // Left running, the check would wait on the silent server, then call into the closed form.
            bool ended = check.Join(5000);
            // Stopped only after the wait, so the server stays silent throughout.
            silent.Stop();
            Assert.True(ended);
        }

        [Fact]
        public void CancelClosesTheForm()
        {
            Assert.Empty(Harness.Run(form => Harness.Raise(form.Controls["btn_Cancel"], "OnClick")));
        }
    }
}
