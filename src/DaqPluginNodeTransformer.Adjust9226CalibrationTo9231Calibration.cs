using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.DAQmx;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.Core;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Converts references within a virtual instrument(VI) that point to a DAQmx instrument 
    /// Plug-In from an the "old system" references to the "new system".
    /// </summary>
    /// <remarks>
    /// This class is part of a set of classes that are utilized during "conversion"
    /// of a VI that use a specific DAQmx instrument plug-in.  Conversion is the process of taking
    /// an "Old System" VI file and loading it as a "New System"
    /// VI structure.  Each instrument plug-in that is used by a VI needs to provide an implementation of these classes
    /// so that old system references are converted to the new system using the correct method calls.
    /// </remarks>
    /// <seealso cref="NationalInstruments.Conversion.Classic.Converters"/>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        ///<summary>
        /// Resolves the DAQmx Adjust 9226 Calibration NodeConverter.
        ///</summary>
        internal partial class Adjust9226CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            ///<summary>
            ///Configures the Method Call for the Instrument Use to be converted to a Method Call is in the
            ///New System.
            ///</summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                // The list is indexed by the old node's terminal position and holds the new call's
                // terminal identifier for that position; it starts with 16 null slots so each
                // index can be assigned directly, and GetTerminalIndex must return a value from 0
                // to 15 or the assignment throws ArgumentOutOfRangeException.
                var persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // If the new call has no terminal at this hotspot, FirstOrDefault returns null and
                // reading TerminalIdentifier throws NullReferenceException, so the target
                // routine's connector must expose every hotspot read here.
                string name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The positions shift here: the new terminal at (0, 15) takes the old terminal at
                // (0, 45), so the lookup point and the index point differ on purpose.
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The right-hand column follows the same shift: the new (50, 15) takes the old
                // (50, 45).
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The old (0, 15) moves down one row to the new (0, 25).
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                // The old (0, 25) moves to the new (0, 35), so the left-hand column maps 45→15,
                // 15→25 and 25→35.
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = name;

                // Registers the old-to-new mapping for this node; it must run after every slot is
                // filled, because the mapper receives the list as it stands at this point.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNames));
            }
        }

        ///<summary>
        /// Resolves the DAQmx Adjust 9227 Calibration NodeConverter.
        ///</summary>
        internal class Adjust9227CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            ///<summary>
            /// Instantiates an instance of DAQmx Adjust 9227 Calibration NodeConverter.
            ///</summary>
            public Adjust9227CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            ///<summary>
            ///Creates a MethodCall with the appropriate target.
            ///</summary>
            protected override MethodCall CreateMethodCall()
            {
                //New method call.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target routine is chosen by module model through this file name, and it must
                // name a routine whose connector matches the terminal layout mapped in
                // ConfigureMethodCallAsync.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9227 Calibration.gvi");

                return methodCall;
            }

            ///<summary>
            ///Configures the Method Call for the Instrument Use to be converted to a Method Call is in the
            ///New System.
            ///</summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                // Same positional mapping as the 9226 resolution: a null result throws when a
                // hotspot is missing on the new call.
                string name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The new (0, 15) takes the old (0, 45); the lookup point and the index point
                // differ on purpose.
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The old (0, 15) moves to the new (0, 25), and the old (0, 25) moves to the new
                // (0, 35) in the next pair.
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = name;

                // Runs only after all six slots are set; the remaining ten slots stay null and are
                // left unmapped.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNames));
            }
        }

        ///<summary>
        /// Resolves the DAQmx Adjust 9228 Calibration NodeConverter.
        ///</summary>
        internal class Adjust9228CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            ///<summary>
            /// Instantiates an instance of DAQmx Adjust 9228 Calibration NodeConverter.
            ///</summary>
            public Adjust9228CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            ///<summary>
            ///Creates a MethodCall with the appropriate target.
            ///</summary>
            protected override MethodCall CreateMethodCall()
            {
                //New method call.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The file name selects the 9228 routine, whose connector must expose the hotspots
                // read in ConfigureMethodCallAsync.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9228 Calibration.gvi");

                return methodCall;
            }

            ///<summary>
            ///Configures the Method Call for the Instrument Use to be converted to a Method Call is in the
            ///New System.
            ///</summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // Same shift as the other models: the old (0, 45) and (50, 45) map to the new (0,
                // 15) and (50, 15).
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The old (0, 15) and (0, 25) move down one row to the new (0, 25) and (0, 35).
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = name;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNames));
            }
        }

        ///<summary>
        /// Resolves the DAQmx Adjust 9229 Calibration NodeConverter.
        ///</summary>
        internal class Adjust9229CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            ///<summary>
            /// Instantiates an instance of DAQmx Adjust 9229 Calibration NodeConverter.
            ///</summary>
            public Adjust9229CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            ///<summary>
            ///Creates a MethodCall with the appropriate target.
            ///</summary>
            protected override MethodCall CreateMethodCall()
            {
                //New method call.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The file name selects the 9229 routine, whose connector must match the layout
                // mapped below.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9229 Calibration.gvi");

                return methodCall;
            }

            ///<summary>
            ///Configures the Method Call for the Instrument Use to be converted to a Method Call is in the
            ///New System.
            ///</summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The bottom row of the old node maps to the second row of the new call, as in the
                // 9226 resolution.
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The old (0, 15) and (0, 25) map to the new (0, 25) and (0, 35).
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = name;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNames));
            }
        }

        ///<summary>
        /// Resolves the DAQmx Adjust 9230 Calibration NodeConverter.
        ///</summary>
        internal class Adjust9230CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            ///<summary>
            /// Instantiates an instance of DAQmx Adjust 9230 Calibration NodeConverter.
            ///</summary>
            public Adjust9230CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            ///<summary>
            ///Creates a MethodCall with the appropriate target.
            ///</summary>
            protected override MethodCall CreateMethodCall()
            {
                //New method call.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The file name selects the 9230 routine, whose connector must match the layout
                // mapped below.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9230 Calibration.gvi");

                return methodCall;
            }

            ///<summary>
            ///Configures the Method Call for the Instrument Use to be converted to a Method Call is in the
            ///New System.
            ///</summary>
            public async override Task ConfigureMethodCallAsync()
            {
                var methodCall = MethodCall;
                var persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);
                string name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                // The old (0, 45) and (50, 45) map to the new (0, 15) and (50, 15).
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                // The old (0, 15) and (0, 25) map to the new (0, 25) and (0, 35).
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = name;
                name = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = name;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNames));
            }
        }

        ///<summary>
        /// Resolves the DAQmx Adjust 9231 Calibration NodeConverter.
        ///</summary>
        internal partial class Adjust9231CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            ///<summary>
            /// Instantiates an instance of DAQmx Adjust 9231 Calibration NodeConverter.
            ///</summary>
            public Adjust9231CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            ///<summary>
            ///Creates a MethodCall with the appropriate target.
            ///</summary>
            protected override MethodCall CreateMethodCall()
            {
                //New method call.
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The file name selects the 9231 routine; this class only picks the target, so any
                // terminal mapping for it comes from its other partial part or from the base
                // class.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9231 Calibration.gvi");

                return methodCall;
            }
        }
    }
}
