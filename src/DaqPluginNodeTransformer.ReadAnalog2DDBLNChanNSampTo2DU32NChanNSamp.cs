/*
 * Converts the DAQmx analog 2D N-channel N-sample read nodes of the element types I16, I32, U16,
 * U32 and DBL into method calls during conversion. Each nested resolution class creates a
 * MocCommonMethodCall on the context's virtual instrument and targets it at the qualified .gvi
 * name of its read type. ConfigureMethodCallAsync then fills a terminal-name list and registers it
 * with the context for the old InstrumentUse. The list takes seven terminal identifiers of the new
 * call, each found by its hotspot and stored at a slot from
 * DAQmxConversionHelpers.GetTerminalIndex. The configuration step reads this.MethodCall and its
 * Terminals, so the call must exist before it runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using NationalInstruments.Conversion.Classic.Converters;
using System.ComponentModel.Composition;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.SourceModel;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.Core;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// Handles "DAQmx Read (Analog 2D DBL NChan NSamp) VI"
        /// </summary>
        internal partial class ReadAnalog2DDBLNChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the terminal mapping for the DBL variant. The steps are the same as in the
            /// I16, I32 and U16 classes, so a change to the hotspot pairs here usually needs the
            /// same change in each of them.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                // MethodCall is the node made by CreateMethodCall, and its Terminals are searched
                // by hotspot below.
                var mc = this.MethodCall;
                
                // The list starts with DAQmxTerminalCount null entries so that slots can be
                // assigned by index. Any slot that none of the seven assignments fills stays null
                // in the mapper.
                List<string> pinInList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // FirstOrDefault picks the first terminal whose Hotspot equals the point. The
                // identifier is then read from that terminal.
                var targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,5))).TerminalIdentifier;//5
                // GetTerminalIndex turns the same point into the list slot, so this terminal keeps
                // its position.
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,5))] = targetString; 
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,5))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,5))] = targetString;
                // Here the lookup point and the slot point differ. The terminal found at (0,15) is
                // stored in the slot that GetTerminalIndex gives for (0,45).
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,15))).TerminalIdentifier;// 45 corrected
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,45))] = targetString;
                // The same offset is used on the right side: the terminal at (50,15) goes into the
                // slot for (50,45).
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,15))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,45))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,25))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,25))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0,35))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0,35))] = targetString;
                // The terminal at (50,25) is placed in the slot for (50,15). That slot is
                // otherwise left empty, because the (50,15) terminal was moved to (50,45) above.
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50,25))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50,15))] = targetString;
                // The filled list is wrapped in a PersistedNameTerminalMapper and registered for
                // the pair of old InstrumentUse and new call. The list index is the only link
                // between a slot and a terminal.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(pinInList));
            }
        }

        /// <summary>
        /// Handles "DAQmx Read (Analog 2D I16 NChan NSamp)"
        /// </summary>
        internal class ReadAnalog2DI16NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the conversion context and the old node to the base resolution and keeps no
            /// state of its own.
            /// </summary>
            public ReadAnalog2DI16NChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Makes the replacement node inside the context's virtual instrument.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified target name is built from the .gvi file name of the I16 read,
                // which selects the routine the new call invokes.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog 2D I16 NChan NSamp).gvi");
                return mc;
            }

            /// <summary>
            /// Maps terminals with the same seven hotspot pairs as the DBL variant, so all these
            /// read types share one layout.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var mc = this.MethodCall;
                List<string> pinInList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // As in the other variants, (0,5) and (50,5) are looked up and stored at the same
                // point.
                var targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier; //5
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = targetString;
                // The terminal at (0,15) is stored in the slot for (0,45).
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // 45 corrected
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = targetString;
                // The terminal at (50,25) fills the (50,15) slot.
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = targetString;
                // This registers the mapping for this node only. Nothing is shared between
                // resolution instances.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(pinInList));
            }
        }
        /// <summary>
        /// Handles "DAQmx Read (Analog 2D I32 NChan NSamp) VI"
        /// </summary>
        internal class ReadAnalog2DI32NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the context and old node to the base class.
            /// </summary>
            public ReadAnalog2DI32NChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // This targets the I32 .gvi, and it is the only line that differs from the I16
                // CreateMethodCall.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog 2D I32 NChan NSamp).gvi");
                return mc;
            }

            /// <summary>
            /// Uses the same hotspot-to-slot table as the other read types.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var mc = this.MethodCall;
                List<string> pinInList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier; //5
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = targetString;
                // The terminal at (0,15) goes into the slot for (0,45).
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // 45 corrected
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = targetString;
                // The terminal at (50,25) goes into the slot for (50,15).
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = targetString;
                // The mapper receives the list as it stands, including the null slots that no
                // assignment filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(pinInList));
            }
        }

        /// <summary>
        /// Resolution for the U16 2D N-channel N-sample read. It follows the same pattern as the
        /// I16 and I32 classes.
        /// </summary>
        internal class ReadAnalog2DU16NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ReadAnalog2DU16NChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // This targets the U16 .gvi file, which is the only difference from the sibling
                // classes.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog 2D U16 NChan NSamp).gvi");
                return mc;
            }

            /// <summary>
            /// The terminal placement here must match the other variants for the mapping to agree
            /// across element types.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var mc = this.MethodCall;
                List<string> pinInList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier; //5
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = targetString;
                // The terminal at (0,15) is stored under the slot for (0,45).
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier; // 45 corrected
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = targetString;
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = targetString;
                // The terminal at (50,25) is stored under the slot for (50,15).
                targetString = mc.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).TerminalIdentifier;
                pinInList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = targetString;
                Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, mc, new PersistedNameTerminalMapper(pinInList));
            }
        }
        internal partial class ReadAnalog2DU32NChanNSampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The U32 resolution passes the context and old node straight to the base class.
            /// </summary>
            public ReadAnalog2DU32NChanNSampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var mc = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is the U32 2D N-channel N-sample read .gvi.
                mc.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Read (Analog 2D U32 NChan NSamp).gvi");
                return mc;
            }
        }
    }
}
