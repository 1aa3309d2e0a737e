/*
 * Builds the DAQmx conversion error messages. Each public factory method returns a new message
 * with a fixed id string, the matching localized text and the error level. The messages are
 * created through a private subclass that passes these values to the base message along with the
 * global info capture.
 */
using System;
using NationalInstruments.Conversion.Classic.Reporting;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// This class should contain all the DAQmx conversion messages.
    /// </summary>
    internal static class DAQmxConversionMessageFactory
    {
        public static ConversionMessage ImplicitTaskCreationError()
        {
            return new DAQmxConversionMessageGenerator("ImplicitTaskCreationError", LocalizedStrings.ImplicitTaskCreationError, MessageLevel.Error);
        }

        public static ConversionMessage ImplicitChannelGetError()
        {
            return new DAQmxConversionMessageGenerator("ImplicitChannelGetError", LocalizedStrings.ImplicitChannelGetError, MessageLevel.Error);
        }

        public static ConversionMessage ChannelPropertyError()
        {
            return new DAQmxConversionMessageGenerator("ChannelPropertyError", LocalizedStrings.ChannelPropertyError, MessageLevel.Error);
        }

        private class DAQmxConversionMessageGenerator : ConversionMessage
        {
            /// <summary>
            /// The tags are optional. None of the factory methods here passes any, so each message
            /// gets an empty tag array.
            /// </summary>
            internal DAQmxConversionMessageGenerator(String messageId, String messageText, MessageLevel level, params MessageTag[] messageTags)
                : base(messageId, messageText, level, messageTags, ConversionInfoCapture.Global)
            {
            }
        }
    }
}
