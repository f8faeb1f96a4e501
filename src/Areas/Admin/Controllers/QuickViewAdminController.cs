/*
 * Admin settings page for the quick view widget: the GET action loads the settings for the active
 * store scope, maps them to a view model and marks which values have a store-level override, and
 * the POST action writes the posted values back per property before redirecting to the GET. Both
 * actions share the injected setting service and widget settings. The POST also makes sure the
 * plugin is in the active widget list when it is enabled. The height style dropdown is rebuilt on
 * every request because it is never stored.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Nop.Core;
using Nop.Core.Domain.Cms;
using Nop.Services.Configuration;
using Nop.Services.Localization;
using Nop.Services.Stores;
using ObneRia.Nop.Framework.Areas.Admin.ControllerAttributes;
using ObneRia.Nop.Framework.Areas.Admin.Controllers.Base;
using ObneRia.Nop.Framework.Areas.Admin.Helpers;
using ObneRia.Nop.Plugins.QuickView.Areas.Admin.Extensions;
using ObneRia.Nop.Plugins.QuickView.Areas.Admin.Models;
using ObneRia.Nop.Plugins.QuickView.Domain;
using ObneRia.Nop.Plugins.QuickView.Infrastructure.Constants;

namespace ObneRia.Nop.Plugins.QuickView.Areas.Admin.Controllers
{
    /// <summary>
    /// Access to every action is gated by this attribute, keyed on the plugin's system name.
    /// </summary>
    [ManagePluginsAdminAuthorize(Plugin.SystemName, false)]
    public class QuickViewAdminController : Base7SpikesAdminController
    {
		#region Fields

        /// <summary>
        /// Reads and writes both the plugin settings and the widget settings, and its cache is
        /// cleared after a save.
        /// </summary>
        private readonly ISettingService _settingService;
        private readonly ILocalizationService _localizationService;
        /// <summary>
        /// Holds the active widget list that decides whether the widget is really on, apart from
        /// its own Enabled flag.
        /// </summary>
        private readonly WidgetSettings _widgetSettings;
        private readonly IStoreService _storeService;
        private readonly IWorkContext _workContext;

		#endregion

		#region Constructors

        public QuickViewAdminController(ISettingService settingService,
            ILocalizationService localizationService,
            WidgetSettings widgetSettings,
            IStoreService storeService,
            IWorkContext workContext)
        {
            this._settingService = settingService;
            this._localizationService = localizationService;
            this._widgetSettings = widgetSettings;
            this._storeService = storeService;
            this._workContext = workContext;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The scope is read once and used both to load the values and to decide whether override
        /// flags are needed.
        /// </summary>
        public ActionResult Settings()
        {
            var storeScope = this.StoreContext.ActiveStoreScopeConfiguration;
            var settings = this._settingService.LoadSetting<QuickViewSettings>(storeScope);
            var model = settings.ToModel();

            // Set Available Accordion Panels Height Styles
            model.AvailableAccordionPanelsHeightStyles = this.GetAvailableAccordionPanelsHeightStyles();

            // The page shows enabled only when both checks agree; for example, a stored Enabled of
            // true with the plugin missing from the active widget list is shown as false.
            model.Enabled = model.Enabled &&
                this._widgetSettings.ActiveWidgetSystemNames.Contains(Plugin.SystemName);
            model.ActiveStoreScopeConfiguration = storeScope;

            // Scope 0 is the all-stores level, which has no overrides, so the flags are only
            // filled when a single store is chosen.
            if (storeScope > 0)
            {
                // The helper is built from the loaded settings and the same scope, and each flag
                // below comes from its SettingExists check for one property.
                var settingsHelper = new StoreScopeSettingsHelper<QuickViewSettings>(settings, storeScope, this._settingService);

                model.Enabled_OverrideForStore = settingsHelper.SettingExists(x => x.Enabled);
                model.ProductItemSelector_OverrideForStore = settingsHelper.SettingExists(x => x.ProductItemSelector);
                model.ProductItemSelectorChild_OverrideForStore = settingsHelper.SettingExists(x => x.ProductItemSelectorChild);

                model.MakeQuickViewPopupDraggable_OverrideForStore = settingsHelper.SettingExists(x => x.MakeQuickViewPopupDraggable);
                model.EnableQuickViewPopupOverlay_OverrideForStore = settingsHelper.SettingExists(x => x.EnableQuickViewPopupOverlay);

                model.ShowShortProductDescription_OverrideForStore = settingsHelper.SettingExists(x => x.ShowShortProductDescription);
                model.ShowFullProductDescription_OverrideForStore = settingsHelper.SettingExists(x => x.ShowFullProductDescription);
                model.ShowProductSpecification_OverrideForStore = settingsHelper.SettingExists(x => x.ShowProductSpecification);
                model.ShowProductsAlsoPurchased_OverrideForStore = settingsHelper.SettingExists(x => x.ShowProductsAlsoPurchased);
                model.ShowRelatedProducts_OverrideForStore = settingsHelper.SettingExists(x => x.ShowRelatedProducts);
                model.ShowCompareProductsButton_OverrideForStore = settingsHelper.SettingExists(x => x.ShowCompareProductsButton);

                model.AccordionPanelsHeightStyle_OverrideForStore = settingsHelper.SettingExists(x => x.AccordionPanelsHeightStyle);

                model.ShowAddToWishlistButton_OverrideForStore = settingsHelper.SettingExists(x => x.ShowAddToWishlistButton);

                model.EnableCloudZoom_OverrideForStore = settingsHelper.SettingExists(x => x.EnableCloudZoom);
            }

            model.IsTrialVersion = false;

            return View("Settings", model);
        }

        [HttpPost]
        public ActionResult Settings(QuickViewSettingsModel model)
        {
            // The system name is added only when the posted Enabled is true and the name is not
            // yet listed, and the widget list is saved at scope 0, which applies to all stores.
            if(model.Enabled &&
               !this._widgetSettings.ActiveWidgetSystemNames.Contains(Plugin.SystemName))
            {
                this._widgetSettings.ActiveWidgetSystemNames.Add(Plugin.SystemName);
                this._settingService.SaveSetting(this._widgetSettings, 0);
            }

            // Getting Available Accordion Panels Height Styles
            model.AvailableAccordionPanelsHeightStyles = this.GetAvailableAccordionPanelsHeightStyles();

            // Scope is read again from the store context rather than taken from the model.
            var storeScope = this.StoreContext.ActiveStoreScopeConfiguration;
            // The entity is built only from the posted values, so whatever the form does not send
            // is not taken from the stored settings.
            var settings = model.ToEntity();
            var settingsHelper = new StoreScopeSettingsHelper<QuickViewSettings>(settings, storeScope, this._settingService);

            // Each property is passed with its own override flag, and the helper decides from that
            // flag and the scope how the value is stored. A property added to the settings needs
            // its own call here and its own flag in the GET action.
            settingsHelper.SaveStoreSetting(
                model.Enabled_OverrideForStore,
                x => x.Enabled);
            settingsHelper.SaveStoreSetting(
                model.ProductItemSelector_OverrideForStore,
                x => x.ProductItemSelector);
            settingsHelper.SaveStoreSetting(
                model.ProductItemSelectorChild_OverrideForStore,
                x => x.ProductItemSelectorChild);

            settingsHelper.SaveStoreSetting(
                model.MakeQuickViewPopupDraggable_OverrideForStore,
                x => x.MakeQuickViewPopupDraggable);
            settingsHelper.SaveStoreSetting(
                model.EnableQuickViewPopupOverlay_OverrideForStore,
                x => x.EnableQuickViewPopupOverlay);

            settingsHelper.SaveStoreSetting(
                model.ShowShortProductDescription_OverrideForStore,
                x => x.ShowShortProductDescription);
            settingsHelper.SaveStoreSetting(
                model.ShowFullProductDescription_OverrideForStore,
                x => x.ShowFullProductDescription);
            settingsHelper.SaveStoreSetting(
                model.ShowProductSpecification_OverrideForStore,
                x => x.ShowProductSpecification);
            settingsHelper.SaveStoreSetting(
                model.ShowProductsAlsoPurchased_OverrideForStore,
                x => x.ShowProductsAlsoPurchased);
            settingsHelper.SaveStoreSetting(
                model.ShowRelatedProducts_OverrideForStore,
                x => x.ShowRelatedProducts);
            settingsHelper.SaveStoreSetting(
                model.ShowCompareProductsButton_OverrideForStore,
                x => x.ShowCompareProductsButton);

            settingsHelper.SaveStoreSetting(
                model.AccordionPanelsHeightStyle_OverrideForStore,
                x => x.AccordionPanelsHeightStyle);

            settingsHelper.SaveStoreSetting(
                model.ShowAddToWishlistButton_OverrideForStore,
                x => x.ShowAddToWishlistButton);

            settingsHelper.SaveStoreSetting(
                model.EnableCloudZoom_OverrideForStore,
                x => x.EnableCloudZoom);

            // Clearing runs after all the writes so that the GET reached by the redirect reads the
            // new values and not cached ones.
            this._settingService.ClearCache();

            this.SuccessNotification(this._localizationService.GetResource("Admin.Configuration.Updated"));

            this.SaveSelectedTabName("", true);

            // Redirecting sends the browser back to the GET action, which reloads the settings and
            // rebuilds the dropdown.
            return this.RedirectToAction("Settings");
        }

        /// <summary>
        /// Builds a new list on each call with three options, auto, fill and content, each with the
        /// same text and value, so the stored style is the string the admin sees.
        /// </summary>
        private IList<SelectListItem> GetAvailableAccordionPanelsHeightStyles()
        {
            return new List<string>() { "auto", "fill", "content" }
                       .Select(dataSource => new SelectListItem
                       {
                           Text = dataSource,
                           Value = dataSource
                       }).ToList();
        }

        #endregion
    }
}
