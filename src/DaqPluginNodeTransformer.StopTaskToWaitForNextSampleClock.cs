/*
 * Replaces DAQmx instrument nodes with method calls to named .gvi subroutines, and records which
 * terminal of each new call corresponds to each terminal of the replaced InstrumentUse. Every
 * resolution class here follows the same two steps in order. First, CreateMethodCall adds a
 * MocCommonMethodCall to the context's virtual instrument and points it at one .gvi by qualified
 * name. Then ConfigureMethodCallAsync reads that call's terminals by hotspot position and writes
 * their identifiers into a fixed-length list of persisted names, indexed through
 * DAQmxConversionHelpers.GetTerminalIndex. That list goes to the context's terminal mapping
 * together with the replaced InstrumentUse. The classes differ only in the target name, the
 * hotspots they read and the slots those identifiers land in.
 */
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

namespace NationalInstruments.DAQmx.Conversion
{
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        internal partial class StopTaskNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Builds the replacement node for the stop-task conversion. The node is created inside
            /// Context.VirtualInstrument, so it belongs to the diagram being converted and is not a
            /// detached object.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                MocCommon.SourceModel.MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommon.SourceModel.MocCommonMethodCall>();
                // The target is resolved from the .gvi file name alone. ConfigureMethodCallAsync
                // later expects the terminals this target gives the call, so the name and the
                // hotspot table below have to change together.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Stop Task.gvi");
                return methodCall;
            }

            /// <summary>
            /// Relies on MethodCall already holding the node from CreateMethodCall, because it
            /// reads terminals from that node. The list is filled, then handed over in a single
            /// mapping call at the end.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall gviMethodCall = MethodCall;
                // Starts with DAQmxTerminalCount null entries, so the list has a fixed length and
                // can be written by index. Any slot this method never assigns stays null in the
                // persisted data.
                List<string> persistentTerminalData = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // FirstOrDefault returns null when no terminal sits exactly at this point, and
                // reading TerminalIdentifier from it then throws. So the target must expose a
                // terminal at every hotspot queried here.
                string taskHandleIdentifier = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f)))
                                .TerminalIdentifier;
                // Here the lookup point and the slot point are the same, so the task handle
                // identifier lands in the slot GetTerminalIndex gives for (0,5).
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = taskHandleIdentifier;

                string errorInIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = errorInIdentifer;

                // The lookup point and the slot point differ from here on. The terminal found at
                // (0,15) on the new call is stored in the slot for (0,45).
                string errorOutIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f)))
                 .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = errorOutIdentifer;

                // Likewise, the terminal at (50,15) is written into the slot for (50,45), not the
                // slot for its own position.
                string taskHandleOutputIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f)))
                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = taskHandleOutputIdentifer;
                // Registers the filled list as the name mapping between the replaced InstrumentUse
                // and the new call. It must run after every slot is written, because the mapper
                // receives this list as it stands at that moment.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, gviMethodCall, new PersistedNameTerminalMapper(persistentTerminalData));
            }
        }

        /// <summary>
        /// Converts to a call of DAQmx Wait Until Done.gvi. It repeats the stop-task layout and
        /// adds one extra terminal.
        /// </summary>
        internal class WaitUntilDoneNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Passes the context and the node being replaced to the base class. Context,
            /// MethodCall and InstrumentUse used below come from there.
            /// </summary>
            public WaitUntilDoneNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                MocCommon.SourceModel.MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommon.SourceModel.MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Wait Until Done.gvi");
                return methodCall;
            }

            /// <summary>
            /// Maps five terminals. Four of them follow exactly the same pairs as the stop-task
            /// resolution: (0,5)→(0,5), (50,5)→(50,5), (0,15)→(0,45) and (50,15)→(50,45).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall gviMethodCall = MethodCall;
                List<string> persistentTerminalData = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string taskHandleIdentifier = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = taskHandleIdentifier;

                string errorInIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = errorInIdentifer;

                string errorOutIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f)))
                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = errorOutIdentifer;

                string taskHandleOutputIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f)))
              .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = taskHandleOutputIdentifer;

                // This is the one addition over stop task. The terminal at (0,25) keeps its own
                // point as its slot, so its identifier is stored in the slot for (0,25).
                string isDoneOutputIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = isDoneOutputIdentifer;

                // Slots outside these five points stay null when the list reaches the mapper.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, gviMethodCall, new PersistedNameTerminalMapper(persistentTerminalData));
            }
        }

        /// <summary>
        /// Converts to a call of DAQmx Wait for Valid Timestamp.gvi, which has the most terminals
        /// in this file: seven lookups feeding seven slots.
        /// </summary>
        internal class WaitForValidTimestampNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public WaitForValidTimestampNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                MocCommon.SourceModel.MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommon.SourceModel.MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Wait for Valid Timestamp.gvi");
                return methodCall;
            }

            /// <summary>
            /// Only two pairs move to a different slot: (0,15)→(0,45) and (50,15)→(50,45). The
            /// terminals at (0,5), (50,5), (0,25), (0,35) and (50,25) each keep their own point as
            /// their slot.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall gviMethodCall = MethodCall;
                List<string> persistentTerminalData = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string taskHandleIdentifier = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = taskHandleIdentifier;

                string errorInIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = errorInIdentifer;

                // The terminal found at (0,15) goes into the slot for (0,45), the same pair the
                // wait and stop resolutions use for their (0,15) terminal.
                string stopTimeIdentifier = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = stopTimeIdentifier;

                string sampleClockTimestampIndenfier = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f)))
              .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = sampleClockTimestampIndenfier;

                // Unlike the wait-until-done resolution, where (0,25) holds a different
                // identifier, here the (0,25) terminal carries the task handle output.
                string taskHandleOutputIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 25f))] = taskHandleOutputIdentifer;

                string errorOutIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 35f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 35f))] = errorOutIdentifer;

                // Every hotspot read in this method must exist on the target, or the chained
                // TerminalIdentifier access throws before the mapping is created.
                string timeoutIdentifier = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 25f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 25f))] = timeoutIdentifier;
                // Registration happens once, after all seven slots are set.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, gviMethodCall, new PersistedNameTerminalMapper(persistentTerminalData));
            }
        }

        /// <summary>
        /// Converts to the analog-output variant of Configure Watchdog Expiration States.gvi. The
        /// two resolutions that follow use the same terminal layout and differ only in their target
        /// name.
        /// </summary>
        internal class ConfigureWatchdogExpirationStatesAnalogOutputNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ConfigureWatchdogExpirationStatesAnalogOutputNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                MocCommon.SourceModel.MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommon.SourceModel.MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Configure Watchdog Expiration States (Analog Output).gvi");
                return methodCall;
            }

            /// <summary>
            /// Five terminals are mapped. Three of them move to another slot: (0,15)→(0,45),
            /// (50,15)→(50,45) and (0,25)→(0,15).
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall gviMethodCall = MethodCall;
                List<string> persistentTerminalData = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string taskHandleIdentifier = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = taskHandleIdentifier;

                string errorInIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = errorInIdentifer;

                // The terminal at (0,15) is moved into the slot for (0,45), which frees the (0,15)
                // slot for the task handle output further down.
                string stateIdentifier = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = stateIdentifier;

                string errorOutIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f)))
                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = errorOutIdentifer;

                // The task handle output sits at (0,25) on the new call but is stored in the slot
                // for (0,15). Each slot is written at most once here, so no identifier overwrites
                // another.
                string taskHandleOutputIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f)))
              .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = taskHandleOutputIdentifer;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, gviMethodCall, new PersistedNameTerminalMapper(persistentTerminalData));
            }
        }

        /// <summary>
        /// Same conversion as the analog-output watchdog resolution, but it targets the
        /// counter-output .gvi.
        /// </summary>
        internal class ConfigureWatchdogExpirationStatesCounterOutputNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ConfigureWatchdogExpirationStatesCounterOutputNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                MocCommon.SourceModel.MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommon.SourceModel.MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Configure Watchdog Expiration States (Counter Output).gvi");
                return methodCall;
            }

            /// <summary>
            /// The hotspot-to-slot pairs are the same as in the analog-output watchdog version, so
            /// a change to one of these layouts likely has to be repeated in the other two.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall gviMethodCall = MethodCall;
                List<string> persistentTerminalData = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string taskHandleIdentifier = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = taskHandleIdentifier;

                string errorInIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = errorInIdentifer;

                string stateIdentifier = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = stateIdentifier;

                string errorOutIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f)))
                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = errorOutIdentifer;

                string taskHandleOutputIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f)))
              .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = taskHandleOutputIdentifer;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, gviMethodCall, new PersistedNameTerminalMapper(persistentTerminalData));
            }
        }

        /// <summary>
        /// Same conversion again, this time for the digital-output .gvi.
        /// </summary>
        internal class ConfigureWatchdogExpirationStatesDigitalOutputNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            public ConfigureWatchdogExpirationStatesDigitalOutputNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }

            protected override MethodCall CreateMethodCall()
            {
                MocCommon.SourceModel.MocCommonMethodCall methodCall = Context.VirtualInstrument.CreateNode<MocCommon.SourceModel.MocCommonMethodCall>();
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Configure Watchdog Expiration States (Digital Output).gvi");
                return methodCall;
            }

            /// <summary>
            /// Follows the same five pairs as the other watchdog resolutions, so the slots for
            /// (0,5), (50,5), (0,45), (50,45) and (0,15) are filled and all others stay null.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall gviMethodCall = MethodCall;
                List<string> persistentTerminalData = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                string taskHandleIdentifier = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 5f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 5f))] = taskHandleIdentifier;

                string errorInIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 5f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 5f))] = errorInIdentifer;

                string stateIdentifier = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 15f)))
                                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 45f))] = stateIdentifier;

                string errorOutIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50f, 15f)))
                .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50f, 45f))] = errorOutIdentifer;

                // The (0,25) terminal on the new call is again written into the slot for (0,15).
                string taskHandleOutputIdentifer = gviMethodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0f, 25f)))
              .TerminalIdentifier;
                persistentTerminalData[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0f, 15f))] = taskHandleOutputIdentifer;
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, gviMethodCall, new PersistedNameTerminalMapper(persistentTerminalData));
            }
        }

        internal partial class WaitForNextSampleClockNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only passes the context and the node being replaced to the base class.
            /// </summary>
            public WaitForNextSampleClockNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode) { }
        }
    }
}
