/*
 * Looks up the resolution type that converts a deprecated DAQmx VI, keyed by its classic library
 * path. Both shunt calibration entries map to resolutions nested in DaqPluginNodeTransformer.
 */
using NationalInstruments.Conversion.Classic.Converters;
using System;
using System.Collections.Generic;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Maps deprecated DAQmx VI paths to the resolutions that convert them.
    /// </summary>
    internal static class DeprecatedNodeTransformers
    {
        /// <summary>
        /// Keys are compared as exact strings, so a path that differs in case or separators finds
        /// no entry.
        /// </summary>
        internal static readonly Dictionary<string, Type> ResolverDictionary = new Dictionary<string, Type>
            {
                {
                    @"<vilib>:\DAQmx\calibration\calibrationInfo.llb\DAQmx Perform Shunt Calibration (Bridge).vi",
                    typeof(DaqPluginNodeTransformer.PerformShuntCalibrationExBridgeNodeConverterMethodCallResolution)
                },
                {
                    @"<vilib>:\DAQmx\calibration\calibrationInfo.llb\DAQmx Perform Shunt Calibration (Strain).vi",
                    typeof(DaqPluginNodeTransformer.PerformShuntCalibrationExStrainNodeConverterMethodCallResolution)
                }
            };
    }
}
