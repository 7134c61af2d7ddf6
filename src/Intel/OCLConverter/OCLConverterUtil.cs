/*
 * Switches a Visual C++ project between a plain C++ build and an OpenCL build by attaching or
 * detaching one build customization tool file. A project counts as OpenCL when an attached tool
 * file's name equals the customization name. The package's menu handler calls ConvertOpenCL2STD
 * first and calls ConvertSTD2OpenCL only when that returns false, so a single command toggles
 * direction. Each conversion changes the tool-file list, resets the item type of kernel-extension
 * files through ChangeBuildStatus, saves the project, writes a status-bar message and then reports
 * an event.
 */
using System;
using System.IO;

using EnvDTE;
using Intel.OpenCL.Tools;
using Microsoft.VisualStudio.VCProjectEngine;

namespace Intel.OCLConverter
{
    public class OCLConverterUtil
    {
        /// <summary>
        /// Stops at the first tool file whose name matches, using ordinal case-sensitive string
        /// Equals. A project with no tool files returns false. The package uses the result only to
        /// pick the menu text.
        /// </summary>
        public static bool IsOpenCLProject(VCProject vcProject)
        {
            IVCCollection toolFiles = vcProject.ToolFiles;
            foreach (VCToolFile toolFile in toolFiles)
            {
                if (toolFile.Name.Equals(Resources.BuildCustomizationName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds if the project is opencl/standard project
        /// if its opencl project convert it to standard one and return true otherwise return false.
        /// </summary>
        public static bool ConvertOpenCL2STD(StatusBar statusBar, VCProject vcProject)
        {
            IVCCollection toolFiles = vcProject.ToolFiles;
            foreach (VCToolFile toolFile in toolFiles)
            {
                if (toolFile.Name.Equals(Resources.BuildCustomizationName))
                {
                    // Returning right after the removal means the loop never advances over a
                    // collection it has just changed, and only the first matching tool file is
                    // removed.
                    vcProject.RemoveToolFile(toolFile);
                    // Kernel files get the item type named by BuildTypeNone, the reverse of
                    // AddKernelsToBuild.
                    RemoveKernelsFromBuild(vcProject);
                    // Save runs before the message and the events, so an exception from Save skips
                    // both of them.
                    vcProject.Save();
                    Print(statusBar, Resources.SuccessOpenCL2Standard);

                    PhoneHomeUtils.SendPhoneHomeEvent("cb_build_vs_ioc_convert", "build_vs", "Converted OpenCL project to C++ project");
                    GoogleAnalyticsUtils.sendEvent(GoogleAnalyticsUtils.Category.BUILD,
                                                   GoogleAnalyticsUtils.Tool.VISUAL_STUDIO,
                                                   GoogleAnalyticsUtils.ActivationMethod.OUT_OF_TOOL_OTHER,
                                                   GoogleAnalyticsUtils.ToolAction.CONVERT,
                                                   GoogleAnalyticsUtils.ActionDetail.NONE,
                                                   "OpenCL to C++");
                    return true;
                }
            }

            // False means no customization was found and nothing changed; the caller takes this as
            // the cue to convert the other way.
            return false;
        }

        /// <summary>
        /// Converts standard c++ project to OpenCL project.
        /// </summary>
        public static void ConvertSTD2OpenCL(StatusBar statusBar, VCProject vcProject, VCProjectEngine engine)
        {
            // The caller reaches this only after ConvertOpenCL2STD found no matching tool file, so
            // the loaded customization is attached to a project that has none.
            VCToolFile openCLToolFile = engine.LoadToolFile(Resources.BuildCustomizationPath);
            vcProject.AddToolFile(openCLToolFile);
            AddKernelsToBuild(vcProject);
            // The filter is created only when none with this name exists, so repeated toggling
            // does not pile up duplicate filters.
            AddOpenCLFilesFilter(vcProject);
            vcProject.Save();
            Print(statusBar, Resources.SuccessStandard2OpenCL);

            PhoneHomeUtils.SendPhoneHomeEvent("cb_build_vs_ioc_convert", "build_vs", "Converted C++ project to OpenCL project");
            GoogleAnalyticsUtils.sendEvent(GoogleAnalyticsUtils.Category.BUILD,
                                           GoogleAnalyticsUtils.Tool.VISUAL_STUDIO,
                                           GoogleAnalyticsUtils.ActivationMethod.OUT_OF_TOOL_OTHER,
                                           GoogleAnalyticsUtils.ToolAction.CONVERT,
                                           GoogleAnalyticsUtils.ActionDetail.NONE,
                                           "C++ to OpenCL");
        }

        private static void RemoveKernelsFromBuild(VCProject project)
        {
            ChangeBuildStatus(project, Resources.OpenCLFileExtension, Resources.BuildTypeNone);
        }

        private static void AddKernelsToBuild(VCProject project)
        {
            ChangeBuildStatus(project, Resources.OpenCLFileExtension, Resources.BuildTypeIntelOpenCL);
        }

        private static void AddOpenCLFilesFilter(VCProject vcProject)
        {
            VCFilter openCLFilter = null;
            foreach(VCFilter filter in vcProject.Filters)
            {
                if(filter.Name.Equals(Resources.OpenCLFilterName))
                {
                    openCLFilter = filter;
                    break;
                }
            }

            // Pattern and identifier are set only on a new filter; an existing filter with the
            // same name is kept unchanged.
            if (openCLFilter == null)
            {
                openCLFilter = vcProject.AddFilter(Resources.OpenCLFilterName);
                openCLFilter.Filter = Resources.OpenCLFilterExtensions;
                openCLFilter.UniqueIdentifier = Resources.OpenCLFilterGUID;
            }
        }

        /// <summary>
        /// Path.GetExtension keeps the leading dot, so "src\k.cl" yields ".cl", and the configured
        /// extension must include the dot to match. The comparison is case-sensitive, so a
        /// differently cased extension is left untouched.
        /// </summary>
        private static void ChangeBuildStatus(VCProject project, string fileExtension, string buildType)
        {
            foreach (VCFile file in project.Files)
            {
                if (fileExtension.Equals(Path.GetExtension(file.Name)))
                {
                    file.ItemType = buildType;
                }
            }
        }

        /// <summary>
        /// Each call overwrites whatever text the status bar held before.
        /// </summary>
        private static void Print(StatusBar statusBar, string message)
        {
            statusBar.Text = message;
        }
    }
}
