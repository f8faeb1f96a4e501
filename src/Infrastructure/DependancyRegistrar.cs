/*
 * Registers the object map between the admin settings model and QuickViewSettings that
 * MappingExtensions converts through.
 */
#region

using Nop.Core.Configuration;
using Nop.Core.Infrastructure;
using ObneRia.Nop.Framework.DependancyRegistrar;
using ObneRia.Nop.Plugins.QuickView.Areas.Admin.Models;
using ObneRia.Nop.Plugins.QuickView.Domain;
using Microsoft.Extensions.DependencyInjection;

#endregion

namespace ObneRia.Nop.Plugins.QuickView.Infrastructure
{
    public class DependancyRegistrar : BaseDependancyRegistrarnorveRia
    {
        /// <summary>
        /// Adds just one model map, for this pair of types.
        /// </summary>
        protected override void CreateModelMappings()
        {
            this.CreateMvcModelMap<QuickViewSettingsModel, QuickViewSettings>();
        }
    }
}
