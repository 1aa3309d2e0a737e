using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Instrument use transformer for the DAQmx Plugin.
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// Conversion helper for the Adjust DAQ 92xx Calibration Node.
        /// </summary>
        internal partial class Adjust9262CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Configures the new method call node
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // The list is pre-sized with 16 null slots so entries can be assigned by terminal
                // index in any order; slots left null stay unmapped when the mapper is built.
                List<string> terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // FirstOrDefault returns null when no terminal sits at this hotspot, and reading
                // TerminalIdentifier then throws, so the target routine must expose a terminal at
                // every point queried here.
                string identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = identifer;

                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The new call's terminal at (0, 15) takes the old node's slot for (0, 45), not
                // (0, 15), so the old terminal rows are not carried over position for position.
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = identifer;

                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The new call's terminal at (0, 25) fills the old (0, 15) slot and the one at (0,
                // 35) fills the old (0, 25) slot, shifting each by one row of 10 units.
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = identifer;

                // The index of each entry in terminalIdentifiers is the old node's terminal index,
                // and its value is the identifier of the new terminal that takes over that wiring.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }

        /// <summary>
        /// Conversion helper for the Adjust DAQ 9263 Calibration Node.
        /// </summary>
        internal class Adjust9263CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The constructor that has the appropriate ownership of the new InstrumentUse and MethodCall objects
            /// </summary>
            /// <param name="context">The conversion context this helper should use</param>
            /// <param name="oldNode">The node to wrap with a method call node</param>
            public Adjust9263CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the new method call node
            /// </summary>
            /// <returns>The new method call</returns>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The file name has to match a routine that ConfigureMethodCallAsync can resolve,
                // because the terminals looked up there come from this target.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9263 Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Configures the new method call node
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                // The list is pre-sized with 16 null slots so entries can be assigned by terminal
                // index in any order; slots left null stay unmapped when the mapper is built.
                List<string> terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // FirstOrDefault returns null when no terminal sits at this hotspot, and reading
                // TerminalIdentifier then throws, so the routine named in CreateMethodCall must
                // expose a terminal at every point queried here.
                string identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = identifer;

                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The new call's terminal at (0, 15) takes the old node's slot for (0, 45), and
                // the one at (50, 15) takes the slot for (50, 45).
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = identifer;

                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The new call's terminals at (0, 25) and (0, 35) fill the old (0, 15) and (0, 25)
                // slots, each one row of 10 units lower.
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = identifer;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }

        /// <summary>
        /// Conversion helper for the Adjust DAQ 9264 Calibration Node.
        /// </summary>
        internal class Adjust9264CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The constructor that has the appropriate ownership of the new InstrumentUse and MethodCall objects
            /// </summary>
            /// <param name="context">The conversion context this helper should use</param>
            /// <param name="oldNode">The node to wrap with a method call node</param>
            public Adjust9264CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the new method call node
            /// </summary>
            /// <returns>The new method call</returns>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The file name has to match a routine that ConfigureMethodCallAsync can resolve,
                // because the terminals looked up there come from this target.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9264 Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Configures the new method call node
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                List<string> terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = identifer;

                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The new call's terminal at (0, 15) takes the old (0, 45) slot, and the one at
                // (50, 15) takes the old (50, 45) slot.
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = identifer;

                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The new call's terminals at (0, 25) and (0, 35) fill the old (0, 15) and (0, 25)
                // slots.
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = identifer;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }

        /// <summary>
        /// Conversion helper for the Adjust DAQ 9265 Calibration Node.
        /// </summary>
        internal class Adjust9265CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The constructor that has the appropriate ownership of the new InstrumentUse and MethodCall objects
            /// </summary>
            /// <param name="context">The conversion context this helper should use</param>
            /// <param name="oldNode">The node to wrap with a method call node</param>
            public Adjust9265CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the new method call node
            /// </summary>
            /// <returns>The new method call</returns>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The file name has to match a routine that ConfigureMethodCallAsync can resolve,
                // because the terminals looked up there come from this target.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9265 Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Configures the new method call node
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                List<string> terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = identifer;

                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The new call's terminal at (0, 15) takes the old (0, 45) slot, and the one at
                // (50, 15) takes the old (50, 45) slot.
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = identifer;

                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The new call's terminals at (0, 25) and (0, 35) fill the old (0, 15) and (0, 25)
                // slots.
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = identifer;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }

        /// <summary>
        /// Conversion helper for the Adjust DAQ 9266 Calibration Node.
        /// </summary>
        internal class Adjust9266CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The constructor that has the appropriate ownership of the new InstrumentUse and MethodCall objects
            /// </summary>
            /// <param name="context">The conversion context this helper should use</param>
            /// <param name="oldNode">The node to wrap with a method call node</param>
            public Adjust9266CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the new method call node
            /// </summary>
            /// <returns>The new method call</returns>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The file name has to match a routine that ConfigureMethodCallAsync can resolve,
                // because the terminals looked up there come from this target.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9266 Calibration.gvi");
                return methodCall;
            }

            /// <summary>
            /// Configures the new method call node
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;

                List<string> terminalIdentifiers = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = identifer;

                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The new call's terminal at (0, 15) takes the old (0, 45) slot, and the one at
                // (50, 15) takes the old (50, 45) slot.
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = identifer;

                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The new call's terminals at (0, 25) and (0, 35) fill the old (0, 15) and (0, 25)
                // slots.
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = identifer;
                identifer = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                terminalIdentifiers[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = identifer;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(terminalIdentifiers));
            }
        }

        /// <summary>
        /// Conversion helper for the Adjust DAQ 9269 Calibration Node.
        /// </summary>
        internal partial class Adjust9269CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The constructor that has the appropriate ownership of the new InstrumentUse and MethodCall objects
            /// </summary>
            /// <param name="context">The conversion context this helper should use</param>
            /// <param name="oldNode">The node to wrap with a method call node</param>
            public Adjust9269CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the new method call node
            /// </summary>
            /// <returns>The new method call</returns>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The file name has to match a routine that the conversion can resolve, because
                // the new call's terminals come from this target.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9269 Calibration.gvi");
                return methodCall;
            }
        }
    }
}
