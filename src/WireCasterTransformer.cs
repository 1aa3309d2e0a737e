using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Reporting;
using NationalInstruments.Conversion.Classic.Types;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.SourceModel;
using Terminal = NationalInstruments.Conversion.Classic.Heap.Terminal;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Base class for wire coercion transformers that report sinks which cannot be coerced implicitly.
    /// </summary>
    public abstract class WireCasterTransformer : IWireCoercionTransformer
    {
        /// <inheritdoc />
        public abstract bool ShouldInsertCoercion(BaseType originalSourceType, BaseType originalSinkType, NIType convertedSourceType, NIType convertedSinkType);

        /// <inheritdoc />
        public async Task HandleConversionPhase(BasicObjectConversionContext context, Signal signal, IEnumerable<Terminal> sinksToCoerce, SMPoint position)
        {
            // Nothing to do here
            await Task.FromResult(1);
        }

        /// <inheritdoc />
        public abstract IEnumerable<IWiringEnd> HandleWiringPhase(BasicObjectConversionContext context, Signal signal, IEnumerable<Terminal> sinksToCoerce, Diagram diagram, SMPoint position);

        /// <summary>
        /// Returns one entry per input sink in input order. A sink is flagged true only when its
        /// converted type can be found and matches typeToConvertTo exactly. A sink whose converted
        /// type cannot be found is flagged false.
        /// </summary>
        protected List<System.Tuple<Terminal, bool>> MarkSinksToCoerce(BasicObjectConversionContext context, IEnumerable<Terminal> sinksToCoerce, QualifiedName typeToConvertTo)
        {
            var listOfSinkTerminals = new List<System.Tuple<Terminal, bool>>();

            // Iterate over all possible terminals given, mark those whose converted type is the type to convert to
            foreach (var terminal in sinksToCoerce)
            {
                if (context.ClassicConverter.TryGetConvertedWireTerminalType(terminal, out var converterelement) && converterelement.GetTypeDefinitionQualifiedName() == typeToConvertTo)
                {
                    listOfSinkTerminals.Add(new System.Tuple<Terminal, bool>(terminal, true));
                }
                else
                {
                    listOfSinkTerminals.Add(new System.Tuple<Terminal, bool>(terminal, false));
                }
            }

            return listOfSinkTerminals;
        }

        /// <summary>
        /// Collects the wiring ends of the marked sink terminals and logs an error if there are any
        /// </summary>
        /// <param name="context">Basic Object Conversion context for wiring</param>
        /// <param name="signal">Signal to wire together</param>
        /// <param name="diagram">Relevant diagram to wire to</param>
        /// <param name="position">Position of the wire/node</param>
        /// <param name="shouldCastTerminalList">List of sink terminals, each marked whether it needs coercion</param>
        /// <returns>A list of wiring ends.</returns>
        protected IEnumerable<IWiringEnd> PerformWiring(
            BasicObjectConversionContext context,
            Signal signal,
            Diagram diagram,
            SMPoint position,
            List<System.Tuple<Terminal, bool>> shouldCastTerminalList)
        {
            // When no sink is flagged, an empty sequence is returned and no error is logged.
            var sinkEnds = Enumerable.Empty<IWiringEnd>();
            // Lazily evaluated, so the flags are filtered again whenever it is enumerated.
            var sinksWithReaders = shouldCastTerminalList.Where(tuple => tuple.Item2).Select(tuple => tuple.Item1);

            // We've found sinks that require coercion
            if (sinksWithReaders.Any())
            {
                // Collect the wiring ends and report the error.
                sinkEnds = sinksWithReaders.Select(sink => context.TerminalMapping.GetTerminal(sink));
                // Logged once per signal, however many sinks are flagged.
                context.ErrorLog.LogMessage(CreateErrorMesage());
            }

            return sinkEnds;
        }

        /// <summary>
        /// Each subclass provides the message that is logged when it finds flagged sinks.
        /// </summary>
        protected abstract ConversionMessage CreateErrorMesage();
    }
}
