/*
 * Connects a project to each of its configurations through events. Where a configuration has a
 * memory layout calculator, the project's AfterMcuChanged runs when the active MCU changes. Every
 * configuration's raster plausibility event runs the project's distab plausibility check. A
 * project without ProjectData gets no handlers.
 */
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
	public class ProjectConfigurationDependencies
	{
		private readonly Project _project;

		public ProjectConfigurationDependencies(Project project)
		{
			_project = project;
		}

		public void SetupDependencies()
		{
			if (_project.ProjectData == null) return;

			// 1) cross class dependencies within the scope project
			// 2) cross class dependencies within the scope configuration
			// 3) cross class dependencies between project and configuration: project dominates configuration
			SetupProjectInternalDependencies();

			foreach (IConfiguration configuration in _project.Configurations)
			{
				SetupConfigurationInternalDependencies(configuration);
				SetupProjectConfigurationDependencies(configuration);
			}
		}

		private void SetupProjectInternalDependencies()
		{
			//nothing
		}	

		private void SetupConfigurationInternalDependencies(IConfiguration configuration)
		{
			//nothing
		}	

		private void SetupProjectConfigurationDependencies(IConfiguration configuration)
		{
			if (configuration.MemoryLayoutCalculator != null)
			{
				// Handlers are added with +=, so a second call to SetupDependencies on the same
				// project attaches them again and each then runs twice per event.
				configuration.MemoryLayoutCalculator.AfterActiveMcuChanged += new McuEventHandler(_project.AfterMcuChanged);
			}

			configuration.ConfigData.ConfigRasters.AfterPlausibilityChecked += new FunctionLibrary.VoidEventHandler(
				_project.ProjectData.DistabConfiguration.CheckPlausibility);
		}
	}
}
