/*
 * Converts one classic subVI call with different sets of wired terminals and checks what the
 * conversion puts in front of the method call's cluster input, the terminal named "pin 15,0". With
 * old terminals 1 and 2 of the voltage call wired, it expects a BuildCluster whose output is the
 * diagram's only wire. With terminals 2 and 3 of the encoder call wired but 1 left open, it
 * expects a default-valued constant passed through an error-free property node that takes the
 * wired terminals. With none of them wired, it expects only the method call and no wires.
 */
using System.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Conversion.Classic.Runner;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI.SourceModel;
using Xunit;

namespace NationalInstruments.DAQmx.Conversion.Tests
{
    /// <summary>The three branches of DAQmxConversionHelpers.WireTogetherMergedClusterAsync.</summary>
    public class MergedClusterTests
    {
        /// <summary>
        /// In the first test, old terminals 1 and 2 of this call land on the first two element
        /// inputs of a built cluster.
        /// </summary>
        private const string VoltageBasic = @"<vilib>:\DAQmx\create\channels.llb\DAQmx Create Channel (AI-Voltage-Basic).vi";

        // Merges old terminals 1, 2 and 3 into the cluster input at (15, 0).
        private const string AngularEncoder = @"<vilib>:\DAQmx\create\channels.llb\DAQmx Create Channel (CI-Position-Angular Encoder).vi";

        /// <summary>
        /// Finds the converted method call's cluster input by its terminal identifier; Single
        /// throws if the report added no method call, more than one, or no unique match.
        /// </summary>
        private static WireableTerminal ClusterIn(ObjectReport report) => report.Node<MocCommonMethodCall>().Terminals.Single(t => t.TerminalIdentifier == "pin 15,0");

        [Fact]
        public void EveryMergedTerminalWiredBuildsACluster()
        {
            var result = TestHost.Convert(TestHost.Call(VoltageBasic, 0, 1, 2, 4));
            var report = result.Objects.Single();

            var cluster = report.Node<BuildCluster>();
            // Only the first two element inputs are checked, so a cluster with more inputs still
            // passes.
            Assert.True(cluster.ElementInputCount >= 2);
            Assert.Same(cluster.GetElementInTerminal(0), report.Landed(1));
            Assert.Same(cluster.GetElementInTerminal(1), report.Landed(2));
            // Assert.Single makes the cluster-to-method-call wire the only wire on the diagram.
            var wire = Assert.Single(result.Diagram.Wires);
            Assert.Same(cluster.ClusterOutTerminal, wire.Source);
            Assert.Same(ClusterIn(report), wire.Sink);
        }

        [Fact]
        public void SomeMergedTerminalsWiredWriteThemThroughAPropertyNodeInOrder()
        {
            // Terminal 1 stays unwired, so only two of the three merged terminals are wired, which
            // should give the property-node branch rather than a cluster.
            var result = TestHost.Convert(TestHost.Call(AngularEncoder, 0, 2, 3, 4));
            var report = result.Objects.Single();
            var clusterIn = ClusterIn(report);

            var propertyNode = report.Node<PropertyNode>();
            Assert.Equal(clusterIn.DataType, propertyNode.Instance.Type);
            Assert.False(propertyNode.HasErrorTerminals);
            var constant = report.Node<Literal>();
            Assert.Equal(clusterIn.DefaultValue, constant.Value);
            Assert.Contains(result.Diagram.Wires, w => w.Source == constant.OutputTerminal && w.Sink == propertyNode.InstanceInTerminal);
            Assert.Contains(result.Diagram.Wires, w => w.Source == propertyNode.InstanceOutTerminal && w.Sink == clusterIn);

            var items = propertyNode.PropertyItemTerminalsInSourceModelOrder.ToList();
            Assert.Equal(2, items.Count);
            // Items follow the source model order, so old terminal 2 lands on "field 1" and
            // terminal 3 on "field 2".
            Assert.Equal(new[] { "field 1", "field 2" }, items.Select(i => i.Property.Name));
            Assert.All(items, i => Assert.Equal(Direction.Output, i.Direction));
            Assert.Same(items[0], report.Landed(2));
            Assert.Same(items[1], report.Landed(3));
        }

        [Fact]
        public void NoMergedTerminalWiredAddsNothing()
        {
            // Terminals 0 and 4 are wired but no merged terminal is, so the diagram should hold
            // just the method call.
            var result = TestHost.Convert(TestHost.Call(VoltageBasic, 0, 4));

            Assert.IsType<MocCommonMethodCall>(Assert.Single(result.Diagram.Nodes));
            Assert.Empty(result.Diagram.Wires);
        }
    }
}
