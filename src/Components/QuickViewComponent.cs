/*
 * Renders the quick view widget view, or empty content when quick view is turned off or the
 * visitor's device is detected as mobile.
 */
using Nop.Services.Helpers;
using Microsoft.AspNetCore.Mvc;
using ObneRia.Nop.Plugins.QuickView.Domain;

namespace ObneRia.Nop.Plugins.QuickView.Components
{
    [ViewComponent(Name = "NopQuickView")]
    public class QuickViewComponent : ViewComponent
    {
        private readonly QuickViewSettings _quickViewSettings;
        private readonly IUserAgentHelper _userAgentHelper;

        public QuickViewComponent(QuickViewSettings quickViewSettings, IUserAgentHelper userAgentHelper)
        {
            this._quickViewSettings = quickViewSettings;
            this._userAgentHelper = userAgentHelper;
        }

        public IViewComponentResult Invoke()
        {
            // Enabled is checked first, so the user agent is only inspected when quick view is on.
            if (!this._quickViewSettings.Enabled || this._userAgentHelper.IsMobileDevice())
            {
                return Content("");
            }

            return View("QuickView");
        }
    }
}
