/*
 * Converts classic DAQmx instrument nodes into method calls on the new diagram, with one
 * resolution class per node kind. For each kind, CreateMethodCall asks Context.VirtualInstrument
 * for a MocCommonMethodCall and sets its Target to a named .gvi. ConfigureMethodCallAsync fills a
 * string array, indexed by DAQmxConversionHelpers.GetTerminalIndex of a classic connector
 * position, with the TerminalIdentifier of the new node's terminal found by hotspot. That array is
 * wrapped in a PersistedNameTerminalMapper and registered with Context.TerminalMapping for the
 * InstrumentUse and the method call. The classes share no state of their own beyond what they
 * inherit from DAQmxMethodCallResolution.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class ExportSignalMostSignalsNodeConverterMethodCallResolution :
            DAQmxMethodCallResolution
        {
            /// <summary>
            /// Maps six slots. The top pair (0,5) and (50,5) and the left-middle (0,25) and (0,35)
            /// keep their positions. The bottom corners (0,45) and (50,45) take the new terminals
            /// at (0,15) and (50,15).
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                // The inherited MethodCall is read once into a local, which every hotspot lookup
                // and the final registration then use.
                MethodCall methodCall = MethodCall;
                // One entry per DAQmx connector position, as counted by DAQmxTerminalCount;
                // entries this method does not assign stay null.
                var mapper = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                // Native flattened coordinates to new VI pane coordinates
                // and the index for the mapper array respectively
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 5))).
                    TerminalIdentifier;
                // Each lookup needs a terminal at exactly that hotspot. With none, FirstOrDefault
                // yields null and reading TerminalIdentifier throws, so these coordinates must
                // match the new node's terminal layout.
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 5))).
                    TerminalIdentifier;
                // The position changes here: a wire on the classic lower-left point (0,45) is
                // routed to the new terminal at (0,15).
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 15))).
                    TerminalIdentifier;
                // The same move on the right edge: classic (50,45) takes the terminal at hotspot
                // (50,15).
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 15))).
                    TerminalIdentifier;
                // The left-middle points (0,25) and (0,35) map straight across to the same
                // hotspots.
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 25))).
                    TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 35))).
                    TerminalIdentifier;
                // This is the last step and hands the array over whole, so every slot meant to
                // carry a wire must be set before this call.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(mapper));
            }
        }

        /// <summary>
        /// These attributes silence the code-analysis rules for inheritance depth (CA1501) and
        /// class coupling (CA1506) on this class.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1501")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506")]
        internal class DeleteSavedTaskNodeConverterMethodCallResolution :
            DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the conversion context and the classic node to the base class.
            /// </summary>
            public DeleteSavedTaskNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            /// <summary>
            /// Builds the replacement node through the target VI and names the .gvi it calls.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                // The node comes from the VI's CreateNode factory instead of being constructed
                // directly.
                MocCommonMethodCall methodCall =
                    Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                // The qualified name is built from the file name alone. The hotspot lookups in
                // ConfigureMethodCallAsync depend on the terminal layout of this target.
                methodCall.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(
                    "DAQmx Delete Saved Task.gvi");

                // Returned typed as the base MethodCall.
                return methodCall;
            }

            /// <summary>
            /// Maps four slots. The top pair keeps its positions, and the bottom corners (0,45) and
            /// (50,45) take the terminals at (0,15) and (50,15). No left-middle slot is mapped.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // Slots left unassigned here stay null.
                var mapper = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                // Native flattened coordinates to new VI pane coordinates
                // and the index for the mapper array respectively
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 5))).
                    TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 5))).
                    TerminalIdentifier;
                // Example: a wire on the classic point (0,45) ends on the new terminal at (0,15).
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 15))).
                    TerminalIdentifier;
                // Mirror of the previous step on the right edge.
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 15))).
                    TerminalIdentifier;
                // Registered only after all four slots above are filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(mapper));
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1501")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506")]
        internal class SaveGlobalChannelNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards its arguments to the base class unchanged.
            /// </summary>
            public SaveGlobalChannelNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            /// <summary>
            /// Names the Save Global Channel .gvi as the call target.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall =
                    Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                // The terminal lookups below must match this target's connector layout.
                methodCall.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(
                    "DAQmx Save Global Channel.gvi");

                return methodCall;
            }

            /// <summary>
            /// Maps ten slots. The left column rotates: classic (0,15), (0,25), (0,35) and (0,45)
            /// read the new hotspots (0,25), (0,35), (0,45) and (0,15). Top, bottom and right-edge
            /// points keep their places.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                // Entries for positions not listed below remain null.
                var mapper = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                // Native flattened coordinates to new VI pane coordinates
                // and the index for the mapper array respectively
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 5))).
                    TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 5))).
                    TerminalIdentifier;
                // The new terminal at (0,15) moves to the classic bottom-left slot.
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 15))).
                    TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 15))).
                    TerminalIdentifier;
                // Worked case: a wire on classic (0,15) lands on the new terminal at (0,25). Each
                // following left slot reads the hotspot 10 units lower.
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 25))).
                    TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 35))).
                    TerminalIdentifier;
                // This closes the rotation: classic (0,35) takes the new terminal at (0,45), the
                // one the bottom-left slot no longer uses.
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 45))).
                    TerminalIdentifier;
                // The top-edge points (15,0) and (25,0) and the bottom-edge point (15,50) map
                // straight across.
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(15, 0))).
                    TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(25, 0))).
                    TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(15, 50))).
                    TerminalIdentifier;
                // Registered after all ten slots are set.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(mapper));
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1501")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506")]
        internal class SaveTaskNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the context and the classic node.
            /// </summary>
            public SaveTaskNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            /// <summary>
            /// Names the Save Task .gvi as the call target.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall =
                    Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                // The hotspots used in ConfigureMethodCallAsync must exist on this target's
                // terminals.
                methodCall.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(
                    "DAQmx Save Task.gvi");

                return methodCall;
            }

            /// <summary>
            /// Maps nine slots. This follows the Save Global Channel pattern but has no classic
            /// (0,25) slot: (0,15) takes (0,35) and (0,35) takes (0,45), so the new terminal at
            /// (0,25) is never looked up.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                var mapper = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                // Native flattened coordinates to new VI pane coordinates
                // and the index for the mapper array respectively
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 5))).
                    TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 5))).
                    TerminalIdentifier;
                // Classic bottom-left (0,45) reads the new terminal at (0,15).
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 15))).
                    TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 15))).
                    TerminalIdentifier;
                // Example: a wire on classic (0,15) goes to the new terminal at (0,35), skipping
                // (0,25).
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 35))).
                    TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 45))).
                    TerminalIdentifier;
                // The edge points (15,0), (25,0) and (15,50) keep their positions.
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(15, 0))).
                    TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(25, 0))).
                    TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(15, 50))).
                    TerminalIdentifier;
                // Registration comes after all nine slots are filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(mapper));
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1501")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506")]
        internal class ClearTaskNodeConverterMethodCallResolution :
            DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards its arguments to the base class unchanged.
            /// </summary>
            public ClearTaskNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            /// <summary>
            /// Names the Clear Task .gvi as the call target.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall =
                    Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                methodCall.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(
                    "DAQmx Clear Task.gvi");

                return methodCall;
            }

            /// <summary>
            /// Maps only three slots. Top-left (0,5) stays, and the bottom corners take the new
            /// terminals at (0,15) and (50,15). No (50,5) or left-middle slot is set, so those
            /// entries stay null.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;
                var mapper = new string[DAQmxConversionHelpers.DAQmxTerminalCount];
                // Native flattened coordinates to new VI pane coordinates
                // and the index for the mapper array respectively
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 5))).
                    TerminalIdentifier;
                // Example: a wire on classic (0,45) ends on the new terminal at (0,15).
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(0, 15))).
                    TerminalIdentifier;
                mapper[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] =
                    methodCall.Terminals.FirstOrDefault(
                    t => t.Hotspot.Equals(new SMPoint(50, 15))).
                    TerminalIdentifier;
                // The mapping holds just the three entries assigned above.
                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(mapper));
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1501")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506")]
        internal partial class ConfigureLoggingTDMSNodeConverterMethodCallResolution :
            DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the context and the classic node to the base class.
            /// </summary>
            public ConfigureLoggingTDMSNodeConverterMethodCallResolution(
                BasicObjectConversionContext context,
                InstrumentUse oldNode) :
                base(context, oldNode)
            {
            }

            /// <summary>
            /// Names the TDMS logging configuration .gvi as the call target.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall =
                    Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                // The parentheses are part of the file name passed to CreateQualifiedName.
                methodCall.Target =
                    GVIMethodCallTargetCreator.CreateQualifiedName(
                    "DAQmx Configure Logging (TDMS).gvi");

                // Returned typed as the base MethodCall.
                return methodCall;
            }
        }
    }
}
