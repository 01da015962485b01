/*
 * Exercises the raster editor's grid, row objects and context commands on a fresh configuration
 * inside EditorApp.Run. The editor's types are internal, so New, Call and Get reach them by
 * reflection. Rasters adds rasters through the add command, sets their priorities and minimum
 * times, and reruns the plausibility check so the conflict queries see the new values. Each
 * command gets its row or configuration as context through Cmd, and Enabled reads its state from a
 * fresh menu item context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.RasterEditor.Controls;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.GAL.SyncFusionUI;
using Syncfusion.Windows.Forms.Grid;
using Xunit;

namespace XCT.Tests.P055_RasterEditor
{
    /// <summary>The raster editor's grid, row objects, property rows and context commands on a new XETK-S30.1 configuration.</summary>
    [Collection("FrameworkApplication")]
    public class RasterEditorTests
    {
        /// <summary>
        /// Every type name passed to New, and the Constants type in the first test, is resolved
        /// against this assembly.
        /// </summary>
        static readonly Assembly Asm = typeof(ConfigurationPropertyGrid).Assembly;
        /// <summary>
        /// Includes non-public and static members so that private constructors, methods and fields
        /// are found as well.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The name is relative to the raster editor namespace; if it does not resolve, GetType
        /// returns null and CreateInstance throws before any test code runs.
        /// </summary>
        static object New(string type, params object[] args) => Activator.CreateInstance(Asm.GetType("DORSAVEL.XCT.GUI.RasterEditor." + type), Any, null, args, null);
        /// <summary>
        /// Looks the method up on the runtime type; an overloaded name makes GetMethod throw
        /// because the match is ambiguous.
        /// </summary>
        static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Any).Invoke(o, args);
        static object Get(object o, string name) => o.GetType().GetProperty(name, Any).GetValue(o);

        /// <summary>A context command of the raster grid with its context set.</summary>
        static object Cmd(string name, object context)
        {
            object cmd = New("Commands." + name);
            ((IContextMenuCommand)cmd).SetContext(context);
            return cmd;
        }

        static bool Enabled(object cmd)
        {
            // A new context per call means the result reflects only this OnUpdateUI call, not an
            // earlier one.
            var context = new SfMenuItemContext(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem());
            ((IMenuCommand)cmd).OnUpdateUI(context);
            return context.Enabled;
        }

        /// <summary>Adds rasters through the add command and gives them these priorities and minimum times.</summary>
        static IList<IConfigRaster> Rasters(IConfiguration config, params (uint priority, uint time)[] values)
        {
            // One add command runs per tuple; the tuple itself is used only in the loop below.
            foreach (var v in values)
                ((ICommand)Cmd("AddRasterCmd", config)).Run();
            IList<IConfigRaster> rasters = config.ConfigData.ConfigRasters.ConfigRaster;
            // Pairs values[i] with rasters[i] from the start of the list, so the tuples match the
            // added rasters only if the list was empty before.
            for (int i = 0; i < values.Length; i++)
            {
                rasters[i].ProjectRaster.Priority = values[i].priority;
                rasters[i].ProjectRaster.RasterMinTime = values[i].time;
            }
            // The conflict flags are read after this check; the tests rerun it after every later
            // priority or time change.
            config.ConfigData.ConfigRasters.PlausibilityCheck();
            return rasters;
        }

        [Fact]
        public void RasterGrid_ShowsTheRasters_AndWritesEditedCellsAndNewTriggersBack()
        {
            EditorApp.Run(config =>
            {
                IList<IConfigRaster> rasters = Rasters(config, (2, 500), (1, 1000));
                var grid = (GridControl)New("Controls.ProjectRasterGrid");
                Call(grid, "SetConfiguration", config);
                var objects = Asm.GetType("DORSAVEL.XCT.GUI.RasterEditor.RasterGridObject");
                var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(objects));
                foreach (IConfigRaster raster in rasters)
                    list.Add(Activator.CreateInstance(objects, raster, config));
                Call(grid, "AppendGridObjects", list);

                // grid[row, column] is used here: row 2 is the second raster, (1, 1000), so column
                // 1 holds its name and column 2 holds its time as "1000".
                Assert.Equal(2, grid.RowCount);
                Assert.Equal(rasters[1].ProjectRaster.Name, grid[2, 1].Text);
                Assert.Equal("1000", grid[2, 2].Text);

                // Column 3 writes back as the priority: "5" becomes 5u. The non-numeric "ten" then
                // leaves the time at 1000.
                grid[2, 3].CellValue = "5";
                Assert.Equal(5u, rasters[1].ProjectRaster.Priority);
                grid[2, 2].CellValue = "ten";
                Assert.Equal(1000u, rasters[1].ProjectRaster.RasterMinTime);

                // Choosing "New timer" as trigger source creates a timer trigger that runs at the raster's minimum time
                // (the model's minimum rate at least).
                Assert.Contains("New timer", grid[1, 6].ChoiceList.Cast<string>());
                grid[1, 6].CellValue = "New timer";
                var timer = Assert.IsAssignableFrom<ITimerTrigger>(rasters[0].Trigger);
                Assert.Same(timer, config.ConfigData.Triggers.TimerTrigger.Single());
                // The timer takes 500, which is the minimum time of rasters[0], the (2, 500)
                // raster.
                Assert.Equal(500ul, timer.Time);

                // "New trace" (where the model has trace windows) gives the timer-triggered raster a new trace trigger in its place
                var newTrace = Asm.GetType("DORSAVEL.XCT.GUI.RasterEditor.Constants").GetField("s_newTraceTrigger", Any).GetValue(null);
                // A new row object for the same raster is enough, because SetTriggerSource writes
                // the trigger to the raster model itself.
                Call(Activator.CreateInstance(objects, rasters[0], config), "SetTriggerSource", newTrace);
                Assert.Same(config.ConfigData.Triggers.TraceTrigger.Single(), Assert.IsAssignableFrom<ITraceTrigger>(rasters[0].Trigger));
            });
        }

        [Fact]
        public void PropertyRows_OfATimerTriggeredRaster_WriteTheTriggerTime()
        {
            EditorApp.Run(config =>
            {
                IConfigRaster raster = Rasters(config, (1, 10)).Single();
                config.ConfigData.Triggers.CreateTimerTrigger(raster, 10);
                var row = (ICustomTypeDescriptor)Get(New("RasterGridObject", raster, config), "CustomTypeDescriptor");
                PropertyDescriptor time = row.GetProperties(new Attribute[0]).Cast<PropertyDescriptor>().Single(p => p.DisplayName == "Time");
                // The property is set from a string; "250" reaches the trigger as 250ul.
                time.SetValue(row, "250");
                Assert.Equal(250ul, ((ITimerTrigger)raster.Trigger).Time);
            });
        }

        [Fact]
        public void ResolveTimeConflict_GivesTheShortestTimeTheHighestPriority()
        {
            EditorApp.Run(config =>
            {
                // The higher priority raster is the slower one: both are in conflict, the third is not.
                IList<IConfigRaster> rasters = Rasters(config, (3, 100), (2, 10), (1, 1000));
                // Priority 3 has 100 and priority 2 has 10, so a higher priority has the longer
                // time and both are flagged. The third raster, priority 1 with 1000, is not
                // flagged.
                Assert.Equal(new[] { true, true, false }, rasters.Select(r => r.HasRasterMinTimeConflicts()));
                Assert.False(rasters.Any(r => r.HasPriorityConflicts()));

                object cmd = Cmd("ResolveTimeConflictCmd", New("RasterGridObject", rasters[0], config));
                Assert.True(Enabled(cmd));
                ((ICommand)cmd).Run();
                // The 10 raster now has 3 and the 100 raster has 2; the third keeps 1, so no time
                // conflict remains and the command turns off.
                Assert.Equal(new uint[] { 2, 3, 1 }, rasters.Select(r => r.ProjectRaster.Priority));
                Assert.False(rasters.Any(r => r.HasRasterMinTimeConflicts()));
                Assert.False(Enabled(cmd));
            });
        }

        [Fact]
        public void ConflictCommands_AreOfferedOnlyForTheirConflicts()
        {
            EditorApp.Run(config =>
            {
                // Both rasters have priority 2, which is the priority conflict the reassign
                // command is offered for.
                IList<IConfigRaster> rasters = Rasters(config, (2, 10), (2, 100));
                object row = New("RasterGridObject", rasters[0], config);
                Assert.True(rasters[0].HasPriorityConflicts());
                Assert.True(Enabled(Cmd("ReassignPrioritiesCmd", row)));

                rasters[1].ProjectRaster.Priority = 1;
                config.ConfigData.ConfigRasters.PlausibilityCheck();
                Assert.False(Enabled(Cmd("ReassignPrioritiesCmd", row)));

                // A time conflict is not offered for solving while a raster has priority 0.
                rasters[1].ProjectRaster.RasterMinTime = 1;
                // Time 1 under priority 0 against time 10 under priority 2 keeps a time conflict
                // flagged, yet the resolve command stays disabled.
                rasters[1].ProjectRaster.Priority = 0;
                config.ConfigData.ConfigRasters.PlausibilityCheck();
                Assert.True(rasters[0].HasRasterMinTimeConflicts());
                Assert.False(Enabled(Cmd("ResolveTimeConflictCmd", row)));
            });
        }

        [Fact]
        public void EnableCommand_SwitchesTheRasterOffAndOn()
        {
            EditorApp.Run(config =>
            {
                IConfigRaster raster = Rasters(config, (1, 10)).Single();
                object cmd = Cmd("EnableRasterCmd", New("RasterGridObject", raster, config));
                ((ICommand)cmd).Run();
                // The same command toggles: the first run switches the raster off, the second
                // switches it on again.
                Assert.False(raster.Enabled);
                ((ICommand)cmd).Run();
                Assert.True(raster.Enabled);
            });
        }
    }
}
