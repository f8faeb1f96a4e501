// Stand-in for nopCommerce 4.30's Nop.Services (the host program, served by no registry): plain
// in-memory services with the members the plugin calls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using Nop.Core;
using Nop.Core.Configuration;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Media;

namespace Nop.Services.Configuration
{
    public interface ISettingService
    {
        T LoadSetting<T>(int storeId = 0) where T : ISettings, new();
        void SaveSetting<T>(T settings, int storeId = 0) where T : ISettings, new();
        void SaveSetting<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0, bool clearCache = true) where T : ISettings, new();
        bool SettingExists<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings, new();
        void DeleteSetting<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings, new();
        void ClearCache();
    }

    /// <summary>
    /// Each property is one setting per store, keyed as "quickviewsettings.enabled", its value kept
    /// as JSON text. Store 0 holds the values for all stores.
    /// </summary>
    public class SettingService : ISettingService
    {
        private readonly ConcurrentDictionary<(string Key, int StoreId), string> _settings = new ConcurrentDictionary<(string Key, int StoreId), string>();

        private static string GetKey<T>(string propertyName)
        {
            return $"{typeof(T).Name}.{propertyName}".ToLowerInvariant();
        }

        private static string GetKey<T, TPropType>(Expression<Func<T, TPropType>> keySelector)
        {
            return GetKey<T>(((MemberExpression)keySelector.Body).Member.Name);
        }

        /// <summary>
        /// Each property gets the store's value, else the all-stores value, else the class default.
        /// </summary>
        public T LoadSetting<T>(int storeId = 0) where T : ISettings, new()
        {
            var settings = new T();
            foreach (var property in typeof(T).GetProperties())
            {
                var key = GetKey<T>(property.Name);
                if (this._settings.TryGetValue((key, storeId), out var value) || this._settings.TryGetValue((key, 0), out value))
                {
                    // Values are JSON text in this stub, while nopCommerce stores each as the
                    // string its type converter makes, so some types are written differently.
                    property.SetValue(settings, JsonSerializer.Deserialize(value, property.PropertyType));
                }
            }

            return settings;
        }

        public void SaveSetting<T>(T settings, int storeId = 0) where T : ISettings, new()
        {
            foreach (var property in typeof(T).GetProperties())
            {
                this._settings[(GetKey<T>(property.Name), storeId)] = JsonSerializer.Serialize(property.GetValue(settings), property.PropertyType);
            }
        }

        /// <summary>
        /// clearCache is ignored in this stub; nopCommerce's SettingService clears its settings
        /// cache when it is true.
        /// </summary>
        public void SaveSetting<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0, bool clearCache = true) where T : ISettings, new()
        {
            this._settings[(GetKey(keySelector), storeId)] = JsonSerializer.Serialize(keySelector.Compile()(settings));
        }

        public bool SettingExists<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings, new()
        {
            return this._settings.ContainsKey((GetKey(keySelector), storeId));
        }

        public void DeleteSetting<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings, new()
        {
            this._settings.TryRemove((GetKey(keySelector), storeId), out _);
        }

        /// <summary>
        /// Nothing is cached here: every load reads the stored values.
        /// </summary>
        public void ClearCache()
        {
        }
    }
}

namespace Nop.Services.Localization
{
    public interface ILocalizationService
    {
        string GetResource(string resourceKey);
        void AddOrUpdatePluginLocaleResource(string resourceName, string resourceValue);
    }

    public class LocalizationService : ILocalizationService
    {
        private readonly ConcurrentDictionary<string, string> _resources = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Gives the key itself when no resource has that name.
        /// </summary>
        public string GetResource(string resourceKey)
        {
            return this._resources.TryGetValue(resourceKey, out var value) ? value : resourceKey;
        }

        public void AddOrUpdatePluginLocaleResource(string resourceName, string resourceValue)
        {
            this._resources[resourceName] = resourceValue;
        }
    }
}

namespace Nop.Services.Stores
{
    public interface IStoreService
    {
    }

    public class StoreService : IStoreService
    {
    }

    public interface IStoreMappingService
    {
        bool Authorize(Product product);
    }

    /// <summary>
    /// A product limited to stores is shown only in the stores the host maps it to.
    /// </summary>
    public class StoreMappingService : IStoreMappingService
    {
        private readonly IStoreContext _storeContext;

