namespace PMPro.OutlookPluginDesktop.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("PMPro.OutlookPluginDesktop.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap pmIconNew
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("pmIconNew"); }
        }

        internal static System.Drawing.Bitmap Search16
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Search16"); }
        }
    }
}
