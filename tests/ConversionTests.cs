/*
 * Runs the DAQmx conversion plug-in through TestHost on single old VI calls and checks the report
 * of each conversion: which transformer claimed the call, the method call node it added and that
 * node's target, the package dependency, and which new terminal each wired old terminal landed on.
 * TestHost.Call takes a VI path and the old connector indices to wire, and every test expects
 * exactly one converted object. Paths are drawn from both resolver dictionaries, so each key of
 * either one is converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Core;
using NationalInstruments.MocCommon.SourceModel;
using Xunit;

namespace NationalInstruments.DAQmx.Conversion.Tests
{
    public class ConversionTests
    {
        private const string VILib = @"<vilib>:\DAQmx\";

        private static IEnumerable<string> AllPaths()
        {
            // Reads the transformer's private static ResolverDictionary by reflection; if that
            // field is renamed, GetField returns null and this line throws before any test runs.
            var resolvers = (Dictionary<string, Type>)typeof(DaqPluginNodeTransformer).GetField("ResolverDictionary", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // A key found in both dictionaries is returned twice and so converted twice.
            return resolvers.Keys.Concat(DeprecatedNodeTransformers.ResolverDictionary.Keys);
        }

        [Fact]
        public void ConvertsADAQmxVICallIntoACallOfTheAPIVI()
        {
            var report = TestHost.Convert(TestHost.Call(VILib + @"create\channels.llb\DAQmx Create Channel (AI-Voltage-Basic).vi", 0, 4, 11, 15)).Objects.Single();

            var call = report.Node<MocCommonMethodCall>();
            Assert.Equal("NI.DAQmx.Internal.DAQmx Create Channel (AI-Voltage-Basic).gvi", call.Target.ToString());
            // The old and new connector numberings differ: old terminal 11 lands on hotspot
            // (0,15), which is index 5 of the new table, not index 11.
            Assert.Equal(new[] { "pin 0,5", "pin 50,5", "pin 0,15", "pin 50,15" }, new[] { 0, 4, 11, 15 }.Select(i => report.Landed(i).TerminalIdentifier));
            // Every landed terminal must belong to the single call node, so no terminal is
            // redirected to a helper node.
            Assert.All(report.Landings, landing => Assert.Same(call, landing.New.Owner));
        }

        [Fact]
        public void AClaimedCallDependsOnTheAPIPackageOfThePluginsVersion()
        {
            var report = TestHost.Convert(TestHost.Call(VILib + @"read.llb\DAQmx Read (Analog DBL 1Chan 1Samp).vi", 0)).Objects.Single();

            Assert.IsType<DaqPluginNodeTransformer>(report.Transformer);
            var version = typeof(DaqPluginNodeTransformer).Assembly.GetName().Version;
            // Only the major, minor and build parts of the plug-in's assembly version make up the
            // path; the revision is dropped.
            Assert.Equal($"ref://NI/daqmx/api-src/{version.Major}.{version.Minor}.{version.Build}", Assert.Single(report.Dependencies).Path);
        }

        [Fact]
        public void EveryPathIsClaimedAndCallsTheAPIVIOfItsOwnName()
        {
            // All wired builds each merged cluster; every other terminal wired takes the partial
            // merges. A resolution that looks up a hotspot its API VI lacks, or maps a slot off
            // the table, throws.
            var wirings = new[] { Enumerable.Range(0, 16).ToArray(), new[] { 0, 2, 4, 6, 8, 10, 12, 14 }, new[] { 1, 3, 5, 7, 9, 11, 13, 15 } };
            foreach (var path in AllPaths())
            {
                foreach (var wired in wirings)
                {
                    var report = TestHost.Convert(TestHost.Call(path, wired)).Objects.Single();
                    Assert.IsType<DaqPluginNodeTransformer>(report.Transformer);
                    // The expected target is the path's last segment with .vi changed to .gvi; for
                    // example "DAQmx Perform Shunt Calibration (Bridge).vi" becomes "DAQmx Perform
                    // Shunt Calibration Ex (Bridge).gvi".
                    var name = path.Split('\\').Last().Replace(".vi", ".gvi").Replace("Shunt Calibration (", "Shunt Calibration Ex (");
                    Assert.Equal(new QualifiedName("NI", "DAQmx", "Internal", name), report.Node<MocCommonMethodCall>().Target);
                }
            }
        }

        [Theory]
        [InlineData("Bridge")]
        [InlineData("Strain")]
        public void DeprecatedShuntCalibrationConvertsThroughItsExResolution(string kind)
        {
            var path = VILib + $@"calibration\calibrationInfo.llb\DAQmx Perform Shunt Calibration ({kind}).vi";

            var report = TestHost.Convert(TestHost.Call(path, 0, 4)).Objects.Single();

            Assert.Equal($"DAQmx Perform Shunt Calibration Ex ({kind}).gvi", report.Node<MocCommonMethodCall>().Target.Identifiers.Last());
            // Old terminal 4 lands on hotspot (50,5), which is index 4 of the new table.
            Assert.Equal("pin 50,5", report.Landed(4).TerminalIdentifier);
        }

        [Theory]
        [InlineData(@"C:\vis\DAQmx Start Task.vi")]
        [InlineData(@"<vilib>:\DAQmx\configure\task.llb\DAQmx Not A Real VI.vi")]
        public void APathNamedInNeitherDictionaryOrNotAPseudopathIsNotClaimed(string path)
        {
            var report = TestHost.Convert(TestHost.Call(path, 0)).Objects.Single();

            // The first path is not under the vilib pseudopath, and the second names a VI found in
            // neither dictionary.
            Assert.Null(report.Transformer);
            Assert.Empty(report.NodesAdded);
            // With no transformer claiming the call, the wired old terminal 0 lands nowhere.
            Assert.Null(report.Landed(0));
        }

        [Fact]
        public void GetTerminalIndexRefusesAPointOffItsTable()
        {
            // (15,50) is entry 12 of the hotspot table; (16,50) matches no entry, and the lookup
            // throws rather than guessing.
            Assert.Equal(12, DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(15, 50)));
            Assert.Throws<NotImplementedException>(() => DAQmxConversionHelpers.GetTerminalIndex(new SMPoint(16, 50)));
        }

        [Theory]
        [InlineData(@"create\channels.llb\DAQmx Create Channel (CI-GPS Timestamp).vi", 3, "pin 25,0")]
        [InlineData(@"create\timing.llb\DAQmx Create Timing Source (Frequency).vi", 7, "pin 0,35")]
        [InlineData(@"create\timing.llb\DAQmx Create Timing Source (Frequency).vi", 9, "pin 0,45")]
        [InlineData(@"calibration\calibrationInfo.llb\DAQmx Setup 433x Calibration.vi", 7, "pin 0,35")]
        [InlineData(@"configure\system.llb\DAQmx Auto-Configure cDAQ Sync Connections.vi", 6, "pin 50,25")]
        public void AnOldTerminalLandsOnTheNewTerminalOfItsRow(string path, int old, string pin)
        {
            var report = TestHost.Convert(TestHost.Call(VILib + path, old)).Objects.Single();

            // Each row pairs an old terminal with the exact pin it must land on in the new
            // connector pane.
            Assert.Equal(pin, report.Landed(old).TerminalIdentifier);
        }

        [Fact]
        public void SCExpressAccessoryConnectionsOutputsLandOnTheirOwnTerminals()
        {
            var report = TestHost.Convert(TestHost.Call(VILib + @"calibration\calibrationInfo.llb\DAQmx Get Possible SC Express Calibration Accessory Connections.vi", 4, 6)).Objects.Single();

            Assert.Equal("pin 50,5", report.Landed(4).TerminalIdentifier);
            Assert.Equal("pin 50,25", report.Landed(6).TerminalIdentifier);
        }
    }
}
