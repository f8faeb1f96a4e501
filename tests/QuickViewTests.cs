/*
 * Drives the quick view plugin through a test host over HTTP and checks the HTML it returns and
 * the settings it stores. A single host is shared by every test in the class, so each test sets
 * the state it needs and puts back anything else it changes. Settings are read and written through
 * the host's ISettingService. Admin pages, the storefront widget, the button endpoint, the product
 * data endpoint and the picture sizes are each checked by posting forms or fetching pages.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core;
using Nop.Core.Domain.Cms;
using Nop.Core.Domain.Localization;
using Nop.Core.Infrastructure;
using Nop.Services.Configuration;
using Nop.Services.Security;
using ObneRia.Nop.Plugins.QuickView.Domain;
using ObneRia.Nop.Plugins.QuickView.Infrastructure;
using Xunit;

/// <summary>
/// Each job through the example host, then the rules it rests on. Every test starts at all stores
/// with the quick view on and the catalog's selectors set.
/// </summary>
public class QuickViewTests : IClassFixture<WebApplicationFactory<Program>>
{
    private const string SettingsUrl = "/Admin/QuickViewAdmin/Settings";
    private const string SystemName = "ObneRia.Nop.Plugins.QuickView";

    private readonly WebApplicationFactory<Program> _factory;
    private readonly HttpClient _client;
    private readonly ISettingService _settingService;
    private readonly IStoreContext _storeContext;

    public QuickViewTests(WebApplicationFactory<Program> factory)
    {
        this._factory = factory;
        this._client = factory.CreateClient();
        this._settingService = factory.Services.GetRequiredService<ISettingService>();
        this._storeContext = factory.Services.GetRequiredService<IStoreContext>();
        // Puts the admin scope back to all stores (0), since the store-override test switches it
        // to store 1 through a request.
        this._storeContext.ActiveStoreScopeConfiguration = 0;
        // A new settings object resets every other property to its default, so no value from an
        // earlier test carries over.
        this._settingService.SaveSetting(new QuickViewSettings { Enabled = true, ProductItemSelector = ".product-item", ProductItemSelectorChild = ".picture", ShowShortProductDescription = true });
    }

    private Task<HttpResponseMessage> PostSettings(params (string Name, string Value)[] fields)
    {
        // Each tuple becomes one form field. A checkbox that is left out reads as false, as the
        // all-stores post shows for ShowShortProductDescription.
        return this._client.PostAsync(SettingsUrl, new FormUrlEncodedContent(fields.Select(x => new KeyValuePair<string, string>(x.Name, x.Value))));
    }

    /// <summary>
    /// Changes only the given properties on the loaded settings, so the selectors set by the
    /// constructor stay as they are.
    /// </summary>
    private void SetQuickView(Action<QuickViewSettings> change)
    {
        var settings = this._settingService.LoadSetting<QuickViewSettings>();
        change(settings);
        this._settingService.SaveSetting(settings);
    }

    [Fact]
    public async Task Install_ImportsResources_AddsTheWidgetOnce_AndShowsConfigureLinkAndMenu()
    {
        // The host installed the plugin at start; a second install adds the widget no second time.
        EngineContext.Current.ServiceProvider = this._factory.Services;
        using (var scope = this._factory.Services.CreateScope())
        {
            scope.ServiceProvider.GetRequiredService<QuickViewPlugin>().Install();
        }

        // Counting the matches, rather than checking that the name is present, is what proves the
        // second install added no duplicate.
        Assert.Equal(1, this._settingService.LoadSetting<WidgetSettings>(1).ActiveWidgetSystemNames.Count(x => x == SystemName));
        var page = await this._client.GetStringAsync("/Admin");
        Assert.Contains("<a href=\"http://localhost/Admin/QuickViewAdmin/Settings\">Configure</a>", page);
        Assert.Matches("<li>\\s*Nop Quick View\\s*<ul>\\s*<li><a href=\"http://localhost/Admin/QuickViewAdmin/Settings\">Settings</a>", page);
    }

    [Fact]
    public async Task Settings_ShowsEverySettingWithItsLabel()
    {
        // With "content" stored, that option should render as selected and "fill" as a plain
        // option.
        this.SetQuickView(x => x.AccordionPanelsHeightStyle = "content");

        var page = await this._client.GetStringAsync(SettingsUrl);

        Assert.Contains("<label for=\"ProductItemSelectorChild\">Product item selector child element</label>", page);
        Assert.Contains("<label for=\"EnableCloudZoom\">Enable cloud zoom</label>", page);
        Assert.Contains("value=\".product-item\"", page);
        Assert.Contains("<option selected=\"selected\" value=\"content\">content</option>", page);
        Assert.Contains("<option value=\"fill\">fill</option>", page);
        // [^>]+ keeps the match inside one tag, so the checked attribute must belong to the
        // Enabled input itself.
        Assert.Matches("checked=\"checked\"[^>]+id=\"Enabled\"", page);
        // At the all-stores scope no per-store override checkboxes are rendered.
        Assert.DoesNotContain("_OverrideForStore", page);
    }

    [Fact]
    public async Task Settings_Post_SavesForAllStores_AndShowsTheNote()
    {
        var response = await this.PostSettings(("Enabled", "true"), ("ProductItemSelector", ".item-box"), ("ProductItemSelectorChild", ".image"), ("AccordionPanelsHeightStyle", "fill"));

        // The client follows redirects, so this is the path of the final request: the post ends
        // back on the settings page.
        Assert.Equal(SettingsUrl, response.RequestMessage.RequestUri.AbsolutePath);
        var page = await response.Content.ReadAsStringAsync();
        Assert.Contains("The configuration has been updated successfully.", page);
        Assert.Contains("value=\".item-box\"", page);
        var settings = this._settingService.LoadSetting<QuickViewSettings>(1);
        // ShowShortProductDescription was true from the constructor but was not posted, so it is
        // saved as false. Store 1 has no override, so it shows the all-stores values.
        Assert.Equal((".item-box", ".image", "fill", false), (settings.ProductItemSelector, settings.ProductItemSelectorChild, settings.AccordionPanelsHeightStyle, settings.ShowShortProductDescription));
    }

    [Fact]
    public async Task Settings_Post_AtAStore_SavesTickedOverrides_AndDeletesUnticked()
    {
        // Switches the admin scope to store 1 for the requests that follow.
        await this._client.GetAsync("/Admin/Setting/ChangeStoreScopeConfiguration?storeid=1&returnUrl=/Admin");

        // Only ProductItemSelector carries an override flag, so only that value is stored for
        // store 1.
        var page = await (await this.PostSettings(("Enabled", "true"), ("ProductItemSelector", ".item-box"), ("ProductItemSelector_OverrideForStore", "true"))).Content.ReadAsStringAsync();

        Assert.Matches("checked=\"checked\"[^>]+id=\"ProductItemSelector_OverrideForStore\"", page);
        Assert.DoesNotMatch("checked=\"checked\"[^>]+id=\"Enabled_OverrideForStore\"", page);
        Assert.Equal(".item-box", this._settingService.LoadSetting<QuickViewSettings>(1).ProductItemSelector);
        // The all-stores value keeps the constructor's selector.
        Assert.Equal(".product-item", this._settingService.LoadSetting<QuickViewSettings>(0).ProductItemSelector);

        // The same post without the flag removes the store 1 value, so store 1 falls back to
        // ".product-item".
        await this.PostSettings(("Enabled", "true"), ("ProductItemSelector", ".item-box"));

        Assert.Equal(".product-item", this._settingService.LoadSetting<QuickViewSettings>(1).ProductItemSelector);
    }

    [Fact]
    public async Task Settings_ShowEnabledOnlyWhileTheWidgetIsActive_AndSavingEnabledAddsIt()
    {
        // An empty WidgetSettings has no active widgets, so the plugin is off even though
        // QuickViewSettings.Enabled is still true.
        this._settingService.SaveSetting(new WidgetSettings());

        // The Enabled checkbox follows the active widget list, not the stored flag.
        Assert.DoesNotMatch("checked=\"checked\"[^>]+id=\"Enabled\"", await this._client.GetStringAsync(SettingsUrl));

        await this.PostSettings(("Enabled", "true"));

        Assert.Contains(SystemName, this._settingService.LoadSetting<WidgetSettings>(1).ActiveWidgetSystemNames);
    }

    [Fact]
    public async Task Settings_AreRefusedWithoutTheManagePluginsPermission()
    {
        // The cast reaches the set of granted permission names. The name is added back in finally
        // because the host is shared with the other tests.
        var permissions = (PermissionService)this._factory.Services.GetRequiredService<IPermissionService>();
        permissions.GrantedPermissions.Remove("ManagePlugins");
        try
        {
            Assert.Equal(403, (int)(await this._client.GetAsync(SettingsUrl)).StatusCode);
            // A refused post must also leave the stored selector unchanged, which the next line
            // checks.
            Assert.Equal(403, (int)(await this.PostSettings(("ProductItemSelector", ".item-box"))).StatusCode);
            Assert.Equal(".product-item", this._settingService.LoadSetting<QuickViewSettings>().ProductItemSelector);
        }
        finally
        {
            permissions.GrantedPermissions.Add("ManagePlugins");
        }
    }

    [Fact]
    public async Task Widget_RendersTheScriptAndSettings()
    {
        this.SetQuickView(x => x.ShowAddToWishlistButton = true);

        var page = await this._client.GetStringAsync("/");

        Assert.Contains("data-button-url=\"/getquickviewbutton\"", page);
        Assert.Contains("data-item-selector=\".product-item\"", page);
        // These sections of the product page are hidden inside the dialog.
        Assert.Contains("data-hidden-sections=\".full-description,.product-specs-box,.also-purchased-products-grid,.related-products-grid,.compare-products\"", page);
        Assert.Contains(".dialog(", page);
    }

    [Fact]
    public async Task Widget_RendersNothingWhenOffOrOnAMobile()
    {
        var mobile = new HttpRequestMessage(HttpMethod.Get, "/");
        // An iPhone user agent makes the storefront treat the request as mobile, so the widget is
        // left out even while enabled.
        mobile.Headers.UserAgent.ParseAdd("Mozilla/5.0 (iPhone; CPU iPhone OS 17_0 like Mac OS X) Mobile/15E148");
        Assert.DoesNotContain("quick-view-settings", await (await this._client.SendAsync(mobile)).Content.ReadAsStringAsync());

        this.SetQuickView(x => x.Enabled = false);

        Assert.DoesNotContain("quick-view-settings", await this._client.GetStringAsync("/"));
    }

    [Fact]
    public async Task Button_IsReturned_AndEmptyWhenOff()
    {
        Assert.Contains("<button type=\"button\" class=\"quick-view-button\">Quick view</button>", await this._client.GetStringAsync("/getquickviewbutton/"));

        this.SetQuickView(x => x.Enabled = false);

        // When the plugin is off, the endpoint still answers but with an empty body.
        Assert.Equal("", await this._client.GetStringAsync("/getquickviewbutton/"));
    }

    [Fact]
    public async Task Data_ReturnsTheStockTemplateWithThePluginsPictures()
    {
        var page = await this._client.GetStringAsync("/quickviewdata/?productId=1");

        Assert.Contains("<div class=\"product-specs-box\">", page);
        Assert.Contains("<div class=\"picture-gallery\">", page);
        // The product template comes back as a fragment for the dialog, not as a whole page.
        Assert.DoesNotContain("<html", page);
    }

    [Fact]
    public async Task Data_IsEmptyForAnUnknownDeletedOrHiddenProduct()
    {
        // 4 is unpublished, 5 only for registered customers, 6 only in store 2.
        foreach (var productId in new[] { 99, 3, 4, 5, 6 })
        {
            // Every case here answers 200 with an empty body, never an error status, so the script
            // receives nothing to show.
            var response = await this._client.GetAsync($"/quickviewdata/?productId={productId}");
            Assert.Equal(200, (int)response.StatusCode);
            Assert.Equal("", await response.Content.ReadAsStringAsync());
        }
    }

    [Fact]
    public async Task Pictures_TakeMediaSizes_OrThePluginsWhenAboveZero()
    {
        var page = await this._client.GetStringAsync("/quickviewdata/?productId=1");
        // Media sizes apply by default: 0 gives the full-size image for the link, 550 the details
        // picture, 100 the thumbnail. The second picture's title comes from the picture itself.
        Assert.Contains("<a class=\"main-picture\" href=\"/images/1_0.svg\"", page);
        Assert.Contains("<img src=\"/images/1_550.svg\"", page);
        Assert.Contains("<img src=\"/images/2_100.svg\" alt=\"Picture of Two pictures\" title=\"Back\"", page);
        Assert.Contains("data-small=\"/images/2_550.svg\"", page);

        // Both sizes are above zero, so the plugin's 400 and 80 replace 550 and 100, including in
        // data-small.
        this.SetQuickView(x => (x.ProductDetailsPictureSize, x.ProductThumbPictureSize) = (400, 80));

        page = await this._client.GetStringAsync("/quickviewdata/?productId=1");
        Assert.Contains("<img src=\"/images/1_400.svg\"", page);
        Assert.Contains("<img src=\"/images/2_80.svg\"", page);
        Assert.Contains("data-small=\"/images/2_400.svg\"", page);
    }

    [Fact]
    public async Task Pictures_GiveTheDefaultPictureToAProductWithNone()
    {
        var page = await this._client.GetStringAsync("/quickviewdata/?productId=2");

        // A product with no pictures gets the default image at the details size. The alt and title
        // are built from the product name.
        Assert.Contains("<img src=\"/images/default_550.svg\" alt=\"Picture of No picture\" title=\"Show details for No picture\"", page);
    }

    [Fact]
    public async Task Routes_TakeTheLanguagePrefix_WhenSeoFriendlyUrlsAreOn()
    {
        // A separate settings store that holds only these two settings, so the shared host's
        // settings are left untouched.
        var settingService = new SettingService();
        settingService.SaveSetting(new LocalizationSettings { SeoFriendlyUrlsForLanguagesEnabled = true });
        settingService.SaveSetting(new QuickViewSettings { Enabled = true });
        // Builds a second host that uses this store, and disposes it when the test ends.
        using var factory = this._factory.WithWebHostBuilder(builder => builder.ConfigureTestServices(services => services.AddSingleton<ISettingService>(settingService)));
        var client = factory.CreateClient();

        Assert.Contains("<img src=\"/images/1_550.svg\"", await client.GetStringAsync("/en/quickviewdata/?productId=1"));
        Assert.Contains("quick-view-button", await client.GetStringAsync("/en/getquickviewbutton/"));
        // With language prefixes on, the route without "/en" is not matched.
        Assert.Equal(404, (int)(await client.GetAsync("/quickviewdata/?productId=1")).StatusCode);
    }
}
