/*
 * Registers the plugin's quick view routes and view lookup. It maps the data and button routes,
 * each behind the language prefix, and declares QuickViewCatalog as a duplicate of the Product
 * controller with the view locations manager.
 */
#region

using ObneRia.Nop.Framework.Routing;
using ObneRia.Nop.Framework.ViewLocations;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using System.Collections.Generic;

#endregion

namespace ObneRia.Nop.Plugins.QuickView.Infrastructure
{
    public class RouteProvider : BaseRouteProvider
    {
        public RouteProvider() : base(registerRoutesWithAnyName: true)
        {
        }

        protected override void RegisterDuplicateControllers(IViewLocationsManager viewLocationsManager)
        {
            var duplicateControllers = new List<DuplicateControllerInfo>
            {
                new DuplicateControllerInfo
                {
                    // QuickViewData renders the product template view that belongs to Product, so
                    // QuickViewCatalog is declared a duplicate of that controller.
                    DuplicateControllerName = "QuickViewCatalog",
                    DuplicateOfControllerName = "Product"
                }
            };

            viewLocationsManager.AddDuplicateControllers(duplicateControllers);
        }

        protected override void RegisterRoutesAccessibleByName(IEndpointRouteBuilder routeBuilder)
        {
            base.RegisterRoutesAccessibleByName(routeBuilder);

            // Prefix obtained from the base class and placed before each route path.
            var routeLanguagePattern = this.GetRouteLanguagePattern(routeBuilder);

            // Maps quickviewdata/ to QuickViewCatalog.QuickViewData; productId comes from the
            // query string or form, since the pattern holds no parameter.
            routeBuilder.MapControllerRoute(
                "QuickViewData",
                $"{routeLanguagePattern}quickviewdata/",
                new	{controller = "QuickViewCatalog", action = "QuickViewData" });

            routeBuilder.MapControllerRoute(
                "QuickViewButton",
                $"{routeLanguagePattern}getquickviewbutton/",
                new	{controller = "QuickView", action = "GetQuickViewButton" });
        }

        protected override string PluginSystemName
        {
            get
            {
                return Constants.Plugin.SystemName;
            }
        }

        protected override bool ShouldAddPluginViewLocationsBeforeNopViewLocations()
        {
            return true;
        }
    }
}
