/*
 * Gives the plug-in's message texts; each property fetches the resource entry named after itself
 * through one shared resource manager.
 */
using System.Resources;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// The plug-in's messages, read from LocalizedStrings.resx.
    /// </summary>
    internal static class LocalizedStrings
    {
        /// <summary>
        /// The base name is this class's full name, so lookups read resources embedded under that
        /// name in this assembly.
        /// </summary>
        private static readonly ResourceManager ResourceManager = new ResourceManager(typeof(LocalizedStrings).FullName, typeof(LocalizedStrings).Assembly);

        internal static string ImplicitTaskCreationError => ResourceManager.GetString(nameof(ImplicitTaskCreationError));

        internal static string ImplicitChannelGetError => ResourceManager.GetString(nameof(ImplicitChannelGetError));

        internal static string ChannelPropertyError => ResourceManager.GetString(nameof(ChannelPropertyError));
    }
}
