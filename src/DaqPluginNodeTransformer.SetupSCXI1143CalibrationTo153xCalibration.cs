using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.SourceModel;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.Core;
using System.Collections.Generic;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Class to implement converter of Standard VI nodes
    /// </summary>
    public partial class DaqPluginNodeTransformer : StandardVITransform
    {
        #region Nested Types
        /// <summary>
        /// <see cref="DAQmxMethodCallResolution"/> for SCXI 1143 Calibration Node
        /// </summary>
        internal partial class SetupSCXI1143CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Configures the creation of source code method call node
            /// </summary>
            /// <remarks>This method serves the same function as ConfigureMethodCall,
            /// but it is called asynchronously</remarks>
            /// <returns><p>The <see cref="Task"/> asynchronously performing the work</p>        
            public async override Task ConfigureMethodCallAsync()
            {
                // The new node's hotspots follow the layout of the target routine, not of the
                // legacy node. Only the GetTerminalIndex argument refers to the legacy connector
                // layout.
                var newNode = MethodCall;
                // Create new client node terminal list by creating new node terminal mapping
                var terminalList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // Each hotspot must exist on the new node. FirstOrDefault gives null when none
                // matches, and reading TerminalIdentifier from null throws NullReferenceException,
                // which ends the conversion of this node.
                var terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;// AI 1 
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;// BI 1
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;// operation out
                // The hotspot read from the new node and the position passed to GetTerminalIndex
                // differ here: the new terminal at (0, 15) takes the slot of the old connector at
                // (0, 45). The list is indexed by old connector position and holds new terminal
                // identifiers, so wires on the old (0, 45) connector end up on the new (0, 15)
                // terminal.
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;// mode out
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;// AI 2
                // The new (0, 25) terminal goes to the old (0, 15) slot. Each new terminal sits
                // one row higher than the old connector it replaces, so the two points in a pair
                // must be edited together.
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal;


                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;// BI 2
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;

                // Slots that were never assigned stay null. A mapping keyed by old connector
                // position only carries over wiring on the connectors filled above.
                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode, new PersistedNameTerminalMapper(terminalList));

            }
        }
        /// <summary>
        /// <see cref="DAQmxMethodCallResolution"/> for SCXI 1502 Calibration Node
        /// </summary>
        internal class SetupSCXI1502CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The old node is kept so its connectors can be mapped onto the new call in
            /// ConfigureMethodCallAsync.
            /// </summary>
            public SetupSCXI1502CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// This creates a call node that points at the named routine. The call's terminals,
            /// which the terminal mapping reads, come from that routine.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                // The name must match the target routine exactly, or the call cannot resolve its
                // terminals.
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1502 Calibration.gvi");
                return node;
            }
            /// <summary>
            /// Configures the creation of source code method call node
            /// </summary>
            /// <remarks>This method serves the same function as ConfigureMethodCall,
            /// but it is called asynchronously</remarks>
            /// <returns><p>The <see cref="Task"/> asynchronously performing the work</p>        
            public async override Task ConfigureMethodCallAsync()
            {
                // This reads MethodCall, which CreateMethodCall produced, so the target routine's
                // terminals are already present.
                var newNode = MethodCall;
                // Create new client node terminal list by creating new node terminal mapping
                var terminalList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;// AI 0 
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;// BI 0
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;// operation out
                // The terminal mapping has the same shape as for the 1143 node. The new terminals
                // at rows 15, 25 and 35 take the old slots at rows 45, 15 and 25.
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;// mode out
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;// AI 1
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;// BI 1
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode, new PersistedNameTerminalMapper(terminalList));

            }
        }
        /// <summary>
        /// <see cref="DAQmxMethodCallResolution"/> for SCXI 1503 Calibration Node
        /// </summary>
        internal class SetupSCXI1503CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The old node is kept so its connectors can be mapped onto the new call.
            /// </summary>
            public SetupSCXI1503CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// This works like the 1502 node, but points at the 1503 routine.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1503 Calibration.gvi");
                return node;
            }
            /// <summary>
            /// Configures the creation of source code method call node
            /// </summary>
            /// <remarks>This method serves the same function as ConfigureMethodCall,
            /// but it is called asynchronously</remarks>
            /// <returns><p>The <see cref="Task"/> asynchronously performing the work</p>        
            public async override Task ConfigureMethodCallAsync()
            {
                // This reads MethodCall, which CreateMethodCall produced, so the target routine's
                // terminals are already present.
                var newNode = MethodCall;
                // Create new client node terminal list by creating new node terminal mapping
                var terminalList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;// AI 0 
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;// BI 0
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;// operation out
                // This uses the same mapping as the 1502 node, so a change to one layout has to be
                // checked against the other.
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;// mode out
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;// AI 1
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;// BI 1
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode, new PersistedNameTerminalMapper(terminalList));
            }
        }

        /// <summary>
        /// <see cref="DAQmxMethodCallResolution"/> for SCXI 1520 Calibration Node
        /// </summary>
        internal class SetupSCXI1520CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The old node is kept so its connectors can be mapped onto the new call.
            /// </summary>
            public SetupSCXI1520CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// This works like the 1502 node, but points at the 1520 routine.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1520 Calibration.gvi");
                return node;
            }
            /// <summary>
            /// Configures the creation of source code method call node
            /// </summary>
            /// <remarks>This method serves the same function as ConfigureMethodCall,
            /// but it is called asynchronously</remarks>
            /// <returns><p>The <see cref="Task"/> asynchronously performing the work</p>        
            public async override Task ConfigureMethodCallAsync()
            {
                // This reads MethodCall, which CreateMethodCall produced, so the target routine's
                // terminals are already present.
                var newNode = MethodCall;
                // Create new client node terminal list by creating new node terminal mapping
                var terminalList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);


                var terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;// SC
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;// SV
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;// AI
                // The new node labels these terminals SC, SV, AI, BI, Out and Module Slot, but the
                // old slot positions follow the same reordering as the 1143 node.
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;// BI
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;// Out
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35))).TerminalIdentifier;// Module Slot
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = terminal;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode, new PersistedNameTerminalMapper(terminalList));

            }
        }

        /// <summary>
        /// <see cref="DAQmxMethodCallResolution"/> for SCXI 1521 Calibration Node
        /// </summary>
        internal class SetupSCXI1521CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The old node is kept so its connectors can be mapped onto the new call.
            /// </summary>
            public SetupSCXI1521CalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// This works like the 1502 node, but points at the 1521 routine.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 1521 Calibration.gvi");
                return node;
            }
            /// <summary>
            /// Configures the creation of source code method call node
            /// </summary>
            /// <remarks>This method serves the same function as ConfigureMethodCall,
            /// but it is called asynchronously</remarks>
            /// <returns><p>The <see cref="Task"/> asynchronously performing the work</p>        
            public async override Task ConfigureMethodCallAsync()
            {
                // This reads MethodCall, which CreateMethodCall produced, so the target routine's
                // terminals are already present.
                var newNode = MethodCall;
                // Create new client node terminal list by creating new node terminal mapping
                var terminalList = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                // This mapping is the same as for the 1520 node without the (0, 35) terminal, so
                // the old (0, 25) slot stays null.
                var terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5))).TerminalIdentifier;// SC
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5))).TerminalIdentifier;// SV
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15))).TerminalIdentifier;// AI
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15))).TerminalIdentifier;// BI
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = terminal;

                terminal = newNode.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25))).TerminalIdentifier;// out
                // This is the last assignment, so old connector slots other than the five filled
                // here carry no wiring into the new call.
                terminalList[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = terminal;

                Context.TerminalMapping.CreateTerminalMappingForNode(InstrumentUse, newNode, new PersistedNameTerminalMapper(terminalList));

            }
        }

        /// <summary>
        /// <see cref="DAQmxMethodCallResolution"/> for SCXI 153x Calibration Node
        /// </summary>
        internal partial class SetupSCXI153xCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// The old node is kept for the base resolution to use when mapping.
            /// </summary>
            public SetupSCXI153xCalibrationNodeConverterMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode)
                : base(context, oldNode)
            {
            }

            /// <summary>
            /// One routine covers the whole 153x family, so every module in that family converts to
            /// the same call.
            /// </summary>
            protected override MethodCall CreateMethodCall()
            {
                var node = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
                node.Target = GVIMethodCallTargetCreator.CreateQualifiedName("DAQmx Setup SCXI 153x Calibration.gvi");
                return node;
            }
        }
        #endregion
    }
}
