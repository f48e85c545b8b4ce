/*
 * Wraps one lazily created AutoMapper mapper, configured only with AuthMappingProfile, so callers
 * map objects through Mapper.Instance without building a configuration themselves.
 */
using AutoMapper;

using Galratix.Telvoto.Authenticator.MappingProfiles;

namespace Galratix.Telvoto.Authenticator
{
    internal sealed class Mapper
    {
        private static Mapper _instance;
        private readonly IMapper _mapper;

        private Mapper()
        {
            // The constructor is private, so this configuration is built only when Instance first
            // creates the object.
            var mapperConfiguration = new MapperConfiguration(mc => mc.AddProfile(new AuthMappingProfile()));
            _mapper = mapperConfiguration.CreateMapper();
        }

        public static Mapper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Mapper();
                }

                return _instance;
            }
        }

        #region Public Methods

        /// <summary>
        /// AutoMapper uses the runtime type of source to pick a map from the profile.
        /// </summary>
        public TDestination Map<TDestination>(object source)
        {
            return _mapper.Map<TDestination>(source);
        }

        #endregion Public Methods
    }
}
