using Microsoft.AspNetCore.Mvc;
using Nop.Core;

namespace Example
{
    /// <summary>
    /// The store's catalog page.
    /// </summary>
    public class HomeController : Controller
    {
        public IActionResult Index()
        {
            return this.View();
        }
    }

    /// <summary>
    /// The admin's plugin list, and the store scope selector's target.
    /// </summary>
    [Area("Admin")]
    public class SettingController : Controller
    {
        [Route("Admin")]
        public IActionResult Index()
        {
            return this.View();
        }

        public IActionResult ChangeStoreScopeConfiguration(int storeid, string returnUrl, [FromServices] IStoreContext storeContext)
        {
            storeContext.ActiveStoreScopeConfiguration = storeid;
            return this.LocalRedirect(returnUrl ?? "/Admin");
        }
    }
}
