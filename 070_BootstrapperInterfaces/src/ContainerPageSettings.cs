namespace DORSAVEL.GENESIS.Bootstrapper.Interfaces
{
    /// <summary>
    /// What the Next button of the wizard does on a page.
    /// </summary>
    public enum EButtonFunction
    {
        Next,
        NextPage = Next,
        BackPage,
        Continue,
        Install,
        ProceedToInstallation
    }

    /// <summary>
    /// The state a wizard page asks of the container's buttons.
    /// </summary>
    public class ContainerPageSettings
    {
        public ContainerPageSettings()
        {
            EnableNextPageButton = true;
            EnablePreviousPageButton = true;
            EnableCancelButton = true;
            ButtonNextFunction = EButtonFunction.Next;
        }

        public EButtonFunction ButtonNextFunction { get; set; }

        public bool EnableNextPageButton { get; set; }

        public bool EnablePreviousPageButton { get; set; }

        public bool EnableCancelButton { get; set; }

        public bool EnableProceedToInstallationPageButton { get; set; }
    }
}
