// The host's part: nopCommerce's start-up around the plugin, with the stand-ins of stubs/Nop and a
// seeded store 1.
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.Extensions.FileProviders;
using Nop.Core;
using Nop.Core.Configuration;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Cms;
using Nop.Core.Domain.Localization;
using Nop.Core.Domain.Media;
using Nop.Core.Infrastructure;
using Nop.Services.Catalog;
using Nop.Services.Configuration;
using Nop.Services.Helpers;
using Nop.Services.Localization;
using Nop.Services.Media;
using Nop.Services.Security;
using Nop.Services.Stores;
using Nop.Web.Factories;
using ObneRia.Nop.Framework.ViewLocations;
using ObneRia.Nop.Plugins.QuickView.Domain;
using ObneRia.Nop.Plugins.QuickView.Infrastructure;

// The names must not clash with the local function at the end, which reads services from this
// scope.
var builder = WebApplication.CreateBuilder(args);
var services = builder.Services;
// This one instance is both Razor's view location expander and the IViewLocationsManager
// singleton, so the locations the route provider adds through the interface are the ones Razor
// expands.
var viewLocationsManager = new ViewLocationsManager();
services.AddHttpContextAccessor();
services.AddControllersWithViews();
services.Configure<RazorViewEngineOptions>(options => options.ViewLocationExpanders.Add(viewLocationsManager));
services.AddSingleton<IViewLocationsManager>(viewLocationsManager);
services.AddSingleton<ISettingService, SettingService>();
services.AddSingleton<ILocalizationService, LocalizationService>();
// One store context serves every request: the current store is always 1, and the scope starts at
// 0, all stores, until the admin scope selector sets it.
services.AddSingleton<IStoreContext>(new StoreContext { CurrentStore = new Store { Id = 1 } });
services.AddSingleton<IWorkContext, WorkContext>();
services.AddSingleton<IStoreService, StoreService>();
services.AddSingleton<IWebHelper, WebHelper>();
services.AddSingleton<IUserAgentHelper, UserAgentHelper>();
services.AddSingleton<IPermissionService>(new PermissionService { GrantedPermissions = { "ManagePlugins" } });
services.AddSingleton<IProductModelFactory, ProductModelFactory>();
// Product 4 is unpublished because Published defaults to false; 5 and 6 are the cases the ACL and
// store mapping below refuse.
services.AddSingleton<IProductService>(new ProductService(new[]
{
    new Product { Id = 1, Name = "Two pictures", ShortDescription = "The short description", FullDescription = "The full description", Published = true },
    new Product { Id = 2, Name = "No picture", ShortDescription = "The short description", FullDescription = "The full description", Published = true },
    new Product { Id = 3, Name = "Deleted", Deleted = true, Published = true },
    new Product { Id = 4, Name = "Unpublished" },
    new Product { Id = 5, Name = "Registered only", Published = true, SubjectToAcl = true },
    new Product { Id = 6, Name = "Other store", Published = true, LimitedToStores = true }
}));
// The visitor is a guest only, so product 5, subject to ACL and mapped only to Registered, fails
// Authorize.
services.AddSingleton<IAclService>(new AclService { CustomerRoles = { "Guests" }, ProductRoles = { [5] = new List<string> { "Registered" } } });
// Product 6 is mapped only to store 2 and the shared store context's current store is 1, so its
// Authorize gives false.
services.AddSingleton<IStoreMappingService>(provider => new StoreMappingService(provider.GetRequiredService<IStoreContext>()) { ProductStores = { [6] = new List<int> { 2 } } });
services.AddSingleton<IPictureService>(new PictureService(new Dictionary<int, List<Picture>>
{
    [1] = new List<Picture> { new Picture { Id = 1 }, new Picture { Id = 2, TitleAttribute = "Back" } }
}));
services.AddScoped<QuickViewPlugin>();
// Each settings class is loaded once per scope for the current store, so a value saved mid-request
// shows only in later scopes.
AddSettings<WidgetSettings>();
AddSettings<MediaSettings>();
AddSettings<LocalizationSettings>();
AddSettings<QuickViewSettings>();
// The model maps must exist before any mapping runs, since mapping any pair of types without a map
// throws.
new DependancyRegistrar().Register();

var app = builder.Build();
// Set before Install below, which runs outside any request and so resolves its services from this
// root provider.
EngineContext.Current.ServiceProvider = app.Services;
// Saved under store 0, so a store without its own values reads 550 for the main picture and 100
// for thumbnails.
app.Services.GetRequiredService<ISettingService>().SaveSetting(new MediaSettings { ProductDetailsPictureSize = 550, ProductThumbPictureSizeOnProductDetailsPage = 100 });
var localizationService = app.Services.GetRequiredService<ILocalizationService>();
localizationService.AddOrUpdatePluginLocaleResource("Admin.Configuration.Updated", "The configuration has been updated successfully.");
localizationService.AddOrUpdatePluginLocaleResource("Media.Product.ImageLinkTitleFormat", "Show details for {0}");
localizationService.AddOrUpdatePluginLocaleResource("Media.Product.ImageAlternateTextFormat", "Picture of {0}");
localizationService.AddOrUpdatePluginLocaleResource("Media.Product.ImageLinkTitleFormat.Details", "Picture of {0}");
localizationService.AddOrUpdatePluginLocaleResource("Media.Product.ImageAlternateTextFormat.Details", "Picture of {0}");
using (var scope = app.Services.CreateScope())
{
    // The scope exists because the plugin is registered scoped; Install throws if the output has
    // no resources folder for the plugin.
    scope.ServiceProvider.GetRequiredService<QuickViewPlugin>().Install();
}

// jQuery and jQuery UI from the npm packages, and placeholder images for the picture URLs.
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Directory.CreateDirectory(Path.Combine(app.Environment.ContentRootPath, "node_modules")).FullName),
    RequestPath = "/lib"
});
// For example /images/2_100.svg gives a 100-pixel square labelled 2 100, and size 0, which the
// picture service uses for full size, gives 800 pixels.
app.MapGet("/images/{name:regex(^\\w+$)}_{size:int}.svg", (string name, int size) => Results.Content(
    $"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{(size > 0 ? size : 800)}\" height=\"{(size > 0 ? size : 800)}\"><rect width=\"100%\" height=\"100%\" fill=\"#ddd\"/><text x=\"8\" y=\"24\">{name} {size}</text></svg>",
    "image/svg+xml"));
// Conventional routes are tried in the order they are added: area routes, then the plugin's, then
// the default.
app.MapControllerRoute("areas", "{area:exists}/{controller=Home}/{action=Index}/{id?}");
new RouteProvider().RegisterRoutes(app);
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");
app.Run();

// Settings are loaded per request for the current store.
void AddSettings<T>() where T : class, ISettings, new()
{
    services.AddScoped(provider => provider.GetRequiredService<ISettingService>().LoadSetting<T>(provider.GetRequiredService<IStoreContext>().CurrentStore.Id));
}
