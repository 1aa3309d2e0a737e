namespace NationalInstruments.DAQmx.Conversion
{
    using System.Collections.Generic;
    using System.Linq;
    using NationalInstruments.Conversion.Classic.Converters;
    using NationalInstruments.Conversion.Classic.Heap;
    using NationalInstruments.Core;
    using NationalInstruments.MocCommon.SourceModel;
    using NationalInstruments.SourceModel;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides export points for the conversion, primarily the instrument handling rule.
    /// </summary>
  public partial class DaqPluginNodeTransformer : StandardVITransform
  {
    #region Method call resolution classes

    /// <summary>
    /// Method call resolution class for Adjust 4204 Calibration.gvi 
    /// </summary>
    internal class Adjust4204CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
    {
        /// <summary>
        /// Initializes a new instance of the Adjust4204CalibrationNodeConverterMethodCallResolution class.
        /// </summary>
        /// <param name="context">The BasicObjectConversionContext to be used for conversion.</param>
        /// <param name="oldNode">The InstrumentUse node to be used for conversion.</param>
        public Adjust4204CalibrationNodeConverterMethodCallResolution(
            BasicObjectConversionContext context,
            InstrumentUse oldNode) : base(context, oldNode)
        {
        }

        /// <summary>
        /// Create a method call node to call Adjust 4204 Calibration.gvi
        /// </summary>
        /// <returns>A MocCommonMethodCall node</returns>
        protected override MethodCall CreateMethodCall()
        {
            var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
            methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Adjust 4204 Calibration.gvi");
            return methodCall;
        }

        /// <summary>
        /// Hook up the terminals on the MethodCall node representing Adjust 4204 Calibration.gvi
        /// </summary>
        public override async Task ConfigureMethodCallAsync()
        {
            MethodCall methodCall = this.MethodCall;

            // The list holds 16 slots, all null; each slot index comes from GetTerminalIndex on an
            // old-node hotspot, and the string placed there is the identifier of the new call's
            // terminal that the old terminal's wiring moves to. Slots left null are old terminals
            // that get no mapping.
            List<string> persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

            // FirstOrDefault returns null when no terminal sits at the hotspot, and the next line
            // then dereferences it, so every hotspot here must exist on the target call's
            // connector pane.
            var currentCal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
            // Hotspot (0, 5) is the same on both sides, so this terminal keeps its position.
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = currentCal.TerminalIdentifier;

            var typeOfCalibration = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = typeOfCalibration.TerminalIdentifier;

            var deviceName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
            // The lookup hotspot and the index hotspot differ on purpose: the new terminal at (0,
            // 15) takes the slot for the old hotspot (0, 45). Lookup side is the new method call,
            // index side is the old node, so the two points need not match.
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = deviceName.TerminalIdentifier;
            var pasCalConstants = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = pasCalConstants.TerminalIdentifier;
            var password = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
            // The old hotspots shift one row up against the new ones here: new (0, 25) fills old
            // (0, 15), new (0, 35) fills old (0, 25), and new (0, 45) fills old (0, 35).
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = password.TerminalIdentifier;

            var channels = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = channels.TerminalIdentifier;

            var clockCal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = clockCal.TerminalIdentifier;

            // Only the 4204 conversion maps the (15, 0) terminal; the 4220 and 4224 conversions
            // leave that slot null.
            var errorIn = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = errorIn.TerminalIdentifier;

            // The mapping is built from the list as it stands, so every slot must be filled before
            // this call.
            Context.TerminalMapping.CreateTerminalMappingForNode(
                InstrumentUse,
                methodCall,
                new PersistedNameTerminalMapper(persistedNames));
          }
    }

    /// <summary>
    /// Method call resolution class for Adjust 4220 Calibration.gvi 
    /// </summary>
    internal class Adjust4220CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
    {
        /// <summary>
        /// Initializes a new instance of the Adjust4220CalibrationNodeConverterMethodCallResolution class.
        /// </summary>
        /// <param name="context">The BasicObjectConversionContext to be used for conversion.</param>
        /// <param name="oldNode">The InstrumentUse node to be used for conversion.</param>
        public Adjust4220CalibrationNodeConverterMethodCallResolution(
            BasicObjectConversionContext context,
            InstrumentUse oldNode) : base(context, oldNode)
        {
        }

        /// <summary>
        /// Create a method call node to call Adjust 4220 Calibration.gvi
        /// </summary>
        /// <returns>A MocCommonMethodCall node</returns>
        protected override MethodCall CreateMethodCall()
        {
            var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
            methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Adjust 4220 Calibration.gvi");
            return methodCall;
        }

        /// <summary>
        /// Hook up the terminals on the MethodCall node representing Adjust 4220 Calibration.gvi
        /// </summary>
        public override async Task ConfigureMethodCallAsync()
        {
            MethodCall methodCall = this.MethodCall;

            // Same 16-slot layout as the 4204 conversion, with the same point-to-slot pairs minus
            // (15, 0).
            List<string> persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

            var currentCal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = currentCal.TerminalIdentifier;

            var typeOfCalibration = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = typeOfCalibration.TerminalIdentifier;

            var deviceName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
            // New (0, 15) fills the old (0, 45) slot, and new (50, 15) fills old (50, 45), as in
            // the 4204 conversion.
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = deviceName.TerminalIdentifier;
            var pasCalConstants = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = pasCalConstants.TerminalIdentifier;
            var password = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = password.TerminalIdentifier;

            var channels = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = channels.TerminalIdentifier;

            var clockCal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = clockCal.TerminalIdentifier;

            // The (15, 0) slot stays null here, so an old terminal at that point gets no mapping.
            Context.TerminalMapping.CreateTerminalMappingForNode(
                InstrumentUse,
                methodCall,
                new PersistedNameTerminalMapper(persistedNames));
        }
    }

    /// <summary>
    /// Method call resolution class for Adjust 4224 Calibration.gvi 
    /// </summary>
    internal class Adjust4224CalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
    {
        /// <summary>
        /// Initializes a new instance of the Adjust4224CalibrationNodeConverterMethodCallResolution class.
        /// </summary>
        /// <param name="context">The BasicObjectConversionContext to be used for conversion.</param>
        /// <param name="oldNode">The InstrumentUse node to be used for conversion.</param>
        public Adjust4224CalibrationNodeConverterMethodCallResolution(
            BasicObjectConversionContext context,
            InstrumentUse oldNode) : base(context, oldNode)
        {
        }

        /// <summary>
        /// Create a method call node to call Adjust 4224 Calibration.gvi
        /// </summary>
        /// <returns>A MocCommonMethodCall node</returns>
        protected override MethodCall CreateMethodCall()
        {
            var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
            methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Adjust 4224 Calibration.gvi");
            return methodCall;
        }

        /// <summary>
        /// Hook up the terminals on the MethodCall node representing Adjust 4224 Calibration.gvi
        /// </summary>
        public override async Task ConfigureMethodCallAsync()
        {
            MethodCall methodCall = this.MethodCall;

            // Same pairs as the 4220 conversion; keep the two in step if one changes.
            List<string> persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

            var currentCal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = currentCal.TerminalIdentifier;

            var typeOfCalibration = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = typeOfCalibration.TerminalIdentifier;

            var deviceName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
            // New (0, 15) goes to old slot (0, 45), and new (50, 15) to old (50, 45).
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = deviceName.TerminalIdentifier;
            var pasCalConstants = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = pasCalConstants.TerminalIdentifier;
            var password = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = password.TerminalIdentifier;

            var channels = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 35)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = channels.TerminalIdentifier;

            var clockCal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 45)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 35))] = clockCal.TerminalIdentifier;


            // No (15, 0) mapping here either.
            Context.TerminalMapping.CreateTerminalMappingForNode(
                InstrumentUse,
                methodCall,
                new PersistedNameTerminalMapper(persistedNames));
        }
    }

    /// <summary>
    /// Method call resolution class for Adjust AO-Series Calibration.gvi 
    /// </summary>
    internal class AdjustAOSeriesCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
    {
        /// <summary>
        /// Initializes a new instance of the AdjustAOSeriesCalibrationNodeConverterMethodCallResolution class.
        /// </summary>
        /// <param name="context">The BasicObjectConversionContext to be used for conversion.</param>
        /// <param name="oldNode">The InstrumentUse node to be used for conversion.</param>
        public AdjustAOSeriesCalibrationNodeConverterMethodCallResolution(
            BasicObjectConversionContext context,
            InstrumentUse oldNode) : base(context, oldNode)
        {
        }

        /// <summary>
        /// Create a method call node to call Adjust AO-Series Calibration.gvi
        /// </summary>
        /// <returns>A MocCommonMethodCall node</returns>
        protected override MethodCall CreateMethodCall()
        {
            var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
            methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Adjust AO-Series Calibration.gvi");
            return methodCall;
        }

        /// <summary>
        /// Hook up the terminals on the MethodCall node representing Adjust AO-Series Calibration.gvi
        /// </summary>
        public override async Task ConfigureMethodCallAsync()
        {
            MethodCall methodCall = this.MethodCall;

            // Only five terminals are mapped; the other eleven slots stay null.
            List<string> persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

            var currentCal = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 5))] = currentCal.TerminalIdentifier;

            var typeOfCalibration = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 5))] = typeOfCalibration.TerminalIdentifier;

            var deviceName = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
            // The first four pairs match the calibration conversions above: (0, 15) to (0, 45),
            // and (50, 15) to (50, 45).
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = deviceName.TerminalIdentifier;
            var pasCalConstants = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = pasCalConstants.TerminalIdentifier;
            var password = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
            // Unlike the calibration conversions above, the new (0, 25) terminal keeps the same
            // point on the old node instead of moving to old (0, 15).
            persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = password.TerminalIdentifier;

            Context.TerminalMapping.CreateTerminalMappingForNode(
                InstrumentUse,
                methodCall,
                new PersistedNameTerminalMapper(persistedNames));
        }
    }

    /// <summary>
    /// Method call resolution class for Adjust E-Series Calibration.gvi 
    /// </summary>
    internal partial class AdjustESeriesCalibrationNodeConverterMethodCallResolution : DAQmxMethodCallResolution
    {
        /// <summary>
        /// Initializes a new instance of the AdjustESeriesCalibrationNodeConverterMethodCallResolution class.
        /// </summary>
        /// <param name="context">The BasicObjectConversionContext to be used for conversion.</param>
        /// <param name="oldNode">The InstrumentUse node to be used for conversion.</param>
        public AdjustESeriesCalibrationNodeConverterMethodCallResolution(
            BasicObjectConversionContext context,
            InstrumentUse oldNode) : base(context, oldNode)
        {
        }

        /// <summary>
        /// Create a method call node to call Adjust E-Series Calibration.gvi
        /// </summary>
        /// <returns>A MocCommonMethodCall node</returns>
        protected override MethodCall CreateMethodCall()
        {
            // This part only sets the call target; the terminal hookup for this class lives in
            // another part of the partial class.
            var methodCall = Context.VirtualInstrument.CreateNode<MocCommonMethodCall>();
            methodCall.Target = GVIMethodCallTargetCreator.CreateQualifiedName(@"DAQmx Adjust E-Series Calibration.gvi");
            return methodCall;
        }
    }

        internal partial class WriteTEDSDataU8ArrayNodeConverterMethodCallResolution : DAQmxMethodCallResolution
        {
            /// <summary>
            /// Reuses the point-to-slot scheme of the calibration conversions: look up a terminal
            /// on the new call by hotspot, then store its identifier in the slot of the matching
            /// old hotspot.
            /// </summary>
            public override async Task ConfigureMethodCallAsync()
            {
                MethodCall methodCall = this.MethodCall;

                List<string> persistedNames = new List<string>(new string[DAQmxConversionHelpers.DAQmxTerminalCount]);

                var device = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 5)));
                // New (0, 5) fills the old (0, 15) slot, and new (50, 5) fills old (50, 15), so
                // the first row moves down one step.
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 15))] = device.TerminalIdentifier;

                var templateID = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 5)));
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 15))] = templateID.TerminalIdentifier;

                var physicalChannel = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 15)));
                // New (0, 15) fills old (0, 45), and new (50, 15) fills old (50, 45), the same as
                // in the calibration conversions.
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 45))] = physicalChannel.TerminalIdentifier;

                var bitstream = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(50, 15)));
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(50, 45))] = bitstream.TerminalIdentifier;

                var timeout = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(0, 25)));
                // (0, 25) and (15, 0) keep their points on both sides.
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(0, 25))] = timeout.TerminalIdentifier;

                var errorIn = methodCall.Terminals.FirstOrDefault(t => t.Hotspot.Equals(new SMPoint(15, 0)));
                persistedNames[DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 0))] = errorIn.TerminalIdentifier;

                Context.TerminalMapping.CreateTerminalMappingForNode(
                    InstrumentUse,
                    methodCall,
                    new PersistedNameTerminalMapper(persistedNames));
            }
        }

        #endregion
    }
}
