/*
 * Serves the quick view button view at the getquickviewbutton route, or empty content when quick
 * view is disabled; unlike the widget component, it has no mobile-device check.
 */
using Nop.Web.Controllers;
using Microsoft.AspNetCore.Mvc;
using ObneRia.Nop.Plugins.QuickView.Domain;

namespace ObneRia.Nop.Plugins.QuickView.Controllers
{
    public class QuickViewController : BasePublicController
    {
        private readonly QuickViewSettings _quickViewSettings;

        public QuickViewController(QuickViewSettings quickViewSettings)
        {
            this._quickViewSettings = quickViewSettings;
        }

        public IActionResult GetQuickViewButton()
        {
            if (!this._quickViewSettings.Enabled)
            {
                return Content("");
            }

            return View("QuickViewButton");
        }
    }
}
