/*
 * Checks the path helpers of FileUtilityService, resolved through SAF as a singleton extension
 * under Framework.Services. The expected values follow Windows path rules: backslash separators,
 * drive and directory names compared without regard to case, and null where two paths share no
 * root.
 */
using Solrolin.Framework.Core;
using Solrolin.Framework.Services.FileUtilityService;
using Xunit;
using App = XCT.Tests.P016_FrameworkCore.TestApplication;

namespace XCT.Tests.P022_FileUtilityService
{
    [Collection("FrameworkApplication")]
    public class FileUtilityServiceTests
    {
        private static void WithService(System.Action<IFileUtilityService> test)
        {
            // The Reflect entry names the service type and its assembly location and marks it
            // singleton.
            string xml = App.Extension("Framework.Services", "<Reflect extension=\"FileUtilityService\" type=\"Solrolin.Framework.Services.FileUtilityService.FileUtilityService\" assembly=\""
                + typeof(IFileUtilityService).Assembly.Location + "\" singleton=\"true\"/>");
            App.Run(xml, a => test(SAF.New<IFileUtilityService>("Framework.Services.FileUtilityService")));
        }

        [Fact]
        public void PathFunctions_BuildAndRelatePaths()
        {
            WithService(service =>
            {
                // "b\.." cancels out, "." is dropped and the doubled backslash collapses to one.
                Assert.Equal(@"C:\a\c\d", service.PathCanonicalize(@"C:\a\b\..\.\c\\d"));
                // ".." above the drive root stays at the root, so the result is C:\a.
                Assert.Equal(@"C:\a", service.PathCanonicalize(@"C:\a\..\..\a"));
                // The leading backslash of the second part does not make it a new root; it is
                // appended and then canonicalized.
                Assert.Equal(@"C:\a\c", service.PathAppend(@"C:\a", @"\b\..\c"));
                // The prefix is matched without regard to case and returned in the first path's
                // casing.
                Assert.Equal(@"C:\win", service.PathCommonPrefix(@"C:\win\desktop", @"c:\WIN\system"));
                // From folder b, the sibling folder c is reached through "..". From the parent a,
                // the result starts with ".\".
                Assert.Equal(@"..\c\f.txt", service.PathRelativePathTo(@"C:\a\b", @"C:\a\c\f.txt"));
                Assert.Equal(@".\b\f.txt", service.PathRelativePathTo(@"C:\a", @"C:\a\b\f.txt"));
                Assert.Null(service.PathRelativePathTo(@"C:\a", @"D:\a"));
                Assert.Equal("file.txt", service.PathFindFileName(@"C:\dir\file.txt"));
                // Returns the rest of the path after its first component, C:.
                Assert.Equal(@"dir\file.txt", service.PathFindNextComponent(@"C:\dir\file.txt"));
                Assert.Equal("a.txt", service.PathEnsureExtension("a", ".txt"));
                // An existing extension is kept, even a different one.
                Assert.Equal("a.log", service.PathEnsureExtension("a.log", ".txt"));
                // Surrounding spaces are trimmed before the trailing backslash is added.
                Assert.Equal(@"C:\a\", service.PathEnsureBackslash(@" C:\a "));
            });
        }

        [Fact]
        public void PathFunctions_ClassifyPaths()
        {
            WithService(service =>
            {
                Assert.True(service.PathIsUNC(@"\\srv\share\x"));
                Assert.True(service.PathIsUNCServer(@"\\srv"));
                Assert.True(service.PathIsUNCServerShare(@"\\srv\share"));
                Assert.False(service.PathIsUNCServerShare(@"\\srv\share\x"));
                Assert.True(service.PathIsRoot(@"C:\"));
                Assert.False(service.PathIsRoot(@"C:\a"));
                Assert.True(service.PathIsSameRoot(@"C:\a\b", @"c:\x"));
                Assert.True(service.PathIsFileSpec("name.txt"));
                Assert.False(service.PathIsFileSpec(@"dir\name.txt"));
                // "long name.text" has a space and a four-letter extension; "SHORT.TXT" fits the
                // 8.3 form.
                Assert.True(service.PathIsLongFormatFileSpec("long name.text"));
                Assert.False(service.PathIsLongFormatFileSpec("SHORT.TXT"));
                Assert.Equal("\"a b\"", service.PathQuoteSpaces("a b"));
                Assert.Equal("a b", service.PathUnquoteSpaces("\"a b\""));
            });
        }
    }
}
