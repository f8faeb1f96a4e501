// Replacement for the maker's ObneRia.Nop.Framework plugin base (not used as a package), written
// from its callers in this plugin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Nop.Core;
using Nop.Core.Infrastructure;
using Nop.Services.Localization;
using Nop.Web.Framework.Menu;

namespace ObneRia.Nop.Framework.Plugin
{
    public class MenuItemnorveRia
    {
        public string SubMenuName { get; set; }
        public string SubMenuRelativePath { get; set; }
    }

    public abstract class BaseAdminWidgetPluginnorveRia
    {
        private readonly IList<MenuItemnorveRia> _menuItems;
        private readonly string _resourceName;
        private readonly string _folderName;

        protected BaseAdminWidgetPluginnorveRia(IList<MenuItemnorveRia> menuItems, string resourceName, string folderName, bool isTrialVersion, string urlInStore)
        {
            this._menuItems = menuItems;
            this._resourceName = resourceName;
            this._folderName = folderName;
        }

        /// <summary>
        /// The store's URL with a trailing slash, as the current request reaches it.
        /// </summary>
        protected string StoreLocation
        {
            get
            {
                return EngineContext.Current.Resolve<IWebHelper>().GetStoreLocation();
            }
        }

        /// <summary>
        /// Imports the locale resources files under the output's Plugins/{folder}/Resources, then
        /// installs the plugin's own settings.
        /// </summary>
        public void Install()
        {
            var localizationService = EngineContext.Current.Resolve<ILocalizationService>();
            var resourcesFolder = Path.Combine(AppContext.BaseDirectory, "Plugins", this._folderName, "Resources");
            foreach (var file in Directory.GetFiles(resourcesFolder, "*.xml"))
            {
                foreach (var resource in XDocument.Load(file).Descendants("LocaleResource"))
                {
                    localizationService.AddOrUpdatePluginLocaleResource(resource.Attribute("Name").Value, resource.Element("Value").Value);
                }
            }

            this.InstallAdditionalSettings();
        }

        protected abstract void InstallAdditionalSettings();

        /// <summary>
        /// Adds the plugin's node to the admin menu, with one child per menu item.
        /// </summary>
        public void ManageSiteMap(SiteMapNode rootNode)
        {
            var localizationService = EngineContext.Current.Resolve<ILocalizationService>();
            var pluginNode = new SiteMapNode { Title = localizationService.GetResource(this._resourceName) };
            foreach (var menuItem in this._menuItems)
            {
                pluginNode.ChildNodes.Add(new SiteMapNode
                {
                    Title = localizationService.GetResource(menuItem.SubMenuName),
                    Url = $"{this.StoreLocation}Admin/{menuItem.SubMenuRelativePath}"
                });
            }

            rootNode.ChildNodes.Add(pluginNode);
        }

        public abstract string GetWidgetViewComponentName(string widgetZone);

        public abstract string GetConfigurationPageUrl();
    }
}
