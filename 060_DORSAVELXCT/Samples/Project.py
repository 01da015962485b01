# XCTConsole Project.py <project.xct> <flash folder> <saved.xct>: lists the configurations, imports the flash
# configuration of the folder into the first one and removes it again, and saves the project under a new name.
import sys
project = XCT.LoadProject(sys.argv[1])
configurations = project.Configurations
for configuration in configurations:
    print("configuration %s (%s)" % (configuration.Name, configuration.ModelIdentifier))
print("flash configuration imported: %s" % configurations[0].ImportFlashConfiguration(sys.argv[2]))
configurations[0].RemoveFlashConfiguration()
project.SaveAs(sys.argv[3])
print("saved " + sys.argv[3])
