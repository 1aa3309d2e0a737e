/*
 * Shared helpers for the conversion tests: a single ConverterHost built from the DAQmx conversion
 * assembly, the Task and Channel refnum types, a builder for subVI calls with chosen terminals
 * wired, and blocking wrappers over ConvertAsync. The Landed and Node extensions read an
 * ObjectReport, and each throws unless it finds exactly one match.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Runner;
using NationalInstruments.Conversion.Classic.Types;
using NationalInstruments.Core;
using NationalInstruments.DAQmx.Conversion;
using NationalInstruments.SourceModel;

namespace NationalInstruments.DAQmx.Conversion.Tests
{
    /// <summary>Builds classic objects and runs them through the host's run, as the example does.</summary>
    internal static class TestHost
    {
        /// <summary>
        /// Created once and reused by every test, loading transformers from the assembly that holds
        /// DaqPluginNodeTransformer.
        /// </summary>
        public static readonly ConverterHost Host = new ConverterHost(typeof(DaqPluginNodeTransformer).Assembly);

        public static readonly BaseType Task = new UserDefinedTagRefnumType(new QualifiedName("UDTagRefnum", "NIDAQ", "Task"));

        public static readonly BaseType Channel = new UserDefinedTagRefnumType(new QualifiedName("UDTagRefnum", "NIDAQ", "Channel"));

        /// <summary>A subVI call of path with the terminals given wired.</summary>
        public static InstrumentUse Call(string path, params int[] wired)
        {
            var call = new InstrumentUse(new LVPath(path));
            foreach (var index in wired)
            {
                // Creating a Signal on the terminal is what marks it wired; the object itself is
                // not kept.
                new Signal(call.Terminals[index]);
            }

            return call;
        }

        /// <summary>
        /// Blocks with GetAwaiter().GetResult(), so a failed conversion throws its own exception
        /// rather than an AggregateException.
        /// </summary>
        public static ConversionResult Convert(params BasicObject[] objects) => Host.ConvertAsync(objects).GetAwaiter().GetResult();

        public static ConversionResult Convert(IEnumerable<BasicObject> objects, params Signal[] signals) => Host.ConvertAsync(objects, signals).GetAwaiter().GetResult();

        /// <summary>The new terminal old terminal index landed on.</summary>
        public static WireableTerminal Landed(this ObjectReport report, int index) => report.Landings.Single(l => l.Old.Index == index).New;

        /// <summary>
        /// Throws unless the report added exactly one node of type T.
        /// </summary>
        public static T Node<T>(this ObjectReport report) => report.NodesAdded.OfType<T>().Single();
    }
}
