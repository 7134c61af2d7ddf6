// Does Visual Studio's part, and no more: selects the given items in Solution Explorer, loads the
// package, shows the command's context-menu label and clicks it.
//   mono example/bin/Debug/net48/Example.exe PATH...
// A .vcxproj path is opened through the VC project engine stand-in as a C++ project; any other path is
// selected as a project that is not C++.
using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using EnvDTE;
using EnvDTE80;
using Intel.OCLConverter;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.VCProjectEngine;
using Moq;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string[] shown = Run(args);
            Console.WriteLine("Menu: " + shown[0]);
            Console.WriteLine("Status bar: " + shown[1]);
            return 0;
        }

        /// <summary>
        /// Returns the command's menu label and the status bar's text after the click.
        /// </summary>
        public static string[] Run(params string[] paths)
        {
            Mock<StatusBar> statusBar = new Mock<StatusBar>();
            statusBar.SetupProperty(s => s.Text, "");
            OleMenuCommand command = Load(statusBar.Object, paths);
            _ = command.OleStatus; // the context menu queries the status before it shows the label
            string label = command.Text;
            command.Invoke();
            return new[] { label, statusBar.Object.Text };
        }

        /// <summary>
        /// Loads the package into a Visual Studio with the given items selected in Solution Explorer and
        /// returns its command, found by ID through the package's menu command service.
        /// </summary>
        public static OleMenuCommand Load(StatusBar statusBar, params string[] paths)
        {
            object[] selection = paths.Select(path => Mock.Of<UIHierarchyItem>(item => item.Object == Mock.Of<Project>(
                project => project.Object == (path.EndsWith(".vcxproj") ? new VcxProject(path) : new object())))).ToArray();
            Mock<DTE2> dte = new Mock<DTE2>();
            dte.As<DTE>();
            dte.Setup(d => d.DTE.StatusBar).Returns(statusBar);
            dte.Setup(d => d.ToolWindows.SolutionExplorer.SelectedItems).Returns(selection);

            // Visual Studio's SetSite runs through ThreadHelper, which needs WPF; so the DTE goes into the
            // package's own service container and Initialize is called as SetSite calls it once sited.
            OCLConverterPackage package = new OCLConverterPackage();
            ((IServiceContainer)package).AddService(typeof(DTE), dte.Object);
            typeof(Package).GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(package, null);

            IMenuCommandService commands = (IMenuCommandService)((IServiceProvider)package).GetService(typeof(IMenuCommandService));
            return (OleMenuCommand)commands.FindCommand(new CommandID(GuidList.guidOCLConverterCmdSet, (int)PkgCmdIDList.cmdIdOCLConverterCommand));
        }
    }
}
