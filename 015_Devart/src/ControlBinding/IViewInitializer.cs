using System.Windows.Forms;

namespace ControlBinding
{
    /// <summary>
    /// Attaches a view to a control and then initializes it.
    /// </summary>
    internal interface IViewInitializer
    {
        bool IsInitialized { get; }
        void AttachTo(Control control);
        /// <summary>
        /// IsInitialized reports whether this has already run.
        /// </summary>
        void Initialize();
        /// <summary>
        /// Whether a control attached by AttachTo is shown.
        /// </summary>
        bool IsContentVisible();
    }
}
