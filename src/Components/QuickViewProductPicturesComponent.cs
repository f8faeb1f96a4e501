/*
 * Fills the product details model with picture data for the quick view gallery and renders the
 * ProductPictures view with it. Picture sizes come from the quick view settings when set above
 * zero, otherwise from the store's media settings. A product without pictures gets only a default
 * placeholder picture. Otherwise the first picture becomes the main image and every picture gets a
 * gallery entry, each carrying extra SmallImageUrl and TinyImageUrl values for the view.
 */
using System.Collections.Generic;
using Nop.Core.Domain.Media;
using System.Linq;
using Nop.Services.Media;
using Nop.Web.Models.Catalog;
using Nop.Web.Models.Media;
using Nop.Services.Localization;
using Microsoft.AspNetCore.Mvc;
using ObneRia.Nop.Plugins.QuickView.Domain;

namespace ObneRia.Nop.Plugins.QuickView.Components
{
    [ViewComponent(Name = "NopQuickViewProductPictures")]
    public class QuickViewProductPicturesComponent : ViewComponent
    {
        private readonly IPictureService _pictureService;
        private readonly ILocalizationService _localizationService;
        private readonly MediaSettings _mediaSettings;
        private readonly QuickViewSettings _quickViewSettings;

        public QuickViewProductPicturesComponent(QuickViewSettings quickViewSettings, MediaSettings mediaSettings, IPictureService pictureService, ILocalizationService localizationService)
        {
            this._quickViewSettings = quickViewSettings;
            this._mediaSettings = mediaSettings;
            this._pictureService = pictureService;
            this._localizationService = localizationService;
        }

        /// <summary>
        /// Mutates the passed model in place, replacing DefaultPictureModel and, when pictures
        /// exist, PictureModels, then hands the same object to the view.
        /// </summary>
        public IViewComponentResult Invoke(ProductDetailsModel model)
        {
            var pictures = this._pictureService.GetPicturesByProductId(model.Id);

            var productDetailsPictureSize = this._mediaSettings.ProductDetailsPictureSize;
            // A value of 0 or below means not set: with quick view at 0 and media settings at 550,
            // the main image is 550 pixels; with quick view at 400 it is 400.
            if (this._quickViewSettings.ProductDetailsPictureSize > 0)
            {
                productDetailsPictureSize = this._quickViewSettings.ProductDetailsPictureSize;
            }

            var productThumbPictureSize = this._mediaSettings.ProductThumbPictureSizeOnProductDetailsPage;
            if (this._quickViewSettings.ProductThumbPictureSize > 0)
            {
                productThumbPictureSize = this._quickViewSettings.ProductThumbPictureSize;
            }

            // With no pictures, PictureModels is left as the caller set it and only the
            // placeholder is supplied; its titles use the plain format resources, not the .Details
            // ones used for real pictures.
            if (pictures.Count == 0)
            {
                // no pictures uploaded
                model.DefaultPictureModel = new PictureModel
                {
                    ImageUrl = this._pictureService.GetDefaultPictureUrl(productDetailsPictureSize),
                    FullSizeImageUrl = this._pictureService.GetDefaultPictureUrl(),
                    Title = string.Format(_localizationService.GetResource("Media.Product.ImageLinkTitleFormat"), model.Name),
                    AlternateText = string.Format(_localizationService.GetResource("Media.Product.ImageAlternateTextFormat"), model.Name),
                };

                return View("ProductPictures", model);
            }

            //first picture
            var firstPicture = pictures.FirstOrDefault();

            // The main image uses the details size, while the full-size URL is requested without a
            // size; empty title or alt attributes fall back to the product name in a localized
            // format.
            var defaultPictureModel = new PictureModel
            {
                ImageUrl = _pictureService.GetPictureUrl(firstPicture.Id, productDetailsPictureSize),
                FullSizeImageUrl = _pictureService.GetPictureUrl(firstPicture.Id),
                Title = !string.IsNullOrEmpty(firstPicture.TitleAttribute) ?
                    firstPicture.TitleAttribute :
                    string.Format(_localizationService.GetResource("Media.Product.ImageLinkTitleFormat.Details"), model.Name),
                AlternateText = !string.IsNullOrEmpty(firstPicture.AltAttribute) ?
                    firstPicture.AltAttribute :
                    string.Format(_localizationService.GetResource("Media.Product.ImageAlternateTextFormat.Details"), model.Name)
            };

            var defaultSmallImageUrl = _pictureService.GetPictureUrl(firstPicture.Id, productDetailsPictureSize);
            var defaultTinyImageUrl = _pictureService.GetPictureUrl(firstPicture.Id, productThumbPictureSize);
  
            // SmallImageUrl repeats the main image's ImageUrl; TinyImageUrl gives the thumbnail
            // size of the same picture.
            defaultPictureModel.CustomProperties.Add("SmallImageUrl", defaultSmallImageUrl);
            defaultPictureModel.CustomProperties.Add("TinyImageUrl", defaultTinyImageUrl);

            model.DefaultPictureModel = defaultPictureModel;

            //all pictures
            var pictureModels = new List<PictureModel>();
            // The first picture also appears here, so the gallery holds every picture including
            // the main one.
            foreach (var picture in pictures)
            {
                // Unlike the main image, a gallery entry's ImageUrl is the thumbnail size; its
                // details-size URL is carried in SmallImageUrl instead.
                var pictureModel = new PictureModel
                {
                    ImageUrl = this._pictureService.GetPictureUrl(picture.Id, productThumbPictureSize),
                    FullSizeImageUrl = this._pictureService.GetPictureUrl(picture.Id),
                    Title = !string.IsNullOrEmpty(picture.TitleAttribute) ?
                            picture.TitleAttribute :
                            string.Format(_localizationService.GetResource("Media.Product.ImageLinkTitleFormat.Details"), model.Name),
                    AlternateText = !string.IsNullOrEmpty(picture.AltAttribute) ?
                            picture.AltAttribute :
                            string.Format(_localizationService.GetResource("Media.Product.ImageAlternateTextFormat.Details"), model.Name)
                };

                var smallImageUrl = _pictureService.GetPictureUrl(picture.Id, productDetailsPictureSize);
                var tinyImageUrl = _pictureService.GetPictureUrl(picture.Id, productThumbPictureSize);
                pictureModel.CustomProperties.Add("SmallImageUrl", smallImageUrl);
                pictureModel.CustomProperties.Add("TinyImageUrl", tinyImageUrl);

                pictureModels.Add(pictureModel);
            }
            model.PictureModels = pictureModels;

            return View("ProductPictures", model);
        }
    }
}
