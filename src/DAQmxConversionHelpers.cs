using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;
using NationalInstruments.Linking;
using NationalInstruments.Dfir;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Reporting;
using NationalInstruments.Conversion.Classic.Types;


namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Represents a set of common stand-alone conversion routines for DAQmx
    /// </summary>
    internal static class DAQmxConversionHelpers
    {
        /// <summary>
        /// Namespace shared by the DAQmx channel and task refnum type names checked in
        /// IsDaqChannelType and IsDaqTaskType.
        /// </summary>
        private const string LegacyUdrNamespace = "NIDAQ";

        /// <summary>
        /// Number of terminal slots of a legacy DAQmx node: the size of the hotspot table below.
        /// </summary>
        public const int DAQmxTerminalCount = 16;

        /// <summary>
        /// Maps a legacy terminal hotspot position to its terminal index. Lookups need an exact
        /// point match, so a hotspot offset by one unit is not found.
        /// </summary>
        private static ReadOnlyDictionary<SMPoint, int> hotspotDictionary = new ReadOnlyDictionary<SMPoint, int>(
            new Dictionary<SMPoint, int>
            {
                { new SMPoint(0, 5), 0},
                { new SMPoint(15, 0), 1},
                { new SMPoint(25, 0), 2},
                { new SMPoint(35, 0), 3},
                { new SMPoint(50, 5), 4},
                { new SMPoint(0, 15), 5},
                { new SMPoint(50, 15), 6},
                { new SMPoint(0, 25), 7},
                { new SMPoint(50, 25), 8},
                { new SMPoint(0, 35), 9},
                { new SMPoint(50, 35), 10},
                { new SMPoint(0, 45), 11},
                { new SMPoint(15, 50), 12},
                { new SMPoint(25, 50), 13},
                { new SMPoint(35, 50), 14},
                { new SMPoint(50, 45), 15}
            });

        /// <summary>
        /// Throws NotImplementedException rather than returning a sentinel, so callers never get an
        /// index for a point missing from the table. For example, (15, 50) gives 12 and (16, 50)
        /// throws.
        /// </summary>
        public static int GetTerminalIndex(SMPoint point)
        {
            if (!hotspotDictionary.ContainsKey(point))
                throw new System.NotImplementedException(string.Format("No corresponding terminal found for hotspot x:{0} y:{1}", point.X, point.Y));

            return hotspotDictionary[point];
        }

        /// <summary>
        /// Converts the InstrumentUse node to a PlaceholderNode.
        /// </summary>
        /// <param name="instrumentUse">The InstrumentUse that will be replaced</param>
        /// <param name="context">The context for the overall object collection</param>
        public static void CreatePlaceholder(InstrumentUse instrumentUse, BasicObjectConversionContext context)
        {
            var instrumentUseFile = instrumentUse.FileName;
            var unsupportedMessage = ConversionMessageFactory.SubVIReplacedWithPlaceholderNode(instrumentUseFile);
            instrumentUse.ReplaceWithPlaceholderNode(context, instrumentUseFile, unsupportedMessage);
        }

        /// <summary>
        /// Checks if data type is DAQmx channel type.
        /// </summary>
        public static bool IsDaqChannelType(this BaseType type)
        {
            // Any type that is not a user-defined tag refnum is rejected before its qualified name
            // is compared.
            if (!(type is UserDefinedTagRefnumType udtType))
                return false;
            return new QualifiedName("UDTagRefnum", LegacyUdrNamespace, "Channel") == udtType.TypeQualifiedName;
        }

        /// <summary>
        /// Checks if data type is DAQmx task type.
        /// </summary>
        public static bool IsDaqTaskType(this BaseType type)
        {
            if (!(type is UserDefinedTagRefnumType udtType))
                return false;
            return new QualifiedName("UDTagRefnum", LegacyUdrNamespace, "Task") == udtType.TypeQualifiedName;
        }

        /// <summary>
        /// Creates a constant icon with a known LabVIEW NI Type.
        /// </summary>
        /// <param name="target">Element to which literal is hosted.</param>
        /// <param name="qualifiedScope">Scope to compile the literal in.</param>
        /// <param name="type">Type of Element.</param>
        /// <param name="defaultValue">Value of the constant.</param>
        /// <returns>A literal.</returns>
        public static async Task<Literal> CreateConstantKnownTypeAsync(Element target, IQualifiedScope qualifiedScope, NIType type, object defaultValue)
        {
            // Use PrimaryFactory from target.Host
            var factory = LiteralBuilder.GetLiteralBuilder(target.Host);
            // The requested value is used, falling back to the type default when none is given.
            var context = new CreateLiteralContext(
                qualifiedScope,
                type,
                defaultValue ?? type.CreateDefaultValue());
            // A null build result is turned into an exception here. A merge that adds no Literal
            // still returns null instead of throwing.
            var scriptBuildResult = await factory.CreateLiteralAsync(context);
            if (scriptBuildResult == null)
                throw new System.IO.InvalidDataException("Could not create literal for type " + type);
            var targetMergeResolver = new MergeScriptResolver(MergeScript.FromResult(scriptBuildResult, target.Host), target.Host);
            return targetMergeResolver.Merge(target).PrimaryElementsAdded.OfType<Literal>().FirstOrDefault();
        }


        /// <summary>
        /// Wires sequentially connected terminals to an appropriate data typed DAQmx IO cluster
        /// </summary>
        /// <param name="context">Basic object conversion context</param>
        /// <param name="terminalIndices">Set of terminals being considered for cluster wiring</param>
        /// <param name="instrumentUse">InstrumentUse (Classic)</param>
        /// <param name="clusterIn">The cluster terminal they should be wired to [Terminal](Modern)</param>
        public static async Task WireTogetherMergedClusterAsync(
            BasicObjectConversionContext context,
            IEnumerable<int> terminalIndices,
            InstrumentUse instrumentUse,
            WireableTerminal clusterIn)
        {
            // Lazily evaluated and enumerated more than once below, so terminal connection state
            // is read again on each pass. Any index past the end of instrumentUse.Terminals throws
            // from ElementAt.
            var terminalsConnected = terminalIndices.Select(index => instrumentUse.Terminals.ElementAt(index).OwnerSignal != null);

            // If all terminals connected, build cluster
            if (terminalsConnected.All(tC => tC == true))
            {
                // Every terminal is wired, so the cluster can be built outright with no default
                // constant.
                CreateAndWireBuildCluster(context, terminalIndices, instrumentUse, clusterIn);
            }

            // If some terminals are connected, build cluster border node to wire those terminals through
            else if (terminalsConnected.Any(tC => tC == true))
            {
                // Only some terminals are wired, so a default cluster is routed through a property
                // node that overrides just those fields. When none are connected, nothing is
                // created.
                await CreateAndWireClusterPropertyNodeAsync(context, terminalIndices, terminalsConnected, instrumentUse, clusterIn);
            }
        }

        /// <summary>
        /// Creates a cluster and wires all input terminals to it.
        /// I.E. If a DAQmx primitive was found with all terminals connected to SubVIs, constants, or controls, follow the 'all wired' method
        /// </summary>
        private static void CreateAndWireBuildCluster(
            BasicObjectConversionContext context,
            IEnumerable<int> terminalIndices,
            InstrumentUse instrumentUse,
            WireableTerminal clusterIn)
        {
            // The new node has to be added to the diagram before it is resized, mapped or wired.
            var cluster = VI.SourceModel.BuildCluster.Create(ElementCreateInfo.ForNew);
            var terminalIndicesList = terminalIndices.ToList();
            clusterIn.Diagram.AddNode(cluster);

            // Min size is 2 input cluster terminals
            cluster.SetVerticalChunkCount(terminalIndicesList.Count() > 2 ? terminalIndicesList.Count() : 2, GrowNodeResizeDirection.OnlyGrow);

            // Map for conversion. Okay to start from 0 since these will cycle through
            // the desired terminals in sequential order
            for (int i = 0; i < terminalIndicesList.Count(); i++)
            {
                // Cluster input i receives the i-th requested terminal index, so the caller's
                // order fixes the field order. Three indices fill inputs 0 to 2, and a single
                // index still leaves a second empty input.
                var interm = cluster.GetElementInTerminal(i);
                context.TerminalMapping.CreateTerminalMapping(instrumentUse.Terminals.ElementAt(terminalIndicesList.ElementAt(i)), interm);
            }

            // Wire node
            var clusterOutIterm = cluster.ClusterOutTerminal;
            // Wires the built cluster straight into the target terminal.
            context.VirtualInstrument.BlockDiagram.WireWithin(clusterOutIterm, clusterIn);
        }

        /// <summary>
        /// Creates a cluster property node and wires it out to the terminal.
        /// I.E. If any DAQmx primitive had terminals connected to SubVIs, constants, or controls, follow the 'partial wired' method
        /// </summary>
        private static async Task CreateAndWireClusterPropertyNodeAsync(
            BasicObjectConversionContext context,
            IEnumerable<int> terminalIndices,
            IEnumerable<bool> terminalsConnected,
            InstrumentUse instrumentUse,
            WireableTerminal clusterIn)
        {
            // Error terminals are turned off so the property node shows only cluster terminals.
            BasePropertyNode clusterPropertyNode = ClassicConversionHelpers.CreatePropertyNode(context, clusterIn.DataType);
            clusterPropertyNode.HasErrorTerminals = false;
            clusterIn.Diagram.AddNode(clusterPropertyNode);

            // Supplies the cluster default as the instance input, so fields without a connected
            // legacy terminal keep their default values.
            await ClassicConversionHelpers.CreateAndWireOrDockConstantToTerminalAsync(context, clusterIn.DataType, instrumentUse.Bounds, clusterPropertyNode.InstanceInTerminal, false, clusterIn.DefaultValue);

            // Commit, then reassociate instrumentUse to cluster property node
            context.VirtualInstrument.CommitAndBeginNewTransaction();
            // Wired after the commit so the instance terminals from the previous transaction are
            // in place.
            context.VirtualInstrument.BlockDiagram.WireWithin(clusterPropertyNode.InstanceOutTerminal, clusterIn);

            // For each of the terminals connected, we'll want to create a terminal mapping
            int numTerminalsConnected = terminalsConnected.Count(tc => tc == true);
            // One chunk per connected terminal only. The PropertyItem terminals are therefore
            // filled densely, while properties are still chosen by their full field index j.
            clusterPropertyNode.SetVerticalChunkCount(numTerminalsConnected, GrowNodeResizeDirection.OnlyGrow);

            // The sequence counter moves only on connected terminals. For connected flags [false,
            // true, true], property 1 goes to terminal 0 and property 2 to terminal 1.
            int sequence = 0;
            for (int j = 0; j < terminalIndices.Count(); j++)
            {
                // Assumes the property order follows terminalIndices order, with one property per
                // requested index.
                if (terminalsConnected.ElementAt(j))
                {
                    // Set property, wire it all together, create terminal mapping
                    Dfir.PropertyItem property = clusterPropertyNode.Properties.ElementAt(j);
                    PropertyItemTerminal pit = clusterPropertyNode.PropertyItemTerminalsInSourceModelOrder.ElementAt(sequence);
                    pit.Property = property;
                    // Set to Output because this property node writes the fields into the cluster.
                    pit.Direction = NationalInstruments.CommonModel.Direction.Output;
                    // Committed per property so that pit exists in its final form before a mapping
                    // is made to it.
                    context.VirtualInstrument.CommitAndBeginNewTransaction();
                    context.TerminalMapping.CreateTerminalMapping(instrumentUse.Terminals.ElementAt(terminalIndices.ElementAt(j)), pit);
                    ++sequence;
                }
            }
        }
    }

    /// <summary>
    /// GetTerminalIndex in its extension form (point.GetTerminalIndex()). It can't be the helper
    /// itself: files that import DAQmxConversionHelpers with "using static" call it unqualified,
    /// which an extension method doesn't allow.
    /// </summary>
    internal static class SMPointTerminalIndexExtensions
    {
        public static int GetTerminalIndex(this SMPoint point) => DAQmxConversionHelpers.GetTerminalIndex(point);
    }
}
