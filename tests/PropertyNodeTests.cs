/*
 * Checks how the conversion host handles DAQmx buffer-configuration subVI calls and classic
 * property nodes. A buffer call should go through BufferNodeTransformer and become a property node
 * on the task class, in the Advanced_Buffer group, with a single buffer-size item. A channel
 * property node should go through ChannelPropertyNodeTransformer, keep its item names and order,
 * and log one ChannelPropertyError. A property node on a task gets no transformer, no added nodes
 * and no messages.
 */
using System.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.InstrumentFramework.DAQmx.SourceModel;
using NationalInstruments.MocCommon.SourceModel;
using Xunit;

namespace NationalInstruments.DAQmx.Conversion.Tests
{
    public class PropertyNodeTests
    {
        /// <summary>
        /// Prefix completed by the "Input Buffer.vi" or "Output Buffer.vi" file name in the tests
        /// below.
        /// </summary>
        private const string Buffer = @"<vilib>:\DAQmx\configure\buffer.llb\DAQmx Configure ";

        [Fact]
        public void ConfigureInputBufferBecomesABufferPropertyNodeOnTheTask()
        {
            var report = TestHost.Convert(TestHost.Call(Buffer + "Input Buffer.vi", 0, 4, 7, 11, 15)).Objects.Single();

            Assert.IsType<BufferNodeTransformer>(report.Transformer);
            var node = report.Node<PropertyNode>();
            Assert.Equal(UdrClassTypes.TaskQualifiedName, node.Instance.Type.GetTypeDefinitionQualifiedName());
            Assert.Equal("Advanced_Buffer", node.Instance.FilterProvider.Group);
            var item = Assert.Single(node.PropertyItemTerminalsInSemanticOrder);
            Assert.Equal("Input_BufSize_186C", item.Property.Name);
            Assert.Equal(Direction.Output, item.Direction);
            // Old terminals 0, 4, 7, 11 and 15 land in turn on instance in, instance out, the
            // buffer-size item, error in and error out.
            Assert.Equal(new[] { node.InstanceInTerminal, node.InstanceOutTerminal, item, node.ErrorInTerminal, node.ErrorOutTerminal }, new[] { 0, 4, 7, 11, 15 }.Select(report.Landed));
        }

        [Fact]
        public void ConfigureOutputBufferWritesTheOutputBufferSize()
        {
            var report = TestHost.Convert(TestHost.Call(Buffer + "Output Buffer.vi", 7)).Objects.Single();

            Assert.Equal("Output_BufSize_186D", Assert.Single(report.Node<PropertyNode>().PropertyItemTerminalsInSemanticOrder).Property.Name);
        }

        [Fact]
        public void AChannelPropertyNodeBecomesAPropertyNodeOnTheChannelClass()
        {
            // Each tuple pairs a property name with a flag; the test expects false items to become
            // Direction.Input and the true one Direction.Output.
            var classic = new PropNode(TestHost.Channel, ("AI.Max", false), ("AI.Min", false), ("AI.Gain", true));
            // Gives every terminal a signal so that each of the seven old indices has a landing to
            // check below.
            foreach (var terminal in classic.Terminals)
            {
                new Signal(terminal);
            }

            var report = TestHost.Convert(classic).Objects.Single();

            Assert.IsType<ChannelPropertyNodeTransformer>(report.Transformer);
            var node = report.Node<PropertyNode>();
            Assert.Equal(UdrClassTypes.ChannelQualifiedName, node.Instance.Type.GetTypeDefinitionQualifiedName());
            var items = node.PropertyItemTerminalsInSemanticOrder.ToList();
            Assert.Equal(new[] { "AI.Max", "AI.Min", "AI.Gain" }, items.Select(i => i.Property.Name));
            Assert.Equal(new[] { Direction.Input, Direction.Input, Direction.Output }, items.Select(i => i.Direction));
            // Old indices 0 to 3 land on instance in/out and error in/out, and 4 to 6 land on the
            // three items in their given order.
            Assert.Equal(new[] { node.InstanceInTerminal, node.InstanceOutTerminal, node.ErrorInTerminal, node.ErrorOutTerminal }.Concat(items), Enumerable.Range(0, 7).Select(report.Landed));
            Assert.Equal("ChannelPropertyError", Assert.Single(report.Messages).MessageId);
        }

        [Fact]
        public void APropertyNodeOnATaskIsLeftAlone()
        {
            // No terminal is wired, and the instance type is Task rather than Channel, so no
            // transformer is expected to pick the node up.
            var report = TestHost.Convert(new PropNode(TestHost.Task, ("Name", false))).Objects.Single();

            Assert.Null(report.Transformer);
            Assert.Empty(report.NodesAdded);
            Assert.Empty(report.Messages);
        }
    }
}
