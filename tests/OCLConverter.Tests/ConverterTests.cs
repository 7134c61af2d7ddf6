/*
 * Tests drive the converter package through Example.Program's Run and Load. Each project is
 * written as a temporary .vcxproj holding one ItemGroup, and the saved file is read back to check
 * that each run toggles it between the kernel build and standard C++. Run reads the menu label
 * before it clicks, so the expected label names the direction that click takes. The telemetry stub
 * writes usage events to Trace, which the constructor's listener captures into a writer.
 */
using System;
using System.Diagnostics;
using System.IO;
using Example;
using Moq;
using Xunit;

namespace OCLConverter.Tests
{
    public class ConverterTests
    {
        const string ToKernel = "Convert to Kernel Build Project", ToStandard = "Convert to Standard C++ Project";
        const string Kernel = "<None Include=\"kernels\\add.cl\" />";
        readonly StringWriter events = new StringWriter();

        public ConverterTests()
        {
            Trace.Listeners.Add(new TextWriterTraceListener(events));
        }

        static string NewProject(string items)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".vcxproj");
            // The MSBuild namespace is needed because the stub looks up ItemGroup and its items in
            // it; the group has no Label, so the stub counts its elements as project items.
            File.WriteAllText(path, "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><ItemGroup>" + items + "</ItemGroup></Project>");
            return path;
        }

        [Fact]
        public void LoadRegistersTheCommand()
        {
            Assert.NotNull(Program.Load(Mock.Of<EnvDTE.StatusBar>()));
        }

        [Fact]
        public void EmptySelectionOffersTheKernelBuildAndConvertsNothing()
        {
            // With no paths the selection is empty, so the status bar keeps the empty text Run
            // sets up.
            Assert.Equal(new[] { ToKernel, "" }, Program.Run());
        }

        [Fact]
        public void ConvertsToTheKernelBuild()
        {
            string project = NewProject(Kernel);
            Assert.Equal(new[] { ToKernel, "Project converted to a kernel build project." }, Program.Run(project));
            string saved = File.ReadAllText(project);
            Assert.Contains("<Import Project=\"$(VCTargetsPath)\\BuildCustomizations\\KernelBuild.targets\" />", saved);
            Assert.Contains("<KernelCompile Include=\"kernels\\add.cl\" />", saved);
            Assert.Contains("<Filter Include=\"Kernel Files\">", saved);
            Assert.Contains("<Extensions>cl</Extensions>", saved);
            Assert.Contains("<UniqueIdentifier>{130792C9-6FD7-403F-A0C7-5FC5E1476645}</UniqueIdentifier>", saved);
            Assert.Contains("C++ to OpenCL", events.ToString());
        }

        [Fact]
        public void ConvertsBackToTheStandardBuild()
        {
            string project = NewProject(Kernel);
            // This first run converts to the kernel build, so the second run's label offers the
            // standard project.
            Program.Run(project);
            Assert.Equal(new[] { ToStandard, "Project converted to a standard C++ project." }, Program.Run(project));
            string saved = File.ReadAllText(project);
            Assert.DoesNotContain("KernelBuild.targets", saved);
            Assert.Contains(Kernel, saved);
            Assert.Contains("OpenCL to C++", events.ToString());
        }

        [Fact]
        public void OnlyFilesWithExactlyTheKernelExtensionAreRetyped()
        {
            // upper.CL tests that the extension match is case-sensitive, and Makefile has no
            // extension at all.
            string project = NewProject(Kernel + "<None Include=\"upper.CL\" /><None Include=\"Makefile\" />");
            Program.Run(project);
            string saved = File.ReadAllText(project);
            Assert.Contains("<KernelCompile Include=\"kernels\\add.cl\" />", saved);
            Assert.Contains("<None Include=\"upper.CL\" />", saved);
            Assert.Contains("<None Include=\"Makefile\" />", saved);
        }

        [Fact]
        public void AnExistingFilterIsKeptAndNotAddedTwice()
        {
            string filter = "<Filter Include=\"Kernel Files\"><Extensions>cl;clh</Extensions></Filter>";
            string project = NewProject(Kernel + filter);
            Program.Run(project);
            // Spaces and line breaks are stripped so the text compares however Save lays out the
            // XML; equal first and last indexes mean exactly one Filter element.
            string saved = File.ReadAllText(project).Replace(" ", "").Replace("\r", "").Replace("\n", "");
            Assert.Contains(filter.Replace(" ", ""), saved);
            Assert.Equal(saved.IndexOf("<Filter"), saved.LastIndexOf("<Filter"));
        }

        [Fact]
        public void EachSelectedProjectTogglesOnItsOwn()
        {
            string converted = NewProject(Kernel), plain = NewProject(Kernel);
            Program.Run(converted);
            // One converted and one plain project give the standard label, yet each project flips
            // its own state, as the two asserts below show.
            Assert.Equal(ToStandard, Program.Run(plain, converted)[0]);
            Assert.Contains("KernelBuild.targets", File.ReadAllText(plain));
            Assert.DoesNotContain("KernelBuild.targets", File.ReadAllText(converted));
        }

        [Fact]
        public void AProjectThatIsNotCppIsSkipped()
        {
            string project = NewProject(Kernel);
            // Program gives any path not ending in .vcxproj a plain object as its project, so
            // Tool.csproj needs no file on disk.
            Assert.Equal(new[] { ToKernel, "Project converted to a kernel build project." }, Program.Run("Tool.csproj", project));
            Assert.Contains("KernelBuild.targets", File.ReadAllText(project));
        }
    }
}
