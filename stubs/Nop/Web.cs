// Stand-in for nopCommerce 4.30's Nop.Web.Framework and Nop.Web (the host program, served by no
// registry): the base controller, the product model factory, models, menu and label attribute.
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.AspNetCore.Mvc;
using Nop.Core.Domain.Catalog;
using Nop.Core.Infrastructure;
using Nop.Services.Localization;
using Nop.Web.Models.Catalog;
using Nop.Web.Models.Media;

namespace Nop.Web.Framework.Mvc.ModelBinding
{
    /// <summary>
    /// The label is the text of the resource named by the key.
    /// </summary>
    public class NopResourceDisplayNameAttribute : DisplayNameAttribute
    {
        public NopResourceDisplayNameAttribute(string resourceKey)
            : base(resourceKey)
        {
        }

        public override string DisplayName
        {
            get
            {
                return EngineContext.Current.Resolve<ILocalizationService>().GetResource(this.DisplayNameValue);
            }
        }
    }
}

namespace Nop.Web.Framework.Menu
{
    public class SiteMapNode
    {
        public string Title { get; set; }
        public string Url { get; set; }
        public IList<SiteMapNode> ChildNodes { get; set; } = new List<SiteMapNode>();
    }
}

namespace Nop.Web.Controllers
{
    public abstract class BasePublicController : Controller
    {
    }
}

namespace Nop.Web.Factories
{
    public interface IProductModelFactory
    {
        ProductDetailsModel PrepareProductDetailsModel(Product product);
        string PrepareProductTemplateViewPath(Product product);
    }

    public class ProductModelFactory : IProductModelFactory
    {
        public ProductDetailsModel PrepareProductDetailsModel(Product product)
        {
            // Pictures are left unset here, DefaultPictureModel null and PictureModels empty,
            // while nopCommerce's factory fills them along with many other fields.
            return new ProductDetailsModel
            {
                Id = product.Id,
                Name = product.Name,
                ShortDescription = product.ShortDescription,
                FullDescription = product.FullDescription
            };
        }

        /// <summary>
        /// Every product here uses the stock simple template.
        /// </summary>
        public string PrepareProductTemplateViewPath(Product product)
        {
            return "ProductTemplate.Simple";
        }
    }
}

namespace Nop.Web.Models.Catalog
{
    public class ProductDetailsModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortDescription { get; set; }
        public string FullDescription { get; set; }
        public PictureModel DefaultPictureModel { get; set; }
        public IList<PictureModel> PictureModels { get; set; } = new List<PictureModel>();
    }
}

namespace Nop.Web.Models.Media
{
    public class PictureModel
    {
        public string ImageUrl { get; set; }
        public string FullSizeImageUrl { get; set; }
        public string Title { get; set; }
        public string AlternateText { get; set; }
        public Dictionary<string, object> CustomProperties { get; set; } = new Dictionary<string, object>();
    }
}
