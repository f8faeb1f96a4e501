// Replacement for the maker's ObneRia.Nop.Framework model mapping (not used as a package), written
// from its callers in this plugin; the mapping itself is Mapster's.
using Mapster;
using ObneRia.Nop.Framework.AutoMapper;

namespace ObneRia.Nop.Framework.AutoMapper
{
    public static class AutoMapperConfiguration
    {
        /// <summary>
        /// Only the maps the registrars create are allowed: mapping any other pair of types throws.
        /// </summary>
        public static TypeAdapterConfig Configuration { get; } = new TypeAdapterConfig { RequireExplicitMapping = true };

        public static TDestination MapTo<TSource, TDestination>(this TSource source)
        {
            return source.Adapt<TSource, TDestination>(Configuration);
        }

        public static TDestination MapTo<TSource, TDestination>(this TSource source, TDestination destination)
        {
            return source.Adapt(destination, Configuration);
        }
    }
}

namespace ObneRia.Nop.Framework.DependancyRegistrar
{
    public abstract class BaseDependancyRegistrarnorveRia
    {
        /// <summary>
        /// Called once by the host at start.
        /// </summary>
        public void Register()
        {
            this.CreateModelMappings();
        }

        protected abstract void CreateModelMappings();

        /// <summary>
        /// Maps the model to the entity and the entity to the model.
        /// </summary>
        protected void CreateMvcModelMap<TModel, TEntity>()
        {
            AutoMapperConfiguration.Configuration.NewConfig<TModel, TEntity>();
            AutoMapperConfiguration.Configuration.NewConfig<TEntity, TModel>();
        }
    }
}
