/*
 * Converts nodes that adjust a calibration for several module types into method calls on the new
 * diagram, with one resolution class per module. In each class, CreateMethodCall adds a
 * MocCommonMethodCall to the context's virtual instrument and points it at a module-specific .gvi
 * by qualified name. ConfigureMethodCallAsync then reads that call back through the MethodCall
 * property. It fills a list of persisted terminal names, placing each name in the slot that
 * GetTerminalIndex gives for a hotspot, and registers the list as the terminal mapping between the
 * old InstrumentUse and the new call. Every ConfigureMethodCallAsync here uses the same six pairs
 * of slot point and terminal hotspot.
 */
using NationalInstruments.DAQmx;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.DAQmx;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class Adjust9250CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Nothing inside is awaited, so the mapping is fully registered before the returned
            /// task completes.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;

                // The list starts with DAQmxTerminalCount null entries, and any slot that no line
                // below assigns stays null in the mapper.
                List<string> persistedNameArray = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Each assignment puts, in the slot GetTerminalIndex gives for one point, the
                // TerminalIdentifier of the new call's terminal at a hotspot. If no terminal has
                // that hotspot, FirstOrDefault returns null and reading TerminalIdentifier throws,
                // so all six hotspots must exist on the target.
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // From here the slot point and the hotspot differ: the slot for (0, 45) gets the
                // terminal at (0, 15), and on the next line the slot for (50, 45) gets the one at
                // (50, 15).
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                // The left-side rows shift down by one step of 10. The slot for (0, 15) takes
                // hotspot (0, 25), and the slot for (0, 25) takes (0, 35), so changing one pair
                // alone can give two slots the same terminal.
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // The mapper is built from the list only here, so every slot that should carry a
                // name must be assigned above this line.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNameArray));
            }
        }

        /// <summary>
        /// Converts the 9251 node. Apart from the .gvi name it targets, it matches the 9252, 9253
        /// and 9260 classes line for line.
        /// </summary>
        internal class Adjust9251CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the old node to the base unchanged; the class keeps no state
            /// of its own.
            /// </summary>
            public Adjust9251CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the replacement node on the context's virtual instrument and returns it as a
            /// SourceModel MethodCall, which ConfigureMethodCallAsync later reads back through
            /// MethodCall.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                // The qualified name built from this .gvi file name is the only thing that ties
                // this call to the 9251 routine.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9251 Calibration.gvi");

                return methodCall;
            }

            /// <summary>
            /// Uses the same slot-to-hotspot table as the other classes, so a layout change has to
            /// be copied into each of them.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;

                // A fresh list per call, so repeated conversions never share slots.
                List<string> persistedNameArray = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // As in every copy, the bottom slot points (y = 45) are filled from hotspots at y
                // = 15 on the new call.
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // Links the old InstrumentUse to the newly created call through the filled list.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNameArray));
            }
        }

        /// <summary>
        /// Converts the 9252 node; only its target name differs from the 9251 class.
        /// </summary>
        internal class Adjust9252CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust9252CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Adds a new MocCommonMethodCall to the virtual instrument and sets its target before
            /// returning it, so the node never leaves here without one.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9252 Calibration.gvi");

                return methodCall;
            }

            /// <summary>
            /// Builds and registers the same six-entry persisted-name list as the other classes.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;

                List<string> persistedNameArray = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                // The slot for (0, 45) gets the terminal at hotspot (0, 15), and the slot for (50,
                // 45) on the next line gets the one at (50, 15).
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNameArray));
            }
        }

        /// <summary>
        /// Converts the 9253 node with the shared layout; only the target name differs.
        /// </summary>
        internal class Adjust9253CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust9253CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node on the context's virtual instrument and targets the 9253 .gvi.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9253 Calibration.gvi");

                return methodCall;
            }

            /// <summary>
            /// Fills the shared six-entry table; any hotspot missing on the new call throws before
            /// the mapping is registered.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;

                List<string> persistedNameArray = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // Registration happens only after all six slots are set, so a throw above leaves
                // this node with no mapping.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNameArray));
            }
        }

        /// <summary>
        /// Converts the 9260 node; only its target name differs from the 9251 class.
        /// </summary>
        internal class Adjust9260CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public Adjust9260CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Adds the node to the virtual instrument and aims it at the 9260 .gvi.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9260 Calibration.gvi");

                return methodCall;
            }

            /// <summary>
            /// Same table as the other classes: top corners keep their points, and the remaining
            /// slots take hotspots one row of 10 lower.
            /// </summary>
            public async override Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = MethodCall;

                List<string> persistedNameArray = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;
                persistedNameArray[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;

                // Passes the list to a PersistedNameTerminalMapper for this InstrumentUse and its
                // new call.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, methodCall, new PersistedNameTerminalMapper(persistedNameArray));
            }
        }

        internal partial class Adjust9262CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Hands the context and old node straight to the base, as the other resolutions do.
            /// </summary>
            public Adjust9262CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the MocCommonMethodCall on the virtual instrument and targets the 9262 .gvi,
            /// which ConfigureMethodCallAsync reads back through MethodCall when it maps terminals.
            /// </summary>
            protected override NationalInstruments.SourceModel.MethodCall CreateMethodCall()
            {
                MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();

                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9262 Calibration.gvi");

                return methodCall;
            }
        }
    }
}
