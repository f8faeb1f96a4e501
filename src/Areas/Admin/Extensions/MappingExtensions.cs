/*
 * Converts quick view settings to and from the admin settings model with the shared MapTo helper;
 * DependancyRegistrar.CreateModelMappings creates a map between these two types.
 */
using ObneRia.Nop.Framework.AutoMapper;
using ObneRia.Nop.Plugins.QuickView.Areas.Admin.Models;
using ObneRia.Nop.Plugins.QuickView.Domain;

namespace ObneRia.Nop.Plugins.QuickView.Areas.Admin.Extensions
{
    public static class MappingExtensions
    {
        public static QuickViewSettingsModel ToModel(this QuickViewSettings entity)
        {
            return entity.MapTo<QuickViewSettings, QuickViewSettingsModel>();
        }

        public static QuickViewSettings ToEntity(this QuickViewSettingsModel model)
        {
            return model.MapTo<QuickViewSettingsModel, QuickViewSettings>();
        }

        /// <summary>
        /// Maps into the caller's existing settings object instead of creating a new one.
        /// </summary>
        public static QuickViewSettings ToEntity(this QuickViewSettingsModel model, QuickViewSettings destination)
        {
            return model.MapTo(destination);
        }
    }
}
