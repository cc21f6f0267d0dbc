/*
 * Gives every test a fresh program. The constructor points the data folder at a new temporary
 * directory, resets every static field of the game's assemblies and reruns their static
 * initializers. It then starts a GameServer on a free loopback port and makes it the only host.
 * Dispose stops the server and removes the folder. Tests run one at a time because these statics
 * are shared across the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test is a fresh start of the program: its own data folder, game statics and server stand-in.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly GameServer server;
    /// <summary>
    /// A new GUID per instance keeps each test's files apart from another test's.
    /// </summary>
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        // Types in the UnityEngine and TMPro namespaces of the second assembly are skipped, so
        // engine statics are left alone.
        foreach (Type t in typeof(LoadGame).Assembly.GetTypes().Concat(typeof(GPGModule).Assembly.GetTypes().Where(x => !(x.Namespace ?? "").StartsWith("UnityEngine") && !(x.Namespace ?? "").StartsWith("TMPro"))))
        {
            if (t.IsGenericTypeDefinition) continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer == null) continue;
            // Runs the static initializer again (reflection's Invoke does not, on this runtime).
            DynamicMethod init = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
            ILGenerator il = init.GetILGenerator();
            // The emitted method only calls the type initializer, and skipping visibility checks
            // lets it reach private initializers.
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((Action)init.CreateDelegate(typeof(Action)))();
        }
        // Binding port 0 lets the system pick a free port, which is read and then released for the
        // server to take.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        server = new GameServer(port);
        server.Start();
        ServerData.hosts = new[] { "localhost:" + port };
    }

    /// <summary>Runs the example's action lines and gives what they print.</summary>
    protected static string Run(params string[] lines)
    {
        StringBuilder sb = new StringBuilder();
        foreach (string line in lines) sb.Append(Program.Command(line));
        return sb.ToString();
    }

    public void Dispose()
    {
        server.Stop();
        // A folder with files still held open can fail to delete, and that IOException is ignored.
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
