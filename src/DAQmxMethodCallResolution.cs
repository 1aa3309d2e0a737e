using System.Threading.Tasks;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using System.Drawing;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;

namespace NationalInstruments.DAQmx.Conversion
{
    /// <summary>
    /// Base class for node converters that produce a method call.
    /// </summary>
    internal abstract class DAQmxMethodCallResolution : MethodCallResolution
    {
        /// <summary>
        /// Method to describe how a completed method call should be configured
        /// </summary>
        /// <returns>Task</returns>
        public abstract Task ConfigureMethodCallAsync();

        /// <summary>
        /// Method to describe how a new method call should be created
        /// </summary>
        /// <returns>Task</returns>
        protected abstract MethodCall CreateMethodCall();

        /// <summary>
        /// Internal constructor for passing to base constructor all created objects that required by all classes deriving from this one
        /// </summary>
        /// <param name="context">The context for output</param>
        /// <param name="oldNode">Instrument Use</param>
        public DAQmxMethodCallResolution(BasicObjectConversionContext context, InstrumentUse oldNode) :
            base(context, oldNode, context.VirtualInstrument.CurrentDiagram)
        {
            // Fixes the method call domain that every DAQmx resolution is resolved in.
            DomainName = "NI.DAQmx.VI";
            InstrumentUse = oldNode;
        }

        internal MethodCall MethodCall { get; private set; }
        protected InstrumentUse InstrumentUse { get; set; }

        /// <summary>
        /// Gets the label of the method call resolution.
        /// </summary>
        protected override Label MethodCallLabel
        {
            get { return InstrumentUse.Label; }
        }

        /// <summary>
        /// Gets the bounds of the method call resolution.
        /// </summary>
        protected override Rectangle MethodCallBounds
        {
            get { return InstrumentUse.Bounds; }
        }

        /// <summary>
        /// Creates the method call once. Repeated calls keep the first instance, so a derived
        /// CreateMethodCall runs at most once while MethodCall is non-null.
        /// </summary>
        public void CreateMethodCallInternal()
        {
            if (MethodCall == null)
            {
                MethodCall = CreateMethodCall();
            }
        }

        /// <summary>
        /// Replaces the legacy node with a placeholder that reports the subVI as unsupported.
        /// </summary>
        protected override void CreatePlaceholder()
        {
            DAQmxConversionHelpers.CreatePlaceholder(InstrumentUse, Context);
        }

        /// <summary>
        /// The envoy is ignored. This returns whatever CreateMethodCallInternal built, so it
        /// returns null if that was never called.
        /// </summary>
        protected override MethodCall CreateMethodCall(Envoy envoy)
        {
            return MethodCall;
        }

        /// <summary>
        /// Left empty on purpose because configuration happens in ConfigureMethodCallAsync.
        /// </summary>
        protected override void ConfigureMethodCall(Envoy envoy, MethodCall methodCall) { }
    }
}
