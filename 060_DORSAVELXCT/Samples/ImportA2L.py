# XCTConsole ImportA2L.py <file.a2l> <projectconfig.xml> <saved.xct>: a project from an A2L file and a
# project configuration file, saved as the project file given.
import sys
project = XCT.LoadA2LFileAndProjectConfigFile(sys.argv[1], sys.argv[2])
for configuration in project.Configurations:
    print("configuration %s (%s)" % (configuration.Name, configuration.ModelIdentifier))
project.SaveAs(sys.argv[3])
print("saved " + sys.argv[3])
