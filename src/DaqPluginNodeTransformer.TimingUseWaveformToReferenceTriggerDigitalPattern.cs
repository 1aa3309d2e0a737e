/*
 * Converts old DAQmx timing and reference-trigger instrument nodes into method calls that target
 * named .gvi files, and tells the conversion context which terminal of each new call stands in for
 * which connector slot of the old node. Each resolution class follows one pattern:
 * CreateMethodCall adds a MocCommonMethodCall to the context's virtual instrument and sets its
 * Target, and ConfigureMethodCallAsync then reads that call's terminals. The configure step fills
 * a list of DAQmxTerminalCount slots, each slot chosen by GetTerminalIndex of one point, with the
 * identifier of the new terminal found at a hotspot that may be a different point. The list goes
 * into a PersistedNameTerminalMapper, which CreateTerminalMappingForNode uses to link
 * InstrumentUse to the new call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class TimingUseWaveformNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the slot-to-identifier list for this node and registers the mapping; nothing
            /// is awaited, so the body runs to completion before the task is returned.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                // The Terminals of this call are searched below, so the node must already exist
                // with a terminal at every hotspot that is looked up.
                var methodCall = this.MethodCall;

                #region Terminal names ugly hack from source model terminals

                // Starts with DAQmxTerminalCount null entries so the indexed assignments below can
                // write into any slot; a slot that no line sets stays null.
                var terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Hotspots are matched with Equals on exact float coordinates. If no terminal
                // matches, FirstOrDefault returns null and reading TerminalIdentifier throws
                // NullReferenceException. Here the slot point and the searched hotspot are the
                // same, (0,5).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f)))
                        .TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f)))
                        .TerminalIdentifier;
                // The slot point and the searched hotspot differ here: the slot chosen by (0,45)
                // receives the identifier of the terminal at (0,15).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f)))
                        .TerminalIdentifier;
                // Mirrors the previous step on the right edge: the slot for (50,45) takes the
                // terminal at (50,15).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f)))
                        .TerminalIdentifier;
                // The slot for (0,15) takes the terminal 10 units lower, at (0,25).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f)))
                        .TerminalIdentifier;
                // Top-edge terminal at (15,0), with the same point on both sides; this node has no
                // bottom terminal at (15,50).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f, 0f)))
                        .TerminalIdentifier;

                #endregion

                // Map the terminals
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// Resolves a node into a call on the Analog Edge reference-trigger .gvi and fills eight
        /// terminal slots.
        /// </summary>
        internal class ReferenceTriggerAnalogEdgeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the old node to the base class; the class keeps no
            /// state of its own.
            /// </summary>
            public ReferenceTriggerAnalogEdgeNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Adds the new node to the context's virtual instrument and points its Target at the
            /// qualified .gvi name, which fixes the terminal hotspots that ConfigureMethodCallAsync
            /// looks up.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Reference Trigger (Analog Edge).gvi");
                return methodCall;
            }

            /// <summary>
            /// Uses the same first four lookups as TimingUseWaveform, then adds a run down the left
            /// edge and a bottom terminal; nothing is awaited.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                var terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f)))
                        .TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f)))
                        .TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f)))
                        .TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f)))
                        .TerminalIdentifier;
                // Together with the next two steps and the (0,45) step, this rotates the left
                // edge. Slots (0,15), (0,25), (0,35) and (0,45) take the terminals at (0,25),
                // (0,35), (0,45) and (0,15).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f)))
                        .TerminalIdentifier;
                // Slot (0,25) takes the terminal at (0,35).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f)))
                        .TerminalIdentifier;
                // Slot (0,35) takes the terminal at (0,45), the lowest hotspot searched on the
                // left edge.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 45f)))
                        .TerminalIdentifier;
                // Bottom-edge terminal at (15,50), with the same point on both sides; no top
                // terminal at (15,0) is mapped for this node.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 50f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f, 50f)))
                        .TerminalIdentifier;

                // Map the terminals
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// Resolves a node into a call on the Analog Window reference-trigger .gvi. It fills nine
        /// slots, the most of the four configure methods shown.
        /// </summary>
        internal class ReferenceTriggerAnalogWindowNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the context and old node to the base class.
            /// </summary>
            public ReferenceTriggerAnalogWindowNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the call node in the context's virtual instrument and sets its Target to the
            /// Analog Window .gvi qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Reference Trigger (Analog Window).gvi");
                return methodCall;
            }

            /// <summary>
            /// Same left-edge rotation as Analog Edge. It is the only configure method here that
            /// maps both a top (15,0) and a bottom (15,50) terminal.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                var terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f)))
                        .TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f)))
                        .TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f)))
                        .TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f)))
                        .TerminalIdentifier;
                // Left-edge rotation: slot (0,15) takes (0,25), slot (0,25) takes (0,35), slot
                // (0,35) takes (0,45), and slot (0,45) was filled from (0,15) above.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f)))
                        .TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f)))
                        .TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 45f)))
                        .TerminalIdentifier;
                // Top terminal: slot and hotspot are both (15,0).
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 0f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f, 0f)))
                        .TerminalIdentifier;
                // Bottom terminal: slot and hotspot are both (15,50). Either lookup throws if the
                // .gvi lacks that hotspot.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 50f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f, 50f)))
                        .TerminalIdentifier;

                // Map the terminals
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }

        /// <summary>
        /// Resolves a node into a call on the Digital Edge reference-trigger .gvi and fills seven
        /// slots.
        /// </summary>
        internal class ReferenceTriggerDigitalEdgeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and old node to the base class unchanged.
            /// </summary>
            public ReferenceTriggerDigitalEdgeNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the call node and sets its Target to the Digital Edge .gvi qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Reference Trigger (Digital Edge).gvi");
                return methodCall;
            }

            /// <summary>
            /// Compared with Analog Edge, it leaves the slot for (0,35) unset and never searches
            /// hotspot (0,45), so that slot stays null in the list passed to the mapper.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                var terminals = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f)))
                        .TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f)))
                        .TerminalIdentifier;
                // Slot (0,45) takes the terminal at (0,15), as in the other nodes.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f)))
                        .TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f)))
                        .TerminalIdentifier;
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f)))
                        .TerminalIdentifier;
                // Slot (0,25) takes the terminal at (0,35); this is the lowest left-edge hotspot
                // searched for this node.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f)))
                        .TerminalIdentifier;
                // Bottom terminal at (15,50), with the same point on both sides.
                terminals[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15f, 50f))] =
                    methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15f, 50f)))
                        .TerminalIdentifier;

                // Map the terminals
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminals));
            }
        }

        internal partial class ReferenceTriggerDigitalPatternNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and old node to the base class; this node only gets a call
            /// target set below.
            /// </summary>
            public ReferenceTriggerDigitalPatternNodeConverterMethodCallResolution(BasicObjectConversionContext context,
                InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the call node in the context's virtual instrument and sets its Target to the
            /// Digital Pattern reference-trigger .gvi qualified name.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Reference Trigger (Digital Pattern).gvi");
                return methodCall;
            }
        }
    }
}
