/*
 * Holds two method-call resolutions for the SCXI calibration setup nodes, nested in the DAQmx
 * plugin node transformer. Each builds a list of DAQmxTerminalCount slots addressed by terminal
 * position. It fills those slots with identifiers of the new call's terminals, found by hotspot,
 * then passes the list to a PersistedNameTerminalMapper for the old InstrumentUse. Both keep the
 * (0,5) and (50,5) positions but move the lower rows to different slots. The 1540 resolution also
 * creates its own call and maps one more left-side terminal than the 153x one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Types;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.Dfir;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Transformer to handle special legacy daqmx node conversions.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class SetupSCXI153xCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // The list starts with DAQmxTerminalCount null entries so slots can be assigned by
                // index, and any slot not filled below stays null.
                var strList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Each pair finds the new call's terminal at one hotspot and stores its identifier
                // in the slot for a possibly different position. A terminal with that hotspot must
                // exist, because FirstOrDefault yields null otherwise and reading
                // TerminalIdentifier would then throw.
                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                strList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                strList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                // From here positions shift: the new (0,15) and (50,15) terminals fill the slots
                // for (0,45) and (50,45).
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                strList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))]  = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                strList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))]  = terminalIdentifier;

                // Left-side terminals at (0,25) and (0,35) fill the slots for (0,15) and (0,25)
                // respectively.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                strList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))]  = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                strList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;

                // The list goes to a PersistedNameTerminalMapper for mapping the InstrumentUse's
                // terminals onto the new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(strList));
            }
        }

        /// <summary>
        /// Maps the same positions as the 153x resolution plus one more left-side row, and builds
        /// its call itself.
        /// </summary>
        internal class SetupSCXI1540CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Constructs the DAQmxMethodCallResolution class
            /// </summary>
            /// <param name="context">Basic object conversion context</param>
            /// <param name="oldNode">Node from the v/i that will be converted</param>
            public SetupSCXI1540CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement for an application call to an instrument method call.
            /// </summary>
            /// <returns>The new MethodCall to replace the instrument method call that is not a call to create task or trigger</returns>
            protected override MethodCall CreateMethodCall()
            {
                // Creates a MocCommonMethodCall in the target VI and points it at the 1540
                // calibration gvi by qualified name.
                var created = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                created.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1540 Calibration.gvi");
                return created;
            }

            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // Uses the same null-filled, index-addressed list as the 153x resolution.
                var strList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                strList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                strList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;

                // Same shift as in the 153x resolution: (0,15) and (50,15) fill the (0,45) and
                // (50,45) slots.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                strList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                strList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;

                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                strList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                strList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                // This is the only pair absent from the 153x mapping: the new (0,45) terminal
                // fills the (0,35) slot.
                terminalIdentifier = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).TerminalIdentifier;
                strList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                // The mapping is registered once, after every slot above is filled.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(strList));
            }
        }
    }
}
