// Stand-in for the PC's Wi-Fi radio behind the Windows Runtime (Windows.Devices.WiFi, .WiFiDirect, .Enumeration,
// Windows.Networking.Connectivity) and the Managed Wifi API (NativeWifi): reads the radio-environment file
// (WIFIDOCK_RADIO, else radio.env beside the program) afresh on every call, and keeps the in-process link and
// pairing state that both APIs report. A network record marked joined=1 is the one the adapter is on while it has
// joined no other (the PC's home router): joining the dock's access point takes the adapter off it, and leaving
// the dock brings it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace WinWiFi
{
    /// <summary>
    /// One line of the file: a kind word, then either key=value pairs split by ';' or a plain value.
    /// </summary>
    internal class RadioRecord
    {
        public string Kind;
        public string Value = "";
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        public RadioRecord(string line)
        {
            int sp = line.IndexOf(' ');
            Kind = sp < 0 ? line : line.Substring(0, sp);
            Value = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            if (!Value.Contains("="))
                return;
            foreach (string pair in Value.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    fields[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
            }
        }

        public string this[string key]
        {
            get { string v; return fields.TryGetValue(key, out v) ? v : ""; }
        }
        public string Name { get { return this["name"]; } }
        public string Mac { get { return this["mac"].ToLowerInvariant(); } }
        public string DeviceId { get { return "WiFiDirect#" + Mac; } }

        public long Num(string key)
        {
            long v;
            long.TryParse(this[key], out v);
            return v;
        }

        public byte[] MacBytes()
        {
            byte[] mac = new byte[6];
            string[] parts = Mac.Split(':', '-');
            for (int i = 0; i < parts.Length && i < 6; i++)
                byte.TryParse(parts[i], System.Globalization.NumberStyles.HexNumber, null, out mac[i]);
            return mac;
        }
    }

    internal static class Radio
    {
        #region Members
        private static readonly Dictionary<Guid, RadioRecord> apLinks = new Dictionary<Guid, RadioRecord>();
        private static readonly HashSet<string> paired = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        #endregion

        #region Functions
        public static string FilePath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("WIFIDOCK_RADIO");
                return string.IsNullOrEmpty(env) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "radio.env") : env;
            }
        }

        /// <summary>
        /// A missing file is an empty radio environment. The file may be rewritten by the dock
        /// stand-in at any moment, so a read that collides with a writer is retried.
        /// </summary>
        public static List<RadioRecord> Read()
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    if (!File.Exists(FilePath))
                        return new List<RadioRecord>();
                    string text;
                    using (var fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                    using (var reader = new StreamReader(fs))
                        text = reader.ReadToEnd();
                    return text.Split('\n').Select(l => l.Trim())
                        .Where(l => l.Length > 0 && !l.StartsWith("#"))
                        .Select(l => new RadioRecord(l)).ToList();
                }
                catch (IOException) when (attempt < 20)
                {
                    Thread.Sleep(10);
                }
            }
        }

        public static List<RadioRecord> Records(string kind)
        {
            return Read().Where(r => r.Kind == kind).ToList();
        }

        public static string Value(string kind, string fallback)
        {
            RadioRecord rec = Records(kind).FirstOrDefault();
            return (rec == null || rec.Value == "") ? fallback : rec.Value;
        }

        /// <summary>
        /// The link rule: a link lives only while a record of the same kind, mac and name is in the file.
        /// </summary>
        public static RadioRecord Find(string kind, RadioRecord like)
        {
            return Records(kind).FirstOrDefault(r => r.Mac == like.Mac && r.Name == like.Name);
        }

        public static void Join(Guid adapter, RadioRecord network)
        {
            lock (apLinks)
                apLinks[adapter] = network;
            Console.WriteLine("[INFO] WinWiFi: adapter " + adapter + " joined " + network.Name);
        }

        public static void Leave(Guid adapter)
        {
            lock (apLinks)
                apLinks.Remove(adapter);
        }

        /// <summary>
        /// The joined network as the file has it now; a link whose record has gone is forgotten for
        /// good. With no such link, the adapter is back on its known network (the record marked
        /// joined=1), as Windows goes back to it; null when there is none.
        /// </summary>
        public static RadioRecord Joined(Guid adapter)
        {
            lock (apLinks)
            {
                RadioRecord link;
                if (apLinks.TryGetValue(adapter, out link))
                {
                    RadioRecord now = Find("network", link);
                    if (now != null)
                        return now;
                    apLinks.Remove(adapter);
                    Console.WriteLine("[INFO] WinWiFi: " + link.Name + " left the radio environment, link down");
                }
                return Records("network").FirstOrDefault(r => r["joined"] == "1");
            }
        }

        public static bool IsPaired(string id)
        {
            lock (paired)
                return paired.Contains(id);
        }

        /// <summary>
        /// Returns whether the pairing state changed.
        /// </summary>
        public static bool SetPaired(string id, bool isPaired)
        {
            lock (paired)
                return isPaired ? paired.Add(id) : paired.Remove(id);
        }

        public static int ChannelOf(long khz)
        {
            long mhz = khz / 1000;
            if (mhz == 2484)
                return 14;
            return (int)(mhz < 5000 ? (mhz - 2407) / 5 : (mhz - 5000) / 5);
        }
        #endregion
    }
}
