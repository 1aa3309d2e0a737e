using System.Collections.Generic;
using System.ComponentModel.Composition;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Types;
using NationalInstruments.Core;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Reporting;
using NationalInstruments.DAQmx.ConversionUtilities;
using NationalInstruments.DataTypes;
using NationalInstruments.InstrumentFramework.DAQmx.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Coerces a DAQmx Channel to a Task and a DAQmx Saved Task to a Task
    /// </summary>
    [Export(typeof(IWireCoercionTransformer))]
    public class DAQmxChannelToTaskTransformer : WireCasterTransformer
    {
        /// <summary>
        /// Check if the original source type is DAQmx channel and the original sink type is DAQmx task or save task
        /// If so, then need to insert coercion(s)
        /// </summary>
        /// <param name="originalSourceType">The original source type</param>
        /// <param name="originalSinkType">The original sink type</param>
        /// <param name="convertedSourceType">The converted source type</param>
        /// <param name="convertedSinkType">The converted sink type</param>
        /// <returns>True if we detect a type coercion</returns>
        public override bool ShouldInsertCoercion(
            BaseType originalSourceType,
            BaseType originalSinkType,
            NIType convertedSourceType,
            NIType convertedSinkType)
        {
            // Only the original types are checked; the converted types are ignored, so a channel
            // wired to a task or saved-task input always gets a coercion.
            return originalSourceType.IsDaqChannelType()
                   && originalSinkType.IsDaqTaskType();
        }

        /// <inheritdoc />
        public override IEnumerable<IWiringEnd> HandleWiringPhase(
            BasicObjectConversionContext context,
            Signal signal,
            IEnumerable<NationalInstruments.Conversion.Classic.Heap.Terminal> sinksToCoerce,
            Diagram diagram,
            SMPoint position)
        {
            // Grab sink indexes that we need to mark for coercion
            var indexAndCoercionPairs = MarkSinksToCoerce(
                context,
                sinksToCoerce,
                UdrClassTypes.TaskQualifiedName);

            // Wiring uses the sink indexes marked above, so only the sinks passed in get the task
            // cast.
            return PerformWiring(context, signal, diagram, position, indexAndCoercionPairs);
        }

        /// <summary>
        /// This should only fail when there are multiple channels on an implicit create task
        /// </summary>
        /// <returns>conversion message</returns>
        protected override ConversionMessage CreateErrorMesage()
        {
            // This message is returned when coercion fails, which the summary ties to several
            // channels feeding one implicit task creation.
            return DAQmxConversionMessageFactory.ImplicitTaskCreationError();
        }
    }
}
