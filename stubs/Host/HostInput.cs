// Stand-in for the host measurement application's configuration and measurement data: reads the
// small text file that replaces them, so the plug-in can run without the host.
//
// Input format: one statement per line, '#' starts a comment, fields are separated by blanks.
//   channel <n> [bus name ...]            AFDX channel n (1..); the rest of the line names its bus.
//                                         The channel count is the highest n.
//   es <name> <a.b.c.d>                   end system: name ("<unknown>" = none) and source IP
//                                         address; its variable key is ES_b_c
//   vl <id> [name ...]                    virtual link: id and optional name (rest of the line)
//   send <ch> <es> <vl id> [<vl id> ...]  the end system sends these virtual links on channel ch
//   value <ch> <es> <vl id> <statistic> <current> <min> <max> <average> <deviation>
//                                         statistic: id 0-9 or its key (StatisticTable.Keys:
//                                         InvalidFrames ... MinBAG, Rate, ThroughputRate);
//                                         "-" = no value
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace HostStandIn
{
    /// <summary>An end system of the input.</summary>
    public class InputEndSystem
    {
        public string Name { get; set; }
        public uint IPAddress { get; set; }
    }

    /// <summary>The parsed input file (format: see the top of this file).</summary>
    public class HostInput
    {
        #region Properties

        /// <summary>The highest channel number.</summary>
        public ushort ChannelCount { get; private set; }

        /// <summary>Bus names by channel (only channels whose line names one).</summary>
        public Dictionary<ushort, string> BusNames { get; } = new Dictionary<ushort, string>();

        public List<InputEndSystem> EndSystems { get; } = new List<InputEndSystem>();

        /// <summary>Virtual link names by id ("" = no name).</summary>
        public SortedDictionary<uint, string> VirtualLinks { get; } = new SortedDictionary<uint, string>();

        /// <summary>The sends, in file order.</summary>
        public List<(ushort Channel, string EndSystem, uint VirtualLink)> Sends { get; } =
            new List<(ushort, string, uint)>();

        /// <summary>Current, min, max, average, deviation by (channel, ES name, VL id, statistic id).</summary>
        public Dictionary<(ushort, string, uint, uint), double[]> Values { get; } =
            new Dictionary<(ushort, string, uint, uint), double[]>();

        #endregion

        /// <summary>Reads an input file.</summary>
        public static HostInput Parse(string path)
        {
            HostInput input = new HostInput();
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Split('#')[0].Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                try
                {
                    input.ParseLine(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries), line);
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
                {
                    throw new FormatException(path + ":" + (i + 1) + ": " + e.Message + ": " + lines[i], e);
                }
            }
            return input;
        }

        private void ParseLine(string[] f, string line)
        {
            switch (f[0])
            {
                case "channel":
                    ushort nChannel = ushort.Parse(f[1], CultureInfo.InvariantCulture);
                    ChannelCount = Math.Max(ChannelCount, nChannel);
                    if (f.Length > 2)
                    {
                        BusNames[nChannel] = Rest(line, 2);
                    }
                    break;
                case "es":
                    uint ip = f[2].Split('.').Aggregate(0u, (a, b) => (a << 8) | byte.Parse(b, CultureInfo.InvariantCulture));
                    EndSystems.Add(new InputEndSystem { Name = f[1], IPAddress = ip });
                    break;
                case "vl":
                    VirtualLinks[Number(f[1])] = f.Length > 2 ? Rest(line, 2) : "";
                    break;
                case "send":
                    for (int i = 3; i < f.Length; i++)
                    {
                        Sends.Add(((ushort)Number(f[1]), f[2], Number(f[i])));
                    }
                    break;
                case "value":
                    double[] values = f.Skip(5).Select(v => v == "-" ? double.NaN : double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    if (values.Length != 5)
                    {
                        throw new FormatException("five values expected");
                    }
                    Values[((ushort)Number(f[1]), f[2], Number(f[3]), StatisticTable.IdOf(f[4]))] = values;
                    break;
                default:
                    throw new FormatException("unknown statement '" + f[0] + "'");
            }
        }

        private static uint Number(string text)
        {
            return uint.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>The line from field n on.</summary>
        private static string Rest(string line, int n)
        {
            return Regex.Match(line, @"^(\S+\s+){" + n + @"}(.*)$").Groups[2].Value.Trim();
        }
    }
}
