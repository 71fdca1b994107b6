// Stand-in for the host measurement application's AFDX statistics function block (the statistics
// monitor hook and its statistics tree): a plain replacement that lets the plug-in run. The values
// come from the input file; end system and channel values are computed from the virtual links.
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.CANalyzer;

namespace HostStandIn
{
    /// <summary>The AFDX statistics: id = index, with their display texts and variable keys.</summary>
    public static class StatisticTable
    {
        /// <summary>Id of Min. BAG, which is aggregated as a minimum.</summary>
        public const uint MinBagId = 7;

        public static readonly string[] Texts =
        {
            "Invalid Frames [fr]", "Faulty Frames [fr]", "Integrity Errors [fr]", "Redundancy Errors [fr]",
            "Redundant Frames [fr]", "Total [fr]", "Throughput Total [byte]", "Min. BAG [ms]", "Rate [fr/s]",
            "Throughput Rate [byte/s]"
        };

        /// <summary>Variable keys: the texts without unit, dots and spaces ("MinBAG").</summary>
        public static readonly string[] Keys = Texts.Select(t => t.Split('[')[0].Replace(".", "").Replace(" ", "")).ToArray();

        /// <summary>The id of a statistic given by id or key.</summary>
        public static uint IdOf(string idOrKey)
        {
            int nIndex = Array.IndexOf(Keys, idOrKey);
            return nIndex >= 0 ? (uint)nIndex : uint.Parse(idOrKey);
        }
    }

    /// <summary>
    /// The values of one statistic of a virtual link (own values), or of an end system or channel
    /// (computed from the parts: sum, or minimum for Min. BAG; NaN when no part has a value).
    /// </summary>
    public class StandInStatisticValues : IAFDXStatisticValues
    {
        #region Fields

        private readonly double[] moValues = { double.NaN, double.NaN, double.NaN, double.NaN, double.NaN };
        private readonly Func<IEnumerable<StandInStatisticValues>> moParts;
        private readonly bool mbMinimum;
        private readonly string moSVPath;

        #endregion

        /// <summary>Values with a text and system variable path; parts gives the values below (null: own values).</summary>
        public StandInStatisticValues(string text, string svPath, Func<IEnumerable<StandInStatisticValues>> parts, bool minimum)
        {
            Text = text;
            moSVPath = svPath;
            moParts = parts;
            mbMinimum = minimum;
        }

        #region IStatisticValues

        public string Text { get; }
        public double Current => Get(0);
        public double Min => Get(1);
        public double Max => Get(2);
        public double Average => Get(3);
        public double Deviation => Get(4);

        #endregion

        #region ISVStatisticValues

        public string GetSVFullPath()
        {
            return moSVPath;
        }

        public void DefineSV()
        {
            Console.WriteLine("Statistic variable defined: " + moSVPath);
        }

        public void UndefineSV()
        {
            Console.WriteLine("Statistic variable undefined: " + moSVPath);
        }

        #endregion

        /// <summary>Sets the own values: current, min, max, average, deviation.</summary>
        public void SetValues(double[] values)
        {
            values.CopyTo(moValues, 0);
        }

        /// <summary>Sets the own values back to no data.</summary>
        public void Reset()
        {
            SetValues(new[] { double.NaN, double.NaN, double.NaN, double.NaN, double.NaN });
        }

        private double Get(int nIndex)
        {
            if (moParts == null)
            {
                return moValues[nIndex];
            }
            List<double> values = moParts().Select(p => p.Get(nIndex)).Where(v => !double.IsNaN(v)).ToList();
            if (values.Count == 0)
            {
                return double.NaN;
            }
            return mbMinimum ? values.Min() : values.Sum();
        }
    }

    /// <summary>The statistics of a virtual link.</summary>
    public class StandInFrameStatistic : IFrameStatistic
    {
        public uint FrameId { get; set; }
        public StandInStatisticValues Values { get; set; }
        public IStatisticValues Statistics => Values;
    }

    /// <summary>The statistics of an end system.</summary>
    public class StandInNodeStatistic : INodeStatistic
    {
        public uint NodeIndex { get; set; }
        public string EndSystemName { get; set; }
        public StandInStatisticValues Values { get; set; }
        public IStatisticValues Statistics => Values;
        public List<StandInFrameStatistic> Frames { get; } = new List<StandInFrameStatistic>();
        public IEnumerable<IFrameStatistic> FrameStatistics => Frames;
    }

    /// <summary>One statistic of a channel.</summary>
    public class StandInNetworkStatistic : INetworkStatistic
    {
        public uint Id { get; set; }
        public StandInStatisticValues Values { get; set; }
        public IStatisticValues Statistics => Values;
        public List<StandInNodeStatistic> Nodes { get; } = new List<StandInNodeStatistic>();
        public IEnumerable<INodeStatistic> NodeStatistics => Nodes;
    }

    /// <summary>The statistics of a channel.</summary>
    public class StandInChannelStatistics : IChannelStatistics
    {
        public uint Channel { get; set; }
        public List<StandInNetworkStatistic> Networks { get; } = new List<StandInNetworkStatistic>();
        public IEnumerable<INetworkStatistic> NetworkStatistics => Networks;

