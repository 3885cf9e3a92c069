// Stands in for the USB-over-network sharing program and its service, which SyvaVel.CUSBService runs as
// APPPath + "USBShare.exe" (one command per run). The reply goes to stdout, one key=value a line:
//   status=<CUSBServerInfo.USBServiceStatus name>, port=<n>, device=<id>|<vid>|<pid>|<status>|<name> (repeatable),
//   connected=<n> (devices attached to this client); device status is Connected, InUse (busy) or Shared.
// Commands:
//   pingtime <ip> <timeout> <pingtime>  stores pingtimeout= and pingtime=; status=clientReady
//   add <ip>                            adds the server (once); status=DeviceShared when the dock shares devices, else ServerReady
//   connect <ip> <0|1> <uacbuffer>      unknown server: NoServerFound; busy=1: DeviceBusy; else attaches the
//                                       dock's devices (server status DeviceConnected), stores autoconnect= and uacbuffer=; SrvConnected
//   status <ip>                         unknown server: NoServerFound; crash=1: ClientCrash; busy=1: DeviceBusy;
//                                       else the server's status (DeviceConnected while attached)
//   delete <ip>                         forgets the server; status=NoServerFound
//   service                             the sharing service: writes its pid to USBShare.pid beside the exe, sleeps until killed
// State file USBShare.state beside the exe, one key=value a line (# comments and blank lines ignored):
//   port=<n>                            port the dock's server listens on (32032 when missing)
//   device=<id>|<vid>|<pid>|<name>      a USB device the dock shares (repeatable)
//   busy=1                              another client holds the dock's devices
//   crash=1                             the client side has crashed
//   delay=<ms>                          every command waits this long before it answers (to outlast the caller's timeout)
//   server=<ip>|<status>|<port>         a known server (written by add, connect, delete)
//   pingtimeout=, pingtime=, autoconnect=, uacbuffer=   the last values the client sent
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace USBShare
{
    class Program
    {
        #region Members
        static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string StatePath = Path.Combine(Dir, "USBShare.state");
        static readonly string LockPath = StatePath + ".lock";
        static List<string> lines;
        #endregion

        #region Functions
        static int Main(string[] args)
        {
            string cmd = args.Length > 0 ? args[0] : "";
            if (cmd == "service")
            {
                File.WriteAllText(Path.Combine(Dir, "USBShare.pid"), Process.GetCurrentProcess().Id.ToString());
                Console.WriteLine("[INFO] USBShare service running");
                Thread.Sleep(Timeout.Infinite);
                return 0;
            }
            string ip = args.Length > 1 ? args[1] : "";
            lines = File.Exists(StatePath) ? File.ReadAllLines(StatePath).ToList() : new List<string>();
            int delay;
            if (int.TryParse(Get("delay"), out delay) && delay > 0)
                Thread.Sleep(delay);

            TakeLock();
            try
            {
                lines = File.Exists(StatePath) ? File.ReadAllLines(StatePath).ToList() : new List<string>();
                string reply = Run(cmd, ip, args);
                File.WriteAllLines(StatePath, lines);
                Console.Write(reply);
                return reply.StartsWith("status=Err_Undefined") ? 1 : 0;
            }
            finally
            {
                File.Delete(LockPath);
            }
        }

        static string Run(string cmd, string ip, string[] args)
        {
            string[] server = FindServer(ip);
            switch (cmd)
            {
                case "pingtime":
                    Set("pingtimeout", Arg(args, 2));
                    Set("pingtime", Arg(args, 3));
                    return "status=clientReady\n";
                case "add":
                    if (server == null)
                    {
                        server = new[] { ip, Devices().Count > 0 ? "DeviceShared" : "ServerReady", Port() };
                        lines.Add("server=" + string.Join("|", server));
                    }
                    return Reply(server[1], server);
                case "connect":
                    if (server == null)
                        return Reply("NoServerFound", null);
                    if (Get("busy") == "1")
                        return Reply("DeviceBusy", server);
                    Set("autoconnect", Arg(args, 2));
                    Set("uacbuffer", Arg(args, 3));
                    server[1] = "DeviceConnected";
                    lines[lines.FindIndex(l => l.StartsWith("server=" + ip + "|"))] = "server=" + string.Join("|", server);
                    return Reply("SrvConnected", server);
                case "status":
                    if (server == null)
                        return Reply("NoServerFound", null);
                    if (Get("crash") == "1")
                        return Reply("ClientCrash", server);
                    if (Get("busy") == "1")
                        return Reply("DeviceBusy", server);
                    return Reply(server[1], server);
                case "delete":
                    lines.RemoveAll(l => l.StartsWith("server=" + ip + "|"));
                    return Reply("NoServerFound", null);
                default:
                    return "status=Err_Undefined\n";
            }
        }

        /// <summary>
        /// The reply for one server: its port and the dock's devices, each marked Connected while the
        /// server is attached, InUse while another client holds them, else Shared.
        /// </summary>
        static string Reply(string status, string[] server)
        {
            string reply = "status=" + status + "\n";
            if (server == null)
                return reply;
            bool attached = server[1] == "DeviceConnected";
            string devStatus = attached ? "Connected" : (Get("busy") == "1" ? "InUse" : "Shared");
            reply += "port=" + server[2] + "\n";
            foreach (string[] d in Devices())
                reply += "device=" + d[0] + "|" + d[1] + "|" + d[2] + "|" + devStatus + "|" + d[3] + "\n";
            return reply + "connected=" + (attached ? Devices().Count : 0) + "\n";
        }

        static List<string[]> Devices()
        {
            return lines.Where(l => l.StartsWith("device=")).Select(l => (l.Substring(7) + "|||").Split('|')).ToList();
        }

        static string[] FindServer(string ip)
        {
            string line = lines.FirstOrDefault(l => l.StartsWith("server=" + ip + "|"));
            return line == null ? null : (line.Substring(7) + "||").Split('|').Take(3).ToArray();
        }

        static string Port()
        {
            string port = Get("port");
            return port == "" ? "32032" : port;
        }

        static string Arg(string[] args, int i)
        {
            return args.Length > i ? args[i] : "";
        }

        static string Get(string key)
        {
            string line = lines.FirstOrDefault(l => l.StartsWith(key + "="));
            return line == null ? "" : line.Substring(key.Length + 1).Trim();
        }

        static void Set(string key, string value)
        {
            int i = lines.FindIndex(l => l.StartsWith(key + "="));
            if (i < 0)
                lines.Add(key + "=" + value);
            else
                lines[i] = key + "=" + value;
        }

        /// <summary>
        /// Runs that overlap take turns on the state file through a lock file made with CreateNew; after
        /// 2 s of waiting a lock left by a killed run is ignored.
        /// </summary>
        static void TakeLock()
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    new FileStream(LockPath, FileMode.CreateNew).Dispose();
                    return;
                }
                catch (IOException)
                {
                    if (i >= 100)
                        return;
                    Thread.Sleep(20);
                }
            }
        }
        #endregion
    }
}
