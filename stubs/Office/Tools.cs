// Stand-in for the VSTO runtime (Microsoft.Office.Tools, .Outlook, .Ribbon, Microsoft.Office.Core and
// Microsoft.VisualStudio.Tools.Applications.Runtime), which no registry serves: the types and members
// the add-in calls, and the runtime's part of loading an add-in (AddInRuntime).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Tools.Outlook;
using Microsoft.Office.Tools.Ribbon;
using Interop = Microsoft.Office.Interop.Outlook;

namespace Microsoft.Office.Core
{
    public enum RibbonControlSize { RibbonControlSizeRegular = 0, RibbonControlSizeLarge = 1 }
}

namespace Microsoft.Office.Tools
{
    public class CustomTaskPane
    {
        private bool visible;

        internal CustomTaskPane(UserControl control, string title)
        {
            Control = control;
            Title = title;
        }

        public UserControl Control { get; private set; }
        public string Title { get; private set; }
        public event EventHandler VisibleChanged;

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                if (VisibleChanged != null) VisibleChanged(this, EventArgs.Empty);
            }
        }
    }

    public class CustomTaskPaneCollection : List<CustomTaskPane>
    {
        /// <summary>
        /// Add only puts the pane in this list, and the host window docks every listed pane at its
        /// side; in VSTO the new pane is tied to the window that is active when Add is called.
        /// </summary>
        public CustomTaskPane Add(UserControl control, string title)
        {
            var pane = new CustomTaskPane(control, title);
            Add(pane);
            return pane;
        }
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    public interface IFormRegion { }

    public class FormRegionCollectionBase : ReadOnlyCollection<IFormRegion>
    {
        public FormRegionCollectionBase(IList<IFormRegion> list) : base(list) { }
    }

    /// <summary>Makes the parts of one loaded add-in; the host reads its ribbons and task panes here.</summary>
    public class Factory
    {
        private readonly RibbonFactory ribbonFactory = new RibbonFactory();

        public Factory() { CustomTaskPanes = new Office.Tools.CustomTaskPaneCollection(); }

        public Office.Tools.CustomTaskPaneCollection CustomTaskPanes { get; private set; }
        public RibbonFactory GetRibbonFactory() { return ribbonFactory; }
        public Office.Tools.CustomTaskPaneCollection CreateCustomTaskPaneCollection() { return CustomTaskPanes; }
    }

    public abstract class OutlookAddInBase
    {
        private readonly IServiceProvider serviceProvider;

        protected OutlookAddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            this.serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        protected virtual void Initialize() { }
        protected virtual void FinishInitialization() { }
        protected virtual void OnStartup() { if (Startup != null) Startup(this, EventArgs.Empty); }
        protected virtual void OnShutdown() { if (Shutdown != null) Shutdown(this, EventArgs.Empty); }

        protected T GetHostItem<T>(Type type, string primaryCookie) { return (T)serviceProvider.GetService(type); }

        /// <summary>The add-in declares no form regions, so every list of them is empty.</summary>
        public IList<IFormRegion> GetFormRegions() { return new List<IFormRegion>(); }
        public object GetFormRegions(global::Microsoft.Office.Interop.Outlook.Explorer explorer, Type type) { return Activator.CreateInstance(type, GetFormRegions()); }
        public object GetFormRegions(global::Microsoft.Office.Interop.Outlook.Inspector inspector, Type type) { return Activator.CreateInstance(type, GetFormRegions()); }

        internal void Start()
        {
            Initialize();
            FinishInitialization();
        }

        internal void Stop() { OnShutdown(); }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public enum RibbonControlIdType { Custom = 0, Office = 1 }
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);
    public class RibbonControlEventArgs : EventArgs { }
    public class RibbonUIEventArgs : EventArgs { }

    public class RibbonControlId
    {
        public RibbonControlIdType ControlIdType { get; set; }
    }

    /// <summary>The host window lays the ribbon out, so the layout calls do nothing.</summary>
    public abstract class RibbonComponent : Component
    {
        public string Name { get; set; }
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }

    public abstract class RibbonControl : RibbonComponent
    {
        protected RibbonControl() { Visible = true; }
        public string Label { get; set; }
        public bool Visible { get; set; }
    }

    public class RibbonTab : RibbonControl
    {
        public RibbonTab()
        {
            ControlId = new RibbonControlId();
            Groups = new List<RibbonGroup>();
        }

        public RibbonControlId ControlId { get; private set; }
        public IList<RibbonGroup> Groups { get; private set; }
    }

    public class RibbonGroup : RibbonControl
    {
        public RibbonGroup() { Items = new List<RibbonControl>(); }
        public IList<RibbonControl> Items { get; private set; }
    }

    public class RibbonButton : RibbonControl
    {
        public Core.RibbonControlSize ControlSize { get; set; }
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public event RibbonControlEventHandler Click;

        /// <summary>What Office does when the user clicks the button.</summary>
        public virtual void PerformClick()
        {
            if (Click != null) Click(this, new RibbonControlEventArgs());
        }
    }

    public class RibbonToggleButton : RibbonButton
    {
        public bool Checked { get; set; }

        public override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }
    }

    public class RibbonFactory
    {
        internal readonly List<RibbonBase> Ribbons = new List<RibbonBase>();
        public RibbonTab CreateRibbonTab() { return new RibbonTab(); }
        public RibbonGroup CreateRibbonGroup() { return new RibbonGroup(); }
        public RibbonButton CreateRibbonButton() { return new RibbonButton(); }
        public RibbonToggleButton CreateRibbonToggleButton() { return new RibbonToggleButton(); }
    }

    public class RibbonBase : RibbonComponent
    {
        protected RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            Tabs = new List<RibbonTab>();
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; private set; }
        /// <summary>The Explorer or Inspector window the ribbon shows in, set before Load.</summary>
        public object Context { get; internal set; }
        public string RibbonType { get; set; }
        public IList<RibbonTab> Tabs { get; private set; }
        public event RibbonUIEventHandler Load;

        internal void RaiseLoad()
        {
            if (Load != null) Load(this, new RibbonUIEventArgs());
        }
    }

    public class RibbonCollectionBase
    {
        private readonly RibbonFactory factory;
        private bool ofOneWindow;
        private object window;

        protected RibbonCollectionBase(RibbonFactory factory) { this.factory = factory; }

        /// <summary>The ribbons shown in one window: those whose Context it is, so none for another window.</summary>
        protected T GetRibbonContextCollection<T>(object context) where T : RibbonCollectionBase
        {
            var collection = (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { factory }, null);
            collection.ofOneWindow = true;
            collection.window = context;
            return collection;
        }

        protected T GetRibbon<T>() where T : RibbonBase { return factory.Ribbons.OfType<T>().FirstOrDefault(r => !ofOneWindow || r.Context == window); }
    }
}

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    /// <summary>
    /// Loads an add-in as the VSTO runtime does: finds its startup class, constructs it, runs
    /// Initialize and Startup, creates its ribbons, sets their window and raises their Load.
    /// </summary>
    public class AddInRuntime
    {
        private readonly OutlookAddInBase addIn;

        private AddInRuntime(OutlookAddInBase addIn, Factory factory)
        {
            this.addIn = addIn;
            Factory = factory;
        }

        public Factory Factory { get; private set; }
        public IList<RibbonBase> Ribbons { get { return Factory.GetRibbonFactory().Ribbons; } }

        public static AddInRuntime Load(Assembly assembly, Interop.Application application)
        {
            var factory = new Factory();
            var services = new ServiceContainer();
            services.AddService(typeof(Interop.Application), application);
            var startup = assembly.GetTypes().Single(t => typeof(OutlookAddInBase).IsAssignableFrom(t) && !t.IsAbstract);
            var addIn = (OutlookAddInBase)Activator.CreateInstance(startup, factory, services);
            addIn.Start();
            foreach (var ribbon in assembly.GetTypes().Where(t => typeof(RibbonBase).IsAssignableFrom(t) && !t.IsAbstract))
            {
                Activator.CreateInstance(ribbon);
            }
            // Every ribbon gets the explorer as its Context and exactly one Load, whatever its
            // RibbonType; Office instead makes a ribbon for each window of the ribbon's type when
            // that window opens, with that window as its Context.
            foreach (var ribbon in factory.GetRibbonFactory().Ribbons)
            {
                // The host has one window, the explorer, where explorer ribbons show.
                ribbon.Context = application.ActiveExplorer();
                ribbon.RaiseLoad();
            }
            return new AddInRuntime(addIn, factory);
        }

        public void Shutdown() { addIn.Stop(); }
    }
}
