using Nop.Web.Controllers;
using Microsoft.AspNetCore.Mvc;
using Nop.Web.Factories;
using Nop.Services.Catalog;
using Nop.Core.Domain.Catalog;
using Nop.Web.Models.Catalog;

namespace ObneRia.Nop.Plugins.QuickView.Controllers
{
    public class QuickViewCatalogController: BasePublicController
    {
        private readonly IProductModelFactory _productModelFactory;
        private readonly IProductService _productService;

        public QuickViewCatalogController(
            IProductModelFactory productModelFactory, 
            IProductService productService)
        {
            this._productModelFactory = productModelFactory;
            this._productService = productService;
        }

        /// <summary>
        /// Returns an empty body for an unknown id and for a deleted product, so the popup script
        /// has to handle an empty response.
        /// </summary>
        public ActionResult QucikViewData(int productId)
        {
            var product = this._productService.GetProductById(productId);
            if (product == null || product.Deleted)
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
