// Stands in for Visual Studio's VC project engine, which runs only inside Visual Studio: a VCProject
// read from a .vcxproj file and written back by Save(). Filters are kept in the .vcxproj itself, not in
// a .vcxproj.filters file beside it, a simplification. Tool files are the Import elements of the
// ImportGroup labelled ExtensionTargets.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.VisualStudio.VCProjectEngine
{
    public class VcxProject : VCProject
    {
        internal static readonly XNamespace ns = "http://schemas.microsoft.com/developer/msbuild/2003";
        readonly string path;
        readonly XDocument document;

        public VcxProject(string path)
        {
            this.path = path;
            document = XDocument.Load(path);
        }

        public dynamic VCProjectEngine { get { return new VcxProjectEngine(); } }

        public dynamic Files
        {
            get { return new VcxCollection(Items().Where(e => e.Name != ns + "Filter").Select(e => new VcxFile(e))); }
        }

        public dynamic Filters
        {
            get { return new VcxCollection(Items().Where(e => e.Name == ns + "Filter").Select(e => new VcxFilter(e))); }
        }

        public IVCCollection ToolFiles
        {
            get { return new VcxCollection(ToolImports().Select(e => new VcxToolFile((string)e.Attribute("Project")))); }
        }

        public dynamic AddFilter(string bstrFilterName)
        {
            XElement filter = new XElement(ns + "Filter", new XAttribute("Include", bstrFilterName));
            document.Root.Add(new XElement(ns + "ItemGroup", filter));
            return new VcxFilter(filter);
        }

        public void AddToolFile(VCToolFile ToolFile)
        {
            XElement group = document.Root.Elements(ns + "ImportGroup").FirstOrDefault(IsExtensionTargets);
            if (group == null)
            {
                group = new XElement(ns + "ImportGroup", new XAttribute("Label", "ExtensionTargets"));
                document.Root.Add(group);
            }
            group.Add(new XElement(ns + "Import", new XAttribute("Project", ((VcxToolFile)ToolFile).Path)));
        }

        public void RemoveToolFile(VCToolFile ToolFile)
        {
            ToolImports().Where(e => (string)e.Attribute("Project") == ((VcxToolFile)ToolFile).Path).Remove();
        }

        public void Save()
        {
            document.Save(path);
        }

        /// <summary>
        /// The items with an Include in the project's unlabelled item groups.
        /// </summary>
        IEnumerable<XElement> Items()
        {
            return document.Root.Elements(ns + "ItemGroup").Where(g => g.Attribute("Label") == null)
                           .Elements().Where(e => e.Attribute("Include") != null);
        }

        IEnumerable<XElement> ToolImports()
        {
            return document.Root.Elements(ns + "ImportGroup").Where(IsExtensionTargets).Elements(ns + "Import");
        }

        static bool IsExtensionTargets(XElement group)
        {
            return (string)group.Attribute("Label") == "ExtensionTargets";
        }

        /// <summary>
        /// Project files write paths with backslashes, which Path does not split on here.
        /// </summary>
        internal static string UnixPath(string path)
        {
            return path.Replace('\\', '/');
        }
    }

    public class VcxProjectEngine : VCProjectEngine
    {
        /// <summary>
        /// The customization file ships with the kernel compiler, so it is named, not read.
        /// </summary>
        public VCToolFile LoadToolFile(string File)
        {
            return new VcxToolFile(File);
        }
    }

    public class VcxToolFile : VCToolFile
    {
        public readonly string Path;

        public VcxToolFile(string path)
        {
            Path = path;
            Name = System.IO.Path.GetFileNameWithoutExtension(VcxProject.UnixPath(path));
        }

        public string Name { get; set; }
    }

    public class VcxFile : VCFile
    {
        readonly XElement item;

        public VcxFile(XElement item)
        {
            this.item = item;
        }

        public string Name
        {
            get { return Path.GetFileName(VcxProject.UnixPath((string)item.Attribute("Include"))); }
        }

        public string ItemType
        {
            get { return item.Name.LocalName; }
            set { item.Name = VcxProject.ns + value; }
        }
    }

    public class VcxFilter : VCFilter
    {
        readonly XElement item;

        public VcxFilter(XElement item)
        {
            this.item = item;
        }

        public string Name
        {
            get { return (string)item.Attribute("Include"); }
            set { item.SetAttributeValue("Include", value); }
        }

        public string UniqueIdentifier
        {
            get { return (string)item.Element(VcxProject.ns + "UniqueIdentifier"); }
            set { item.SetElementValue(VcxProject.ns + "UniqueIdentifier", value); }
        }

        public string Filter
        {
            get { return (string)item.Element(VcxProject.ns + "Extensions"); }
            set { item.SetElementValue(VcxProject.ns + "Extensions", value); }
        }
    }

    public class VcxCollection : IVCCollection
    {
        readonly List<object> items;

        public VcxCollection(IEnumerable<object> items)
        {
            this.items = items.ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