        public StoreMappingService(IStoreContext storeContext)
        {
            this._storeContext = storeContext;
        }

        public Dictionary<int, List<int>> ProductStores { get; } = new Dictionary<int, List<int>>();

        public bool Authorize(Product product)
        {
            // A null product throws here, while nopCommerce gives false; nopCommerce also passes
            // every product when catalog settings ignore store limitations, which this stub lacks.
            return !product.LimitedToStores || (this.ProductStores.TryGetValue(product.Id, out var storeIds) && storeIds.Contains(this._storeContext.CurrentStore.Id));
        }
    }
}

namespace Nop.Services.Catalog
{
    public interface IProductService
    {
        Product GetProductById(int productId);
    }

    public class ProductService : IProductService
    {
        private readonly Dictionary<int, Product> _products;

        public ProductService(IEnumerable<Product> products)
        {
            this._products = products.ToDictionary(product => product.Id);
        }

        public Product GetProductById(int productId)
        {
            return this._products.GetValueOrDefault(productId);
        }
    }
}

namespace Nop.Services.Media
{
    public interface IPictureService
    {
        IList<Picture> GetPicturesByProductId(int productId);
        string GetPictureUrl(int pictureId, int targetSize = 0);
        string GetDefaultPictureUrl(int targetSize = 0);
    }

    /// <summary>
    /// Picture URLs carry the picture id and the size, 0 for full size: /images/{id}_{size}.svg.
    /// </summary>
    public class PictureService : IPictureService
    {
        private readonly IDictionary<int, List<Picture>> _productPictures;

        public PictureService(IDictionary<int, List<Picture>> productPictures)
        {
            this._productPictures = productPictures;
        }

        public IList<Picture> GetPicturesByProductId(int productId)
        {
            return this._productPictures.TryGetValue(productId, out var pictures) ? pictures : new List<Picture>();
        }

        public string GetPictureUrl(int pictureId, int targetSize = 0)
        {
            // Any id gives a URL here, even one with no picture; nopCommerce gives the default
            // picture URL when the picture is not found.
            return $"/images/{pictureId}_{targetSize}.svg";
        }

        public string GetDefaultPictureUrl(int targetSize = 0)
        {
            return $"/images/default_{targetSize}.svg";
        }
    }
}

namespace Nop.Services.Helpers
{
    public interface IUserAgentHelper
    {
        bool IsMobileDevice();
    }

    public class UserAgentHelper : IUserAgentHelper
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        public UserAgentHelper(IHttpContextAccessor httpContextAccessor)
        {
            this._httpContextAccessor = httpContextAccessor;
        }

        public bool IsMobileDevice()
        {
            var userAgent = this._httpContextAccessor.HttpContext?.Request.Headers.UserAgent.ToString() ?? "";
            return Regex.IsMatch(userAgent, "Mobi|Android|iPhone|iPad|iPod", RegexOptions.IgnoreCase);
        }
    }
}

namespace Nop.Services.Security
{
    public interface IPermissionService
    {
        bool Authorize(string permissionSystemName);
    }

    /// <summary>
    /// A sign-in stand-in: the one admin holds the permissions the host grants.
    /// </summary>
    public class PermissionService : IPermissionService
    {
        public HashSet<string> GrantedPermissions { get; } = new HashSet<string>();

        public bool Authorize(string permissionSystemName)
        {
            // A fixed set here, while nopCommerce checks the permission against the current
            // customer's roles.
            return this.GrantedPermissions.Contains(permissionSystemName);
        }
    }

    public interface IAclService
    {
        bool Authorize(Product product);
    }

    /// <summary>
    /// A sign-in stand-in: the visitor holds the customer roles the host grants, and a product
    /// subject to ACL is shown only to the roles the host maps it to.
    /// </summary>
    public class AclService : IAclService
    {
        public HashSet<string> CustomerRoles { get; } = new HashSet<string>();

        public Dictionary<int, List<string>> ProductRoles { get; } = new Dictionary<int, List<string>>();

        public bool Authorize(Product product)
        {
            // A null product throws here rather than giving false, and there is no catalog setting
            // to ignore ACL as in nopCommerce.
            return !product.SubjectToAcl || (this.ProductRoles.TryGetValue(product.Id, out var roles) && roles.Any(this.CustomerRoles.Contains));
        }
    }
}
