// Stand-in for the DAQmx API that the converted diagram targets (host side; the API package can't be
// had). It knows the API's two classes and gives every API VI the standard 16-terminal connector
// pane described in the README.
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;

namespace NationalInstruments.InstrumentFramework.DAQmx.SourceModel
{
    /// <summary>The qualified names of the DAQmx API's task and channel classes.</summary>
    public static class UdrClassTypes
    {
        public static QualifiedName TaskQualifiedName { get; } = new QualifiedName("NI", "DAQmx", "Task");

        public static QualifiedName ChannelQualifiedName { get; } = new QualifiedName("NI", "DAQmx", "Channel");
    }

    /// <summary>What the stand-in knows of the DAQmx API.</summary>
    public static class DAQmxApi
    {
        /// <summary>The number of fields of the cluster type that every API VI terminal carries.</summary>
        public const int ClusterFieldCount = 3;

        /// <summary>The hotspots of the standard connector pane, in connector order (0 to 15).</summary>
        public static IReadOnlyList<SMPoint> ConnectorPaneHotspots { get; } = new[]
        {
            new SMPoint(0, 5), new SMPoint(15, 0), new SMPoint(25, 0), new SMPoint(35, 0),
            new SMPoint(50, 5), new SMPoint(0, 15), new SMPoint(50, 15), new SMPoint(0, 25),
            new SMPoint(50, 25), new SMPoint(0, 35), new SMPoint(50, 35), new SMPoint(0, 45),
            new SMPoint(15, 50), new SMPoint(25, 50), new SMPoint(35, 50), new SMPoint(50, 45),
        };

        private static readonly QualifiedName ApiVINamespace = new QualifiedName("NI", "DAQmx", "Internal");

        /// <summary>The identifier of the connector-pane terminal at a hotspot, made from its position.</summary>
        public static string TerminalIdentifier(SMPoint hotspot) => $"pin {hotspot.X},{hotspot.Y}";

        /// <summary>
        /// An API VI (NI.DAQmx.Internal.&lt;name&gt;.gvi) with its connector pane: one terminal at each
        /// hotspot, whose type is a cluster of ClusterFieldCount number fields defaulting to zero.
        /// Null for any other name.
        /// </summary>
        public static Envoy ResolveVI(QualifiedName target)
        {
            var ids = target?.Identifiers;
            if (ids == null || ids.Count != ApiVINamespace.Identifiers.Count + 1
                || !ids.Take(ApiVINamespace.Identifiers.Count).SequenceEqual(ApiVINamespace.Identifiers)
                || !ids.Last().EndsWith(".gvi"))
            {
                return null;
            }

            var type = NIType.Cluster(Enumerable.Range(0, ClusterFieldCount).Select(i => "field " + i));
            return new Envoy(target, ConnectorPaneHotspots.Select(h => new WireableTerminal(TerminalIdentifier(h), type, type.CreateDefaultValue()) { Hotspot = h }));
        }

        /// <summary>The class type of the task or channel class; Unset for any other name.</summary>
        public static NIType ResolveClass(QualifiedName name)
        {
            return name == UdrClassTypes.TaskQualifiedName || name == UdrClassTypes.ChannelQualifiedName ? NIType.Class(name) : NIType.Unset;
        }
    }
}
