// Replacement for the maker's ObneRia.Nop.Framework routing and view locations (not used as a
// package), written from their callers in this plugin.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Domain.Localization;
using Nop.Services.Configuration;
using ObneRia.Nop.Framework.ViewLocations;

namespace ObneRia.Nop.Framework.ViewLocations
{
    public class DuplicateControllerInfo
    {
        public string DuplicateControllerName { get; set; }
        public string DuplicateOfControllerName { get; set; }
    }

    public interface IViewLocationsManager
    {
        void AddViewLocationFormats(IEnumerable<string> viewLocationFormats, bool beforeNopViewLocations);
        void AddDuplicateControllers(IEnumerable<DuplicateControllerInfo> duplicateControllers);
    }

    /// <summary>
    /// The Razor view location expander the host registers: plugin view locations before or after
    /// the host's, and for a duplicate controller the views of the controller it duplicates.
    /// </summary>
    public class ViewLocationsManager : IViewLocationsManager, IViewLocationExpander
    {
        private readonly List<string> _locationsBefore = new List<string>();
        private readonly List<string> _locationsAfter = new List<string>();
        private readonly List<DuplicateControllerInfo> _duplicateControllers = new List<DuplicateControllerInfo>();

        public void AddViewLocationFormats(IEnumerable<string> viewLocationFormats, bool beforeNopViewLocations)
        {
            (beforeNopViewLocations ? this._locationsBefore : this._locationsAfter).AddRange(viewLocationFormats);
        }

        public void AddDuplicateControllers(IEnumerable<DuplicateControllerInfo> duplicateControllers)
        {
            this._duplicateControllers.AddRange(duplicateControllers);
        }

        public void PopulateValues(ViewLocationExpanderContext context)
        {
        }

        public IEnumerable<string> ExpandViewLocations(ViewLocationExpanderContext context, IEnumerable<string> viewLocations)
        {
            var duplicateOfLocations = this._duplicateControllers
                .Where(x => string.Equals(x.DuplicateControllerName, context.ControllerName, StringComparison.OrdinalIgnoreCase))
                .Select(x => $"/Views/{x.DuplicateOfControllerName}/{{0}}.cshtml");

            return this._locationsBefore.Concat(viewLocations).Concat(this._locationsAfter).Concat(duplicateOfLocations).ToList();
        }
    }
}

namespace ObneRia.Nop.Framework.Routing
{
    public abstract class BaseRouteProvider
    {
        private readonly bool _registerRoutesWithAnyName;

        protected BaseRouteProvider(bool registerRoutesWithAnyName)
        {
            this._registerRoutesWithAnyName = registerRoutesWithAnyName;
        }

        protected abstract string PluginSystemName { get; }

        /// <summary>
        /// Called by the host at start: the plugin's view locations, its duplicate controllers and,
        /// when asked for, its named routes.
        /// </summary>
        public void RegisterRoutes(IEndpointRouteBuilder routeBuilder)
        {
            var viewLocationsManager = routeBuilder.ServiceProvider.GetRequiredService<IViewLocationsManager>();
            viewLocationsManager.AddViewLocationFormats(
                new[]
                {
                    $"/Plugins/{this.PluginSystemName}/Views/{{1}}/{{0}}.cshtml",
                    $"/Plugins/{this.PluginSystemName}/Views/Shared/{{0}}.cshtml"
                },
                this.ShouldAddPluginViewLocationsBeforeNopViewLocations());

            this.RegisterDuplicateControllers(viewLocationsManager);

            if (this._registerRoutesWithAnyName)
            {
                this.RegisterRoutesAccessibleByName(routeBuilder);
            }
        }

        protected virtual bool ShouldAddPluginViewLocationsBeforeNopViewLocations()
        {
            return false;
        }

        protected virtual void RegisterDuplicateControllers(IViewLocationsManager viewLocationsManager)
        {
        }

        protected virtual void RegisterRoutesAccessibleByName(IEndpointRouteBuilder routeBuilder)
        {
        }

        /// <summary>
        /// "{language}/" while SEO-friendly language URLs are on, else empty.
        /// </summary>
        protected string GetRouteLanguagePattern(IEndpointRouteBuilder routeBuilder)
        {
            var localizationSettings = routeBuilder.ServiceProvider.GetRequiredService<ISettingService>().LoadSetting<LocalizationSettings>();
            return localizationSettings.SeoFriendlyUrlsForLanguagesEnabled ? "{language}/" : string.Empty;
        }
    }
}
