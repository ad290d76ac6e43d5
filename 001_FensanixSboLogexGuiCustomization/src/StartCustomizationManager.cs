namespace Fensanix.Sbo.Logex.Gui.CustomizationManager
{
    public static class StartCustomizationManager
    {
        /// <summary>
        /// Displays CustomizationManager form as dialog aplication using Winforms.
        /// </summary>
        public static void ShowDialogForm(string workflowId = null, string screenId = null, string customControlId = null)
        {
            // All three ids default to null and are passed on unchanged.
            CustomizationManagerMainForm xform = new CustomizationManagerMainForm(workflowId, screenId, customControlId);
            // Blocks the caller until the user closes the dialog.
            xform.ShowDialog();
        }
    }
}
