/*
 * Plugs the quick view into the widget system as an admin widget plugin, passing identity and menu
 * values from Plugin to its base class. On install it adds itself to the active widgets. It
 * returns the NopQuickView component for any widget zone and points configuration to the admin
 * settings page.
 */
using ObneRia.Nop.Framework.Plugin;
using ObneRia.Nop.Plugins.QuickView.Infrastructure.Constants;
using Nop.Services.Configuration;
using Nop.Core.Domain.Cms;

namespace ObneRia.Nop.Plugins.QuickView.Infrastructure
{
    public class QuickViewPlugin : BaseAdminWidgetPluginnorveRia
    {
        private readonly ISettingService _settingService;
        private readonly WidgetSettings _widgetSettings;

        public QuickViewPlugin(ISettingService settingService, WidgetSettings widgetSettings)
            : base(
                Plugin.MenuItems,
                Plugin.ResourceName,
                Plugin.FolderName,
                Plugin.IsTrialVersion,
                Plugin.UrlInStore)
        {
            this._settingService = settingService;
            this._widgetSettings = widgetSettings;
        }

        protected override void InstallAdditionalSettings()
        {
            // The membership check keeps a reinstall from adding the system name twice and skips
            // the save when nothing changed.
            if (!this._widgetSettings.ActiveWidgetSystemNames.Contains(Plugin.SystemName))
            {
                this._widgetSettings.ActiveWidgetSystemNames.Add(Plugin.SystemName);
                this._settingService.SaveSetting(this._widgetSettings);
            }
        }

        public override string GetWidgetViewComponentName(string widgetZone)
        {
            return "NopQuickView";
        }

        public override string GetConfigurationPageUrl()
        {
            return $"{this.StoreLocation}Admin/QuickViewAdmin/Settings";
        }
    }
}
