/*
 * Collects the fixed identity values and the admin submenu that QuickViewPlugin passes to its base
 * class.
 */
using System.Collections.Generic;
using ObneRia.Nop.Framework.Plugin;

namespace ObneRia.Nop.Plugins.QuickView.Infrastructure.Constants
{
    public class Plugin
    {
        /// <summary>
        /// Folder and system names are the same string; QuickViewPlugin uses both.
        /// </summary>
        public const string FolderName = "ObneRia.Nop.Plugins.QuickView";

        public const string SystemName = "ObneRia.Nop.Plugins.QuickView";
        public const string Name = "Nop Quick View";
        public const string ResourceName = "ObneRia.Plugins.QuickView.Admin.Menu.MenuName";
        public const string UrlInStore = "http://www.plugin-store.example/quick-view-plugin-for-nopcommerce";

        /// <summary>
        /// Each read builds a new list with one settings submenu, whose relative path matches the
        /// admin settings URL in QuickViewPlugin.
        /// </summary>
        public static List<MenuItemnorveRia> MenuItems
        {
            get
            {
                return new List<MenuItemnorveRia>
                {
                    new MenuItemnorveRia
                    {
                        SubMenuName = "ObneRia.QuickView.Admin.Submenus.Settings",
                        SubMenuRelativePath = "QuickViewAdmin/Settings"
                    }
                };
            }
        }

        public static bool IsTrialVersion
        {
            get
            {
                return false;
            }
        }
    }
}
