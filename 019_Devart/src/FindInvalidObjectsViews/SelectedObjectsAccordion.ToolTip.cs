namespace FindInvalidObjectsViews
{
    using DevExpress.Utils;
    using DevExpress.XtraBars.Navigation;

    internal partial class SelectedObjectsAccordion
    {
        /// <summary>
        /// Over a database's item the tooltip gives its whole name, which the item may cut short.
        /// </summary>
        private void OnToolTipGetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            AccordionControlElement element = CalcHitInfo(e.ControlMousePosition).Element;
            if (element?.Tag is Devart.SytaTor.FindInvalidObjects.Model.DatabaseModelObject database)
                e.Info = new ToolTipControlInfo(element, database.Name);
        }
    }
}
