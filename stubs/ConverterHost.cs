// Stand-in for the converter host that loads this plug-in: the host's run. It composes the
// plug-in's MEF exports, offers each classic object to the transformers, then each classic wire
// to the coercion transformers, and reports what they made. The example and the tests share it.
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Reporting;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using SMNode = NationalInstruments.SourceModel.Node;
using Terminal = NationalInstruments.Conversion.Classic.Heap.Terminal;

namespace NationalInstruments.Conversion.Classic.Runner
{
    /// <summary>What became of one classic object.</summary>
    public class ObjectReport
    {
        public BasicObject Object { get; set; }

        /// <summary>The transformer that claimed the object; null when none did.</summary>
        public IBasicObjectConversionTransformer Transformer { get; set; }

        public List<SMNode> NodesAdded { get; } = new List<SMNode>();

        public List<Wire> WiresAdded { get; } = new List<Wire>();

        /// <summary>Each wired old terminal with the new terminal it landed on (null: left unmapped).</summary>
        public List<(Terminal Old, WireableTerminal New)> Landings { get; } = new List<(Terminal, WireableTerminal)>();

        public List<FileDependency> Dependencies { get; } = new List<FileDependency>();

        public List<ConversionMessage> Messages { get; } = new List<ConversionMessage>();
    }

    /// <summary>What a coercion transformer did with one classic wire.</summary>
    public class WireReport
    {
        public Signal Signal { get; set; }

        public IWireCoercionTransformer Transformer { get; set; }

        public List<Terminal> SinksOffered { get; } = new List<Terminal>();

        /// <summary>The wiring ends returned, where the signal's source is wired.</summary>
        public List<IWiringEnd> Ends { get; } = new List<IWiringEnd>();

        public List<ConversionMessage> Messages { get; } = new List<ConversionMessage>();
    }

    public class ConversionResult
    {
        public BasicObjectConversionContext Context { get; set; }

        public Diagram Diagram => Context.VirtualInstrument.BlockDiagram;

        public List<ObjectReport> Objects { get; } = new List<ObjectReport>();

        public List<WireReport> Wires { get; } = new List<WireReport>();
    }

    /// <summary>The converter host: loads plug-ins through MEF and runs a conversion.</summary>
    public sealed class ConverterHost : ICompositionHost
    {
        public ConverterHost(params Assembly[] pluginAssemblies)
        {
            var catalog = new AggregateCatalog(pluginAssemblies.Select(a => new AssemblyCatalog(a)));
            var container = new CompositionContainer(catalog);
            container.ComposeExportedValue<ICompositionHost>(this);
            Transformers = container.GetExportedValues<IBasicObjectConversionTransformer>().Distinct().ToList();
            CoercionTransformers = container.GetExportedValues<IWireCoercionTransformer>().Distinct().ToList();
        }

        public IReadOnlyList<IBasicObjectConversionTransformer> Transformers { get; }

        public IReadOnlyList<IWireCoercionTransformer> CoercionTransformers { get; }

        /// <summary>Converts the objects of one classic VI, then coerces the wires between them.</summary>
        public async Task<ConversionResult> ConvertAsync(IEnumerable<BasicObject> objects, IEnumerable<Signal> signals = null)
        {
            var context = new BasicObjectConversionContext(new ClassicConverter(), new ConvertedVirtualInstrument(), new ErrorLog(), new TerminalMapping());
            var result = new ConversionResult { Context = context };
            var diagram = context.VirtualInstrument.BlockDiagram;
            foreach (var obj in objects)
            {
                var report = new ObjectReport { Object = obj, Transformer = Transformers.FirstOrDefault(t => t.ShouldTransform(obj)) };
                var nodes = diagram.Nodes.Count;
                var wires = diagram.Wires.Count;
                var messages = context.ErrorLog.Messages.Count;
                if (report.Transformer != null)
                {
                    await report.Transformer.TransformAsync(obj, context);
                    report.Dependencies.AddRange(report.Transformer.ObjectDependencies(obj));
                }

                report.NodesAdded.AddRange(diagram.Nodes.Skip(nodes));
                report.WiresAdded.AddRange(diagram.Wires.Skip(wires));
                report.Messages.AddRange(context.ErrorLog.Messages.Skip(messages));
                if (obj is Heap.Node node)
                {
                    report.Landings.AddRange(node.Terminals.Where(t => t.OwnerSignal != null).Select(t => (t, context.TerminalMapping.GetTerminal(t))));
                }

                result.Objects.Add(report);
            }

            foreach (var signal in signals ?? Enumerable.Empty<Signal>())
            {
                await CoerceAsync(context, signal, result);
            }

            return result;
        }

        private async Task CoerceAsync(BasicObjectConversionContext context, Signal signal, ConversionResult result)
        {
            var diagram = context.VirtualInstrument.BlockDiagram;
            var sourceType = signal.Source.DataType;
            var convertedSource = ClassicConverter.ConvertType(sourceType);
            var position = new SMPoint(signal.Source.Owner.Bounds.X, signal.Source.Owner.Bounds.Y);
            foreach (var transformer in CoercionTransformers)
            {
                var sinks = signal.Sinks.Where(s => transformer.ShouldInsertCoercion(sourceType, s.DataType, convertedSource, ClassicConverter.ConvertType(s.DataType))).ToList();
                if (sinks.Count == 0)
                {
                    continue;
                }

                var report = new WireReport { Signal = signal, Transformer = transformer };
                report.SinksOffered.AddRange(sinks);
                var messages = context.ErrorLog.Messages.Count;
                await transformer.HandleConversionPhase(context, signal, sinks, position);
                report.Ends.AddRange(transformer.HandleWiringPhase(context, signal, sinks, diagram, position).ToList());
                var source = context.TerminalMapping.GetTerminal(signal.Source);
                if (source != null)
                {
                    report.Ends.OfType<WireableTerminal>().ForEach(end => diagram.WireWithin(source, end));
                }

                report.Messages.AddRange(context.ErrorLog.Messages.Skip(messages));
                result.Wires.Add(report);
            }
        }
    }
}
