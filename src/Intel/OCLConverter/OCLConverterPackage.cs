using System;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Collections.Generic;

using EnvDTE;
using EnvDTE80;
using Intel.OpenCL.Tools;
using Microsoft.VisualStudio.VCProjectEngine;
using Microsoft.VisualStudio.Shell;

namespace Intel.OCLConverter
{
    /// <summary>
    /// This is the class that implements the package exposed by this assembly.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The minimum requirement for a class to be considered a valid package for Visual Studio
    /// is to implement the IVsPackage interface and register itself with the shell.
    /// This package uses the helper classes defined inside the Managed Package Framework (MPF)
    /// to do it: it derives from the Package class that provides the implementation of the 
    /// IVsPackage interface and uses the registration attributes defined in the framework to
    /// register itself and its components with the shell. These attributes tell the pkgdef creation
    /// utility what data to put into .pkgdef file.
    /// </para>
    /// <para>
    /// To get loaded into VS, the package must be referred by &lt;Asset Type="Microsoft.VisualStudio.VsPackage" ...&gt; in .vsixmanifest file.
    /// </para>
    /// </remarks>
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [ProvideAutoLoad("{f1536ef8-92ec-443c-9ed7-fdadf150da82}")]
    [InstalledProductRegistration("#110", "#112", "1.0", IconResourceID = 400)]
    [Guid(GuidList.guidOCLConverterPkgString)]
    public sealed class OCLConverterPackage : Package
    {
        StatusBar statusBar;

        public OCLConverterPackage()
        {
        }

        #region Package Members
        /////////////////////////////////////////////////////////////////////////////
        // Overriden Package Implementation

        protected override void Initialize()
        {
            base.Initialize();

            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (null != mcs)
            {
                CommandID menuCommandID = new CommandID(GuidList.guidOCLConverterCmdSet, (int)PkgCmdIDList.cmdIdOCLConverterCommand);
                var menuItem = new OleMenuCommand(new EventHandler(invokeHandler), menuCommandID);
                menuItem.BeforeQueryStatus += new EventHandler(beforeQueryStatus);
                mcs.AddCommand(menuItem);
            }

            // Cached once at load; the converter writes its result messages to this status bar.
            statusBar = getDTE().DTE.StatusBar;
        }
        
        private DTE2 getDTE()
        {
            return GetService(typeof(DTE)) as DTE2;
        }

        /// <summary>
        /// Returns the VC projects selected in Solution Explorer. Selected items that are not
        /// projects, or whose object is not a VCProject, are skipped by the empty catch, so the
        /// list may be empty.
        /// </summary>
        private List<VCProject> getSelectedProjects()
        {
            List<VCProject> vcProjects = new List<VCProject>();
            DTE2 dte = getDTE();
            UIHierarchy solutionExplorer = dte.ToolWindows.SolutionExplorer;
            Array selections = solutionExplorer.SelectedItems as Array;
            if(selections != null) {
                foreach(UIHierarchyItem hierarchyItem in selections) {
                    try {
                        Project prj = hierarchyItem.Object as Project;
                        VCProject vcproject = (VCProject)prj.Object;
                        vcProjects.Add(vcproject);
                    }
                    catch { }
                }
            }

            return vcProjects;
        }

        /// <summary>
        /// Label shows the reverse conversion if any selected project already has the build
        /// customization; otherwise it offers conversion to the kernel build. Empty selection keeps
        /// the default label.
        /// </summary>
        private void beforeQueryStatus(object sender, EventArgs e)
        {
            OleMenuCommand command = sender as OleMenuCommand;
            command.Visible = true;
            command.Text = Resources.MenuItemStandard2OpenCL;
            foreach(VCProject vcPrj in getSelectedProjects())
            {
                if (OCLConverterUtil.IsOpenCLProject(vcPrj))
                {
                    command.Text = Resources.MenuItemOpenCL2Standard;
                    break;
                }
            }
        }

        /// <summary>
        /// Each project toggles on its own: a project with the customization is converted back, any
        /// other gets it added. A failure on one project is swallowed so the rest still run.
        /// </summary>
        private void invokeHandler(object sender, EventArgs e)
        {
            foreach (VCProject vcPrj in getSelectedProjects())
            {
                VCProjectEngine engine = vcPrj.VCProjectEngine;
                try
                {
                    // Returns false when the customization is absent, which is the signal to
                    // convert the other way.
                    if (!OCLConverterUtil.ConvertOpenCL2STD(statusBar, vcPrj))
                    {
                        OCLConverterUtil.ConvertSTD2OpenCL(statusBar, vcPrj, engine);
                    }
                }
                catch { }
            }
        }
        #endregion Package Members
    }
    }
