/*
 * Tests that the string utility service's Parse replaces resource ids written as {res:…} or
 * (res:…), also beside format arguments, while the resources set up by the resource service tests
 * are loaded.
 */
using Solrolin.Framework.Core;
using Solrolin.Framework.Services.StringUtilityService;
using Xunit;

namespace XCT.Tests.P027_StringUtilityService
{
    /// <summary>
    /// Tests in the "FrameworkApplication" collection run one after another, never in parallel with
    /// each other.
    /// </summary>
    [Collection("FrameworkApplication")]
    public class StringUtilityServiceTests
    {
        [Fact]
        public void Parse_ReplacesResourceIdsAlsoInsideFoundTexts()
        {
            P061_ResourceService.ResourceServiceTests.RunWithResources(a =>
            {
                IStringUtilityService service = SAF.New<IStringUtilityService>("Framework.Services.StringUtilityService");

                Assert.Equal("Hello World!", service.Parse("{res:Text.Greeting}!"));
                // The {0} placeholder takes the argument 5, and an id that has no resource is
                // replaced by the bare id, so "(res:Text.Unknown)" becomes "Text.Unknown".
                Assert.Equal("5: Text.Unknown", service.Parse("{0}: (res:Text.Unknown)", 5));
            });
        }

        [Fact]
        public void Parse_ReplacesAParenthesisedIdFollowedByABracedOne()
        {
            P061_ResourceService.ResourceServiceTests.RunWithResources(a =>
            {
                IStringUtilityService service = SAF.New<IStringUtilityService>("Framework.Services.StringUtilityService");

                // Both forms in one text: the parenthesised id must be replaced even though a
                // braced id follows it.
                Assert.Equal("Hello World and Hello World", service.Parse("(res:Text.Greeting) and {res:Text.Greeting}"));
            });
        }
    }
}
