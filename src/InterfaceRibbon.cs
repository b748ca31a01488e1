/*
 * Returns the ribbon panel with the given name on the given tab, creating either one when it is
 * missing.
 */
using Autodesk.Revit.UI;
using System.Collections.Generic;

namespace LibraryRevit
{
    public class InterfaceRibbon
    {
        public static RibbonPanel CreateRibbonPanel(UIControlledApplication application, string ribbonTab, string ribbonPanel)
        {
            try
            {
                // CreateRibbonTab throws when the tab already exists, and the empty catch swallows
                // that, so repeated calls reuse the tab.
                application.CreateRibbonTab(ribbonTab);
            }
            catch { }

            List<RibbonPanel> AllPanel = application.GetRibbonPanels(ribbonTab);

            foreach (RibbonPanel p in AllPanel)
            {
                if (p.Name == ribbonPanel)
                {
                    return p;
                }
            }
            return application.CreateRibbonPanel(ribbonTab, ribbonPanel);
        }

    }
}
