/*
 * Builds replacement method calls for DAQmx calibration-adjust nodes during conversion. Each
 * nested resolution class either creates a MocCommonMethodCall aimed at a named .gvi target, or
 * wires terminals on the call it holds, or both. Wiring fills a fixed-size list of terminal
 * identifiers. Each identifier goes at the slot DAQmxConversionHelpers.GetTerminalIndex computes
 * for a connector point. The list is then handed to a PersistedNameTerminalMapper, so the context
 * can map InstrumentUse's terminals onto the new call. The classes shown repeat one terminal
 * layout exactly and differ in the target name they use.
 */
using System;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region Nested Types

        internal partial class Adjust9239CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            #region Public Methods
            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                // Held in a local so the lambda below reads the same method call for every hotspot
                // lookup.
                var genericMethodCall = MethodCall;

                // new string[DAQmxTerminalCount] yields a list that already holds that many null
                // entries. The indexer assignments below therefore work without Add. Any slot not
                // assigned here stays null, and an index outside 0 to count-1 would throw
                // ArgumentOutOfRangeException.
                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Returns the identifier of the first terminal whose Hotspot equals the given
                // point. If none matches, FirstOrDefault yields null and reading
                // TerminalIdentifier throws NullReferenceException, so every point queried below
                // must exist on the target's connector.
                Func<SMPoint, string> getTerminalIdentifier = hotspot => genericMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(hotspot)).TerminalIdentifier;

                // The top pair keeps its position: the slots for (0,5) and (50,5) take the
                // terminals found at those same points.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = getTerminalIdentifier(new SMPoint(0, 5));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = getTerminalIdentifier(new SMPoint(50, 5));

                // The pair at y=45 is read from higher up. The slot for (0,45) takes the terminal
                // at (0,15), and the slot for (50,45) takes the one at (50,15).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = getTerminalIdentifier(new SMPoint(0, 15));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = getTerminalIdentifier(new SMPoint(50, 15));

                // A left-side slot takes the terminal ten units lower: the slot for (0,15) is
                // filled from (0,25).
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = getTerminalIdentifier(new SMPoint(0, 25));

                // Likewise the slot for (0,25) is filled from (0,35). After this step six slots
                // hold identifiers and all others are null.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = getTerminalIdentifier(new SMPoint(0, 35));

                // Create the terminal mapping.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, genericMethodCall, new PersistedNameTerminalMapper(terminalNames));
            }
            #endregion
        }

        /// <summary>
        /// Resolution for the 9242 target. Its terminal layout matches the configuration above line
        /// for line, so a change to one mapping usually has to be repeated in each class.
        /// </summary>
        internal class Adjust9242CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            #region Constructors
            /// <inheritdoc />
            public Adjust9242CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            #endregion

            #region Protected Methods
            /// <inheritdoc />
            protected override MethodCall CreateMethodCall()
            {
                // The new node is created through the context's VirtualInstrument rather than
                // constructed directly.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is a qualified name built from the .gvi file name alone. The classes
                // below differ here only in the device number inside that string.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9242 Calibration.gvi");
                return methodCall;
            }
            #endregion

            #region Public Methods
            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                var genericMethodCall = MethodCall;

                // Same null-padded list of DAQmxTerminalCount slots as in the first configuration.
                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Looks up terminals on this class's own call. A hotspot absent from the 9242
                // target throws as described above.
                Func<SMPoint, string> getTerminalIdentifier = hotspot => genericMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(hotspot)).TerminalIdentifier;

                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = getTerminalIdentifier(new SMPoint(0, 5));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = getTerminalIdentifier(new SMPoint(50, 5));

                // Same remap as before: the y=45 pair reads the terminals at y=15, and the left
                // slots for 15 and 25 read from 25 and 35.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = getTerminalIdentifier(new SMPoint(0, 15));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = getTerminalIdentifier(new SMPoint(50, 15));

                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = getTerminalIdentifier(new SMPoint(0, 25));

                // Last assignment, so the mapping below receives the same six filled slots as the
                // other classes.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = getTerminalIdentifier(new SMPoint(0, 35));

                // Create the terminal mapping.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, genericMethodCall, new PersistedNameTerminalMapper(terminalNames));
            }
            #endregion
        }

        /// <summary>
        /// Resolution for the 9244 target. Apart from the .gvi name in CreateMethodCall, it is
        /// identical to the 9242 class.
        /// </summary>
        internal class Adjust9244CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            #region Constructors
            /// <inheritdoc />
            public Adjust9244CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            #endregion

            #region Protected Methods
            /// <inheritdoc />
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Only the device number in this file name differs from the neighbouring classes.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9244 Calibration.gvi");
                return methodCall;
            }
            #endregion

            #region Public Methods
            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                var genericMethodCall = MethodCall;

                // Sized by the shared DAQmxTerminalCount, so the slot indexes from
                // GetTerminalIndex must fall inside that count.
                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                Func<SMPoint, string> getTerminalIdentifier = hotspot => genericMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(hotspot)).TerminalIdentifier;

                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = getTerminalIdentifier(new SMPoint(0, 5));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = getTerminalIdentifier(new SMPoint(50, 5));

                // The y=45 slots again take the terminals at y=15, matching the other calibration
                // classes.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = getTerminalIdentifier(new SMPoint(0, 15));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = getTerminalIdentifier(new SMPoint(50, 15));

                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = getTerminalIdentifier(new SMPoint(0, 25));

                // The left slot for (0,25) is filled from (0,35), the lowest point queried.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = getTerminalIdentifier(new SMPoint(0, 35));

                // Create the terminal mapping.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, genericMethodCall, new PersistedNameTerminalMapper(terminalNames));
            }
            #endregion
        }

        /// <summary>
        /// Resolution for the 9246 target, with the same creation and terminal layout as the 9242
        /// and 9244 classes.
        /// </summary>
        internal class Adjust9246CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            #region Constructors
            /// <inheritdoc />
            public Adjust9246CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            #endregion

            #region Protected Methods
            /// <inheritdoc />
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name is built from the 9246 file name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9246 Calibration.gvi");
                return methodCall;
            }
            #endregion

            #region Public Methods
            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                var genericMethodCall = MethodCall;

                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // A hotspot absent from the 9246 target makes the property access throw.
                Func<SMPoint, string> getTerminalIdentifier = hotspot => genericMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(hotspot)).TerminalIdentifier;

                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = getTerminalIdentifier(new SMPoint(0, 5));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = getTerminalIdentifier(new SMPoint(50, 5));

                // The slot for y=45 reads y=15 on both sides, as in the classes above.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = getTerminalIdentifier(new SMPoint(0, 15));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = getTerminalIdentifier(new SMPoint(50, 15));

                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = getTerminalIdentifier(new SMPoint(0, 25));

                // Completes the six-slot layout; unassigned slots remain null in the list passed
                // to the mapper.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = getTerminalIdentifier(new SMPoint(0, 35));

                // Create the terminal mapping.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, genericMethodCall, new PersistedNameTerminalMapper(terminalNames));
            }
            #endregion
        }

        /// <summary>
        /// Resolution for the 9247 target, following the same two steps: create the call, then map
        /// its terminals.
        /// </summary>
        internal class Adjust9247CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            #region Constructors
            /// <inheritdoc />
            public Adjust9247CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            #endregion

            #region Protected Methods
            /// <inheritdoc />
            protected override MethodCall CreateMethodCall()
            {
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name is built from the 9247 file name.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9247 Calibration.gvi");
                return methodCall;
            }
            #endregion

            #region Public Methods
            /// <inheritdoc />
            public override async Task ConfigureMethodCallAsync()
            {
                var genericMethodCall = MethodCall;

                List<string> terminalNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Lookup uses Hotspot equality, so points must match exactly; no nearest-point
                // search is done.
                Func<SMPoint, string> getTerminalIdentifier = hotspot => genericMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(hotspot)).TerminalIdentifier;

                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = getTerminalIdentifier(new SMPoint(0, 5));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = getTerminalIdentifier(new SMPoint(50, 5));

                // As in every class here, the y=45 pair is filled from the terminals at y=15.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = getTerminalIdentifier(new SMPoint(0, 15));
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = getTerminalIdentifier(new SMPoint(50, 15));

                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = getTerminalIdentifier(new SMPoint(0, 25));

                // The slot for (0,25) is filled from (0,35) before the mapping is created.
                terminalNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = getTerminalIdentifier(new SMPoint(0, 35));

                // Create the terminal mapping.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, genericMethodCall, new PersistedNameTerminalMapper(terminalNames));
            }
            #endregion
        }

        internal partial class Adjust9250CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            #region Constructors
            /// <inheritdoc />
            public Adjust9250CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }
            #endregion

            #region Protected Methods
            /// <inheritdoc />
            protected override MethodCall CreateMethodCall()
            {
                // Creates the call for the 9250 target the same way as the other classes, through
                // the context's VirtualInstrument.
                var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The qualified name is built from the 9250 file name, the only value that
                // distinguishes this creation from the others.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Adjust 9250 Calibration.gvi");
                return methodCall;
            }
            #endregion
        }
        #endregion
    }
}
