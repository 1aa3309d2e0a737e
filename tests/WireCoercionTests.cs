/*
 * Checks how conversion coerces wires between task and channel refnums. Each test makes a
 * one-terminal Node of a chosen type as the signal source, wires it to the objects under test, and
 * passes that signal to Convert. A channel feeding two task inputs should give one
 * DAQmxChannelToTaskTransformer coercion covering both landed ends. A task feeding a channel
 * reference should give DaqTaskToChannelTransformer. Matching types should give no wire report and
 * no logged messages.
 */
using System.Linq;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Types;
using Xunit;

namespace NationalInstruments.DAQmx.Conversion.Tests
{
    public class WireCoercionTests
    {
        private const string StartTask = @"<vilib>:\DAQmx\configure\task.llb\DAQmx Start Task.vi";

        private static Node Control(BaseType type)
        {
            // A node with one terminal whose data type is set next, used at either end of a
            // signal.
            var control = new Node(1);
            control.Terminals[0].DataType = type;
            return control;
        }

        [Fact]
        public void AChannelWiredToTaskInputsIsCoercedAndReportedOnce()
        {
            var first = TestHost.Call(StartTask);
            var second = TestHost.Call(StartTask);
            // Typing both task inputs as Task makes the Channel source mismatch each of them.
            first.Terminals[0].DataType = second.Terminals[0].DataType = TestHost.Task;
            var signal = new Signal(Control(TestHost.Channel).Terminals[0], first.Terminals[0], second.Terminals[0]);

            var result = TestHost.Convert(new[] { first, second }, signal);

            var coercion = Assert.Single(result.Wires);
            Assert.IsType<DAQmxChannelToTaskTransformer>(coercion.Transformer);
            // Ends follow object order: terminal 0 of the first call, then terminal 0 of the
            // second.
            Assert.Equal(new[] { result.Objects[0].Landed(0), result.Objects[1].Landed(0) }, coercion.Ends);
            // Two mismatched sinks on one signal still give just one message.
            Assert.Equal("ImplicitTaskCreationError", Assert.Single(coercion.Messages).MessageId);
        }

        [Fact]
        public void ATaskWiredToAChannelInputIsCoerced()
        {
            var propertyNode = new PropNode(TestHost.Channel, ("AI.Max", false));
            var signal = new Signal(Control(TestHost.Task).Terminals[0], propertyNode.ReferenceInTerminal);

            var result = TestHost.Convert(new[] { propertyNode }, signal);

            var coercion = Assert.Single(result.Wires);
            Assert.IsType<DaqTaskToChannelTransformer>(coercion.Transformer);
            Assert.Equal(result.Objects[0].Landed(0), Assert.Single(coercion.Ends));
            Assert.Equal("ImplicitChannelGetError", Assert.Single(coercion.Messages).MessageId);
        }

        [Fact]
        public void AWireThatNeedsNoCoercionLogsNothing()
        {
            var indicator = Control(TestHost.Channel);
            var signal = new Signal(Control(TestHost.Channel).Terminals[0], indicator.Terminals[0]);

            var result = TestHost.Convert(new[] { indicator }, signal);

            Assert.Empty(result.Wires);
            Assert.Empty(result.Context.ErrorLog.Messages);
        }
    }
}