        /// <summary>The virtual link values of this channel.</summary>
        public IEnumerable<StandInStatisticValues> FrameValues => Networks.SelectMany(n => n.Nodes).SelectMany(n => n.Frames).Select(f => f.Values);

        /// <summary>Sets the virtual link values from the input (no data where it has none).</summary>
        public void Fill(HostInput input)
        {
            foreach (StandInNetworkStatistic network in Networks)
            {
                foreach (StandInNodeStatistic node in network.Nodes)
                {
                    foreach (StandInFrameStatistic frame in node.Frames)
                    {
                        double[] values;
                        if (input.Values.TryGetValue(((ushort)Channel, node.EndSystemName, frame.FrameId, network.Id), out values))
                        {
                            frame.Values.SetValues(values);
                        }
                        else
                        {
                            frame.Values.Reset();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the tree of a channel without values: each statistic, under it each end system
        /// that sends on the channel (node index = its position in the input, from 1), under that
        /// its virtual links.
        /// </summary>
        public static StandInChannelStatistics Build(HostInput input, ushort nChannel)
        {
            StandInChannelStatistics channel = new StandInChannelStatistics { Channel = nChannel };
            string channelPath = "_Statistics::AFDX" + nChannel;
            for (uint nId = 0; nId < StatisticTable.Texts.Length; nId++)
            {
                bool bMinimum = nId == StatisticTable.MinBagId;
                string key = "::" + StatisticTable.Keys[nId];
                StandInNetworkStatistic network = new StandInNetworkStatistic { Id = nId };
                network.Values = new StandInStatisticValues(StatisticTable.Texts[nId], channelPath + key, () => network.Nodes.Select(n => n.Values), bMinimum);
                for (int nES = 0; nES < input.EndSystems.Count; nES++)
                {
                    InputEndSystem es = input.EndSystems[nES];
                    List<uint> links = input.Sends.Where(s => s.Channel == nChannel && s.EndSystem == es.Name).Select(s => s.VirtualLink).Distinct().ToList();
                    if (links.Count == 0)
                    {
                        continue;
                    }
                    string esKey = "ES_" + ((es.IPAddress >> 16) & 0xFF) + "_" + ((es.IPAddress >> 8) & 0xFF);
                    string esText = es.Name.Equals("<unknown>", StringComparison.OrdinalIgnoreCase) ? esKey : esKey + "\n" + es.Name;
                    StandInNodeStatistic node = new StandInNodeStatistic { NodeIndex = (uint)nES + 1, EndSystemName = es.Name };
                    node.Values = new StandInStatisticValues(esText, channelPath + "::" + esKey + key, () => node.Frames.Select(f => f.Values), bMinimum);
                    foreach (uint nVL in links)
                    {
                        string vlKey = "VL_" + nVL;
                        string vlName;
                        input.VirtualLinks.TryGetValue(nVL, out vlName);
                        string vlText = string.IsNullOrEmpty(vlName) ? vlKey : vlKey + "\n" + vlName;
                        StandInStatisticValues values = new StandInStatisticValues(vlText, channelPath + "::" + esKey + "::" + vlKey + key, null, bMinimum);
                        node.Frames.Add(new StandInFrameStatistic { FrameId = nVL, Values = values });
                    }
                    network.Nodes.Add(node);
                }
                channel.Networks.Add(network);
            }
            return channel;
        }
    }

    /// <summary>
    /// The statistics monitor hook. All hooks of one application are views over the same
    /// statistics; each has its own activation.
    /// </summary>
    public class StandInStatisticsHook : IStatisticsMonitorHook
    {
        private readonly List<StandInChannelStatistics> moChannels;

        public StandInStatisticsHook(List<StandInChannelStatistics> channels)
        {
            moChannels = channels;
        }

        public event EventHandler<IRuntimeHook.FunctionBlockActivatedChangedEventArgs> ActivatedChanged;

        public bool Activated { get; private set; } = true;

        /// <summary>All channels for 0, else the one channel.</summary>
        public List<IChannelStatistics> GetStatisticsData(uint channel)
        {
            return moChannels.Where(c => channel == 0 || c.Channel == channel).Cast<IChannelStatistics>().ToList();
        }

        /// <summary>Sets the values of a channel (0 = all) back to no data.</summary>
        public void ResetStatisticValues(uint channel)
        {
            foreach (StandInChannelStatistics c in moChannels.Where(c => channel == 0 || c.Channel == channel))
            {
                foreach (StandInStatisticValues values in c.FrameValues)
                {
                    values.Reset();
                }
            }
        }

        /// <summary>Changes the activation of the function block and raises ActivatedChanged.</summary>
        public void SetActivated(bool activated)
        {
            Activated = activated;
            ActivatedChanged?.Invoke(this, new IRuntimeHook.FunctionBlockActivatedChangedEventArgs(activated));
        }

        /// <summary>Drops the listeners of ActivatedChanged.</summary>
        public void Dispose()
        {
            ActivatedChanged = null;
        }
    }
}
