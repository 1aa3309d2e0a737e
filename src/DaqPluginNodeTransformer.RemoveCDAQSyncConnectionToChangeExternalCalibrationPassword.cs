/*
 * Converts several DAQmx nodes into method calls and records how their terminals correspond. Each
 * nested resolution class creates a MocCommonMethodCall in the context's virtual instrument and
 * sets its Target to a specific .gvi name. ConfigureMethodCallAsync then builds a list sized by
 * DAQmxConversionHelpers.DAQmxTerminalCount. It finds terminals on the method call by hotspot and
 * stores each TerminalIdentifier in the slot that GetTerminalIndex computes for a second point.
 * The list is wrapped in a PersistedNameTerminalMapper and registered with the context's
 * TerminalMapping for the InstrumentUse and method call pair. The mapping reads this.MethodCall,
 * so the call and its terminals must already exist when it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.ComponentModel.Composition;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        /// <summary>
        /// This class takes care of the conversion of the DaqMxSyncCDaq node which doesn't require special inputs.
        /// This method removes the cDAQ Master and Slave Chassis terminals from the converted method call.
        /// </summary>
        internal partial class RemoveCDAQSyncConnectionNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                // Each lookup on this call below needs a terminal whose hotspot equals the given
                // point exactly. If none matches, FirstOrDefault returns null and reading
                // TerminalIdentifier throws a NullReferenceException, so the whole mapping fails
                // rather than skipping that terminal.
                var methodCall = this.MethodCall;

                // new string[n].ToList() gives a list of n nulls whose Count is already n, which
                // the indexer assignments below rely on. Any slot not assigned stays null in the
                // list handed to the mapper. GetTerminalIndex must return a value from 0 to n-1,
                // or List<T> throws ArgumentOutOfRangeException.
                List<string> terminalListingWithoutMasterChassis =
                    new string[DAQmxConversionHelpers.DAQmxTerminalCount].ToList();

                // The searched hotspot and the point given to GetTerminalIndex differ. Here the
                // terminal at (0,15) on the method call is stored in the slot for (0,45), and the
                // next step sends (50,15) to the slot for (50,45). All six classes in this file
                // start with these same two pairs.
                string terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).
                    TerminalIdentifier;
                terminalListingWithoutMasterChassis[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).
                    TerminalIdentifier;
                terminalListingWithoutMasterChassis[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).
                    TerminalIdentifier;
                // This class sends hotspot (0,25) to the slot for (0,5). Get Power Up States sends
                // the same hotspot to the slot for (0,15) instead, so each class's pairs have to
                // be kept separately.
                terminalListingWithoutMasterChassis[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalId;

                // Only three slots are filled here, so every other position reaches
                // PersistedNameTerminalMapper as null. The method contains no await, so it runs
                // synchronously and returns a task that has already completed.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminalListingWithoutMasterChassis));
            }
        }

        /// <summary>
        /// Targets the Get Power Up States (Analog With Output Type) .gvi and maps four terminals,
        /// the most of the classes here apart from Compute Reverse Polynomial Coefficients.
        /// </summary>
        internal class GetPowerUpStatesAnalogWithOutputTypeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the InstrumentUse being converted to the base class and does
            /// no work of its own. The constructors of the other classes follow the same pattern.
            /// </summary>
            public GetPowerUpStatesAnalogWithOutputTypeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node in the context's virtual instrument first and then sets Target from
            /// the qualified name of the .gvi file. The resolution classes here differ in this
            /// method only by the file name string.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall =
                   this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Get Power Up States (Analog With Output Type).gvi");
                return methodCall;
            }
            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                // The same fixed-size list of nulls as in the other classes is filled here with
                // four entries.
                List<string> terminalListing =
                    new string[DAQmxConversionHelpers.DAQmxTerminalCount].ToList();

                string terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).
                    TerminalIdentifier;
                // Hotspot (0,25) lands in the slot for (0,15), not (0,5) as in Flatten, Unflatten
                // and Compute Reverse Polynomial Coefficients.
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalId;

                // The fourth terminal, at hotspot (50,25), goes to the slot for (50,15).
                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalId;

                // The four filled slots are those for (0,45), (50,45), (0,15) and (50,15). All
                // other slots are null.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminalListing));
            }
        }

        /// <summary>
        /// Matches the Get variant except that it has no (50,25) terminal, so only three slots are
        /// filled.
        /// </summary>
        internal class SetPowerUpStatesAnalogWithOutputTypeNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public SetPowerUpStatesAnalogWithOutputTypeNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// The node creation is the same as in the Get variant, with the Set .gvi name as the
            /// target.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall =
                    this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Set Power Up States (Analog With Output Type).gvi");
                return methodCall;
            }

            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                List<string> terminalListing =
                    new string[DAQmxConversionHelpers.DAQmxTerminalCount].ToList();

                string terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).
                    TerminalIdentifier;
                // As in the Get variant, hotspot (0,25) maps to the slot for (0,15). This is the
                // last mapped terminal, so the (50,15) slot stays null.
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalId;

                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminalListing));
            }
        }

        /// <summary>
        /// Maps eight terminals, the most in this file. Two of its hotspots have a y coordinate of
        /// 0.
        /// </summary>
        internal class ComputeReversePolynomialCoefficientsNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ComputeReversePolynomialCoefficientsNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall =
                  this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The call targets the Compute Reverse Polynomial Coefficients .gvi.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Compute Reverse Polynomial Coefficients.gvi");
                return methodCall;
            }

            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                List<string> terminalListing =
                    new string[DAQmxConversionHelpers.DAQmxTerminalCount].ToList();

                string terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).
                    TerminalIdentifier;
                // From here on, each terminal's slot point is shifted from its hotspot. For
                // example, (0,25) goes to (0,5), (0,35) to (0,15) and (0,45) to (0,25).
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalId;

                // Hotspot (15,0) is stored in the slot for (0,35). This mapping changes both
                // coordinates, not just y.
                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalId;

                // Hotspot (25,0) is stored in the slot for (15,0).
                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(25, 0))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = terminalId;

                // Hotspot (50,25) goes to the slot for (50,5), the same pair that Flatten and
                // Unflatten use.
                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalId;

                // Eight slots are filled: (0,45), (50,45), (0,5), (0,15), (0,25), (0,35), (15,0)
                // and (50,5).
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminalListing));
            }
        }

        /// <summary>
        /// Uses the same four hotspot-to-slot pairs as the Unflatten class below. Only the .gvi
        /// target differs.
        /// </summary>
        internal class FlattenChannelStringNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public FlattenChannelStringNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall =
                   this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The call targets the Flatten Channel String .gvi.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Flatten Channel String.gvi");
                return methodCall;
            }

            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                List<string> terminalListing =
                    new string[DAQmxConversionHelpers.DAQmxTerminalCount].ToList();

                string terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).
                    TerminalIdentifier;
                // Hotspot (0,25) is stored in the slot for (0,5), and the next step sends (50,25)
                // to (50,5).
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalId;

                // The mapping holds four identifiers in the slots for (0,45), (50,45), (0,5) and
                // (50,5).
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminalListing));
            }
        }

        /// <summary>
        /// Mirrors the Flatten class pair for pair. A change to one mapping probably needs checking
        /// against the other.
        /// </summary>
        internal class UnflattenChannelStringNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public UnflattenChannelStringNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            protected override MethodCall CreateMethodCall()
            {
                var methodCall =
                   this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The call targets the Unflatten Channel String .gvi.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Unflatten Channel String.gvi");
                return methodCall;
            }

            /// <inheritdoc/>
            public override async Task ConfigureMethodCallAsync()
            {
                var methodCall = this.MethodCall;

                List<string> terminalListing =
                    new string[DAQmxConversionHelpers.DAQmxTerminalCount].ToList();

                string terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).
                    TerminalIdentifier;
                // The same (0,25) to (0,5) and (50,25) to (50,5) shifts as in Flatten.
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalId;

                terminalId = methodCall.Terminals.
                    FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 25))).
                    TerminalIdentifier;
                terminalListing[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalId;

                // As in the other classes, it registers with the shared context's TerminalMapping
                // under this InstrumentUse.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, methodCall,
                    new PersistedNameTerminalMapper(terminalListing));
            }
        }


        internal partial class ChangeExternalCalibrationPasswordNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Forwards the context and the InstrumentUse to the base class, like the other
            /// resolution classes here.
            /// </summary>
            public ChangeExternalCalibrationPasswordNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            /// <summary>
            /// Creates the node in the context's virtual instrument and targets the Change External
            /// Calibration Password .gvi.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var methodCall =
                 this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Change External Calibration Password.gvi");
                return methodCall;
            }
        }
    }
}
