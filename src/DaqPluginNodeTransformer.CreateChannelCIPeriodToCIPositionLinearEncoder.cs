/*
 * Converts classic DAQmx counter-input create-channel nodes (an InstrumentUse) into
 * MocCommonMethodCall nodes and records how the old node's terminals map onto the new call's
 * terminals. CreateMethodCall adds the call to Context.VirtualInstrument and points it at a named
 * .gvi target. ConfigureMethodCallAsync then fills a 16-slot list: each slot is found by passing a
 * hotspot to DAQmxConversionHelpers.GetTerminalIndex and receives the identifier of the new-call
 * terminal found at a hotspot that is sometimes different. Some old slots are merged into one new
 * terminal through WireTogetherMergedClusterAsync, and the list is registered through
 * Context.TerminalMapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using System.Diagnostics.CodeAnalysis;
using NationalInstruments.Core;
using NationalInstruments.Conversion.Classic.Heap;

namespace NationalInstruments.DAQmx.Conversion
{
	public partial class DaqPluginNodeTransformer : StandardVITransform
	{
		internal partial class CreateChannelCIPeriodNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
			/// <summary>
			/// Reads terminals from MethodCall, so MethodCall must already exist. Each lookup finds
			/// the new call's terminal by its hotspot and stores its identifier in the slot that
			/// GetTerminalIndex gives for an InstrumentUse hotspot. The two hotspots in a pair are
			/// often different, which moves that connection to another position.
			/// </summary>
			public override async Task ConfigureMethodCallAsync()
			{
                var currMethodCall = MethodCall;
				// Sixteen slots, one per index GetTerminalIndex can return for these hotspots. A
				// slot that is never assigned stays null in the mapper.
				List<string> persistedTerminalMapping = new List<string>(new string[] { null /*0*/, null /*1*/, null /*2*/, null /*3*/, null /*4*/, null /*5*/, null /*6*/, null /*7*/, null /*8*/, null /*9*/, null /*10*/, null/*11*/, null /*12*/, null /*13*/, null /*14*/, null /*15*/ });
                // The identifier is read directly from the FirstOrDefault result, so the new call
                // must expose a terminal at every hotspot queried in this method.
                string terminalIdentifier = (from t in currMethodCall.Terminals
					where t.Hotspot.Equals(new SMPoint(0, 5))
					select t).FirstOrDefault().TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = (from t in currMethodCall.Terminals
					where t.Hotspot.Equals(new SMPoint(50, 5))
					select t).FirstOrDefault().TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = (from t in currMethodCall.Terminals
					where t.Hotspot.Equals(new SMPoint(0, 15))
					select t).FirstOrDefault().TerminalIdentifier;
				// This pair is remapped: the new terminal at (0, 15) fills the slot for old
				// position (0, 45), not (0, 15).
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = (from t in currMethodCall.Terminals
					where t.Hotspot.Equals(new SMPoint(50, 15))
					select t).FirstOrDefault().TerminalIdentifier;
				// Right-side move: the new terminal at (50, 15) takes old position (50, 45).
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
				terminalIdentifier = (from t in currMethodCall.Terminals
					where t.Hotspot.Equals(new SMPoint(0, 25))
					select t).FirstOrDefault().TerminalIdentifier;
				// The left column shifts up one step: new (0, 25) fills old (0, 15), and the next
				// two pairs follow the same pattern.
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = (from t in currMethodCall.Terminals
					where t.Hotspot.Equals(new SMPoint(0, 35))
					select t).FirstOrDefault().TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
				terminalIdentifier = (from t in currMethodCall.Terminals
					where t.Hotspot.Equals(new SMPoint(0, 45))
					select t).FirstOrDefault().TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;
                // The single new terminal that receives the merged cluster built below. This
                // lookup keeps the terminal object itself, not just its identifier.
                WireableTerminal wireableTerminals = (from t in currMethodCall.Terminals
					where t.Hotspot.Equals(new SMPoint(15, 0))
					select t).FirstOrDefault();
                // Old slots (15, 0) and (25, 0) are merged into the one new terminal. Neither slot
                // is assigned in persistedTerminalMapping afterwards, so this wiring alone carries
                // their connections.
                List<int> indices = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0))
            };
                // Awaited before the remaining lookups, so the merge finishes before the mapping
                // is registered.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(Context, indices, InstrumentUse, wireableTerminals);
				terminalIdentifier = (from t in currMethodCall.Terminals
					where t.Hotspot.Equals(new SMPoint(25, 0))
					select t).FirstOrDefault().TerminalIdentifier;
				// New (25, 0) takes over old (35, 0). That old slot is not part of the merged
				// cluster above, so it is mapped here instead.
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))] = terminalIdentifier;
				terminalIdentifier = (from t in currMethodCall.Terminals
					where t.Hotspot.Equals(new SMPoint(35, 0))
					select t).FirstOrDefault().TerminalIdentifier;
				// New (35, 0) moves to the bottom edge, at old position (25, 50).
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = terminalIdentifier;
				terminalIdentifier = (from t in currMethodCall.Terminals
					where t.Hotspot.Equals(new SMPoint(15, 50))
					select t).FirstOrDefault().TerminalIdentifier;
				// This is the only bottom-edge pair that keeps its position.
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminalIdentifier;
				terminalIdentifier = (from t in currMethodCall.Terminals
					where t.Hotspot.Equals(new SMPoint(25, 50))
					select t).FirstOrDefault().TerminalIdentifier;
				// The bottom row shifts: new (25, 50) fills old (35, 50), and new (35, 50) goes on
				// to old (50, 15).
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = terminalIdentifier;
				terminalIdentifier = (from t in currMethodCall.Terminals
					where t.Hotspot.Equals(new SMPoint(35, 50))
					select t).FirstOrDefault().TerminalIdentifier;
				persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;
				// Registers the completed slot list for InstrumentUse and the new call. This must
				// run last because every assignment above writes into the same list instance.
				Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, currMethodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
			}
		}

        /// <summary>
        /// Resolves the angular-encoder variant. Its terminal layout matches the period converter
        /// except that the merged cluster includes three old slots and the bottom row keeps its
        /// positions.
        /// </summary>
        internal class CreateChannelCIPositionAngularEncoderNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the conversion context and the InstrumentUse being replaced to the
            /// base class.
            /// </summary>
            public CreateChannelCIPositionAngularEncoderNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
            protected override MethodCall CreateMethodCall()
            {
                // Creates the new node inside the VirtualInstrument being converted and returns it
                // after setting its target.
                MocCommonMethodCall methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The target is given as a qualified name built from the .gvi file name of the
                // angular-encoder channel routine.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CI-Position-Angular Encoder).gvi");
                return methodCall;
            }

            /// <summary>
            /// Follows the same lookup-and-assign steps as the period converter. The differences
            /// are the three-slot merge and the slots for (25, 0) and the bottom row.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                var currMethodCall = MethodCall; 
                List<string> persistedTerminalMapping = new List<string>(new string[] { null /*0*/, null /*1*/, null /*2*/, null /*3*/, null /*4*/, null /*5*/, null /*6*/, null /*7*/, null /*8*/, null /*9*/, null /*10*/, null/*11*/, null /*12*/, null /*13*/, null /*14*/, null /*15*/ });
                string terminalIdentifier = (from t in currMethodCall.Terminals
                                where t.Hotspot.Equals(new SMPoint(0, 5))
                                select t).FirstOrDefault().TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminalIdentifier;
                terminalIdentifier = (from t in currMethodCall.Terminals
                         where t.Hotspot.Equals(new SMPoint(50, 5))
                         select t).FirstOrDefault().TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminalIdentifier;
                terminalIdentifier = (from t in currMethodCall.Terminals
                         where t.Hotspot.Equals(new SMPoint(0, 15))
                         select t).FirstOrDefault().TerminalIdentifier;
                // Same left and right column remapping as the period converter: new (0, 15) fills
                // old (0, 45).
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminalIdentifier;
                terminalIdentifier = (from t in currMethodCall.Terminals
                         where t.Hotspot.Equals(new SMPoint(50, 15))
                         select t).FirstOrDefault().TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminalIdentifier;
                terminalIdentifier = (from t in currMethodCall.Terminals
                         where t.Hotspot.Equals(new SMPoint(0, 25))
                         select t).FirstOrDefault().TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminalIdentifier;
                terminalIdentifier = (from t in currMethodCall.Terminals
                         where t.Hotspot.Equals(new SMPoint(0, 35))
                         select t).FirstOrDefault().TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminalIdentifier;
                terminalIdentifier = (from t in currMethodCall.Terminals
                         where t.Hotspot.Equals(new SMPoint(0, 45))
                         select t).FirstOrDefault().TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = terminalIdentifier;

                // The new terminal at (15, 0) receives all three merged old slots listed below.
                WireableTerminal wireableTerminals = (from t in currMethodCall.Terminals
                                                      where t.Hotspot.Equals(new SMPoint(15, 0))
                                                      select t).FirstOrDefault();
                // Old slots (15, 0), (25, 0) and (35, 0) are wired together. None of them gets an
                // entry in persistedTerminalMapping.
                List<int> indices = new List<int>
                {
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 0)),
                    DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 0))
            };
                // Awaited before the remaining lookups, matching the order used in the period
                // converter.
                await DAQmxConversionHelpers.WireTogetherMergedClusterAsync(this.Context, indices, this.InstrumentUse, wireableTerminals);
                terminalIdentifier = (from t in currMethodCall.Terminals
                         where t.Hotspot.Equals(new SMPoint(25, 0))
                         select t).FirstOrDefault().TerminalIdentifier;
                // New (25, 0) moves to the right edge at old (50, 15), because old (35, 0) now
                // belongs to the merged cluster.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = terminalIdentifier;
                terminalIdentifier = (from t in currMethodCall.Terminals
                         where t.Hotspot.Equals(new SMPoint(15, 50))
                         select t).FirstOrDefault().TerminalIdentifier;
                // In this variant the bottom-row hotspots keep their positions: (15, 50), (25, 50)
                // and (35, 50) each map to themselves.
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50))] = terminalIdentifier;
                terminalIdentifier = (from t in currMethodCall.Terminals
                         where t.Hotspot.Equals(new SMPoint(25, 50))
                         select t).FirstOrDefault().TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(25, 50))] = terminalIdentifier;
                terminalIdentifier = (from t in currMethodCall.Terminals
                         where t.Hotspot.Equals(new SMPoint(35, 50))
                         select t).FirstOrDefault().TerminalIdentifier;
                persistedTerminalMapping[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(35, 50))] = terminalIdentifier;
                // Registers the mapping for InstrumentUse. Any slot left without an assignment
                // stays null.
                this.Context.TerminalMapping.CreateTerminalMappingForNode(this.InstrumentUse, currMethodCall, new PersistedNameTerminalMapper(persistedTerminalMapping));
            }
        }

        internal partial class CreateChannelCIPositionLinearEncoderNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Only forwards the context and the InstrumentUse to DAQmxMethodCallResolution.
            /// </summary>
            public CreateChannelCIPositionLinearEncoderNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) : base(context, oldNode)
            {
            }

            [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
            protected override MethodCall CreateMethodCall()
            {
                // Adds a new MocCommonMethodCall to the VirtualInstrument being converted.
                MocCommonMethodCall methodCall = this.Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // Targets the linear-encoder channel routine by its .gvi qualified name, in the
                // same way as the angular variant.
                methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Create Channel (CI-Position-Linear Encoder).gvi");
                return methodCall;
            }
        }
    }
}
