/*
 * Gives typed access to the add-in's ribbons. The indexers narrow the collection to the ribbons of
 * one Outlook explorer or inspector window. OutlookRibbon returns the OutlookRibbon held by
 * whichever collection it is read on.
 */
namespace PMPro.OutlookPluginDesktop
{
    /// <summary>
    /// Add-in-wide ribbon list. The indexers return the ribbons of a single explorer or inspector
    /// window.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal sealed partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory)
            : base(factory)
        {
        }

        internal ThisRibbonCollection this[Microsoft.Office.Interop.Outlook.Explorer explorer]
        {
            get
            {
                return this.GetRibbonContextCollection<ThisRibbonCollection>(explorer);
            }
        }

        internal ThisRibbonCollection this[Microsoft.Office.Interop.Outlook.Inspector inspector]
        {
            get
            {
                return this.GetRibbonContextCollection<ThisRibbonCollection>(inspector);
            }
        }

        internal OutlookRibbon OutlookRibbon
        {
            // When read on an indexer's result, this gives the ribbon of that one window.
            get { return this.GetRibbon<OutlookRibbon>(); }
        }
    }
}
