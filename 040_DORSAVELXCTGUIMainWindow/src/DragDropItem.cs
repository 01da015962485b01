/*
 * Turns a Windows Forms drag event into a decision about what to open. Initialize clears the last
 * result, reads the dropped paths and passes them to two helpers that act only on their own file
 * count: one .xct or .a2l file, or an .a2l paired with an .xml. Any other drop leaves Action at
 * None.
 */
namespace DORSAVEL.XCT.GUI.MainWindow
{
    #region Using Directives

    using System.IO;
    using System.Windows.Forms;

    #endregion

    public class DragDropItem
    {
        #region Public Props

        public DragDropAction Action { get; set; }

        public string PrimaryFilePath { get; set; }

        public string SecondaryFilePath { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Resetting first keeps a reused instance from carrying a previous drop's paths into this
        /// one.
        /// </summary>
        public void Initialize(DragEventArgs e)
        {
            Action = DragDropAction.None;
            PrimaryFilePath = null;
            SecondaryFilePath = null;

            // Data that is not a file drop gives no string array, so Action stays None with null
            // paths.
            if (e.Data.GetData(DataFormats.FileDrop, false) is string[] draggedFiles)
            {
                InitializeSingleFileAction(draggedFiles);
                InitializeDoubleFileAction(draggedFiles);
            }
        }

        #endregion

        #region Private Methods

        private void InitializeSingleFileAction(string[] draggedFiles)
        {
            if (draggedFiles.Length != 1)
            {
                return;
            }

            // Lower-casing makes the match case-insensitive, so "Cal.A2L" counts as an .a2l file.
            var extension = Path.GetExtension(draggedFiles[0]).ToLower();

            if (extension == ".xct")
            {
                PrimaryFilePath = draggedFiles[0];
                Action = DragDropAction.OpenProject;
            }
            else if (extension == ".a2l")
            {
               PrimaryFilePath = draggedFiles[0];
                Action = DragDropAction.OpenA2lFile;
            }
        }

        private void InitializeDoubleFileAction(string[] draggedFiles)
        {
            if (draggedFiles.Length != 2)
            {
                return;
            }

            foreach (var draggedFile in draggedFiles)
            {
                var extension = Path.GetExtension(draggedFile).ToLower();

                if (extension == ".a2l")
                {
                    PrimaryFilePath = draggedFile;
                }
                else if (extension == ".xml")
                {
                    SecondaryFilePath = draggedFile;
                }
            }

            // File.Exists returns false for null, so a pair of two .a2l files leaves
            // SecondaryFilePath null and ends in the reset below.
            if (File.Exists(PrimaryFilePath) && File.Exists(SecondaryFilePath))
            {
                Action = DragDropAction.OpenA2lWithProjectFile;
            }
            else
            {
                PrimaryFilePath = null;
                SecondaryFilePath = null;
            }
        }

        #endregion
    }
}
