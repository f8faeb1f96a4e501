using Nop.Web.Controllers;
using Microsoft.AspNetCore.Mvc;
using Nop.Web.Factories;
using Nop.Services.Catalog;
using Nop.Services.Security;
using Nop.Services.Stores;
using Nop.Core.Domain.Catalog;
using Nop.Web.Models.Catalog;

namespace ObneRia.Nop.Plugins.QuickView.Controllers
{
    public class QuickViewCatalogController: BasePublicController
    {
        private readonly IProductModelFactory _productModelFactory;
        private readonly IProductService _productService;
        private readonly IAclService _aclService;
        private readonly IStoreMappingService _storeMappingService;

        public QuickViewCatalogController(
            IProductModelFactory productModelFactory, 
            IProductService productService,
            IAclService aclService,
            IStoreMappingService storeMappingService)
        {
            this._productModelFactory = productModelFactory;
            this._productService = productService;
            this._aclService = aclService;
            this._storeMappingService = storeMappingService;
        }

        /// <summary>
        /// Returns an empty body for an unknown id, a deleted product and one the store hides from
        /// the visitor (unpublished, not for the visitor's roles or not in this store), so the popup
        /// script has to handle an empty response.
        /// </summary>
        public ActionResult QuickViewData(int productId)
        {
            var product = this._productService.GetProductById(productId);
            if (product == null || product.Deleted || !product.Published ||
                !this._aclService.Authorize(product) || !this._storeMappingService.Authorize(product))
            {
                return new EmptyResult();
            }

            // The stock product model and template are reused, so the popup shows the same
            // template the product page would use.
            var model = this._productModelFactory.PrepareProductDetailsModel(product);

            return PartialView(this._productModelFactory.PrepareProductTemplateViewPath(product), model);
        }        
    }
}
