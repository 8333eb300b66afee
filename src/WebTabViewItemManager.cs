using VideoOS.Platform.Client;

namespace RenbeRix
{
    /// <summary>
    /// Manager for the ViewItem — produces the WPF UserControl shown in layout cells.
    /// </summary>
    public class WebTabViewItemManager : ViewItemManager
    {
        public WebTabViewItemManager()
            : base("WebTabViewItem")
        {
        }

        /// <summary>
        /// Returns a new control on every call, so each layout cell gets its own web view.
        /// </summary>
        public override ViewItemWpfUserControl? GenerateViewItemWpfUserControl()
        {
            return new WebTabViewItemWpfUserControl();
        }
    }
}
