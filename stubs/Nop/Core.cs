// Stand-in for nopCommerce 4.30's Nop.Core (the host program, served by no registry): the
// contexts, settings and entities the plugin uses, kept in memory.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Configuration;

namespace Nop.Core
{
    public interface IWorkContext
    {
    }

    public class WorkContext : IWorkContext
    {
    }

    public class Store
    {
        public int Id { get; set; }
    }

    public interface IStoreContext
    {
        Store CurrentStore { get; }

        /// <summary>
        /// The store the admin pages configure, where 0 means all stores.
        /// </summary>
        int ActiveStoreScopeConfiguration { get; set; }
    }

    public class StoreContext : IStoreContext
    {
        public Store CurrentStore { get; set; }

        public int ActiveStoreScopeConfiguration { get; set; }
    }

    public interface IWebHelper
    {
        string GetStoreLocation();
    }

    public class WebHelper : IWebHelper
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        public WebHelper(IHttpContextAccessor httpContextAccessor)
        {
            this._httpContextAccessor = httpContextAccessor;
        }

        public string GetStoreLocation()
        {
            var request = this._httpContextAccessor.HttpContext.Request;
            return $"{request.Scheme}://{request.Host}{request.PathBase}/";
        }
    }
}

namespace Nop.Core.Configuration
{
    public interface ISettings
    {
    }
}

namespace Nop.Core.Domain.Cms
{
    public class WidgetSettings : ISettings
    {
        public List<string> ActiveWidgetSystemNames { get; set; } = new List<string>();
    }
}

namespace Nop.Core.Domain.Media
{
    public class MediaSettings : ISettings
    {
        public int ProductDetailsPictureSize { get; set; }
        public int ProductThumbPictureSizeOnProductDetailsPage { get; set; }
    }

    public class Picture
    {
        public int Id { get; set; }
        public string TitleAttribute { get; set; }
        public string AltAttribute { get; set; }
    }
}

namespace Nop.Core.Domain.Catalog
{
    public class Product
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortDescription { get; set; }
        public string FullDescription { get; set; }
        public bool Deleted { get; set; }
        public bool Published { get; set; }
        public bool SubjectToAcl { get; set; }
        public bool LimitedToStores { get; set; }
    }
}

namespace Nop.Core.Domain.Localization
{
    public class LocalizationSettings : ISettings
    {
        public bool SeoFriendlyUrlsForLanguagesEnabled { get; set; }
    }
}

namespace Nop.Core.Infrastructure
{
    /// <summary>
    /// The service locator: the request's services inside a request, else the root provider the
    /// host sets at start.
    /// </summary>
    public class EngineContext
    {
        public static EngineContext Current { get; } = new EngineContext();

        public IServiceProvider ServiceProvider { get; set; }

        public T Resolve<T>()
        {
            // The accessor's current request is the same whichever instance reads it.
            var httpContext = new HttpContextAccessor().HttpContext;
            return (httpContext?.RequestServices ?? this.ServiceProvider).GetRequiredService<T>();
        }
    }
}
