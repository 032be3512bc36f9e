/*
 * Gives typed access to the add-in's Outlook form regions, either as the whole collection or for
 * one explorer or inspector window. Per-window lookups call ThisAddIn.GetFormRegions and cast the
 * result to WindowFormRegionCollection.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace PMPro.OutlookPluginDesktop
{
    [System.Diagnostics.DebuggerNonUserCode]
    internal sealed class ThisFormRegionCollection : FormRegionCollectionBase
    {
        public ThisFormRegionCollection(IList<IFormRegion> list)
            : base(list)
        {
        }

        internal WindowFormRegionCollection this[Outlook.Explorer explorer]
        {
            get
            {
                // Every access queries ThisAddIn again and caches nothing. The cast throws if a
                // different type comes back.
                return (WindowFormRegionCollection)Globals.ThisAddIn.GetFormRegions(explorer, typeof(WindowFormRegionCollection));
            }
        }

        internal WindowFormRegionCollection this[Inspector inspector]
        {
            get
            {
                return (WindowFormRegionCollection)Globals.ThisAddIn.GetFormRegions(inspector, typeof(WindowFormRegionCollection));
            }
        }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    internal sealed class WindowFormRegionCollection : FormRegionCollectionBase
    {
        /// <summary>
        /// Per-window collection that adds nothing to the base class.
        /// </summary>
        public WindowFormRegionCollection(IList<IFormRegion> list)
            : base(list)
        {
        }
    }
}
