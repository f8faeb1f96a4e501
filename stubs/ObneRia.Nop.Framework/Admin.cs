// Replacement for the maker's ObneRia.Nop.Framework admin parts (not used as a package), written
// from their callers in this plugin.
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core;
using Nop.Core.Configuration;
using Nop.Services.Configuration;
using Nop.Services.Security;

namespace ObneRia.Nop.Framework.Areas.Admin.ControllerAttributes
{
    /// <summary>
    /// Refuses the request unless the user holds the ManagePlugins permission.
    /// </summary>
    public class ManagePluginsAdminAuthorizeAttribute : Attribute, IAuthorizationFilter
    {
        public ManagePluginsAdminAuthorizeAttribute(string pluginSystemName, bool ignore)
        {
        }

        public void OnAuthorization(AuthorizationFilterContext context)
        {
            if (!context.HttpContext.RequestServices.GetRequiredService<IPermissionService>().Authorize("ManagePlugins"))
            {
                context.Result = new StatusCodeResult(StatusCodes.Status403Forbidden);
            }
        }
    }
}

namespace ObneRia.Nop.Framework.Areas.Admin.Controllers.Base
{
    [Area("Admin")]
    public abstract class Base7SpikesAdminController : Controller
    {
        protected IStoreContext StoreContext
        {
            get
            {
                return this.HttpContext.RequestServices.GetRequiredService<IStoreContext>();
            }
        }

        /// <summary>
        /// Kept for the next request, where the admin layout shows it.
        /// </summary>
        protected void SuccessNotification(string message)
        {
            this.TempData["SuccessNotification"] = message;
        }

        protected void SaveSelectedTabName(string tabName, bool persistForTheNextRequest)
        {
            if (persistForTheNextRequest)
            {
                this.TempData["SelectedTabName"] = tabName;
            }
            else
            {
                this.ViewData["SelectedTabName"] = tabName;
            }
        }
    }
}

namespace ObneRia.Nop.Framework.Areas.Admin.Helpers
{
    public class StoreScopeSettingsHelper<T> where T : ISettings, new()
    {
        private readonly T _settings;
        private readonly int _storeScope;
        private readonly ISettingService _settingService;

        public StoreScopeSettingsHelper(T settings, int storeScope, ISettingService settingService)
        {
            this._settings = settings;
            this._storeScope = storeScope;
            this._settingService = settingService;
        }

        /// <summary>
        /// Whether the scope's store has its own value.
        /// </summary>
        public bool SettingExists<TPropType>(Expression<Func<T, TPropType>> keySelector)
        {
            return this._settingService.SettingExists(this._settings, keySelector, this._storeScope);
        }

        /// <summary>
        /// Saves the value for the scope when its override box is ticked or the scope is all stores;
        /// else deletes the store's own value, so the store reads the all-stores value again.
        /// </summary>
        public void SaveStoreSetting<TPropType>(bool overrideForStore, Expression<Func<T, TPropType>> keySelector)
        {
            if (overrideForStore || this._storeScope == 0)
            {
                this._settingService.SaveSetting(this._settings, keySelector, this._storeScope, false);
            }
            else
            {
                this._settingService.DeleteSetting(this._settings, keySelector, this._storeScope);
            }
        }
    }
}
