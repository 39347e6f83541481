// Stand-in for the host program's VdcCommon library: the project singleton with its object store,
// project events, import over MEF parts and a small XML project file of its own, and the base
// types the plug-in builds on. Called members only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition.Hosting;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using ProgressInfo;
using VdcCommon.CanBeInModel;

namespace VdcCommon
{
    public interface IVdcObject
    {
    }

    public interface IVdcExplorable : IVdcObject
    {
        string Name { get; }
        bool IsVisible { get; set; }
        bool IsHighlighted { get; set; }
    }

    public abstract class VdcBaseObject : IVdcObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
    }

    public interface IVdcImport
    {
    }

    public interface IVdcImportFactory
    {
        string Description { get; }
        List<string> Extensions { get; }
        IVdcImport CreateNewImport();
        IVdcImport Import(string Filename, string Parameters, IProgressCallback progress);
        bool AskCompatibility(string Filename);
    }

    public abstract class VdcImportBaseFactory : IVdcImportFactory
    {
        private readonly List<string> _extensions = new List<string>();

        public string Id { get; protected set; }
        public string Description { get; protected set; }
        public List<string> Extensions { get { return _extensions; } }

        public abstract IVdcImport CreateNewImport();
        public abstract IVdcImport Import(string Filename, string Parameters, IProgressCallback progress);
        public abstract bool AskCompatibility(string Filename);
    }

    public static class DesignModeHelper
    {
        public static bool IsInDesignMode
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }
    }

    /// <summary>
    /// A value that raises its own PropertyChanging/PropertyChanged and then the owner's handlers,
    /// all with the owner's property name, when it changes.
    /// </summary>
    public class NotifyObject<T> : INotifyPropertyChanged, INotifyPropertyChanging
    {
        private T _value;
        private readonly string _propertyName;
        private readonly object _owner;
        private readonly PropertyChangedEventHandler _ownerChanged;
        private readonly PropertyChangingEventHandler _ownerChanging;
        private readonly IEqualityComparer<T> _comparer;

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;

        public NotifyObject(T value, Expression<Func<T>> property, object owner, PropertyChangedEventHandler ownerChanged)
            : this(value, ((MemberExpression)property.Body).Member.Name, owner, ownerChanged, null, null)
        {
        }

        public NotifyObject(T value, string propertyName, object owner, PropertyChangedEventHandler ownerChanged,
            PropertyChangingEventHandler ownerChanging, IEqualityComparer<T> comparer)
        {
            _value = value;
            _propertyName = propertyName;
            _owner = owner;
            _ownerChanged = ownerChanged;
            _ownerChanging = ownerChanging;
            _comparer = comparer ?? EqualityComparer<T>.Default;
        }

        public T Value
        {
            get { return _value; }
            set
            {
                if (_comparer.Equals(_value, value))
                    return;
                var changing = new PropertyChangingEventArgs(_propertyName);
                if (PropertyChanging != null)
                    PropertyChanging(this, changing);
                if (_ownerChanging != null)
                    _ownerChanging(_owner, changing);
                _value = value;
                var changed = new PropertyChangedEventArgs(_propertyName);
                if (PropertyChanged != null)
                    PropertyChanged(this, changed);
                if (_ownerChanged != null)
                    _ownerChanged(_owner, changed);
            }
        }
    }

    /// <summary>
    /// A BindingList that says which item goes before it is removed.
    /// </summary>
    public class ObservableBindingList<T> : BindingList<T>
    {
        public class RemoveItemEventArgs<TItem> : EventArgs
        {
            public RemoveItemEventArgs(TItem removedItem)
            {
                RemovedItem = removedItem;
            }

            public TItem RemovedItem { get; private set; }
        }

        public delegate void RemoveItemEventHandler(object sender, RemoveItemEventArgs<T> e);

        public event RemoveItemEventHandler OnRemovingItem;

        protected override void RemoveItem(int index)
        {
            if (OnRemovingItem != null)
                OnRemovingItem(this, new RemoveItemEventArgs<T>(this[index]));
            base.RemoveItem(index);
        }
    }

    /// <summary>
    /// The open project: its store of objects, its events, the import of files through the
    /// MEF-exported import factories in the program's folder, and the stand-in's own project file
    /// (model groups and any other stored object, written with XmlSerializer).
    /// </summary>
    public class VdcProject
    {
        public VdcProject()
        {
            Store = new ObservableBindingList<IVdcObject>();
            isVmpzLoaded = new NotifyObject<bool>(false, "isVmpzLoaded", this, null, null, null);
        }

        /// <summary>
        /// The host creates the project once; a test may put a fresh one in place.
        /// </summary>
        public static VdcProject Instance { get; set; } = new VdcProject();

        public ObservableBindingList<IVdcObject> Store { get; private set; }

        public NotifyObject<bool> isVmpzLoaded { get; private set; }

        public event EventHandler OnProjectLoading;
        public event EventHandler OnProjectLoaded;
        public event EventHandler OnNewProjectCreating;

        /// <summary>
        /// Asks for a file when fileName is null, then hands it to the first import factory that
        /// accepts it.
        /// </summary>
        public IVdcImport AskAndImport(IProgressCallback progress, string fileName, string parameters)
        {
            var factories = GetImportFactories();
            if (fileName == null)
            {
                using (var dialog = new OpenFileDialog())
                {
                    dialog.Filter = string.Join("|", factories.Select(f =>
                        string.Format("{0} (*.{1})|*.{1}", f.Description, string.Join(";*.", f.Extensions))));
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return null;
                    fileName = dialog.FileName;
                }
            }
            var factory = factories.FirstOrDefault(f => f.AskCompatibility(fileName));
            if (factory == null)
            {
                MessageBox.Show("No import accepts " + Path.GetFileName(fileName) + ".", "Import");
                return null;
            }
            return factory.Import(fileName, parameters, progress);
        }

        private static List<IVdcImportFactory> GetImportFactories()
        {
            var catalog = new AggregateCatalog();
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                try
                {
                    var assemblyCatalog = new AssemblyCatalog(file);
                    assemblyCatalog.Parts.ToList();
                    catalog.Catalogs.Add(assemblyCatalog);
                }
                catch (Exception)
                {
                    // not an assembly with parts this program can load
                }
            }
            return new CompositionContainer(catalog).GetExportedValues<IVdcImportFactory>().ToList();
        }

        public void New()
        {
            if (OnNewProjectCreating != null)
                OnNewProjectCreating(this, EventArgs.Empty);
            Store.Clear();
            isVmpzLoaded.Value = false;
        }

        public void Open(string fileName)
        {
            var doc = new XmlDocument();
            doc.Load(fileName);
            var objects = new List<IVdcObject>();
            foreach (XmlElement element in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                if (element.Name == "VmGroup")
                {
                    objects.Add(new VdcVmGroup
                    {
                        Name = element.GetAttribute("Name"),
                        IsVisible = element.GetAttribute("Visible") != "false",
                        IsHighlighted = element.GetAttribute("Highlighted") == "true",
                        HighlightColor = ColorTranslator.FromHtml(element.GetAttribute("Color"))
                    });
                }
                else
                {
                    var type = Type.GetType(element.GetAttribute("Type"), true);
                    using (var reader = new XmlNodeReader(element.FirstChild))
                        objects.Add((IVdcObject)new XmlSerializer(type).Deserialize(reader));
                }
            }

            if (OnProjectLoading != null)
                OnProjectLoading(this, EventArgs.Empty);
            Store.RaiseListChangedEvents = false;
            Store.Clear();
            foreach (var o in objects)
                Store.Add(o);
            Store.RaiseListChangedEvents = true;
            Store.ResetBindings();
            isVmpzLoaded.Value = true;
            if (OnProjectLoaded != null)
                OnProjectLoaded(this, EventArgs.Empty);
        }

        public void Save(string fileName)
        {
            var doc = new XmlDocument();
            var root = doc.AppendChild(doc.CreateElement("VdcProject"));
            foreach (var o in Store)
            {
                var group = o as VdcVmGroup;
                XmlElement element;
                if (group != null)
                {
                    element = doc.CreateElement("VmGroup");
                    element.SetAttribute("Name", group.Name);
                    element.SetAttribute("Visible", group.IsVisible ? "true" : "false");
                    element.SetAttribute("Highlighted", group.IsHighlighted ? "true" : "false");
                    element.SetAttribute("Color", ColorTranslator.ToHtml(group.HighlightColor));
                }
                else
                {
                    element = doc.CreateElement("Object");
                    element.SetAttribute("Type", o.GetType().FullName + ", " + o.GetType().Assembly.GetName().Name);
                    var xml = new StringBuilder();
                    using (var writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
                        new XmlSerializer(o.GetType()).Serialize(writer, o);
                    element.InnerXml = xml.ToString();
                }
                root.AppendChild(element);
            }
            doc.Save(fileName);
        }
    }
}
