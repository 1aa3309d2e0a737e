/*
 * Handles wires that carry a legacy DAQmx task into a sink expecting a channel. It claims only
 * task-to-channel pairs. During wiring it marks the sinks whose converted type is the channel
 * class, and when any are marked it returns their wiring ends and logs an implicit channel-get
 * error. The class is exported through MEF as a wire coercion transformer.
 */
using System.Collections.Generic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Reporting;
using NationalInstruments.Conversion.Classic.Types;
using NationalInstruments.InstrumentFramework.DAQmx.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using Terminal = NationalInstruments.Conversion.Classic.Heap.Terminal;
using System.ComponentModel.Composition;

namespace NationalInstruments.DAQmx.Conversion
{ 
        /// <summary>
        /// Transforms a DAQ task into a channel.
        /// </summary>
        [Export(typeof(IWireCoercionTransformer))]
        public class DaqTaskToChannelTransformer : WireCasterTransformer
        {
            /// <inheritdoc />
            public override bool ShouldInsertCoercion(BaseType originalSourceType, BaseType originalSinkType, NIType convertedSourceType, NIType convertedSinkType)
            {
                // Only the classic types decide the result; the converted types are ignored.
                return DAQmxConversionHelpers.IsDaqTaskType(originalSourceType) && DAQmxConversionHelpers.IsDaqChannelType(originalSinkType);
            }
            
            /// <inheritdoc />
            public override IEnumerable<IWiringEnd> HandleWiringPhase(BasicObjectConversionContext context, Signal signal, IEnumerable<Terminal> sinksToCoerce, Diagram diagram, SMPoint position)
            {
                // Sinks whose converted type isn't the channel class stay in the list marked
                // false, so PerformWiring skips them.
                var listOfMarkedSinkTerminals = MarkSinksToCoerce(context, sinksToCoerce, UdrClassTypes.ChannelQualifiedName);
                return PerformWiring(context, signal, diagram, position, listOfMarkedSinkTerminals);
            }
            
            /// <inheritdoc />
            protected override ConversionMessage CreateErrorMesage()
            {
                return DAQmxConversionMessageFactory.ImplicitChannelGetError();
            }
        }
}
