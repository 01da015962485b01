using System.IO;
using DORSAVEL.XCT.BLC.Project.A2LFileMerge;
using Xunit;

namespace XCT.Tests.P047_Project
{
    /// <summary>Which interfaces of the A2ML block an A2L's IF_DATA sections use (decides the XCPplus part of the A2L export).</summary>
    public class A2lContentAnalyserTests
    {
        static A2LContentAnalyser Analyse(string a2l)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, a2l);
            var analyser = new A2LContentAnalyser(file);
            analyser.Initialize();
            File.Delete(file);
            return analyser;
        }

        [Fact]
        public void OnlyAnInterfaceWithItsOwnIfDataCountsAsUsed()
        {
            // XCPplus is declared but only the interface whose name starts with it has an IF_DATA block.
            var analyser = Analyse(
                "/begin PROJECT P \"\"\n/begin MODULE M \"\"\n" +
                "/begin A2ML\nblock \"IF_DATA\" taggedunion if_data {\n" +
                "\"XCPplus\" struct { uint; };\n\"XCPplus_ETH\" struct { uint; };\n};\n/end A2ML\n" +
                "/begin IF_DATA XCPplus_ETH 0x0101\n/end IF_DATA\n" +
                "/end MODULE\n/end PROJECT\n");
            Assert.False(analyser.AmlUsed(SupportedAMLs.XCPplus));

            // An empty A2ML block declares no interface.
            analyser = Analyse(
                "/begin PROJECT P \"\"\n/begin MODULE M \"\"\n" +
                "/begin A2ML\n/end A2ML\n" +
                "/end MODULE\n/end PROJECT\n");
            Assert.False(analyser.AmlUsed(SupportedAMLs.XCPplus));
        }
    }
}
