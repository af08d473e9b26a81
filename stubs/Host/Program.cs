// Stand-in for PowerPoint as a program (POWERPNT.EXE): registers the COM stand-ins as an installer would, creates the
// application with the given version, opens the presentation, connects the COM add-ins of that version and shows the
// window. Usage: PowerPointHost.exe <version> [presentation file]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Extensibility;
using Stubs.Office;

namespace Stubs.Host
{
    public static class Program
    {
        // COM stand-ins (assemblies of stubs/ with a public static Register() that registers their classes with
        // Stubs.ComRuntime.ComServers). Each one present in the host's folder is registered at start.
        private static readonly string[] s_ComStandIns = { "AudioEngine.dll", "Interop.DexterLib.dll", "Interop.IMAPI2.dll" };

        // The add-ins PowerPoint loads, by major host version.
        private static readonly Dictionary<string, string[]> s_AddIns = new Dictionary<string, string[]>
        {
            { "9", new[] { "PPAudio2000.dll" } },
            { "11", new[] { "PPAudio2003.dll", "PPPlayback.dll" } },
        };

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: PowerPointHost.exe <version, e.g. 9.0 or 11.0> [presentation file]");
                return 2;
            }
            string strFolder = AppDomain.CurrentDomain.BaseDirectory;
            RegisterComStandIns(strFolder);

            StubApplication app = new StubApplication(args[0]);
            if (args.Length > 1)
                app.Open(args[1]);
            else
                app.NewPresentation(1);

            HostForm form = new HostForm(app);
            List<AddIn> addIns = new List<AddIn>();
            string[] names;
            if (!s_AddIns.TryGetValue(args[0].Split('.')[0], out names))
                Console.Error.WriteLine("No add-ins for host version " + args[0]);
            foreach (string name in names ?? new string[0])
            {
                AddIn addIn = AddIn.Connect(app, Path.Combine(strFolder, name));
                if (addIn != null)
                    addIns.Add(addIn);
            }
            form.AddIns = addIns;
            // As under .NET Framework, an add-in's unhandled exception shows the exception dialog: Continue goes on,
            // Quit ends the host.
            System.Windows.Forms.Application.ThreadException += (s, e) =>
            {
                using (System.Windows.Forms.ThreadExceptionDialog dlg = new System.Windows.Forms.ThreadExceptionDialog(e.Exception))
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Abort)
                        Environment.Exit(1);
            };
            System.Windows.Forms.Application.Run(form);
            return 0;
        }

        private static void RegisterComStandIns(string strFolder)
        {
            foreach (string name in s_ComStandIns)
            {
                string strPath = Path.Combine(strFolder, name);
                if (!File.Exists(strPath))
                    continue;
                try
                {
                    MethodInfo register = Assembly.LoadFrom(strPath).GetExportedTypes()
                        .Select(t => t.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null))
                        .FirstOrDefault(m => m != null);
                    if (register == null)
                        Console.Error.WriteLine(name + ": no public static Register()");
                    else
                        register.Invoke(null, null);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(name + ": registration failed: " + (e.InnerException ?? e).Message);
                }
            }
        }
    }

    // What Office passes as the add-in instance (a COMAddIn): the add-in's ProgId and its connect object.
    public class StubComAddIn
    {
        public string ProgId { get; set; }
        public object Object { get; set; }
    }

    public class AddIn
    {
        public IDTExtensibility2 Instance;
        public StubComAddIn ComAddIn;

        // Loads the assembly, creates its public ThisAddIn and connects it after startup (OnConnection then calls
        // OnStartupComplete itself for that mode). A missing or failing add-in is reported on stderr.
        public static AddIn Connect(StubApplication app, string strPath)
        {
            if (!File.Exists(strPath))
            {
                Console.Error.WriteLine("Add-in not found: " + strPath);
                return null;
            }
            try
            {
                Type type = Assembly.LoadFrom(strPath).GetExportedTypes()
                    .First(t => t.Name == "ThisAddIn" && typeof(IDTExtensibility2).IsAssignableFrom(t));
                AddIn addIn = new AddIn();
                addIn.Instance = (IDTExtensibility2)Activator.CreateInstance(type);
                ProgIdAttribute progId = type.GetCustomAttribute<ProgIdAttribute>();
                addIn.ComAddIn = new StubComAddIn { ProgId = progId != null ? progId.Value : type.FullName, Object = addIn.Instance };
                Array custom = new object[0];
                addIn.Instance.OnConnection(app, ext_ConnectMode.ext_cm_AfterStartup, addIn.ComAddIn, ref custom);
                return addIn;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Add-in " + Path.GetFileName(strPath) + " failed to connect: " + e);
                return null;
            }
        }

        public void Disconnect()
        {
            Array custom = new object[0];
            try
            {
                Instance.OnBeginShutdown(ref custom);
                Instance.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Add-in " + ComAddIn.ProgId + " failed to disconnect: " + e);
            }
        }
    }
}
